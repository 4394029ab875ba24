// The achievements, result, texts, settings, boss select and sound screens, and the rules under
// them: the achievement conditions and rewards, the save round trip.
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared helpers for the screen tests: they replay clears and fails the way a run records them,
/// and reload the save as a new session would.
/// </summary>
public abstract class ScreenTest : SceneTest
{
	protected static AchievementManager Achievements { get { return AchievementManager.instance; } }
	protected static string Text(string name) { return Get<Text>(name).text; }
	protected static string[] Ids(System.Collections.Generic.IEnumerable<Achievement> list) { return list.Select(a => a.achieveID).OrderBy(id => id).ToArray(); }
	/// <summary>
	/// Single throws unless exactly one incomplete achievement has that ID, so a completed
	/// achievement can't be looked up here.
	/// </summary>
	protected static Achievement Incomplete(string id) { return Achievements.achievement.Single(a => a.achieveID == id); }

	// A stage recorded as the shooting screen records it at the end of a run.
	protected static void Clear(string stage, float time = float.PositiveInfinity, int coins = 0, string fa = "FA001", string bomb = "bomb001")
	{
		// The default time is infinity; the save test expects that value back as the best time of
		// such a clear.
		Data.currentStageID = stage;
		Data.currentClearTime = time;
		Data.currentCoinInStage = coins;
		Data.playerInfo.userFA = fa;
		Data.playerInfo.userBomb = bomb;
		Data.SetClearedStage();
	}

	protected static void Fail(string stage, int times)
	{
		Data.currentStageID = stage;
		for (int i = 0; i < times; i++) Data.SetFailedStage();
	}

	protected static void Reload()
	{
		// The save text is read before the scene is rebuilt. It is then parsed into the new
		// DataManager as a guest's data, so the rebuilt scene starts from the old session's data.
		string save = SaveFile;
		EngineHost.LoadScene(SceneBuilder.Build);
		Data.isGuestPlay = true;
		Data.saveJSON = new JSONObject(save);
		Data.GetPlayerDataFromJson();
		Data.GetClearedStage();
	}
}

public class AchievementScreenTests : ScreenTest
{
	[Fact]
	public void ClearingTheFirstStageCompletesItsAchievementPaysAndSaves()
	{
		// Clearing stage001_001 completes achieve001 alone; its 50 gold is paid and written to the
		// save in the same check.
		NewGuest();
		Clear("stage001_001");
		Achievements.CheckAchievements();
		Assert.Equal(new[] { "achieve001" }, Ids(Achievements.achievement_complete));
		Assert.Equal(50, Data.playerInfo.userGold);
		Assert.Contains("\"achievementCompleted\":[\"achieve001\"]", SaveFile);
		Assert.Contains("\"userGold\":50", SaveFile);
	}

	[Fact]
	public void ConditionsShortOfTheirRecordKeepProgressAndGrantNothing()
	{
		NewGuest();
		// A row listing two stages, the first cleared and the last not.
		Incomplete("achieve007").achieveProperty.Insert(0, new Property { propertyType = PROPERTY_TYPE.STAGE_ID, propertyValue = "stage001_001" });
		// 61 s is past and 99 coins short of the 60 s and 100 coins that complete the next test.
		// achieve007 now also lists stage001_001, which is cleared, while its last stage is not,
		// so it stays at 0.
		Clear("stage001_001", 61f, 99);
		Clear("stage001_002", 30f, 0, "FA002", "bomb001");
		Fail("stage001_001", 2);
		Achievements.CheckAchievements();

		// Only achieve001 completes. The others keep partial counts, no unlock reward is granted,
		// and gold stays at the single 50 paid.
		Assert.Equal(new[] { "achieve001" }, Ids(Achievements.achievement_complete));
		Assert.Equal(2, Incomplete("achieve002").currentValue);
		Assert.Equal(1, Incomplete("achieve004").currentValue);
		Assert.Equal(0, Incomplete("achieve007").currentValue);
		Assert.Equal(50, Data.playerInfo.userGold);
		Assert.False(Data.item["item004"].isUnlock || Data.finalAction["FA003"].isUnlock || Data.bomb["bomb003"].isUnlock || Data.bossInfo["boss003"].isUnlock);
		Assert.Contains("\"achieve002\":{\"currentValue\":2}", SaveFile);
	}

	[Fact]
	public void EveryConditionMetInOneCheckCompletesAndGrantsEachRewardKind()
	{
		NewGuest();
		// Three fails, a 60 s clear with 100 coins and clears of all three stages meet every
		// condition in one check. All seven achievements complete, three of them pay 50 gold each
		// for 150, and each unlock kind is set and saved under unlockedItem.
		Fail("stage001_001", 3);
		Clear("stage001_001", 60f, 100);
		Clear("stage001_002");
		Clear("stage001_002");
		Clear("stage001_003");
		Achievements.CheckAchievements();

		Assert.Empty(Achievements.achievement);
		Assert.Equal(7, Achievements.achievement_complete.Count);
		Assert.Equal(3, Achievements.rewardGoldCount);
		Assert.Equal(150, Data.playerInfo.userGold);
		Assert.True(Data.item["item004"].isUnlock && Data.finalAction["FA003"].isUnlock && Data.bomb["bomb003"].isUnlock && Data.bossInfo["boss003"].isUnlock);
		JSONObject unlocked = new JSONObject(SaveFile).GetField("unlockedItem");
		Assert.Contains("item004", unlocked.GetField("item").list.Select(j => j.str));
		Assert.Contains("FA003", unlocked.GetField("finalAction").list.Select(j => j.str));
		Assert.Contains("bomb003", unlocked.GetField("bomb").list.Select(j => j.str));
		Assert.Contains("boss003", unlocked.GetField("boss").list.Select(j => j.str));
	}

	[Fact]
	public void RewardsAreNotGrantedAgainInTheSameOrANewSession()
	{
		NewGuest();
		Fail("stage001_001", 3);
		Clear("stage001_001");
		// A second check in the same session pays nothing and leaves rewardGold at 0. After Reload
		// the completed list comes back from the save, and item004 is still listed once.
		Achievements.CheckAchievements();
		Achievements.CheckAchievements();
		Assert.Equal(50, Data.playerInfo.userGold);
		Assert.Equal(0, Achievements.rewardGold);

		Reload();
		Achievements.CheckAchievements();
		Assert.Equal(50, Data.playerInfo.userGold);
		Assert.Equal(new[] { "achieve001", "achieve002" }, Ids(Achievements.achievement_complete));
		Assert.Single(new JSONObject(SaveFile).GetField("unlockedItem").GetField("item").list, j => j.str == "item004");
	}

	[Fact]
	public void PanelListsIncompleteAndCompleteRowsAndCloses()
	{
		OpenReady();
		Clear("stage001_001");
		Fail("stage001_001", 2);
		PanelAchievement panel = Get<PanelAchievement>("PanelAchievement");
		// Opening turns the back key off. Row 1 shows the first incomplete achievement at 2 of 3
		// fails, and an item reward shows its icon with no count.
		panel.Open();
		Assert.False(Find("BackKeyManager").activeSelf);
		Assert.Equal("Never Give Up", Text("ButtonAchievement1/Title"));
		Assert.Equal("Fail stage 1-1 three times.", Text("ButtonAchievement1/Desc"));
		Assert.Equal("2 / 3", Text("ButtonAchievement1/TextProgress"));
		Assert.Equal("", Text("ButtonAchievement1/RewardCount"));
		Assert.Equal("item004", Get<Image>("ButtonAchievement1/IconReward").sprite.name);

		// The complete list holds one achievement, so row 1 shows its 50 gold and row 2 stays
		// hidden until the incomplete list is shown again.
		panel.ShowCompleteList();
		Assert.Equal("First Clear", Text("ButtonAchievement1/Title"));
		Assert.Equal("1 / 1", Text("ButtonAchievement1/TextProgress"));
		Assert.Equal("50", Text("ButtonAchievement1/RewardCount"));
		Assert.False(Find("ButtonAchievement2").activeSelf);

		panel.ShowIncompleteList();
		Assert.True(Find("ButtonAchievement2").activeSelf);
		Assert.Equal("Declaration Master", Text("ButtonAchievement2/Title"));

		panel.Close();
		Assert.Equal(new[] { "hide" }, Events("PanelAchievement"));
		Assert.True(Find("BackKeyManager").activeSelf);

		// Fewer incomplete achievements than rows: the spare rows are hidden.
		Fail("stage001_001", 1);
		Clear("stage001_001", 60f, 100);
		Clear("stage001_002");
		Clear("stage001_002");
		panel.gameObject.SetActive(false);
		panel.Open();
		Assert.Equal("A New Rival", Text("ButtonAchievement1/Title"));
		Assert.False(Find("ButtonAchievement2").activeSelf);
		// With stage001_003 cleared no achievement is left incomplete, so row 1 is hidden as well.
		// Switching to the complete list must log no exception.
		Clear("stage001_003");
		panel.gameObject.SetActive(false);
		panel.Open();
		Assert.False(Find("ButtonAchievement1").activeSelf);
		Assert.DoesNotContain("Exception", Output(panel.ShowCompleteList));
		Assert.Equal("A New Rival", Text("ButtonAchievement1/Title"));
	}

	[Fact]
	public void ScrollingPastARowMovesItToTheOtherEndAndBack()
	{
		OpenReady();
		PanelAchievement panel = Get<PanelAchievement>("PanelAchievement");
		panel.Open();
		panel.ShowIncompleteList();
		// Scrolling the grid up by 215 moves topIndex to 1. Row 2 now shows the second
		// achievement, and row 1 moves below the others to y -1750 and shows Speedrunner.
		panel.grid.anchoredPosition = new Vector2(0, 215);
		panel.OnValueChanged(Vector2.zero);
		Assert.Equal(1, panel.topIndex);
		Assert.Equal("Never Give Up", Text("ButtonAchievement2/Title"));
		Assert.Equal("Speedrunner", Text("ButtonAchievement1/Title"));
		Assert.Equal(-1750f, Get<RectTransform>("ButtonAchievement1").anchoredPosition.y);

		// Scrolling back to 0 returns row 1 to the top with First Clear.
		panel.grid.anchoredPosition = Vector2.zero;
		panel.OnValueChanged(Vector2.zero);
		Assert.Equal(0, panel.topIndex);
		Assert.Equal("First Clear", Text("ButtonAchievement1/Title"));
		Assert.Equal(0f, Get<RectTransform>("ButtonAchievement1").anchoredPosition.y);
	}

	[Fact]
	public void ResultShowsTheReportedProgressAndScoresWhenSignedIn()
	{
		// The player is made after signing in rather than as a guest. The result panel's
		// achievement and leaderboard views then print each reported ID, which Output captures.
		SignIn();
		Data.MakeNewPlayer();
		Data.GetPlayerDataFromJson();
		Clear("stage001_001", 90f, 30);
		Achievements.CheckAchievements();
		Data.CalculateCoinsInStage();
		PanelResult result = Get<PanelResult>("PanelResult");
		// The stand-in keeps each id's highest report for the whole test run, so only the id is checked.
		Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER_1: ", Output(result.ShowAchievementsUI));
		Assert.Contains("LEADERBOARD_COINS_ID: ", Output(result.ShowLeaderboardUI));
	}
}

public class ResultScreenTests : ScreenTest
{
	[Fact]
	public void ClearedRunShowsTimeDressEquipmentCoinsAndAchievementBananas()
	{
		StartRun();
		// 83.0625 s is 1 min 23.0625 s and shows as 01:23.062, with three digits after the point.
		// The total is the 120 coins plus two achievements at 50 each: 120 + 100 = 220.
		Data.totalClearTime = 83.0625f;
		Clear("stage001_001", 83.0625f, 120);
		Data.CalculateCoinsInStage();
		Get<PanelResult>("PanelResult").Refresh();
		Assert.Equal("01:23.062", Text("TextResultTime"));
		Assert.Equal("School Uniform", Text("TextResultCloth"));
		Assert.Equal("Banana Declaration", Text("TextResultFA"));
		Assert.Equal("Sweeper", Text("TextResultBomb"));
		Assert.Equal("120", Text("TextResultGetBanana"));
		Assert.Equal("2X50=100", Text("TextResultAchievement"));
		Assert.Equal("220", Text("TextResultBananaResult"));
	}

	[Fact]
	public void FailedRunShowsFailAndAnEmptyStageShowsGameClear()
	{
		StartRun();
		// An empty stage ID with no clear recorded shows Failed for the time, Game Clear! on the
		// cloth line, and no achievement or coin total.
		Data.currentStageID = "";
		Data.playerInfo.userBomb = "bomb002";
		Get<PanelResult>("PanelResult").Refresh();
		Assert.Equal("Failed", Text("TextResultTime"));
		Assert.Equal("Game Clear!", Text("TextResultCloth"));
		Assert.Equal("Time Stop", Text("TextResultBomb"));
		Assert.Equal("0X50=0", Text("TextResultAchievement"));
		Assert.Equal("0", Text("TextResultBananaResult"));
	}
}

public class TextScreenTests : ScreenTest
{
	// Texts holding keys, under the result panel, as the converter finds them.
	static Text[] Keyed(string[] keys)
	{
		// Each key gets its own Text on a new RectTransform object under PanelResult, and the text
		// is set before the converter runs.
		Transform panel = Find("PanelResult").transform;
		return keys.Select(key =>
		{
			var go = new GameObject("Key", typeof(RectTransform), typeof(Text));
			go.transform.SetParent(panel, false);
			go.GetComponent<Text>().text = key;
			return go.GetComponent<Text>();
		}).ToArray();
	}

	[Fact]
	public void KeysTurnIntoTheLanguagesTextAndBackWhenDisabled()
	{
		StartRun();
		Data.playerInfo.userGold = 1234;
		Data.currentCoinInStage = 56;
		// A key is a table name and an entry joined by =. The Coins entries show the player's
		// gold, the stage's coins and a cost of 300. A key with an unknown entry, or with no =, is
		// left as written.
		string[] keys = { "Terms=stageFail", "Names=name_boss001", "Descs=desc_boss001", "Coins=total", "Coins=current", "Coins=cost", "Infos=gameVersion", "Terms=nothing", "plain" };
		Text[] texts = Keyed(keys);

		Get<TextConverter>("PanelResult").ConvertText();
		string[] expected = { "Failed", "Mary", "The first rival, fond of bananas.", "1234", "56", "300", "V 1.0.0", "Terms=nothing", "plain" };
		Assert.Equal(expected, texts.Select(t => t.text));

		Find("PanelResult").SetActive(false);
		Assert.Equal(keys, texts.Select(t => t.text));
	}

	[Fact]
	public void KoreanAndJapaneseDevicesGetTheirLanguagesText()
	{
		string[] keys = { "Terms=stageFail", "Names=name_boss001", "Descs=desc_boss001" };
		foreach (string[] language in new[] { new[] { "ko_KR.UTF-8", "실패", "메리", "바나나를 사랑하는 첫 번째 상대." }, new[] { "ja_JP.UTF-8", "失敗", "メリー", "バナナが大好きな最初の相手。" } })
		{
			// The scene is rebuilt after LANG changes so the new language takes effect; the next
			// test's constructor sets LANG again.
			System.Environment.SetEnvironmentVariable("LANG", language[0]);
			EngineHost.LoadScene(SceneBuilder.Build);
			StartRun();
			Text[] texts = Keyed(keys);
			Get<TextConverter>("PanelResult").ConvertText();
			Assert.Equal(language.Skip(1), texts.Select(t => t.text));
		}
	}
}

public class ConfigScreenTests : ScreenTest
{
	PanelConfig Config { get { return Get<PanelConfig>("PanelConfig"); } }

	[Fact]
	public void ChangedSettingsAreSavedOnClose()
	{
		OpenReady();
		// Moving both positions one step and closing writes 1 and 1 to the save, sends hide and
		// turns the back key on again.
		Config.Open();
		Config.NextPanelPosition();
		Config.NextButtonPosition();
		Config.Close();
		Assert.Contains("\"panelPosition\":1,\"buttonPosition\":1", SaveFile);
		Assert.Equal(new[] { "hide" }, Events("PanelConfig"));
		Assert.True(Find("BackKeyManager").activeSelf);
	}

	[Fact]
	public void OpenShowsTheSavedSettingsPlaysItsSoundAndTurnsOffTheBackKey()
	{
		OpenReady();
		// Open plays ui_yes while effects are on, sets the toggles from the saved settings and
		// shows the guest's sign-in label.
		Data.playerInfo.enableSE = true;
		Data.playerInfo.enableBGM = false;
		Config.Open();
		Assert.True(Find("ui_yes").activeSelf);
		Assert.False(Config.toggleBGM.isOn);
		Assert.True(Config.toggleSE.isOn);
		Assert.False(Find("BackKeyManager").activeSelf);
		Assert.Equal("Sign in with Google", Text("TextGPGSButton"));
	}

	[Fact]
	public void TogglesStopAndResumeTheMusicAndSilenceEffects()
	{
		OpenReady();
		SoundManager.instance.Play("bgm001", true);
		Config.Open();
		// Each handler reads its toggle's isOn, so the test sets it first, as a tap would. Turning
		// music back on resumes the current BGM.
		Config.toggleBGM.isOn = false;
		Config.ToggleBGM();
		Assert.False(Data.playerInfo.enableBGM);
		Assert.False(SoundManager.instance.currentBGM.isPlaying);
		Config.toggleBGM.isOn = true;
		Config.ToggleBGM();
		Assert.True(SoundManager.instance.currentBGM.isPlaying);

		// With effects off, ShowCredit plays no ui_yes but still shows the credit panel.
		Config.toggleSE.isOn = false;
		Config.ToggleSE();
		Assert.False(Data.playerInfo.enableSE);
		Assert.False(Find("ui_yes").activeSelf);
		Config.ShowCredit();
		Assert.False(Find("ui_yes").activeSelf);
		Assert.True(Config.panelCredit.activeSelf);
		Config.HideCredit();
		Assert.False(Config.panelCredit.activeSelf);
	}

	[Fact]
	public void PositionPreviewsWrapAroundAndMoveTheIcons()
	{
		OpenReady();
		Config.Open();
		// Positions run from 0 to 3 and wrap both ways. Panel position 0 anchors the icon bottom
		// left, 1 bottom right and 3 top right.
		Config.PreviousPanelPosition();
		Assert.Equal(3, Data.playerInfo.panelPosition);
		Assert.Equal(Vector2.one, Config.iconPanel.anchorMin);
		Config.NextPanelPosition();
		Assert.Equal(0, Data.playerInfo.panelPosition);
		Assert.Equal(Vector2.zero, Config.iconPanel.anchorMin);
		Config.NextPanelPosition();
		Assert.Equal(new Vector2(1, 0), Config.iconPanel.anchorMin);

		// Button position 3 puts the final attack icon on the right edge and the bomb's on the
		// left; position 0 puts them at the top and bottom.
		Config.PreviousButtonPosition();
		Assert.Equal(3, Data.playerInfo.buttonPosition);
		Assert.Equal(new Vector2(1, 0.5f), Config.iconFA.anchorMin);
		Assert.Equal(new Vector2(0, 0.5f), Config.iconBomb.anchorMin);
		Config.NextButtonPosition();
		Assert.Equal(0, Data.playerInfo.buttonPosition);
		Assert.Equal(new Vector2(0.5f, 1), Config.iconFA.anchorMin);
		Assert.Equal(new Vector2(0.5f, 0), Config.iconBomb.anchorMin);
	}

	[Fact]
	public void FramerateSwitchesBetweenHundredAndSixty()
	{
		OpenReady();
		Config.Open();
		// Each call switches between 100 and 60 FPS and updates the label and the saved rate.
		Config.ChangeFramerate();
		Assert.Equal(100, Application.targetFrameRate);
		Assert.Equal("100 FPS", Text("TextFramerate"));
		Config.ChangeFramerate();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("60 FPS", Text("TextFramerate"));
		Assert.Equal(60, Data.playerInfo.targetFramerate);
	}

	[Fact]
	public void AccountSwitchSignsInOrOutAndReloadsTheScene()
	{
		OpenReady();
		DataManager guest = Data;
		Config.Open();
		// As a guest, the switch makes the Play Games platform active, stores 0 under SET_GUEST
		// and rebuilds the scene, so Data becomes a new DataManager.
		Config.SetGPGSAccount();
		Assert.NotSame(guest, Data);
		Assert.Same(GooglePlayGames.PlayGamesPlatform.Instance, Social.Active);
		Assert.Equal(0, PlayerPrefs.GetInt("SET_GUEST", -1));

		SignIn();
		Data.MakeNewPlayer();
		DataManager signedIn = Data;
		Find("ReadyScreen").SetActive(true);
		Config.Open();
		Assert.Equal("Sign out", Text("TextGPGSButton"));
		Assert.Equal("Signing out, you play as a guest.\nYour progress then stays on this device.", Text("TextDesc"));
		// When signed in, the switch signs out, deletes SET_GUEST and rebuilds the scene again.
		Config.SetGPGSAccount();
		Assert.NotSame(signedIn, Data);
		Assert.False(Social.localUser.authenticated);
		Assert.False(PlayerPrefs.HasKey("SET_GUEST"));
	}

	[Fact]
	public void HoldingEscapeCloses()
	{
		OpenReady();
		Config.Open();
		// A frame with no key sends nothing; one frame with Escape held sends hide.
		Frames(1);
		Assert.Empty(Events("PanelConfig"));
		EngineHost.HoldKey(KeyCode.Escape);
		Frames(1);
		Assert.Equal(new[] { "hide" }, Events("PanelConfig"));
	}
}

public class BossSelectScreenTests : ScreenTest
{
	PanelSelectBoss Select { get { return Get<PanelSelectBoss>("PanelSelectBoss"); } }

	[Fact]
	public void NextBossGoesToItsFirstStageAndShowsItAfterTheAnimation()
	{
		OpenReady();
		// NextBoss moves to boss002 and its first stage at once. The button stays off, and the new
		// name, description and pictures appear only after the switch animation; 31 steps of 1/60
		// s, about 0.52 s, are enough.
		Select.NextBoss();
		Assert.Equal("boss002", Data.currentBossID);
		Assert.Equal("stage002_001", Data.currentStageID);
		Assert.False(Select.buttonNextBoss.interactable);
		Frames(31);
		Assert.True(Select.buttonNextBoss.interactable);
		Assert.Equal("Rose", Text("NameBoss"));
		Assert.Equal("Bullets as sharp as thorns.", Text("DescBoss"));
		Assert.Equal("shadow002", Select.illustShadow.texture.name);
		Assert.Equal("dress004", Select.illustBackground.sprite.name);
	}

	[Fact]
	public void ButtonsAndSwipesWrapAroundTheUnlockedBossesOnly()
	{
		OpenReady();
		// For a new guest, Previous from boss001 wraps to boss002 and Next from there wraps back,
		// so boss003 is skipped while it is locked.
		Select.PreviousBoss();
		Assert.Equal("boss002", Data.currentBossID);
		Frames(31);
		Select.NextBoss();
		Assert.Equal("boss001", Data.currentBossID);
		Assert.Equal("stage001_001", Data.currentStageID);
		Frames(31);

		// A drag with a negative x delta goes to the next boss and a positive one to the previous.
		// A second drag during the animation is ignored.
		Select.OnDrag(new PointerEventData { delta = new Vector2(-10, 0) });
		Assert.Equal("boss002", Data.currentBossID);
		Select.OnDrag(new PointerEventData { delta = new Vector2(-10, 0) });
		Assert.Equal("boss002", Data.currentBossID);
		Frames(31);
		Select.OnDrag(new PointerEventData { delta = new Vector2(10, 0) });
		Assert.Equal("boss001", Data.currentBossID);
	}

	[Fact]
	public void BackgroundIsTheLastClearedStagesImage()
	{
		OpenReady();
		Assert.Equal("dress001", Select.illustBackground.sprite.name);
		// Clearing stage001_002 before stage001_001 still shows clear001_002, so the picture
		// follows stage order, not the order of the clears.
		Clear("stage001_002");
		Clear("stage001_001");
		Select.Refresh();
		Assert.Equal("clear001_002", Select.illustBackground.sprite.name);
		Assert.Equal("shadow001", Select.illustShadow.texture.name);
	}
}

public class SoundScreenTests : ScreenTest
{
	static SoundManager Sound { get { return SoundManager.instance; } }
	static AudioSource Source(string name) { return Get<AudioSource>(name); }

	[Fact]
	public void EffectPlaysAsAChildUntilItsClipEnds()
	{
		NewGuest();
		// The ui_yes effect is placed under SoundManager. It is still active after 3 frames but
		// off after 7, so its clip ends between 3/60 and 7/60 s.
		Sound.Play("ui_yes");
		Assert.Same(Sound.transform, Find("ui_yes").transform.parent);
		Assert.True(Source("ui_yes").isPlaying);
		Frames(3);
		Assert.True(Find("ui_yes").activeSelf);
		Frames(4);
		Assert.False(Find("ui_yes").activeSelf);
	}

	[Fact]
	public void NoEffectWhileEffectsAreOffAndStopSEEndsThem()
	{
		NewGuest();
		Sound.Play("bgm004", true);
		Sound.Play("ui_no");
		// StopSE ends the playing effect but leaves the music. With effects off, Play makes no new
		// effect object, so Find throws for ui_yes.
		Sound.StopSE();
		Assert.False(Find("ui_no").activeSelf);
		Assert.True(Source("bgm004").isPlaying);
		Data.playerInfo.enableSE = false;
		Sound.Play("ui_no");
		Sound.Play("ui_yes");
		Assert.False(Find("ui_no").activeSelf);
		Assert.Throws<System.ArgumentException>(() => Find("ui_yes"));
	}

	[Fact]
	public void AnotherMusicPausesTheFirstWhichResumesOrRestarts()
	{
		NewGuest();
		Sound.Play("bgm001", true);
		Assert.True(Source("bgm001").isPlaying);
		Assert.True(Source("bgm001").loop);
		Sound.Play("bgm002", true);
		Assert.False(Source("bgm001").isPlaying);
		Assert.True(Source("bgm002").isPlaying);
		Sound.Play("bgm001", true);
		Assert.True(Source("bgm001").isPlaying);
		Assert.False(Source("bgm002").isPlaying);

		// After StopBGM, playing the same music does not restart it unless the third argument is
		// true.
		Sound.StopBGM();
		Assert.False(Source("bgm001").isPlaying);
		Sound.Play("bgm001", true);
		Assert.False(Source("bgm001").isPlaying);
		Sound.Play("bgm001", true, true);
		Assert.True(Source("bgm001").isPlaying);

		Sound.PauseBGM();
		Assert.False(Source("bgm001").isPlaying);
		Sound.ResumeBGM();
		Assert.True(Source("bgm001").isPlaying);

		var action = Act("ReadyScreen", new GetCurrentSoundID { soundID = new FsmString() });
		Assert.Equal("bgm001", action.soundID.Value);
	}
}

public class SaveScreenTests : ScreenTest
{
	[Fact]
	public void ClearsFailsItemsAndUnlocksComeBackFromTheSave()
	{
		NewGuest();
		// Two clears of stage001_001 give a count of 2, a best time of 42.5 and 80 gold. These
		// come back after Reload, along with stage001_002's infinite time, both fail counts, the
		// item list, the item004 unlock and 100 gold.
		Clear("stage001_001", 42.5f, 80);
		Clear("stage001_001", 50f, 20);
		Clear("stage001_002");
		Fail("stage002_001", 2);
		Fail("stage001_001", 3);
		Data.userItem.Add("item001");
		Achievements.CheckAchievements();

		Reload();
		StageClearInfo first = Data.stageClearInfo["stage001_001"];
		Assert.Equal(2, first.clearCount);
		Assert.Equal(42.5f, first.bestClearTime);
		Assert.Equal(80, first.clearGold);
		Assert.Equal(float.PositiveInfinity, Data.stageClearInfo["stage001_002"].bestClearTime);
		Assert.Equal(2, Data.failedStage["stage002_001"]);
		Assert.Equal(3, Data.failedStage["stage001_001"]);
		Assert.Equal(new[] { "item001" }, Data.userItem);
		Assert.True(Data.item["item004"].isUnlock);
		Assert.Equal(100, Data.playerInfo.userGold);
	}
}

/*
 * Checks what the built scene gives the data manager and the start flow: loaded tables and
 * achievements, the language taken from the process locale, the current boss derived from the
 * stage, and the scene objects it is wired to. It also checks the sign-in action's events online,
 * offline and for guests, the guest-mode button, and where a new player is saved: in the local
 * file for guests, in the cloud when signed in.
 */
using System.IO;
using System.Linq;
using Fungus;
using GooglePlayGames;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests : SceneTest
{
	/// <summary>
	/// Runs the scene under a Japanese locale, so the game language resolves to Japanese and the
	/// localization to "JP".
	/// </summary>
	public DataTests() : base("ja_JP.UTF-8") { }

	[Fact]
	public void DataManagerHoldsEveryTableTheSheetsTheLanguageAndTheCurrentBoss()
	{
		System.Collections.IDictionary[] tables = { Data.names, Data.descriptions, Data.terms, Data.patterns, Data.bullet, Data.enemy, Data.shot, Data.move, Data.finalAction, Data.bomb, Data.dress, Data.item, Data.bossInfo, Data.stageInfo };
		// Each table must hold more than one entry.
		Assert.All(tables, table => Assert.True(table.Count > 1));
		Assert.True(AchievementManager.instance.achievement.Count > 1);
		Assert.Equal("1.0.0", Data.gameInfo.gameVersion);
		Assert.Contains(Data.coinSprite, Data.bullets);
		Assert.Equal("coin", Data.coinSprite.name);
		Assert.NotEmpty(Data.enemys);
		Assert.Same(Data.buttons.Single(b => b.name == "FA001"), Data.finalAction["FA001"].faImage);
		Assert.Equal(LANGUAGE.JAPANESE, Data.gameInfo.language);
		Assert.Equal("JP", Object.FindObjectOfType<Localization>().ActiveLanguage);
		Assert.Equal("boss001", Data.currentBossID);

		// The stage is set inside the build callback, before the scene starts, so the boss is
		// derived from it: stage002_001 gives boss002.
		EngineHost.LoadScene(() => { SceneBuilder.Build(); Get<DataManager>("DataManager").currentStageID = "stage002_001"; });
		Assert.Equal("boss002", Data.currentBossID);
	}
}

public class StartTests : SceneTest
{
	[Fact]
	public void SceneGivesDataManagerItsObjectsAndTheScreensWait()
	{
		Assert.Same(Find("Player"), Data.playerObject);
		Assert.Same(Find("Boss"), Data.bossObject);
		Assert.Same(Find("PoolManager").transform, Data.poolManager);
		Assert.Same(Get<Text>("CurrentCoinText"), Data.currentCoinText);
		Assert.False(Find("ReadyScreen").activeInHierarchy);
		Assert.False(Find("ShootingScreen").activeInHierarchy);
	}

	[Fact]
	public void SignInSendsSuccessWhileOnlineAndGuestsSkipIt()
	{
		Act("ReadyScreen", new GPGSSignIn { successEvent = new FsmEvent("success"), failEvent = new FsmEvent("fail") });
		Assert.Equal(new[] { "success" }, Events("ReadyScreen"));
		Assert.True(Social.localUser.authenticated);

		// After signing out and going offline, the same action sends "fail"; as a guest it sends
		// "success" without authenticating.
		PlayGamesPlatform.Instance.SignOut();
		EngineHost.offline = true;
		Act("ReadyScreen", new GPGSSignIn { successEvent = new FsmEvent("success"), failEvent = new FsmEvent("fail") });
		Assert.Equal(new[] { "fail" }, Events("ReadyScreen"));

		Data.isGuestPlay = true;
		Act("ReadyScreen", new GPGSSignIn { successEvent = new FsmEvent("success"), failEvent = new FsmEvent("fail") });
		Assert.Equal(new[] { "success" }, Events("ReadyScreen"));
		Assert.False(Social.localUser.authenticated);
	}

	[Fact]
	public void GuestModeButtonIsOffForGuests()
	{
		OpenReady();
		Assert.False(Get<Button>("ButtonEnableGuestMode").interactable);
		Data.isGuestPlay = false;
		// Disabling and re-enabling the component reruns its enable step, which recomputes
		// interactable from isGuestPlay.
		Get<ButtonEnableGuestMode>("ButtonEnableGuestMode").enabled = false;
		Get<ButtonEnableGuestMode>("ButtonEnableGuestMode").enabled = true;
		Assert.True(Get<Button>("ButtonEnableGuestMode").interactable);
	}

	[Fact]
	public void NewGuestGetsARandomIdAndIsSavedToTheFile()
	{
		Data.isGuestPlay = true;
		Data.MakeNewPlayer();
		Assert.StartsWith("user", Data.playerInfo.userID);
		Assert.Equal("BananaMan", Data.playerInfo.userName);
		Assert.Contains("\"userID\":\"" + Data.playerInfo.userID + "\"", SaveFile);
	}

	[Fact]
	public void SignedInPlayerIsTheLocalUserAndSavesToTheCloud()
	{
		SignIn();
		Data.MakeNewPlayer();
		Assert.Equal(Social.localUser.id, Data.playerInfo.userID);
		Assert.Equal(Social.localUser.userName, Data.playerInfo.userName);
		// A signed-in player writes no local save.json.
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "save.json")));

		Data.playerInfo.userGold = 777;
		Data.SetPlayerDataToJson();
		// Reloading the scene discards the in-memory data, so the 777 gold can only come back
		// through the cloud load and parse.
		EngineHost.LoadScene(SceneBuilder.Build);
		GPGSManager.instance.LoadGameFromCloud("savefile");
		Data.GetPlayerDataFromJson();
		Assert.Equal(777, Data.playerInfo.userGold);
		Assert.Equal(Social.localUser.id, Data.playerInfo.userID);

		// After the cloud save is deleted, loading again gives fresh player data with 0 gold.
		GPGSManager.instance.DeleteSavedGame("savefile");
		EngineHost.LoadScene(SceneBuilder.Build);
		GPGSManager.instance.LoadGameFromCloud("savefile");
		Assert.Equal(0, (int)Data.saveJSON.GetField("playerInfo").GetField("userGold").i);
	}
}

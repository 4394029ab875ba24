/*
 * Drives whole guest runs on the shooting screen. Each test starts a run, then moves bullets frame
 * by frame, enters FSM actions directly through Act, or presses HUD buttons. It reads the results
 * back from DataManager, the FSM event queues and the save file. Item buffs, stage clears and coin
 * banking come first, then bullet movement, collisions and pooling, then the bomb and final attack
 * chargers and actions, and last the HUD layout, dragging and the table loader's error path.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RunTests : SceneTest
{
	/// <summary>
	/// Three items applied together give two lives, a death distance of 0.04 and four bombs, and
	/// CalculateBuff empties userItem, so the run uses the items up.
	/// </summary>
	[Fact]
	public void RunUsesUpItemsRecordsTheClearAndMovesToTheNextStage()
	{
		StartRun();
		Data.userItem.AddRange(new[] { "item001", "item002", "item003" });
		Data.CalculateBuff();
		Assert.Equal(2, Data.live);
		Assert.Equal(0.04f, Data.distanceOfPlayerDeath, 5);
		Assert.Equal(4, ButtonBombCharger.instance.maxBombCount);
		Assert.Empty(Data.userItem);

		// After the clear and the move to stage001_002, the save holds the clear's count, time and
		// gold. Nothing after userItem's key names item001, so the used items stay gone.
		Data.currentClearTime = 42f;
		Data.currentCoinInStage = 30;
		Data.SetClearedStage();
		Act("ShootingScreen", new GetNextStage());
		Assert.Equal("stage001_002", Data.currentStageID);
		Assert.Equal(1, Data.clearedStageCount);
		Assert.Contains("\"clearedStage\":{\"stage001_001\":{\"clearCount\":1,\"clearTime\":42,\"clearGold\":30", SaveFile);
		Assert.Contains("\"userItem\":", SaveFile);
		Assert.DoesNotContain("item001", SaveFile.Substring(SaveFile.IndexOf("\"userItem\"")));

		// Banking adds the stage's 30 coins to the player's gold and to the result panel, then
		// zeroes the stage's count.
		Data.CalculateCoinsInStage();
		Assert.Equal(30, Data.playerInfo.userGold);
		Assert.Equal(30, PanelResult.instance.resultCurrentCoin);
		Assert.Equal(0, Data.currentCoinInStage);
	}

	[Fact]
	public void ItemCoinRateMultipliesCoinsPerChip()
	{
		StartRun();
		Data.userItem.Add("item005");
		Data.CalculateBuff();
		Assert.Equal(2, Data.currentCoinPerChip);
	}

	[Fact]
	public void LastStageHasNoNextStage()
	{
		StartRun();
		// stage001_003 has no next stage, so GetNextStage leaves an empty ID, which the result
		// screen reads as a full clear.
		Data.currentStageID = "stage001_003";
		Act("ShootingScreen", new GetNextStage());
		Assert.Equal("", Data.currentStageID);
	}

	[Fact]
	public void BulletMovesByItsAngleAndKillsThePlayerOnContact()
	{
		StartRun();
		// One step of 1/60 s at speed 0.5 is expected to carry the bullet the full 0.5, from y 1
		// to 0.5. Three more steps reach the player.
		Bullet bullet = Shoot("b1", 0, 1);
		bullet.bulletAngle = 0.75f;
		bullet.bulletSpeed = 0.5f;
		Frames(1);
		Assert.Equal(0.5f, bullet.transform.position.y, 3);
		Assert.Empty(Events("Player"));
		Frames(3);
		Assert.Contains("DEAD", Events("Player"));
	}

	[Fact]
	public void BulletSparesAnInvinciblePlayerAndTheIgnoredPropertyAndPoolsOffScreen()
	{
		StartRun();
		Bullet bullet = Shoot("b1", 0, -1);
		Data.isPlayerInvincible = true;
		Frames(1);
		Data.isPlayerInvincible = false;
		Data.ignoreBulletProperty = bullet.bulletProperty;
		Frames(1);
		Assert.Empty(Events("Player"));

		// The bullet's own x and y fields are moved along with its transform to y 3.5, so the
		// bullet is off screen whichever of them it reads.
		bullet.transform.position = new Vector3(0, 3.5f, 0);
		bullet.x = 0;
		bullet.y = 3.5f;
		Frames(1);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Same(Data.poolManager, bullet.transform.parent);
	}

	[Fact]
	public void CoinHomesInAndIsCollected()
	{
		StartRun();
		// A coin spawned at the origin at speed 0.05 should reach the player within 20 frames.
		// Collecting it counts it, updates the coin text, plays the coin sound under SoundManager
		// and turns the pooled object back to RED.
		Bullet coin = Shoot("c1", 0, 0);
		coin.bulletProperty = BULLET_PROPERTY.COIN;
		coin.bulletSpeed = 0.05f;
		Frames(20);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal(1, Data.currentCoinInStage);
		Assert.Equal("1", Data.currentCoinText.text);
		Assert.Equal(BULLET_PROPERTY.RED, coin.bulletProperty);
		Assert.NotNull(Find("SoundManager/coin"));
	}

	[Fact]
	public void BoundaryPoolsOnlyEnemyBullets()
	{
		StartRun();
		Bullet bullet = Shoot("b1", 0, 1);
		Bullet coin = Shoot("c1", 1, 1);
		// Both objects leave the boundary's trigger, but only the untagged bullet is pooled; the
		// coin, tagged Coin, stays active.
		coin.tag = "Coin";
		EngineHost.TriggerExit2D(Find("BulletBoundary"), coin.GetComponent<Collider2D>());
		EngineHost.TriggerExit2D(Find("BulletBoundary"), bullet.GetComponent<Collider2D>());
		Assert.True(coin.gameObject.activeSelf);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Same(Data.poolManager, bullet.transform.parent);
	}

	[Fact]
	public void BombChargesThenFiresItsEventAndTheNextChargeIsLonger()
	{
		StartRun();
		ButtonBombCharger charger = ButtonBombCharger.instance;
		// The steps last a full second each. The button is not ready after 5 s plus StartRun's
		// 1/60 s frame, and ready after 7 s, so the first charge takes more than 5 and at most 7
		// seconds. After firing, the next charge is 8 s and the fill restarts at 0.
		Frames(5, 1f);
		Assert.False(Get<Button>("ButtonBomb").interactable);
		Frames(2, 1f);
		Assert.True(Get<Button>("ButtonBomb").interactable);
		charger.OnClick();
		Fsm bombs = Get<PlayMakerFSM>("BombController").Fsm;
		Assert.Equal(new[] { "bomb001" }, bombs.TakeEvents());
		Assert.Equal(0.5f, bombs.GetFsmFloat("bombTime").Value);
		Assert.Same(Find("BombController/bomb001"), bombs.GetFsmGameObject("bombEffect").Value);
		Assert.Equal(8f, charger.totalTimeCharge);
		Assert.Equal(0f, Get<Image>("ButtonBomb").fillAmount);
	}

	[Fact]
	public void BombActionsClearOrConvertTheirArea()
	{
		StartRun();
		// The positions pin each area. The front strip of width 1 takes (0.5, 2) but not (1.5, 2)
		// or (0.5, -1.5). The range of 1 then takes (0.5, -1.5) but not (1.5, 2). The 2 by 1 box
		// takes (2, 0) but not (0, 0.5).
		Bullet front = Shoot("front", 0.5f, 2), behind = Shoot("behind", 0.5f, -1.5f), side = Shoot("side", 1.5f, 2);
		Act("ShootingScreen", new DeleteBulletFront { bombWidth = 1f });
		Assert.False(front.gameObject.activeSelf);
		Assert.True(behind.gameObject.activeSelf && side.gameObject.activeSelf);

		Act("ShootingScreen", new DeleteBulletInRange { bombRange = 1f });
		Assert.False(behind.gameObject.activeSelf);
		Assert.True(side.gameObject.activeSelf);

		Bullet edge = Shoot("edge", 2, 0), outside = Shoot("outside", 0, 0.5f);
		Act("ShootingScreen", new ConvertBulletToCoinInBox { bombWidth = 2f, bombHeight = 1f });
		Assert.Equal(BULLET_PROPERTY.COIN, edge.bulletProperty);
		Assert.Equal("Coin", edge.tag);
		Assert.NotEqual(BULLET_PROPERTY.COIN, outside.bulletProperty);
		Assert.NotEqual(BULLET_PROPERTY.COIN, side.bulletProperty);

		// The same action is entered again after the screen is emptied and after one new bullet,
		// so each OnEnter checks the bullets anew. Events takes the queued events, which is why
		// each check sees just one.
		var exist = Act("ShootingScreen", new AnyBulletExist { isExist = new FsmEvent("yes"), isNotExist = new FsmEvent("no") });
		Assert.Equal(new[] { "yes" }, Events("ShootingScreen"));
		Act("ShootingScreen", new ConvertBulletToCoin());
		Assert.Equal(Data.coinSprite, side.GetComponent<SpriteRenderer>().sprite);
		Act("ShootingScreen", new DeleteAllBullet());
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		exist.OnEnter();
		Assert.Equal(new[] { "no" }, Events("ShootingScreen"));
		Shoot("last", 0, 0);
		exist.OnEnter();
		Assert.Equal(new[] { "yes" }, Events("ShootingScreen"));
	}

	[Fact]
	public void FinalActionChargesOverItsCoolTimeAndSendsItsEvent()
	{
		StartRun();
		// With 1 s steps the final attack is not ready at 9 s but is ready at 11 s. Firing gives
		// the effect and the boss's damage variable separate FA001 objects.
		Frames(9, 1f);
		Assert.False(Get<Button>("ButtonFinalAttack").interactable);
		Frames(2, 1f);
		Assert.True(Get<Button>("ButtonFinalAttack").interactable);
		Assert.Same(Data.finalAction["FA001"].faImage, Get<Image>("ButtonFinalAttack").sprite);
		ButtonFACharger.instance.OnClick();
		Assert.Equal(new[] { "FA001" }, Events("FinalAttackController"));
		GameObject effect = Get<PlayMakerFSM>("FinalAttackController").Fsm.GetFsmGameObject("effectPrefab").Value;
		GameObject damaged = Data.bossObject.GetComponent<PlayMakerFSM>().Fsm.GetFsmGameObject("damagedPrefab").Value;
		Assert.Equal(new[] { "FA001", "FA001" }, new[] { effect.name, damaged.name });
		Assert.NotSame(effect, damaged);
		Assert.Equal(0f, Get<Image>("ButtonFinalAttack").fillAmount);
	}

	[Fact]
	public void HudFollowsTheSavedPositions()
	{
		// panelPosition 3 anchors the attack panel top right at offset (-50, -80) with a 540 by
		// 250 rect. buttonPosition 2 gives the bomb button a bottom-right pivot. The coin frame is
		// anchored bottom left.
		NewGuest();
		Data.playerInfo.panelPosition = 3;
		Data.playerInfo.buttonPosition = 2;
		Find("ShootingScreen").SetActive(true);
		RectTransform panel = Get<RectTransform>("PanelAttackButton");
		Assert.Equal(Vector2.one, panel.anchorMin);
		Assert.Equal(new Vector2(-50, -80), panel.anchoredPosition);
		Assert.Equal(540f, panel.rect.width);
		Assert.Equal(250f, panel.rect.height);
		Assert.Equal(new Vector2(1, 0), Get<RectTransform>("ButtonBomb").pivot);
		Assert.Equal(Vector2.zero, Get<RectTransform>("PanelCoinFrame").anchorMin);
	}

	[Fact]
	public void DragMovesThePlayerInsideTheBoundary()
	{
		StartRun();
		var move = Get<PlayerMove>("PlayerMove");
		// A 96 pixel drag to the right puts the player at x 0.5, y -1. Dragging to the screen's
		// corner stops at (-1.7, -2.3).
		var drag = new PointerEventData { pressPosition = new Vector2(540, 960), position = new Vector2(540 + 96, 960) };
		move.OnBeginDrag(drag);
		move.OnDrag(drag);
		Assert.Equal(0.5f, Data.playerObject.transform.localPosition.x, 3);
		Assert.Equal(-1f, Data.playerObject.transform.localPosition.y, 3);
		drag.position = new Vector2(0, 0);
		move.OnDrag(drag);
		Assert.Equal(-1.7f, Data.playerObject.transform.localPosition.x, 3);
		Assert.Equal(-2.3f, Data.playerObject.transform.localPosition.y, 3);
	}

	[Fact]
	public void HudHelpersShowLivesGoldAndHandOnObjectsAndEvents()
	{
		NewGuest();
		Data.live = 3;
		Data.playerInfo.userGold = 1234;
		Find("ReadyScreen").SetActive(true);
		Find("ShootingScreen").SetActive(true);
		Assert.Equal(new Vector2(128, 64), Get<RawImage>("IconPlayerRemain").rectTransform.sizeDelta);
		Assert.Equal(2f, Get<RawImage>("IconPlayerRemain").uvRect.width);
		Assert.Equal("1234", Get<Text>("CoinText").text);

		var get = Act("ShootingScreen", new GetDataManagerObject { objectType = OBJECT_TYPE.BOSS_OBJECT, targetObject = new FsmGameObject() });
		Assert.Same(Data.bossObject, get.targetObject.Value);
		Get<MessageSender>("MessageSender").SendEvent();
		Assert.Equal(new[] { "done" }, Events("ShootingScreen"));
		Frames(3);
		Assert.True(Get<ParticleSystem>("UnscaledTimeParticle").time > 0f);
	}

	[Fact]
	public void EmptyTableLogsAnErrorAndGivesNoTable()
	{
		string log = Output(() => Assert.Null(Data.GetTableFromCSV(null)));
		Assert.Contains("TextAsset Not Found", log);
	}
}

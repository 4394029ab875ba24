// The example's scene, built in code as the engine's scene file held it: the objects that the
// scripts find by name, tag or type, with the inspector fields set. SceneManager.LoadScene(0)
// builds it anew. The tests use the same builder.
using System.Collections.Generic;
using Fungus;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every object comes from Make, and Build and its helpers wire references between objects, so an
/// object must exist before any field that points at it is set.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Each ID names one ready-screen button, e.g. ButtonBuyItem_item003 with itemID "item003".
	/// </summary>
	public static readonly string[] ShopItems = { "item001", "item002", "item003", "item004", "item005" };
	/// <summary>
	/// Each ID names an empty child of BombController.
	/// </summary>
	public static readonly string[] BombIDs = { "bomb001", "bomb002", "bomb003", "bomb004" };

	public static void Build()
	{
		// ShootingScreen is made and deactivated first so that DataManager and PurchaseManager can
		// be handed it. BuildShootingScreen adds its contents at the end, and the screen stays
		// inactive until a command or script activates it.
		GameObject shooting = Make("ShootingScreen", null, true, typeof(PlayMakerFSM));
		shooting.SetActive(false);
		// CurrentCoinText starts at the root so DataManager can hold it. BuildShootingScreen later
		// moves it under PanelCoinFrame.
		Text currentCoinText = Make("CurrentCoinText", null, true, typeof(Text)).GetComponent<Text>();
		// The bullet is a plain, non-UI object tagged EnemyBullet on layer 10. It is kept inactive
		// and given to DataManager as bulletPrefab.
		GameObject bullet = Make("Bullet", shooting.transform, false, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Bullet));
		bullet.tag = "EnemyBullet";
		bullet.layer = 10;
		bullet.GetComponent<Bullet>().bulletID = "bullet001";
		bullet.SetActive(false);

		GameObject dataManager = Make("DataManager", null, false, typeof(DataManager));
		// PoolManager and BackKeyManager carry nothing but a Transform and exist only as named
		// children of DataManager.
		Make("PoolManager", dataManager.transform, false);
		Make("BackKeyManager", dataManager.transform, false);
		DataManager data = dataManager.GetComponent<DataManager>();
		data.shootingScene = shooting.transform;
		data.currentCoinText = currentCoinText;
		data.bulletPrefab = bullet;

		Make("Localization", null, false, typeof(Localization));
		// The camera, player and boss carry the tags MainCamera, Player and Boss. The boss starts
		// three units above the player, at y = 2 against y = -1.
		Make("Main Camera", null, false, typeof(Camera)).tag = "MainCamera";
		GameObject player = Make("Player", null, false, typeof(PlayMakerFSM));
		player.tag = "Player";
		player.transform.position = new Vector3(0, -1, 0);
		GameObject boss = Make("Boss", null, false, typeof(PlayMakerFSM));
		boss.tag = "Boss";
		boss.transform.position = new Vector3(0, 2, 0);
		Make("SoundManager", null, false, typeof(SoundManager));

		// One PanelCash serves PurchaseManager as both readyScenePanelCash and gameScenePanelCash.
		PanelCash panelCash = BuildReadyScreen();
		PurchaseManager purchase = Make("PurchaseManager", null, false, typeof(PurchaseManager)).GetComponent<PurchaseManager>();
		purchase.readyScenePanelCash = panelCash;
		purchase.gameScenePanelCash = panelCash;
		purchase.shootingScene = shooting;
		BuildShootingScreen(shooting, currentCoinText);
	}

	static PanelCash BuildReadyScreen()
	{
		// ReadyScreen starts inactive. Its one PlayMakerFSM is the readyScene of every item
		// button, ButtonAds and both popups, and Program.Call reads the item buttons'
		// readyScene.Fsm.Events to see whether a click sent "purchase item".
		GameObject ready = Make("ReadyScreen", null, true, typeof(PlayMakerFSM));
		ready.SetActive(false);
		PlayMakerFSM readyFsm = ready.GetComponent<PlayMakerFSM>();
		// The FSM's game-object variables textItemName and textItemDesc point at two text objects
		// under the ready screen.
		readyFsm.Fsm.GetFsmGameObject("textItemName").Value = Make("TextItemName", ready.transform, true, typeof(Text));
		readyFsm.Fsm.GetFsmGameObject("textItemDesc").Value = Make("TextItemDesc", ready.transform, true, typeof(Text));
		readyFsm.Fsm.GetFsmGameObject("buttonPurchase");

		foreach (string id in ShopItems)
		{
			// Every item button gets children named Check and Price, so these names repeat five
			// times. Program.Find needs a path such as "ButtonBuyItem_item002/Price" to reach any
			// but the first.
			GameObject go = Make("ButtonBuyItem_" + id, ready.transform, true, typeof(Image), typeof(Button), typeof(ButtonBuyItem));
			ButtonBuyItem buy = go.GetComponent<ButtonBuyItem>();
			buy.itemID = id;
			buy.readyScene = readyFsm;
			buy.imageCheck = Make("Check", go.transform, true, typeof(Image)).GetComponent<Image>();
			buy.priceText = Make("Price", go.transform, true, typeof(Text)).GetComponent<Text>();
		}

		GameObject ads = Make("ButtonAds", ready.transform, true, typeof(Image), typeof(Button), typeof(ButtonAds));
		// ButtonAds gets its own Check child with its Image disabled; that child is not stored in
		// any field here.
		Make("Check", ads.transform, true, typeof(Image)).GetComponent<Image>().enabled = false;
		ads.GetComponent<ButtonAds>().readyScene = readyFsm;

		// The one CoinText is passed to both equip popups, so both hold the same text object.
		Text coinText = BuildPanelCoin(ready.transform);
		BuildEquipPopup("EquipPopupFA", POPUP_TYPE.FINAL_ACTION, ready.transform, readyFsm, coinText);
		BuildEquipPopup("EquipPopupBomb", POPUP_TYPE.BOMB, ready.transform, readyFsm, coinText);
		// Each equip button carries one of the two popup types, matching the two popups built just
		// above.
		Make("ButtonEquipFA", ready.transform, true, typeof(Image), typeof(ButtonEquip)).GetComponent<ButtonEquip>().popupType = POPUP_TYPE.FINAL_ACTION;
		Make("ButtonEquipBomb", ready.transform, true, typeof(Image), typeof(ButtonEquip)).GetComponent<ButtonEquip>().popupType = POPUP_TYPE.BOMB;

		GameObject cash = Make("PanelCash", ready.transform, true, typeof(PanelCash), typeof(PlayMakerFSM));
		cash.SetActive(false);
		PanelCash panelCash = cash.GetComponent<PanelCash>();
		// The first PanelCoin under the ready screen, counting inactive objects, is the one
		// BuildPanelCoin made, since no other is built there.
		panelCash.panelCoin = ready.GetComponentsInChildren<PanelCoin>(true)[0];
		// The product button sits in PanelCash/Grid and starts inactive. It becomes
		// PanelCash.dummy with empty IDs and its title, description, price and icon already wired.
		GameObject product = Make("ButtonProduct", Make("Grid", cash.transform, true).transform, true, typeof(Image), typeof(Button), typeof(ButtonProduct));
		product.SetActive(false);
		ButtonProduct template = product.GetComponent<ButtonProduct>();
		template.textTitle = Make("Title", product.transform, true, typeof(Text)).GetComponent<Text>();
		template.textDescription = Make("Description", product.transform, true, typeof(Text)).GetComponent<Text>();
		template.textPrice = Make("Price", product.transform, true, typeof(Text)).GetComponent<Text>();
		template.iconProduct = Make("Icon", product.transform, true, typeof(Image)).GetComponent<Image>();
		template.productID = "";
		template.itemID = "";
		panelCash.dummy = template;

		// Of the three panels built next, only PanelSelectBoss is left active.
		BuildPanelConfig(ready.transform);
		BuildPanelSelectBoss(ready.transform);
		BuildPanelAchievement(ready.transform);
		Make("ButtonEnableGuestMode", ready.transform, true, typeof(Image), typeof(Button), typeof(ButtonEnableGuestMode));
		return panelCash;
	}

	static Text BuildPanelCoin(Transform parent)
	{
		GameObject go = Make("PanelCoin", parent, true, typeof(PanelCoin));
		Text text = Make("CoinText", go.transform, true, typeof(Text)).GetComponent<Text>();
		// The text is both wired into PanelCoin and returned for the equip popups to use.
		go.GetComponent<PanelCoin>().coinText = text;
		return text;
	}

	static void BuildEquipPopup(string name, POPUP_TYPE type, Transform parent, PlayMakerFSM readyFsm, Text coinText)
	{
		// The popup's own TextConverter also becomes its panelConverter, and the popup starts
		// inactive with the given type.
		GameObject go = Make(name, parent, true, typeof(ToggleGroup), typeof(TextConverter), typeof(EquipPopup));
		go.SetActive(false);
		EquipPopup popup = go.GetComponent<EquipPopup>();
		popup.popupType = type;
		popup.readyScene = readyFsm;
		popup.coinText = coinText;
		popup.panelConverter = go.GetComponent<TextConverter>();
		popup.nameText = Make("Name", go.transform, true, typeof(Text)).GetComponent<Text>();
		popup.descText = Make("Desc", go.transform, true, typeof(Text)).GetComponent<Text>();
		popup.buttonEquip = Make("ButtonEquip", go.transform, true, typeof(Image), typeof(Button)).GetComponent<Button>();
		// PopupItem is an inactive template holding a Toggle, a Price text, a back-reference to
		// its popup and an empty itemID; it is stored as the popup's dummy.
		GameObject item = Make("PopupItem", go.transform, true, typeof(Image), typeof(Toggle), typeof(PopupItem));
		item.SetActive(false);
		PopupItem template = item.GetComponent<PopupItem>();
		template.toggle = item.GetComponent<Toggle>();
		template.priceText = Make("Price", item.transform, true, typeof(Text)).GetComponent<Text>();
		template.equipPopup = popup;
		template.itemID = "";
		popup.dummy = template;
	}

	static void BuildPanelConfig(Transform parent)
	{
		GameObject go = Make("PanelConfig", parent, true, typeof(TextConverter), typeof(PlayMakerFSM), typeof(PanelConfig));
		go.SetActive(false);
		PanelConfig config = go.GetComponent<PanelConfig>();
		config.toggleBGM = Make("ToggleBGM", go.transform, true, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
		config.toggleSE = Make("ToggleSE", go.transform, true, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
		config.textFramerate = Make("TextFramerate", go.transform, true, typeof(Text)).GetComponent<Text>();
		config.textFramerate.text = "Terms=optionFrameBtn01";
		config.textGPGSButton = Make("TextGPGSButton", go.transform, true, typeof(Text)).GetComponent<Text>();
		config.textDesc = Make("TextDesc", go.transform, true, typeof(Text)).GetComponent<Text>();
		config.panelCredit = Make("PanelCredit", go.transform, true);
		config.panelCredit.SetActive(false);
		GameObject preview = Make("Preview", go.transform, true);
		// 540 by 960 is half of PanelButtons' 1080 by 1920 in each direction. IconPanel sits in
		// Preview, and IconFA and IconBomb sit in IconPanel.
		preview.GetComponent<RectTransform>().sizeDelta = new Vector2(540, 960);
		config.iconPanel = Make("IconPanel", preview.transform, true, typeof(Image)).GetComponent<RectTransform>();
		// A RectTransform is a Transform, so iconPanel serves directly as Make's parent.
		config.iconFA = Make("IconFA", config.iconPanel, true, typeof(Image)).GetComponent<RectTransform>();
		config.iconBomb = Make("IconBomb", config.iconPanel, true, typeof(Image)).GetComponent<RectTransform>();
		config.configTextConverter = go.GetComponent<TextConverter>();
	}

	static void BuildPanelSelectBoss(Transform parent)
	{
		GameObject go = Make("PanelSelectBoss", parent, true, typeof(TextConverter), typeof(PanelSelectBoss));
		PanelSelectBoss select = go.GetComponent<PanelSelectBoss>();
		select.illustShadow = Make("IllustShadow", go.transform, true, typeof(RawImage), typeof(Animator)).GetComponent<RawImage>();
		// IllustBackground is the only non-UI child, a SpriteRenderer under a UI panel, while
		// IllustShadow pairs a RawImage with an Animator.
		select.illustBackground = Make("IllustBackground", go.transform, false, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		select.textConverter = go.GetComponent<TextConverter>();
		select.nameBossText = Make("NameBoss", go.transform, true, typeof(Text)).GetComponent<Text>();
		select.descBossText = Make("DescBoss", go.transform, true, typeof(Text)).GetComponent<Text>();
		select.buttonPrevBoss = Make("ButtonPrevBoss", go.transform, true, typeof(Image), typeof(Button)).GetComponent<Button>();
		select.buttonNextBoss = Make("ButtonNextBoss", go.transform, true, typeof(Image), typeof(Button)).GetComponent<Button>();
	}

	static void BuildPanelAchievement(Transform parent)
	{
		GameObject go = Make("PanelAchievement", parent, true, typeof(PlayMakerFSM), typeof(PanelAchievement));
		go.SetActive(false);
		PanelAchievement panel = go.GetComponent<PanelAchievement>();
		ScrollRect scroll = Make("ScrollView", go.transform, true, typeof(ScrollRect)).GetComponent<ScrollRect>();
		RectTransform grid = Make("Grid", scroll.transform, true).GetComponent<RectTransform>();
		// The same Grid is both the ScrollView's content and the panel's grid.
		scroll.content = grid;
		panel.scrollRect = scroll;
		panel.grid = grid;
		// Four rows are built, named ButtonAchievement1 to ButtonAchievement4 from i + 1, each
		// 1000 by 200 with an empty currentAchieveID and six child widgets wired.
		for (int i = 0; i < 4; i++)
		{
			GameObject row = Make("ButtonAchievement" + (i + 1), grid, true, typeof(TextConverter), typeof(ButtonAchievement));
			row.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 200);
			ButtonAchievement button = row.GetComponent<ButtonAchievement>();
			button.currentAchieveID = "";
			button.textTitle = Make("Title", row.transform, true, typeof(Text)).GetComponent<Text>();
			button.textDesc = Make("Desc", row.transform, true, typeof(Text)).GetComponent<Text>();
			button.iconReward = Make("IconReward", row.transform, true, typeof(Image)).GetComponent<Image>();
			button.sliderProgress = Make("Progress", row.transform, true, typeof(Slider)).GetComponent<Slider>();
			button.textProgress = Make("TextProgress", row.transform, true, typeof(Text)).GetComponent<Text>();
			button.textRewardCount = Make("RewardCount", row.transform, true, typeof(Text)).GetComponent<Text>();
		}
	}

	static void BuildShootingScreen(GameObject shooting, Text currentCoinText)
	{
		Transform root = shooting.transform;
		PanelButtons buttons = Make("PanelButtons", root, true, typeof(PanelButtons)).GetComponent<PanelButtons>();
		buttons.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
		buttons.panelCoinFrame = Make("PanelCoinFrame", buttons.transform, true, typeof(Image)).GetComponent<RectTransform>();
		// worldPositionStays false keeps the text's local values as created when it moves from the
		// root into the frame.
		currentCoinText.transform.SetParent(buttons.panelCoinFrame, false);
		buttons.buttonPause = Make("ButtonPause", buttons.transform, true, typeof(Image), typeof(Button)).GetComponent<RectTransform>();
		buttons.panelAttackButton = Make("PanelAttackButton", buttons.transform, true).GetComponent<RectTransform>();

		// Both controllers are plain objects with a PlayMakerFSM, and each is handed to one
		// charger button below.
		PlayMakerFSM finalAttack = Make("FinalAttackController", root, false, typeof(PlayMakerFSM)).GetComponent<PlayMakerFSM>();
		PlayMakerFSM bombController = Make("BombController", root, false, typeof(PlayMakerFSM)).GetComponent<PlayMakerFSM>();
		foreach (string id in BombIDs) Make(id, bombController.transform, false);
		GameObject fa = Make("ButtonFinalAttack", buttons.panelAttackButton, true, typeof(Image), typeof(Button), typeof(ButtonFACharger));
		fa.GetComponent<ButtonFACharger>().finalAttackController = finalAttack;
		// Both charger images start empty, with fillAmount 0.
		fa.GetComponent<Image>().fillAmount = 0f;
		buttons.buttonFinalAttack = fa.GetComponent<RectTransform>();
		GameObject bomb = Make("ButtonBomb", buttons.panelAttackButton, true, typeof(Image), typeof(Button), typeof(ButtonBombCharger));
		bomb.GetComponent<ButtonBombCharger>().bombController = bombController;
		bomb.GetComponent<Image>().fillAmount = 0f;
		buttons.buttonBomb = bomb.GetComponent<RectTransform>();

		GameObject remain = Make("IconPlayerRemain", root, true, typeof(RawImage), typeof(IconPlayerRemain));
		// The remain icon gets a 64 by 64 texture named icon_remain.
		remain.GetComponent<RawImage>().texture = new Texture2D { name = "icon_remain", width = 64, height = 64 };

		GameObject playerBoundary = Make("PlayerBoundary", root, false, typeof(BoxCollider2D));
		// The player's box is 3.4 by 4.6 and goes to PlayerMove. The bullet box, at 4 by 5, is 0.6
		// wider and 0.4 taller.
		playerBoundary.GetComponent<BoxCollider2D>().size = new Vector2(3.4f, 4.6f);
		Make("PlayerMove", root, true, typeof(PlayerMove)).GetComponent<PlayerMove>().boundary = playerBoundary.GetComponent<BoxCollider2D>();
		GameObject bulletBoundary = Make("BulletBoundary", root, false, typeof(BoxCollider2D), typeof(DestroyByBoundary));
		bulletBoundary.GetComponent<BoxCollider2D>().size = new Vector2(4f, 5f);

		// PanelResult gets seven text children, one for each of its result fields.
		GameObject result = Make("PanelResult", root, true, typeof(TextConverter), typeof(PanelResult));
		PanelResult panelResult = result.GetComponent<PanelResult>();
		panelResult.textResultTime = Make("TextResultTime", result.transform, true, typeof(Text)).GetComponent<Text>();
		panelResult.textResultCloth = Make("TextResultCloth", result.transform, true, typeof(Text)).GetComponent<Text>();
		panelResult.textResultFA = Make("TextResultFA", result.transform, true, typeof(Text)).GetComponent<Text>();
		panelResult.textResultBomb = Make("TextResultBomb", result.transform, true, typeof(Text)).GetComponent<Text>();
		panelResult.textResultGetBanana = Make("TextResultGetBanana", result.transform, true, typeof(Text)).GetComponent<Text>();
		panelResult.textResultAchievement = Make("TextResultAchievement", result.transform, true, typeof(Text)).GetComponent<Text>();
		panelResult.textResultBananaResult = Make("TextResultBananaResult", result.transform, true, typeof(Text)).GetComponent<Text>();

		Make("MessageSender", root, false, typeof(MessageSender));
		// UnscaledTimeParticle pairs a ParticleSystem with the script of that name on a plain
		// object.
		Make("UnscaledTimeParticle", root, false, typeof(ParticleSystem), typeof(UnscaledTimeParticle));
	}

	/// <summary>
	/// With ui true a RectTransform is listed first, so the object gets it instead of a plain
	/// Transform. The other types follow in the given order.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool ui, params System.Type[] components)
	{
		var types = new List<System.Type>();
		if (ui) types.Add(typeof(RectTransform));
		types.AddRange(components);
		GameObject go = new GameObject(name, types.ToArray());
		// worldPositionStays false keeps local position, rotation and scale as created, and a null
		// parent leaves the object at the scene root.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}
}

// The item shop, the equip popups, the cash shop and the rewarded ad, driven through the ready
// screen of the example's scene.
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public abstract class ShopTest : SceneTest
{
	/// <summary>
	/// Reads the state machine on the ready screen, which the tap handlers use to receive events
	/// and the button that raised them.
	/// </summary>
	protected static Fsm ReadyFsm { get { return Get<PlayMakerFSM>("ReadyScreen").Fsm; } }
	/// <summary>
	/// Counts a text as red when its green channel is below half, so the check holds for any shade
	/// with little green and does not need the exact price color.
	/// </summary>
	protected static bool Red(Text text) { return text.color.g < 0.5f; }

	// The store's answer for a product: the call a paid purchase would get.
	protected static void Paid(string product)
	{
		// Builds the purchase event for the product's full store ID and hands it straight to
		// ProcessPurchase, giving the paid result that the store's own purchase call in these
		// tests never gives.
		PurchaseManager.instance.ProcessPurchase(new PurchaseEventArgs(PurchaseManager.instance.controller.products.WithID("lab.melsario.sonnabanana." + product)));
	}

	protected static ButtonBuyItem Refreshed(string itemID)
	{
		ButtonBuyItem buy = Get<ButtonBuyItem>("ButtonBuyItem_" + itemID);
		// Refreshes before returning because interactable, price color and the check mark are only
		// recomputed here, so a test that changes gold or ownership must call this again before
		// asserting.
		buy.RefreshButton();
		return buy;
	}

	protected static EquipPopup OpenPopup(string name)
	{
		// Waits one frame after activation so the popup can build and set up its items before the
		// test reads them.
		Find(name).SetActive(true);
		Frames(1);
		return Get<EquipPopup>(name);
	}
}

public class ShopItemTests : ShopTest
{
	[Fact]
	public void BuyingAnItemPaysGoldOwnsItAndSavesIt()
	{
		OpenReady();
		Data.playerInfo.userGold = 1000;
		ButtonBuyItem buy = Refreshed("item002");
		Assert.True(buy.GetComponent<Button>().interactable);
		Assert.Equal("500", buy.priceText.text);

		buy.OnClick();
		// The click does not buy; it only sends "purchase item" and stores the button in the
		// machine's buttonPurchase variable for the confirm step.
		Assert.Equal(new[] { "purchase item" }, Events("ReadyScreen"));
		Assert.Same(buy.gameObject, ReadyFsm.GetFsmGameObject("buttonPurchase").Value);
		Assert.Equal("Names=name_item002", Get<Text>("TextItemName").text);
		Assert.Equal("Descs=desc_item002", Get<Text>("TextItemDesc").text);

		// Calls Purchase directly in place of the machine's confirm step, then refreshes so the
		// button shows the owned state.
		buy.Purchase();
		buy.RefreshButton();
		Assert.Equal(500, Data.playerInfo.userGold);
		Assert.Contains("item002", Data.userItem);
		// Checks the save JSON as well as the in-memory list, so the purchase must be written out
		// as a single entry.
		Assert.Equal("item002", Data.saveJSON.GetField("userItem").list.Single().str);
		Assert.True(buy.imageCheck.enabled);
		Assert.False(buy.priceText.enabled);
		Assert.False(buy.GetComponent<Button>().interactable);
	}

	[Fact]
	public void ShortOfGoldLockedAndOwnedItemsCannotBeBought()
	{
		// The owned item is added before the ready screen is activated, so the screen's first
		// build already sees it.
		NewGuest();
		Data.userItem.Add("item003");
		Find("ReadyScreen").SetActive(true);
		Frames(1);

		// 299 gold is too little for item001: the button is off and its price is red; at 1000 gold
		// the price is no longer red.
		Data.playerInfo.userGold = 299;
		Assert.False(Refreshed("item001").GetComponent<Button>().interactable);
		Assert.True(Red(Get<ButtonBuyItem>("ButtonBuyItem_item001").priceText));
		Data.playerInfo.userGold = 1000;
		Assert.False(Red(Refreshed("item001").priceText));
		// item004 stays off even with 1000 gold.
		Assert.False(Refreshed("item004").GetComponent<Button>().interactable);
		ButtonBuyItem owned = Refreshed("item003");
		Assert.False(owned.GetComponent<Button>().interactable);
		Assert.True(owned.imageCheck.enabled);
	}

	[Fact]
	public void GodVersionItemOffersTheGodVersionWhichTheStoreLeavesUnpaid()
	{
		OpenReady();
		ButtonBuyItem god = Refreshed("item005");
		Assert.True(god.GetComponent<Button>().interactable);
		// Before the god version is bought, clicking this item sends "open god version" and not
		// "purchase item".
		god.OnClick();
		Assert.Equal(new[] { "open god version" }, Events("ReadyScreen"));
		Assert.Contains("Store: purchase of lab.melsario.sonnabanana.godversion not paid", Output(god.BuyGodVersion));
		Assert.False(Data.isGodVersion);

		// Once the god version is paid, the button is off after a refresh, yet a click now sends
		// "purchase item".
		Paid("godversion");
		Assert.False(Refreshed("item005").GetComponent<Button>().interactable);
		god.OnClick();
		Assert.Equal(new[] { "purchase item" }, Events("ReadyScreen"));
	}

	[Fact]
	public void ExampleCallsReachOnlyWhatATapOrTheStateMachineCould()
	{
		OpenReady();
		string said = Output(() =>
		{
			foreach (string line in new[] {
				"active EquipPopupFA true", "frames 1",
				"call EquipPopupFA/FA004 PopupItem.OnValueChanged true", "call EquipPopupFA EquipPopup.EquipSelectedItem",
				"call ButtonBuyItem_item005 ButtonBuyItem.OnClick", "call ButtonBuyItem_item005 ButtonBuyItem.Purchase",
				"call ButtonBuyItem_item004 ButtonBuyItem.Purchase", "call ButtonBuyItem_item001 ButtonBuyItem.OnClick",
				"set DataManager DataManager.playerInfo.userGold 1000",
				"call ButtonBuyItem_item002 ButtonBuyItem.OnClick", "call ButtonBuyItem_item001 ButtonBuyItem.Purchase",
				"call ButtonBuyItem_item002 ButtonBuyItem.Purchase" })
				Program.Run(line);
		});
		// Splitting on the marker gives one more piece than there are markers, so five refused
		// lines give six pieces. The end state shows that, of all these lines, only the purchase
		// of item002 took effect: FA001 is still equipped and 1000 − 500 leaves 500 gold.
		Assert.Equal(5, said.Split("refused:").Length - 1);
		Assert.Equal("FA001", Data.playerInfo.userFA);
		Assert.Equal(new[] { "item002" }, Data.userItem);
		Assert.Equal(500, Data.playerInfo.userGold);
	}
}

public class ShopEquipTests : ShopTest
{
	[Fact]
	public void ChoosingAndEquippingAnFAPaysAndShowsItsIcon()
	{
		OpenReady();
		Data.playerInfo.userGold = 1000;
		EquipPopup popup = OpenPopup("EquipPopupFA");
		// The popup lists its four items in child order, with FA001 selected at first.
		Assert.Equal(new[] { "FA001", "FA002", "FA003", "FA004" }, popup.GetComponentsInChildren<PopupItem>().Select(p => p.name));
		Assert.True(Get<Toggle>("EquipPopupFA/FA001").isOn);

		Get<PopupItem>("EquipPopupFA/FA002").OnValueChanged(true);
		Assert.Equal("Banana Dash", popup.nameText.text);
		Assert.Equal("Dash straight at the boss.", popup.descText.text);
		Assert.True(popup.buttonEquip.interactable);

		popup.EquipSelectedItem();
		// Equipping FA002 takes 500 of the 1000 gold, and the popup's coin text shows the 500 that
		// remain.
		Assert.Equal(500, Data.playerInfo.userGold);
		Assert.Equal("FA002", Data.playerInfo.userFA);
		Assert.Equal("500", popup.coinText.text);
		Get<ButtonEquip>("ButtonEquipFA").RefreshButton();
		// Waits a few frames after the refresh so the new sprite is in place before it is
		// compared.
		Frames(3);
		Assert.Same(Data.buttons.Single(b => b.name == "FA002"), Get<Image>("ButtonEquipFA").sprite);
	}

	[Fact]
	public void LockedAndGodVersionItemsCannotBeChosenUntilTheGodVersionIsBought()
	{
		OpenReady();
		// With 600 gold, bomb002 at 800 shows a red price, while FA002, which cost 500 above, does
		// not.
		Data.playerInfo.userGold = 600;
		OpenPopup("EquipPopupFA");
		OpenPopup("EquipPopupBomb");
		foreach (string path in new[] { "EquipPopupFA/FA003", "EquipPopupFA/FA004", "EquipPopupBomb/bomb003", "EquipPopupBomb/bomb004" })
			Assert.False(Get<Toggle>(path).interactable, path);
		Assert.True(Get<Toggle>("EquipPopupBomb/bomb002").interactable);
		// bomb001 shows no price.
		Assert.Equal("", Get<PopupItem>("EquipPopupBomb/bomb001").priceText.text);
		Assert.Equal("800", Get<PopupItem>("EquipPopupBomb/bomb002").priceText.text);
		Assert.True(Red(Get<PopupItem>("EquipPopupBomb/bomb002").priceText));
		Assert.False(Red(Get<PopupItem>("EquipPopupFA/FA002").priceText));

		// Toggling the popup off and on makes it recompute its items after the paid god version:
		// FA004 becomes selectable, while FA003 stays locked.
		Paid("godversion");
		Find("EquipPopupFA").SetActive(false);
		Find("EquipPopupFA").SetActive(true);
		Assert.True(Get<Toggle>("EquipPopupFA/FA004").interactable);
		Assert.False(Get<Toggle>("EquipPopupFA/FA003").interactable);
	}

	[Fact]
	public void ShortOfGoldTheBombCannotBeEquippedAndAnErrorIsLogged()
	{
		OpenReady();
		// One gold short of bomb002's price of 800.
		Data.playerInfo.userGold = 799;
		EquipPopup popup = OpenPopup("EquipPopupBomb");
		Get<PopupItem>("EquipPopupBomb/bomb002").OnValueChanged(true);
		Assert.Equal("Time Stop", popup.nameText.text);
		Assert.Equal("Names=name_bomb002", Get<Text>("TextItemName").text);
		Assert.False(popup.buttonEquip.interactable);

		// The equip button is already off, yet calling the method directly still only logs an
		// error. Gold stays at 799 and bomb001 stays equipped.
		Assert.Contains("Error: Price Incorrect", Output(popup.EquipSelectedItem));
		Assert.Equal(799, Data.playerInfo.userGold);
		Assert.Equal("bomb001", Data.playerInfo.userBomb);
		// Choosing the free bomb001 turns the equip button back on.
		Get<PopupItem>("EquipPopupBomb/bomb001").OnValueChanged(true);
		Assert.True(popup.buttonEquip.interactable);
	}
}

public class ShopCashTests : ShopTest
{
	[Fact]
	public void CashPanelListsTheBananaProductsAndAPaidOneGrantsItsGold()
	{
		OpenReady();
		// The controller holds four products, while the panel shows three product buttons.
		Assert.Equal(4, PurchaseManager.instance.controller.products.all.Length);
		PanelCash panel = Get<PanelCash>("PanelCash");
		panel.Open();
		Frames(1);
		Assert.Equal(new[] { "cash001", "cash002", "cash003" }, panel.productButton.Select(b => b.itemID));
		Assert.All(panel.productButton, b => Assert.True(b.gameObject.activeInHierarchy));

		// The second button is the one bought below as banana5000.
		ButtonProduct banana5000 = panel.productButton[1];
		Assert.Contains("Store: purchase of lab.melsario.sonnabanana.banana5000 not paid", Output(banana5000.OnClick));
		Assert.Equal(0, Data.playerInfo.userGold);

		// A paid banana5000 adds 5000 to 0 gold, updates the coin panel and writes the gold to the
		// save file.
		Paid("banana5000");
		Assert.Equal(5000, Data.playerInfo.userGold);
		Assert.Equal("5000", Get<Text>("PanelCoin/CoinText").text);
		Assert.Contains("\"userGold\":5000", SaveFile);

		// Escape closes the panel each time it is opened.
		for (int i = 0; i < 2; i++)
		{
			EngineHost.HoldKey(KeyCode.Escape);
			Frames(1);
			Assert.Equal(new[] { "hide" }, Events("PanelCash"));
			// Deactivating before Open lets the next pass check that Escape still closes the panel
			// after it is opened again.
			panel.gameObject.SetActive(false);
			panel.Open();
		}
	}
}

public class ShopAdsTests : ShopTest
{
	[Fact]
	public void FinishedAdGivesALife()
	{
		OpenReady();
		ButtonAds ads = Get<ButtonAds>("ButtonAds");
		ads.OnClick();
		Assert.Equal(new[] { "open ad popup" }, Events("ReadyScreen"));
		// As with the item shop, the click only opens a popup and stores this button for the state
		// machine.
		Assert.Same(ads.gameObject, ReadyFsm.GetFsmGameObject("buttonPurchase").Value);
		int live = Data.live;
		ads.StartAds();
		// Waits one frame for the reward to be granted, which adds exactly one life and turns the
		// button off.
		Frames(1);
		Assert.Equal(live + 1, Data.live);
		Assert.False(ads.GetComponent<Button>().interactable);
	}

	[Fact]
	public void OfflineTheAdButtonIsOffAndGivesNothing()
	{
		EngineHost.offline = true;
		OpenReady();
		ButtonAds ads = Get<ButtonAds>("ButtonAds");
		Assert.False(ads.GetComponent<Button>().interactable);
		// Re-activating the ready screen refreshes the button again while offline; it stays off,
		// and StartAds grants nothing.
		Find("ReadyScreen").SetActive(false);
		Find("ReadyScreen").SetActive(true);
		int live = Data.live;
		ads.StartAds();
		Frames(1);
		Assert.Equal(live, Data.live);
		Assert.False(ads.GetComponent<Button>().interactable);
	}
}

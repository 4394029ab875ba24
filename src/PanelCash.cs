/*
 * Builds one store button per product that is not non-consumable, and credits gold when one of
 * those products is bought. Initialize runs at Start and needs PurchaseManager's controller ready;
 * ProcessPurchase matches each purchase to the buttons it built. Open hides the back key manager
 * and remembers its state; Close, also reached by Escape, saves data and restores that state.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PanelCash : MonoBehaviour
{

	public PanelCoin panelCoin;
	public ButtonProduct dummy;

	private PlayMakerFSM panelCashFSM;
	private bool backKeyManagerIsAvailable;

	private IStoreController controller;
	private IExtensionProvider extensions;


	public List<ButtonProduct> productButton = new List<ButtonProduct>();

	private PanelCash _instance;
	/// <summary>
	/// Finds the panel in the scene on first use and caches it; if none exists it logs an error and
	/// returns null.
	/// </summary>
	public PanelCash instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PanelCash>();
				if (_instance == null) {
					Debug.LogError("PanelCash not found.");
				}
			}
			return _instance;
		}
	}

	#region Unity Method
	public void Awake() {
		panelCashFSM = GetComponent<PlayMakerFSM>();
	}

	public void Start() {
		Initialize();
	}

	// A new wait starts on every enable, as the panel is hidden and opened again.
	public void OnEnable() {
		StartCoroutine(WaitForEscape());
	}

	public IEnumerator WaitForEscape()
	{
		// WaitUntil checks the key once per frame, so the panel closes on the first frame Escape
		// is held.
		yield return new WaitUntil(() => Input.GetKey(KeyCode.Escape));
		Close();
	}
	#endregion

	public void Initialize()
	{
		controller = PurchaseManager.instance.controller;  //Assign controller 
		extensions = PurchaseManager.instance.extensions;  //Assign extensions 

		// Index i counts every product, including skipped ones, so item IDs can have gaps.
		for (int i = 0; i < controller.products.all.Length; i++) {
			if (controller.products.all[i].definition.type.Equals(ProductType.NonConsumable)) {
				continue;
			}
			GameObject go = Instantiate(dummy.gameObject, dummy.transform.position, dummy.transform.rotation) as GameObject;
			ButtonProduct buttonProduct = go.GetComponent<ButtonProduct>();
			buttonProduct.textTitle.text = controller.products.all [i].metadata.localizedTitle;
			buttonProduct.textDescription.text = controller.products.all [i].metadata.localizedDescription;
			buttonProduct.textPrice.text = controller.products.all[i].metadata.localizedPriceString;

			// For example, product index 2 gives "cash002"; this ID picks both the icon and the
			// gold amount in ProcessPurchase.
			buttonProduct.itemID = "cash" + string.Format("{0:D3}", i);

			for(int b = 0; b < DataManager.instance.buttons.Length; b++)
			{
				// Icons are matched by sprite name; if several match, the last one wins.
				if(DataManager.instance.buttons[b].name.Equals(buttonProduct.itemID))
				{
					buttonProduct.iconProduct.sprite = DataManager.instance.buttons[b];
				}
			}

			buttonProduct.panelCash = this;
			buttonProduct.productID = controller.products.all[i].definition.id;
			productButton.Add(buttonProduct);
			go.transform.SetParent(dummy.transform.parent, false);
			go.SetActive(true);
			go.transform.localScale = Vector3.one;
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		for (int i = 0; i < productButton.Count; i++) {
			if (productButton[i].productID == e.purchasedProduct.definition.id) {
				// The gold amount comes from the item table entry keyed by the button's itemID,
				// not from the store.
				DataManager.instance.playerInfo.userGold += DataManager.instance.item[productButton[i].itemID].priceGold;

				//GET GOLD
				Debug.Log("Purchase success! : " + productButton [i].productID);
				DataManager.instance.SetPlayerDataToJson();
			}
		}
		if(panelCoin != null)
			panelCoin.RefreshButton();

		return PurchaseProcessingResult.Complete;
	}

	public void Open()
	{
		SoundManager.instance.Play("ui_yes", false, false, 1f);

		gameObject.SetActive(true);
		// Stores whether the back key manager was active so Close can restore the same state.
		backKeyManagerIsAvailable = DataManager.instance.backKeyManager.gameObject.activeInHierarchy;
		DataManager.instance.backKeyManager.gameObject.SetActive(false);
	}

	public void Close()
	{
		SoundManager.instance.Play("ui_no", false, false, 1f);

		DataManager.instance.SaveMergedJSON();

		DataManager.instance.backKeyManager.gameObject.SetActive(backKeyManagerIsAvailable);
		// Hiding is left to the PlayMaker FSM's "hide" event rather than deactivating the object
		// here.
		panelCashFSM.Fsm.Event("hide");
	}
	
	#region Purchase Method
	public void OnPurchaseClicked(string productId)
	{
		controller.InitiatePurchase(productId); //Initialize Business Transaction 
	}
	#endregion
}

/*
 * Builds a selectable list of final actions or bombs, chosen by popupType, by cloning the dummy
 * PopupItem once for each entry in the matching DataManager table. currentItem holds the selected
 * ID and starts as the player's equipped one. The description panel shows that item's name and
 * description, and EquipSelectedItem charges its gold price and equips it. RefreshItems and
 * CheckIsChanged compare the selection with the equipped ID to set isChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EquipPopup : MonoBehaviour {

	public PopupItem			dummy;

	public POPUP_TYPE			popupType;

	public ToggleGroup			toggleGroup;

	public string currentItem = string.Empty;

	public Text nameText;
	public Text descText;

	public Text coinText;

	public TextConverter panelConverter;

	public PlayMakerFSM readyScene;

	public Button buttonEquip;

	public bool isChanged;

	// Use this for initialization
	public void Start () {
		// This replaces any toggle group assigned in the inspector with the one on this object.
		toggleGroup = transform.GetComponent<ToggleGroup>();

		if(popupType.Equals(POPUP_TYPE.FINAL_ACTION)){
			currentItem = DataManager.instance.playerInfo.userFA;

			foreach(KeyValuePair<string, FinalAction> item in DataManager.instance.finalAction){
				// Each clone joins the shared toggle group, so at most one item is on at a time,
				// and it gets a reference back to this popup.
				PopupItem itemObject = Instantiate(dummy.gameObject).GetComponent<PopupItem>();	
				itemObject.transform.SetParent(transform, false);
				itemObject.popupType = popupType;
				itemObject.itemID = item.Key;
				itemObject.name = item.Key;
				itemObject.toggle.group = toggleGroup;
				itemObject.equipPopup = this;
				itemObject.gameObject.SetActive(true);
			}
		}else if(popupType.Equals(POPUP_TYPE.BOMB)){
			currentItem = DataManager.instance.playerInfo.userBomb;

			foreach(KeyValuePair<string, Bomb> item in DataManager.instance.bomb){
				PopupItem itemObject = Instantiate(dummy.gameObject).GetComponent<PopupItem>();	
				itemObject.transform.SetParent(transform, false);
				itemObject.popupType = popupType;
				itemObject.itemID = item.Key;
				itemObject.name = item.Key;
				itemObject.toggle.group = toggleGroup;
				itemObject.equipPopup = this;
				itemObject.gameObject.SetActive(true);
			}
		}

		RefreshDescPanel();
		// RefreshDescPanel already calls panelConverter.OnEnable unless currentItem is empty, so
		// this call covers the empty case and otherwise repeats it.
		panelConverter.OnEnable();
	}

	public void RefreshDescPanel(){
		// An empty selection leaves both texts and the converter untouched.
		if(currentItem == string.Empty){
			return;
		}
		switch(popupType){
		case POPUP_TYPE.FINAL_ACTION:
			nameText.text = "Names=" + DataManager.instance.finalAction[currentItem].faName;
			descText.text = "Descs=" + DataManager.instance.finalAction[currentItem].faDesc;
			break;
		case POPUP_TYPE.BOMB:
			nameText.text = "Names=" + DataManager.instance.bomb[currentItem].name;
			descText.text = "Descs=" + DataManager.instance.bomb[currentItem].desc;
			break;
		}

		panelConverter.OnEnable();
	}

	public void EquipSelectedItem(){
		switch(popupType){
		case POPUP_TYPE.FINAL_ACTION:
			// Gold is deducted and the item equipped only when the balance covers priceGold;
			// otherwise only the error is logged. For example, 500 gold and a price of 300 leave
			// 200, and currentItem becomes the equipped item.
			if (DataManager.instance.playerInfo.userGold >= DataManager.instance.finalAction[currentItem].priceGold) {
				DataManager.instance.playerInfo.userGold -= DataManager.instance.finalAction[currentItem].priceGold;
				DataManager.instance.playerInfo.userFA = currentItem;
			} else {
				Debug.LogError ("Price Incorrect. Check chip's value.");
			}
			break;
		case POPUP_TYPE.BOMB:
			if (DataManager.instance.playerInfo.userGold >= DataManager.instance.bomb[currentItem].priceGold) {
				DataManager.instance.playerInfo.userGold -= DataManager.instance.bomb[currentItem].priceGold;
				DataManager.instance.playerInfo.userBomb = currentItem;
			} else {
				Debug.LogError ("Price Incorrect. Check chip's value.");
			}
			break;
		}

		// The coin label is updated after either branch, so it shows the balance whether or not
		// the purchase went through.
		coinText.text = DataManager.instance.playerInfo.userGold.ToString();
	}

	// Equip 클릭했을 시 선택 아이템은 항상 변경되기 때문에 equipped 표시 때문에 사용
	public void RefreshItems(){
		// Every item is switched off first, and then only the one matching the equipped ID is
		// switched on. isChanged becomes true when that ID differs from currentItem, and it keeps
		// its old value if no item matches.
		foreach (PopupItem item in transform.GetComponentsInChildren<PopupItem>()) {
			item.toggle.isOn = false;
			switch(popupType){
			case POPUP_TYPE.FINAL_ACTION:
				if(item.itemID == DataManager.instance.playerInfo.userFA){
					item.toggle.isOn = true;
					isChanged = item.itemID == currentItem ? false : true;
				}
				break;
			case POPUP_TYPE.BOMB:
				if(item.itemID == DataManager.instance.playerInfo.userBomb){
					item.toggle.isOn = true;
					isChanged = item.itemID == currentItem ? false : true;
				}
				break;
			}
		}
	}

	public void CheckIsChanged(){
		switch (popupType) {
		case POPUP_TYPE.FINAL_ACTION:
			// isChanged is true whenever the selection differs from the equipped ID of this
			// popup's type; any other popupType leaves it unchanged.
			isChanged = currentItem.Equals(DataManager.instance.playerInfo.userFA) ? false : true;
			break;
		case POPUP_TYPE.BOMB:
			isChanged = currentItem.Equals(DataManager.instance.playerInfo.userBomb) ? false : true;
			break;
		}
	}
}

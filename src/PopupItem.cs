/*
 * Drives one toggle in the equip popup for a final action or bomb item. On enable it pulls the
 * item's sprite, gold price and unlock state from DataManager. If the player has the item
 * equipped, it turns the toggle on and marks the item as the popup's current one, and it colours
 * the price by affordability. Selecting a different item makes it the popup's current item,
 * refreshes the description and writes tagged name and description keys into the ready scene's FSM
 * text objects. The equip button is enabled only when the player has enough gold.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
public class PopupItem : MonoBehaviour
{
    public POPUP_TYPE popupType;
    public string itemID;
    public int price;
    public Text priceText;
    public Toggle toggle;
    public EquipPopup equipPopup;

    private PlayMakerFSM readyScene;
    private Image image;

    private void OnEnable()
    {
        readyScene = equipPopup.readyScene;
        toggle = transform.GetComponent<Toggle>();
        image = transform.GetComponent<Image>();
        toggle.interactable = true;

        if (popupType == POPUP_TYPE.FINAL_ACTION)
        {
            image.sprite = DataManager.instance.finalAction[itemID].faImage;
            price = DataManager.instance.finalAction[itemID].priceGold;
            toggle.interactable = DataManager.instance.finalAction[itemID].isUnlock;
            // For items flagged isGod, the god-version flag replaces the unlock state, so such an
            // item is selectable only in the god version.
            if (DataManager.instance.finalAction[itemID].isGod)
            {
                toggle.interactable = DataManager.instance.isGodVersion;
            }
            if ((DataManager.instance.playerInfo.userFA).Equals(itemID))
            {
                toggle.isOn = true;
                equipPopup.currentItem = itemID;
            }
        }
        else if (popupType == POPUP_TYPE.BOMB)
        {
            image.sprite = DataManager.instance.bomb[itemID].bombImage;
            price = DataManager.instance.bomb[itemID].priceGold;
            toggle.interactable = DataManager.instance.bomb[itemID].isUnlock;
            if (DataManager.instance.bomb[itemID].isGod)
            {
                toggle.interactable = DataManager.instance.isGodVersion;
            }
            if ((DataManager.instance.playerInfo.userBomb).Equals(itemID))
            {
                toggle.isOn = true;
                equipPopup.currentItem = itemID;
            }
        }
        priceText.text = price.ToString();
        // A free item shows no price text.
        if (price == 0)
        {
            priceText.text = string.Empty;
        }
        // Unaffordable prices are drawn in a red tint and affordable ones in a pale yellow.
        if (price > DataManager.instance.playerInfo.userGold)
        {
            priceText.color = new Color32(255, 102, 102, 255);
        }
        else
        {
            priceText.color = new Color32(250, 255, 167, 255);
        }
    }

    public void OnValueChanged(bool isOn)
    {
        // Ignoring toggles that turn off or reselect the current item keeps the sound and the
        // panel refresh from repeating.
        if (isOn && (equipPopup.currentItem != itemID))
        {
            SoundManager.instance.Play("ui_select");
            equipPopup.currentItem = itemID;
            equipPopup.RefreshDescPanel();
            switch (popupType)
            {
                case POPUP_TYPE.FINAL_ACTION:
                    // The Names= and Descs= prefixes give the five-letter tag, separator and key
                    // form that TextConverter.ConvertText parses into localized text.
                    readyScene.Fsm.GetFsmGameObject("textItemName").Value.GetComponent<Text>().text = "Names=" + DataManager.instance.finalAction[itemID].faName;
                    readyScene.Fsm.GetFsmGameObject("textItemDesc").Value.GetComponent<Text>().text = "Descs=" + DataManager.instance.finalAction[itemID].faDesc;
                    break;
                case POPUP_TYPE.BOMB:
                    readyScene.Fsm.GetFsmGameObject("textItemName").Value.GetComponent<Text>().text = "Names=" + DataManager.instance.bomb[itemID].name;
                    readyScene.Fsm.GetFsmGameObject("textItemDesc").Value.GetComponent<Text>().text = "Descs=" + DataManager.instance.bomb[itemID].desc;
                    break;
            }
            equipPopup.isChanged = true;
            equipPopup.buttonEquip.interactable = true;
            if (price > DataManager.instance.playerInfo.userGold)
            {
                equipPopup.buttonEquip.interactable = false;
            }
        }
    }
}

/*
 * Shows one shop item from DataManager.item. Start sets its sprite and price and records whether
 * the player already owns it. RefreshButton turns that into the button's state and price colour,
 * and a click passes the item to a PlayMaker FSM that opens either the purchase popup or the
 * god-version offer. Purchase takes the gold, records the item in userItem and saves it through
 * SetUserItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuyItem : MonoBehaviour
{
    Button button;
    public Image buttonImage;

    public Image imageCheck;

    public Text priceText;

    public PlayMakerFSM readyScene;

    public string itemID = "item002";

    Item item;

    bool hasIt = false;

    void Start()
    {
        button = transform.GetComponent<Button>();
        buttonImage = GetComponent<Image>();
        for (int i = 0; i < DataManager.instance.buttons.Length; i++)
        {
            if (DataManager.instance.buttons[i].name.Equals(itemID))
            {
                buttonImage.sprite = DataManager.instance.buttons[i];
                break;
            }
        }

        priceText.text = DataManager.instance.item[itemID].priceGold.ToString();

        if (DataManager.instance.userItem.Contains(itemID))
        {
            hasIt = true;
        }
    }

    public void RefreshButton()
    {
        // There are three states. An owned item shows the check and hides the price, and a locked
        // item only disables the button. An unlocked, unowned item shows its price, tinted by
        // whether userGold covers priceGold.
        if (hasIt == true)
        {
            imageCheck.enabled = true;
            priceText.enabled = false;
            button.interactable = false;
        }
        else if (DataManager.instance.item[itemID].isUnlock == false)
        {
            button.interactable = false;
        }
        else
        {
            imageCheck.enabled = false;
            priceText.enabled = true;
            if (DataManager.instance.playerInfo.userGold < DataManager.instance.item[itemID].priceGold)
            {
                button.interactable = false;
                priceText.color = new Color(1f, 0.4f, 0.4f);
            }
            else
            {
                button.interactable = true;
                priceText.color = new Color(250 / 255f, 1f, 167 / 255f);
            }
            // An item flagged isGod stays clickable without the god version whatever the gold, so
            // its click can route to the god-version offer.
            if (DataManager.instance.item[itemID].isGod == true && DataManager.instance.isGodVersion == false)
            {
                button.interactable = true;
            }
        }
    }

    public void OnClick()
    {
        readyScene.Fsm.GetFsmGameObject("buttonPurchase").Value = gameObject;
        readyScene.Fsm.GetFsmGameObject("textItemName").Value.GetComponent<Text>().text = "Names=" + DataManager.instance.item[itemID].itemName;
        readyScene.Fsm.GetFsmGameObject("textItemDesc").Value.GetComponent<Text>().text = "Descs=" + DataManager.instance.item[itemID].itemDesc;
        if (DataManager.instance.item[itemID].isGod == true && DataManager.instance.isGodVersion == false)
        {
            readyScene.Fsm.Event("open god version");
        }
        else
        {
            readyScene.Fsm.Event("purchase item");
        }
    }

    public void Purchase()
    {

        DataManager.instance.playerInfo.userGold -= DataManager.instance.item[itemID].priceGold;
        DataManager.instance.userItem.Add(itemID);
        DataManager.instance.SetUserItem();

        hasIt = true;
    }

    public void OnDisable()
    {
        hasIt = false;
    }

    public void BuyGodVersion()
    {
        // Starts an in-app purchase of the god-version product through PurchaseManager's store
        // controller.
        PurchaseManager.instance.controller.InitiatePurchase("lab.melsario.sonnabanana.godversion");
    }
}

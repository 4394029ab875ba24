/*
 * Shop button holding a product's display fields; clicking it forwards its productID to the linked
 * PanelCash's purchase handler.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonProduct : MonoBehaviour
{
    //UI
    public Text textTitle;      
    public Text textDescription;
    public Text textPrice;
    public Image iconProduct;

    [HideInInspector]
    public PanelCash panelCash;

    [HideInInspector]
    public string productID;
    [HideInInspector]
    public string itemID;

    public void OnClick()
    {
        // panelCash is hidden from the Inspector, so it must be assigned in code before a click.
        panelCash.OnPurchaseClicked(productID);
    }
}

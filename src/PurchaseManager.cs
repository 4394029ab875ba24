/*
 * Sets up the in-app store through Unity IAP and handles its callbacks. Awake registers one
 * non-consumable and three consumable products and starts initialization with this component as
 * listener. Once initialized, an existing receipt for the non-consumable restores the god-version
 * flag. ProcessPurchase completes that product itself and hands every other purchase to the cash
 * panel of whichever scene is showing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    private static PurchaseManager _instance;
    public static PurchaseManager instance
    {
        get
        {
            // Lazy singleton: an existing instance in the scene is reused, otherwise a new one is
            // created under DataManager's object.
            if (!_instance)
            {
                _instance = FindObjectOfType<PurchaseManager>();

                if (!_instance)
                {
                    GameObject container = new GameObject("PurchaseManager");
                    container.transform.SetParent(DataManager.instance.transform);
                    _instance = container.AddComponent<PurchaseManager>();
                }
            }

            return _instance;
        }
    }
    public PanelCash readyScenePanelCash;
    public PanelCash gameScenePanelCash;
    public GameObject shootingScene;

    public IStoreController controller;
    public IExtensionProvider extensions;

    private void Awake()
    {
        // Awake runs once per component, so store initialization is requested as soon as the
        // instance exists.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("lab.melsario.sonnabanana.godversion", ProductType.NonConsumable);
        builder.AddProduct("lab.melsario.sonnabanana.banana1000", ProductType.Consumable);
        builder.AddProduct("lab.melsario.sonnabanana.banana5000", ProductType.Consumable);
        builder.AddProduct("lab.melsario.sonnabanana.banana10000", ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        if (controller.products.WithID("lab.melsario.sonnabanana.godversion").hasReceipt == true)
        {
            DataManager.instance.isGodVersion = true;
        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id.Equals("lab.melsario.sonnabanana.godversion"))
        {
            DataManager.instance.isGodVersion = true;
            return PurchaseProcessingResult.Complete;
        }
        else if (shootingScene.activeInHierarchy)
        {
            // While the shooting scene is active in the hierarchy, the game scene's panel handles
            // the purchase and returns the result; otherwise the ready scene's panel does.
            return gameScenePanelCash.ProcessPurchase(e);
        }
        else
        {
            return readyScenePanelCash.ProcessPurchase(e);
        }
    }
}

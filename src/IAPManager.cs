using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A persistent singleton that sells the cash and gold bundles and the MK16 and DragonOv unlocks
/// through the store. A product is granted only when the store reports it paid.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;

    // Each currency bundle's product id, with the PlayerPrefs key and the amount it adds.
    static Dictionary<string, KeyValuePair<string, int>> bundles = new Dictionary<string, KeyValuePair<string, int>>()
    {
        {"cashbundle01", new KeyValuePair<string, int>("CASH", 1000)},
        {"cashbundle02", new KeyValuePair<string, int>("CASH", 5000)},
        {"cashbundle03", new KeyValuePair<string, int>("CASH", 10000)},
        {"goldbundle01", new KeyValuePair<string, int>("GOLD", 100)},
        {"goldbundle02", new KeyValuePair<string, int>("GOLD", 500)},
        {"goldbundle03", new KeyValuePair<string, int>("GOLD", 1000)},
    };

    IStoreController storeController;

    void Awake()
    {
        // As with MusicController, the first instance stays across scenes and a duplicate destroys
        // itself.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string productId in bundles.Keys)
            {
                builder.AddProduct(productId, ProductType.Consumable);
            }
            builder.AddProduct("unlockmk16", ProductType.NonConsumable);
            builder.AddProduct("unlockdragonov", ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void PurchaseCashBundle01()
    {
        storeController.InitiatePurchase("cashbundle01");
    }

    public void PurchaseCashBundle02()
    {
        storeController.InitiatePurchase("cashbundle02");
    }

    public void PurchaseCashBundle03()
    {
        storeController.InitiatePurchase("cashbundle03");
    }

    public void PurchaseGoldBundle01()
    {
        storeController.InitiatePurchase("goldbundle01");
    }

    public void PurchaseGoldBundle02()
    {
        storeController.InitiatePurchase("goldbundle02");
    }

    public void PurchaseGoldBundle03()
    {
        storeController.InitiatePurchase("goldbundle03");
    }

    public void PurchaseUnlockMK16()
    {
        storeController.InitiatePurchase("unlockmk16");
    }

    public void PurchaseUnlockDragonOv()
    {
        storeController.InitiatePurchase("unlockdragonov");
    }

    /// <summary>
    /// Called by the store once a product is paid. The unlocks write the same keys as the free MK16
    /// and DragonOv video rewards.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;

        if (bundles.ContainsKey(productId))
        {
            string key = bundles[productId].Key;
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + bundles[productId].Value);
        }
        else if (productId == "unlockmk16")
        {
            PlayerPrefs.SetInt("MK16", 1);
            PlayerPrefs.SetInt("MK16DAMAGELEVEL", 5); PlayerPrefs.SetInt("MK16BULLETSLEVEL", 5); PlayerPrefs.SetInt("MK16RANGELEVEL", 5);
        }
        else if (productId == "unlockdragonov")
        {
            PlayerPrefs.SetInt("DragonOv", 1);
            PlayerPrefs.SetInt("DragonOvDAMAGELEVEL", 5); PlayerPrefs.SetInt("DragonOvBULLETSLEVEL", 5); PlayerPrefs.SetInt("DragonOvRANGELEVEL", 5);
        }

        // The currency texts live on the main menu, which is not loaded during a level.
        if (MainMenuManager.Instance != null)
        {
            MainMenuManager.Instance.UpdateText();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
}

/*
 * Runs in-app purchasing through Unity IAP. It registers coin and tool packs, extra slot, no-ads,
 * the weekly subscription and the non-empty BuyEverythingForAnything ids, then starts store
 * initialization. The store answers asynchronously: OnInitialized fills price labels and syncs the
 * subscription flag, and OnInitializeFailed blanks them. Buy requests go to the store, and
 * ProcessPurchase grants the goods. Ownership flags live in SaveLoad reward slots and PlayerPrefs.
 * A subscription offer panel is shown on lose events and on even-numbered entries.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using TMPro;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so every Purchaser shares one store connection, and Start skips initialization once
    /// it is set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Parallel to IAPName: entry i holds the coins granted for product IAPName[i]. The same holds
    /// for IAPtoolsValues and the two label arrays.
    /// </summary>
    public int[] IAPgoldValues;
    public int[] IAPtoolsValues;
    public string[] IAPName;
    public TextMeshProUGUI[] coinsValueText;
    public TextMeshProUGUI[] toolsValueText;
    /// <summary>
    /// Label i shows the price of IAPName[i], so this array must not be longer than IAPName.
    /// </summary>
    public TextMeshProUGUI[] priceCosts;
    public TextMeshProUGUI adRewardText;
    public const string extraslot ="extraslot";
    public const string noads ="noads";
    public TextMeshProUGUI extraslotCost;

    public const string sub01 ="sub01";
    public static string sub01apple = "sub01apple";
    public TextMeshProUGUI sub01Cost;
    public TextMeshProUGUI sub01Cost1;
    public TextMeshProUGUI noAdsCost;

    /// <summary>
    /// Set only in OnInitialized; GetRealCost checks it to tell whether prices are available yet.
    /// </summary>
    IStoreController controllerIStore;
    public GameObject offerPanel;
    /// <summary>
    /// Counts qualifying offer checks. The panel opens only on every second one.
    /// </summary>
    public int subscriptionOfferShowed = 0;

    public bool NoAdsIsPurchased
    {
        get
        {
            // Either source is enough to count no-ads as owned.
            return SaveLoad.LoadingData.rewards[5] || PlayerPrefs.HasKey("noAdsPurchased");
        }
        set
        {
            SaveLoad.LoadingData.rewards[5] = value;
            PlayerPrefs.SetInt("noAdsPurchased", 1);
        }
    }

    public static Purchaser instance;

    static Action<bool> rv;

    private void Awake()
    {
        // Every loss runs the subscription offer check.
        EventManager.OnLose.AddListener(MakeSub01Offer);
        instance = this;
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // The loop is bounded by IAPgoldValues, so the tools array and both label arrays need at
        // least that many entries.
        for (int i = 0; i < IAPgoldValues.Length; i++)
        {
            coinsValueText[i].text = IAPgoldValues[i].ToString();
            toolsValueText[i].text = IAPtoolsValues[i].ToString();
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add a consumable product

        for (int i = 0; i < IAPName.Length; i++)
        {
            builder.AddProduct(IAPName[i], ProductType.Consumable);
        }
        builder.AddProduct(extraslot, ProductType.Consumable);
        builder.AddProduct(noads, ProductType.Consumable);

        for(int i = 0; i < BuyEverythingForAnything.Instance.ids.Length; i++)
        {
            // Empty ids are skipped so that blank slots in that list are never registered with the
            // store.
            if (BuyEverythingForAnything.Instance.ids[i] != string.Empty)
            {
                builder.AddProduct(BuyEverythingForAnything.Instance.ids[i], ProductType.Consumable);
            }
        }

        // This is the only product registered as a subscription; the store tracks its receipt
        // separately from the consumables.
        builder.AddProduct(sub01, ProductType.Subscription);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// All three buy methods go through BuyProductID. The product type is fixed at registration,
    /// not here.
    /// </summary>
    public void BuyConsumable(string ID)
    {
        BuyProductID(ID);
    }

    public void BuyNonConsumable(string ID)
    {
        BuyProductID(ID);
    }

    public void BuySubscription(string ID)
    {
        BuyProductID(ID);
    }

    /// <summary>
    /// Starts the purchase only. The outcome arrives later in ProcessPurchase or OnPurchaseFailed,
    /// and an unknown or unavailable id is only logged.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring runs only on Apple platforms. Restored transactions come back through
        // ProcessPurchase like new purchases.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Reads only PlayerPrefs. Setting it also mirrors the flag into reward slot 4, hides the
    /// banner when true (showing it when false) and marks the offer as tested. PlayerPrefs.Save
    /// then writes everything to disk.
    /// </summary>
    public bool sub01hasReceipt
    {
        get
        {
            return PlayerPrefs.GetInt(sub01, 0) != 0;
        }
        set
        {
            if (value)
            {
                SaveLoad.LoadingData.rewards[4] = true;
                PlayerPrefs.SetInt(sub01, 1);
                sub01tested = true;
                AppodealInitializer.HideBanner();
            }
            else
            {
                SaveLoad.LoadingData.rewards[4] = false;
                PlayerPrefs.SetInt(sub01, 0);
                AppodealInitializer.ShowBanner();
            }
            PlayerPrefs.Save();
        }
    }

    void InitSubscription()
    {
        // The store receipt is the source of truth here, so a lapsed subscription clears the saved
        // flag and brings the banner back.
        sub01hasReceipt = m_StoreController.products.WithID(sub01).hasReceipt;
        if (sub01hasReceipt) SaveLoad.LoadingData.rewards[4] = true;
    }


    /// <summary>
    /// Stores both store references, which makes IsInitialized true, fills the localized prices,
    /// and syncs the subscription before any offer is considered.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        controllerIStore = controller;

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        for (int i = 0; i < priceCosts.Length; i++)
        {
            priceCosts[i].text = controller.products.WithID(IAPName[i]).metadata.localizedPriceString;
        }
        extraslotCost.text = controller.products.WithID(extraslot).metadata.localizedPriceString;
        noAdsCost.text = controller.products.WithID(noads).metadata.localizedPriceString;

        // Both subscription labels get the same price followed by the localized word for week.
        sub01Cost.text = controller.products.WithID(sub01).metadata.localizedPriceString + "/" + LanguageJson.GetString("week");
        sub01Cost1.text = controller.products.WithID(sub01).metadata.localizedPriceString + "/" + LanguageJson.GetString("week");
        InitSubscription();

        // The offer is checked on even entry counts only: 4 checks, 5 skips. MakeSub01Offer still
        // needs an even counter, so a first call (counter 1) shows nothing, and the next loss
        // (counter 2) opens the panel.
        if (SaveLoad.LoadingData.enters % 2 == 0)
        {
            if (!sub01hasReceipt)
                MakeSub01Offer();
        }
    }

    public string GetRealCost(string _idString)
    {
        if(controllerIStore != null)
        {
            // Returns the localized price of any id registered in InitializePurchasing.
            return controllerIStore.products.WithID(_idString).metadata.localizedPriceString;
        }
        // Placeholder text returned until the store has initialized.
        return "InitProblem";
    }

    /// <summary>
    /// Backed by reward slot 1. It becomes true once a subscription receipt is set, and after that
    /// the offer never appears.
    /// </summary>
    public bool sub01tested
    {
        get { return SaveLoad.LoadingData.rewards[1]; }
        set { SaveLoad.LoadingData.rewards[1] = value; }
    }

    void MakeSub01Offer()
    {
        // Offers appear only past cave 5 and only while the subscription has never been held.
        if (
            LevelManager.Cave > 5 &&
            !sub01tested
            )
        {
            subscriptionOfferShowed++;
            if (subscriptionOfferShowed % 2 == 0)
                offerPanel.SetActive(true);
        }
    } 

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Price labels are blanked so that no placeholder price is shown without a store.
        string str = string.Empty;
        for (int i = 0; i < priceCosts.Length; i++)
        {
            priceCosts[i].text = str;
        }
        extraslotCost.text = str;
        sub01Cost.text = str;

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // The analytics event is sent for every purchase, before any goods are granted.
        FirebaseManager.IAP(args.purchasedProduct.definition.id);

        // The loop does not stop at the first match, so each entry whose name equals the id grants
        // its gold and tools and sets the amounts shown in YouGotPanel.
        for (int i = 0; i < IAPName.Length; i++)
        {
            if (IAPName[i] == args.purchasedProduct.definition.id)
            {
                GoldCounter.Gold += IAPgoldValues[i];
                ToolsCounter.Tools += IAPtoolsValues[i];
                YouGotPanel.instance.Gold = IAPgoldValues[i];
                YouGotPanel.instance.Tools = IAPtoolsValues[i];
            }
        }

        if (args.purchasedProduct.definition.id == sub01)
        {
            sub01hasReceipt = true;
        }
        if (args.purchasedProduct.definition.id == extraslot)
        {
            // Each extra-slot purchase raises the inventory-slots ability by one level.
            ASlots.GetASlot(AbilityType.inventorySlots).LevelUp(true);
        }
        if (args.purchasedProduct.definition.id == noads)
        {
            NoAdsIsPurchased = true;
        }
        for(int i = 1; i < BuyEverythingForAnything.Instance.ids.Length; i++)
        {
            if(args.purchasedProduct.definition.id == BuyEverythingForAnything.Instance.ids[i])
            {
                BuyEverythingForAnything.Instance.Buy();
                // The same item is reported twice, once with a real prefix in the name and once
                // with real as a separate argument.
                FirebaseManager.ItemsPurchased("real_" + BuyEverythingForAnything.Instance.ids[i]);
                FirebaseManager.ItemsPurchased(BuyEverythingForAnything.Instance.ids[i], "real");
            }
        }

        // Complete tells the store the purchase is finished, so it is not delivered again on the
        // next launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}

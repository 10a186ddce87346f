/*
 * Registers twenty consumable products with Unity IAP and starts a purchase for one of them by
 * number. Start initializes only while the static store controller is still null, and
 * OnInitialized stores the controller and extensions in statics that IsInitialized checks, so
 * later instances reuse them. Donate maps the numbers 1–20 to product IDs and BuyProductID checks
 * initialization and availability before calling InitiatePurchase. The store's answer arrives
 * asynchronously in ProcessPurchase or OnPurchaseFailed; ProcessPurchase only logs which ID
 * matched and returns Complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{

    #region IAPVariables
    /// <summary>
    /// Static, so the controller outlives this component; it stays null until OnInitialized assigns
    /// it.
    /// </summary>
    private static IStoreController m_StoreController;  // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// These IDs are both registered in InitializePurchasing and compared in ProcessPurchase; they
    /// are public and not readonly, so reassigning one before initialization changes what is
    /// registered and matched.
    /// </summary>
    public static string DONATE_1 = "donate1";
    public static string DONATE_2 = "donate2";
    public static string DONATE_3 = "donate3";
    public static string DONATE_4 = "donate4";
    public static string DONATE_5 = "donate5";
    public static string DONATE_6 = "donate6";
    public static string DONATE_7 = "donate7";
    public static string DONATE_8 = "donate8";
    public static string DONATE_9 = "donate9";
    public static string DONATE_10 = "donate10";
    public static string DONATE_11 = "donate11";
    public static string DONATE_12 = "donate12";
    public static string DONATE_13 = "donate13";
    public static string DONATE_14 = "donate14";
    public static string DONATE_15 = "donate15";
    public static string DONATE_16 = "donate16";
    public static string DONATE_17 = "donate17";
    public static string DONATE_18 = "donate18";
    public static string DONATE_19 = "donate19";
    public static string DONATE_20 = "donate20";


    /// <summary>
    /// Set in Awake; the last instance to wake is the one returned.
    /// </summary>
    public static IAPManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }
    #endregion




    private void Start()
    {
        // Skips setup when a previous instance has already received a controller through
        // OnInitialized.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

    }
    #region IAPCALLBACKS

    /// <summary>
    /// Returns early once both statics are set; otherwise builds a configuration listing every
    /// DONATE ID as Consumable and passes this object as the listener.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(DONATE_1, ProductType.Consumable);
        builder.AddProduct(DONATE_2, ProductType.Consumable);
        builder.AddProduct(DONATE_3, ProductType.Consumable);
        builder.AddProduct(DONATE_4, ProductType.Consumable);
        builder.AddProduct(DONATE_5, ProductType.Consumable);
        builder.AddProduct(DONATE_6, ProductType.Consumable);
        builder.AddProduct(DONATE_7, ProductType.Consumable);
        builder.AddProduct(DONATE_8, ProductType.Consumable);
        builder.AddProduct(DONATE_9, ProductType.Consumable);
        builder.AddProduct(DONATE_10, ProductType.Consumable);
        builder.AddProduct(DONATE_11, ProductType.Consumable);
        builder.AddProduct(DONATE_12, ProductType.Consumable);
        builder.AddProduct(DONATE_13, ProductType.Consumable);
        builder.AddProduct(DONATE_14, ProductType.Consumable);
        builder.AddProduct(DONATE_15, ProductType.Consumable);
        builder.AddProduct(DONATE_16, ProductType.Consumable);
        builder.AddProduct(DONATE_17, ProductType.Consumable);
        builder.AddProduct(DONATE_18, ProductType.Consumable);
        builder.AddProduct(DONATE_19, ProductType.Consumable);
        builder.AddProduct(DONATE_20, ProductType.Consumable);
        // Initialization completes later through OnInitialized or OnInitializeFailed, not before
        // this call returns.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Requires both the controller and the extension provider, which OnInitialized sets together.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void ReklamKaldir()
    {
    }


    /// <summary>
    /// Numbers 1 to 20 pick the matching ID, e.g. Donate(3) buys DONATE_3; any other number matches
    /// no case and nothing happens, not even a log line.
    /// </summary>
    public void Donate(int x)
    {
        switch (x)
        {
            case 1:
                BuyProductID(DONATE_1);
                break;
            case 2:
                BuyProductID(DONATE_2);
                break;
            case 3:
                BuyProductID(DONATE_3);
                break;
            case 4:
                BuyProductID(DONATE_4);
                break;
            case 5:
                BuyProductID(DONATE_5);
                break;
            case 6:
                BuyProductID(DONATE_6);
                break;
            case 7:
                BuyProductID(DONATE_7);
                break;
            case 8:
                BuyProductID(DONATE_8);
                break;
            case 9:
                BuyProductID(DONATE_9);
                break;
            case 10:
                BuyProductID(DONATE_10);
                break;
            case 11:
                BuyProductID(DONATE_11);
                break;
            case 12:
                BuyProductID(DONATE_12);
                break;
            case 13:
                BuyProductID(DONATE_13);
                break;
            case 14:
                BuyProductID(DONATE_14);
                break;
            case 15:
                BuyProductID(DONATE_15);
                break;
            case 16:
                BuyProductID(DONATE_16);
                break;
            case 17:
                BuyProductID(DONATE_17);
                break;
            case 18:
                BuyProductID(DONATE_18);
                break;
            case 19:
                BuyProductID(DONATE_19);
                break;
            case 20:
                BuyProductID(DONATE_20);
                break;
        }
    }

    #endregion

    /// <summary>
    /// Two guards must pass before a purchase starts: the store must be initialized, and the ID
    /// must resolve to a product that is available to purchase.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
                ReklamKaldir();
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Once both fields are stored, IsInitialized returns true and BuyProductID stops failing with
    /// "Not initialized".
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The statics stay null, so every purchase attempt logs "Not initialized" until
    /// InitializePurchasing runs again, e.g. from a new instance's Start.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Compares the purchased ID ordinally, so matching is exact and case-sensitive, and the first
    /// equal DONATE ID chooses the log line; no game state changes here.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, DONATE_1, StringComparison.Ordinal))
        {
            Debug.Log("1₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_2, StringComparison.Ordinal))
        {
            Debug.Log("2₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_3, StringComparison.Ordinal))
        {
            Debug.Log("3₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_4, StringComparison.Ordinal))
        {
            Debug.Log("4₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_5, StringComparison.Ordinal))
        {
            Debug.Log("5₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_6, StringComparison.Ordinal))
        {
            Debug.Log("6₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_7, StringComparison.Ordinal))
        {
            Debug.Log("7₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_8, StringComparison.Ordinal))
        {
            Debug.Log("8₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_9, StringComparison.Ordinal))
        {
            Debug.Log("9₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_10, StringComparison.Ordinal))
        {
            Debug.Log("10₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_11, StringComparison.Ordinal))
        {
            Debug.Log("11₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_12, StringComparison.Ordinal))
        {
            Debug.Log("12₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_13, StringComparison.Ordinal))
        {
            Debug.Log("13₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_14, StringComparison.Ordinal))
        {
            Debug.Log("14₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_15, StringComparison.Ordinal))
        {
            Debug.Log("15₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_16, StringComparison.Ordinal))
        {
            Debug.Log("16₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_17, StringComparison.Ordinal))
        {
            Debug.Log("17₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_18, StringComparison.Ordinal))
        {
            Debug.Log("18₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_19, StringComparison.Ordinal))
        {
            Debug.Log("19₺ Bağış");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, DONATE_20, StringComparison.Ordinal))
        {
            Debug.Log("20₺ Bağış");
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific ID rather than the general ID passed to BuyProductID.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


}

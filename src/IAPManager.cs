using UnityEngine;
using System;
using UnityEngine.Purchasing;

/// <summary>
/// Single store listener for one non-consumable product, "unlockall". It relies on a GameController
/// tagged "GameController" to apply the unlock.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener {

	
	public static IAPManager Instance { set; get; }

	/// <summary>
	/// These are static, so they outlive this instance. Once OnInitialized has set them, later
	/// InitializePurchasing calls return without contacting the store.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public static string Product_UnlockAll = "unlockall";
	
	private GameController GC;

	void Awake()
	{
		// No duplicate check: Instance is whichever manager ran Awake last.
		Instance = this;
		// Throws if no object tagged "GameController" exists when this awakes.
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	public void InitializePurchasing() 
	{
		// This only returns early after OnInitialized has run. A call made while initialization is
		// still pending starts another initialization.
		if (m_StoreController != null)
		{
			return;
		}
		else
		{
			
			// If we have already connected to Purchasing ...
			if (IsInitialized())
			{
				// ... we are done here.
				return;
			}
			
			// Create a builder, first passing in a suite of Unity provided stores.
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			// Add a product to sell / restore by way of its identifier, associating the general identifier
			// with its store-specific identifiers.
		   	
			builder.AddProduct(Product_UnlockAll, ProductType.NonConsumable);
			

			// Asynchronous: the result arrives later in OnInitialized or OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}
	}

	public bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyUnlockingAll()
	{
		// Buy the unlock-all product using its general identifier. Expect a response either 
		// through OnPurchaseFailed if the product is available but is not purchased, 
		// or through ProcessPurchase when the purchase is succesful.
		BuyProductID(Product_UnlockAll);
	}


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
			}

			else
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
		}

		// Otherwise ...
		else
		{
			// This only starts initialization. The purchase is not retried, so the caller must buy
			// again after OnInitialized.
			InitializePurchasing();
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Only Apple players restore explicitly here. Every other platform just logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... otherwise ...
			
			Debug.Log("RestorePurchases started ...");
			
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				
				
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//  
	// --- IStoreListener
	//


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		// WithID returns null for an id missing from the catalog, so these lines need "unlockall"
		// to be configured for the current store.
		Debug.Log(m_StoreController.products.WithID(Product_UnlockAll).metadata.localizedTitle);
		Debug.Log(m_StoreController.products.WithID(Product_UnlockAll).metadata.localizedDescription);
		Debug.Log(m_StoreController.products.WithID(Product_UnlockAll).metadata.localizedPriceString);

		// Check the state in case we didn't miss any callbacks
		StartCoroutine(GC.CheckPurchases());
	}

	/// <summary>
	/// Throws if read before OnInitialized, because m_StoreController is still null.
	/// </summary>
	public string LocalPriceString {
		get {
			return m_StoreController.products.WithID(Product_UnlockAll).metadata.localizedPriceString;
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.LogWarning("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Always returns Complete, even for unrecognized ids, so the store treats every delivered
	/// purchase as finished.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{

		// Ordinal comparison: the id must match exactly, case included.
		if (String.Equals(args.purchasedProduct.definition.id, Product_UnlockAll, StringComparison.Ordinal))
		{
			Debug.Log("unlockAll bought!");
			
			// Written before CheckPurchases starts, so the coroutine sees the stored unlock.
			PlayerPrefs.SetInt("Bought", 1);
			PlayerPrefs.SetString("OpenMode", "1111");

			// Check the state in case we didn't miss the callback
			StartCoroutine(GC.CheckPurchases());
			
		}
		

		// Or ... an unknown product has been purchased by this user. Fill in additional products here....
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchases.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	/// <summary>
	/// Needs initialization and a known product id, otherwise it throws. The answer comes from the
	/// store receipt, not from PlayerPrefs.
	/// </summary>
	public bool CheckIfBought(string productName)
	{
		return m_StoreController.products.WithID(productName).hasReceipt;
	}
	
}

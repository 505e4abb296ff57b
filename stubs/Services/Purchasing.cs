// Stand-in for the billing service (Unity IAP). No store is reachable: the products come back unpaid, with no
// receipt and no local price, and every purchase is declined. Only a test's own call to
// UnityPurchasing.PayForTest marks a product paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedTitle = "", localizedDescription = "", localizedPriceString = "";
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
		public bool hasReceipt;
	}

	public class ProductCollection
	{
		internal List<Product> all;
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		// For a test's own call only: the next purchase of this product goes through.
		public static void PayForTest(string productId) => paid.Add(productId);
		internal static void Reset() => paid.Clear();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products);
			// OnInitialized runs inside this call, before Initialize returns; Unity IAP's own
			// Initialize answers later, asynchronously.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }

			public Store(IStoreListener listener, List<Product> products)
			{
				this.listener = listener;
				this.products = new ProductCollection { all = products };
			}

			public void InitiatePurchase(Product product)
			{
				if (!paid.Contains(product.definition.id))
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.hasReceipt = true;
				// The result ProcessPurchase returns is ignored here, so a Pending answer leaves
				// nothing waiting to be confirmed, unlike Unity IAP.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

			// Replays each product that has a receipt, then answers.
			public void RestoreTransactions(Action<bool> callback)
			{
				foreach (var product in products.all.Where(p => p.hasReceipt))
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				callback(true);
			}
		}
	}
}

// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the products the game adds and answers on the
// next frame. A purchase fails, unpaid, unless the host's StorePays is set; Apple's restore replays what was paid.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new Product(new ProductDefinition(id, type))); return this; }
	}

	public class ProductDefinition
	{
		public readonly string id, storeSpecificId;
		public readonly ProductType type;
		internal ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
	}

	// The price is the one the host gives now; the store has no title or description to give.
	public class ProductMetadata
	{
		readonly string id;
		internal ProductMetadata(string id) { this.id = id; }
		public string localizedPriceString => Host.StorePrices.TryGetValue(id, out string price) ? price : "";
		public string localizedTitle => "";
		public string localizedDescription => "";
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		public readonly ProductMetadata metadata;
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
		/// <summary>
		/// This is always true here, whereas in Unity IAP a product that the store did not return
		/// is not available to purchase.
		/// </summary>
		public bool availableToPurchase => true;
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) => all.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// In this stub initialization always succeeds on the next frame, whatever products were
		/// added, whereas Unity IAP can call OnInitializeFailed instead.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, new ProductCollection(builder.products));
			Host.AdNextFrame(() => listener.OnInitialized(store, store));
		}
	}

	// The store of one initialisation: it records the products paid for that are not used up, for a restore.
	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly List<Product> paid = new List<Product>();
		public ProductCollection products { get; }

		public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public void InitiatePurchase(Product product) => Host.AdNextFrame(() =>
		{
			if (!Host.StorePays) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			if (product.definition.type != ProductType.Consumable && !paid.Contains(product)) paid.Add(product);
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		});

		public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

		public void RestoreTransactions(Action<bool> callback) => Host.AdNextFrame(() =>
		{
			foreach (var product in paid)
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			callback(true);
		});
	}
}

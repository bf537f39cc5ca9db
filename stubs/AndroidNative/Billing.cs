// Stand-in for the Android native plug-in's in-app billing (and the iOS store list it also ships): answers unpaid, nothing owned, a purchase fails as cancelled.
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class GoogleProductTemplate
{
	public string price;
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
	public bool isSuccess { get { return response == 0; } }

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class AndroidInventory
{
	internal Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();
	internal List<string> owned = new List<string>();

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		GoogleProductTemplate p;
		products.TryGetValue(SKU, out p);
		return p;
	}

	public bool IsProductPurchased(string SKU) { return owned.Contains(SKU); }

	// For tests only: the one way a product becomes owned. Nothing in the stubs or host calls it.
	public void MarkOwnedForTest(string SKU) { owned.Add(SKU); }
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager>
{
	public AndroidInventory inventory = new AndroidInventory();
	List<string> skus = new List<string>();

	public void addProduct(string SKU) { skus.Add(SKU); }

	public void loadStore(string base64EncodedPublicKey)
	{
		Engine.Print("billing: connect to store");
		later(() => dispatch("on_billing_setup_finished", new BillingResult(0, "Setup successful.")));
	}

	// The store lists each added product at a fixed price; bundles cost more.
	public void retrieveProducDetails()
	{
		foreach (string sku in skus)
			inventory.products[sku] = new GoogleProductTemplate { price = sku.StartsWith("bundle") ? "$1.99" : "$0.99" };
		later(() => dispatch("on_retrieve_produc_finished", new BillingResult(0, "Inventory refresh successful.")));
	}

	public void purchase(string SKU)
	{
		Engine.Print("billing: purchase " + SKU);
		BillingResult r = inventory.IsProductPurchased(SKU) ? new BillingResult(7, "Item Already Owned") : new BillingResult(-1005, "User canceled.");
		later(() => dispatch("on_product_purchased", r));
	}

	public void consume(string SKU)
	{
		Engine.Print("billing: consume " + SKU);
		BillingResult r = inventory.owned.Remove(SKU) ? new BillingResult(0, "Successful consume", new GooglePurchaseTemplate { SKU = SKU }) : new BillingResult(8, "Item not owned");
		later(() => dispatch("on_product_consumed", r));
	}
}

public class ProductTemplate
{
	public string id;
	public string price;
}

// The iOS store: on Android it lists nothing.
public class InAppPurchaseManager : Singletone<InAppPurchaseManager>
{
	public List<ProductTemplate> products = new List<ProductTemplate>();
}

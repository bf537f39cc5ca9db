/*
 * Shows the price of one level pack and of a bundle, and lets the player buy either through the
 * Android purchase manager. Start fills both price labels from the Android inventory, then
 * overwrites them with any matching entry in the iOS product list. Both buy handlers first check
 * GPaymentManager.isInited, which only becomes true after the store has finished loading. Both
 * then hide the dialog by deactivating its GameObject, whether or not a purchase was started.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyLevelPackDialog : MonoBehaviour
{
	public string levelPackSKU;
	public string levelPackBundleSKU;

	public tk2dTextMesh levelPackPriceText;
	public tk2dTextMesh levelPackBundlePriceText;

	public BuyLevelPackDialog()
	{
	}
	
	void Awake()
	{
	
	}

	public void InitPriceText()
	{
		Debug.Log("Buy Level Pack Dialog: InitPriceText");
		GoogleProductTemplate p 		= Singletone<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(levelPackSKU);
		GoogleProductTemplate pBundle 	= Singletone<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(levelPackBundleSKU);
				
		levelPackPriceText.text 		= p.price;
		levelPackBundlePriceText.text 	= pBundle.price;

		// iOS
		List<ProductTemplate> products = InAppPurchaseManager.instance.products;
        // Because the iOS entries are read after the Android prices, a matching SKU here wins and
        // replaces the label set just above.
        for (int i = 0; i < products.Count; ++i) 
		{ 
			if( products[i].id == levelPackSKU ) levelPackPriceText.text = products[i].price;
			if( products[i].id == levelPackBundleSKU ) levelPackBundlePriceText.text = products[i].price;
        } 
	}
	
	// Use this for initialization
	void Start ()
	{
		InitPriceText();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void BuyLevelPack()
	{
		if( GPaymentManager.isInited )
		{				
			Singletone<AndroidInAppPurchaseManager>.instance.purchase(levelPackSKU);
		}
		else
		{
			AndroidMessage.Create("Error", "PaymentManager not initialized");
		}

		// Hiding runs after both branches, so the dialog also closes when only the error message
		// was shown.
		this.BuyLevelPackDialog_Hide();
	}
	
	void BuyLevelPackBundle()
	{
		if( GPaymentManager.isInited )
		{			
			Singletone<AndroidInAppPurchaseManager>.instance.purchase(levelPackBundleSKU);
		}
		else
		{
			AndroidMessage.Create("Error", "PaymentManager not initialized");			
		}	

		this.BuyLevelPackDialog_Hide();
	}

	void BuyLevelPackDialog_Hide()
	{
		this.gameObject.SetActive(false);
	}
}

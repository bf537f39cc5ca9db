/*
 * Wraps the Android in-app purchase manager for the level packs; all state is static. init
 * registers the seven SKUs and the event listeners, then loads the store. A successful billing
 * setup triggers a product-detail retrieval, and only a successful retrieval sets isInited and
 * notifies _notifyThisObjectOnceInitialized. Successful purchases unlock packs through
 * Creeps1FileIO and broadcast MaybeStartUnlockVisuals to the level-pack cover UI. Consumed
 * purchases lock the same packs again and broadcast UpdateDisplay.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game payment manager.
/// </summary>
public class GPaymentManager : MonoBehaviour
{
	/// <summary>
	/// These strings are the product ids sent to the store and compared against purchase.SKU. Each
	/// bundle SKU unlocks several pack numbers in DeliverLevelPack.
	/// </summary>
	public const string LEVEL_PACK_01 = "level_pack_01_dinosaur_danger";
	public const string LEVEL_PACK_02 = "level_pack_02_dinosaur_doorbusters";
	public const string LEVEL_PACK_03 = "level_pack_03_more_monsters";
	public const string LEVEL_PACK_04 = "level_pack_04_turkey_time";
	public const string LEVEL_PACK_05 = "level_pack_05_christmas_crazyness";
	public const string LEVEL_PACK_BUNDLE_01 = "bundle_01_dinosaurs_and_monsters";
	public const string LEVEL_PACK_BUNDLE_02 = "bundle_02_turkey_christmas";
    public const string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	/// <summary>
	/// Response codes handled specially in OnProductPurchased. A user cancel shows nothing, and
	/// "already owned" triggers a full restore.
	/// </summary>
	private const int RESPONSE_USER_CANCELED = -1005;
	private const int RESPONSE_ITEM_ALREADY_OWNED = 7;

    /// <summary>
    /// Receives "OnPaymentManagerInitialized" through SendMessage when product retrieval succeeds.
    /// </summary>
    public static GameObject _notifyThisObjectOnceInitialized;
    public GPaymentManager()
	{
	}

	/// <summary>
	/// Becomes true only in OnRetriveProductsFinised on success, and nothing in this class sets it
	/// back to false.
	/// </summary>
	private static bool _isInited = false;
	public static void init()
	{
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_01);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_02);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_03);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_04);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_05);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_BUNDLE_01);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(LEVEL_PACK_BUNDLE_02);
		
		//Listen for Purchase, Consume and Billing connection events.
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
		// Starts the asynchronous connection. The result arrives later via
		// on_billing_setup_finished, so isInited is still false when init returns.
		Singletone<AndroidInAppPurchaseManager>.instance.loadStore(base64EncodedPublicKey);
	}

	public static void purchase(string SKU)
	{
		//Our purchase request
		Singletone<AndroidInAppPurchaseManager>.instance.purchase(SKU);
	}

	public static void consume(string SKU)
	{
		Singletone<AndroidInAppPurchaseManager>.instance.consume(SKU);
	}

	public static bool isInited
	{
		get {return _isInited;}
	}
	 
	
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) 
	{
		DeliverLevelPack(purchase.SKU);
	}

	/// <summary>
	/// The SKU is compared against every constant, so an unknown SKU unlocks nothing but still
	/// triggers the UI refresh. For example, bundle_01_dinosaurs_and_monsters unlocks packs 1, 2, 3
	/// and 20.
	/// </summary>
	public static void DeliverLevelPack(string SKU, bool dontRefreshLevelPacks = false)
	{
		if( SKU == LEVEL_PACK_01 )
		{
			Creeps1FileIO.UnlockLevelPack(1);
		}
		
		if( SKU == LEVEL_PACK_02 )
		{
			Creeps1FileIO.UnlockLevelPack(2);
		}
		
		if( SKU == LEVEL_PACK_03 )
		{
			Creeps1FileIO.UnlockLevelPack(3);
		}
		
		if( SKU == LEVEL_PACK_04 )
		{
			Creeps1FileIO.UnlockLevelPack(4);
		}
		
		if( SKU == LEVEL_PACK_05 )
		{
			Creeps1FileIO.UnlockLevelPack(5);
		}
		
		if (SKU == LEVEL_PACK_BUNDLE_01)
		{
			Creeps1FileIO.UnlockLevelPack(1);
			Creeps1FileIO.UnlockLevelPack(2);
			Creeps1FileIO.UnlockLevelPack(3);
			Creeps1FileIO.UnlockLevelPack(20);
		}
		
		if (SKU == LEVEL_PACK_BUNDLE_02)
		{
			Creeps1FileIO.UnlockLevelPack(4);
			Creeps1FileIO.UnlockLevelPack(5);
			Creeps1FileIO.UnlockLevelPack(21);
		}
		
		// Refresh level packs
		if( dontRefreshLevelPacks == false ) // Skipped when the caller refreshes all packs at the end
		{
            Debug.Log("MAYBE START UNLOCK VISUALS!!!");
			GameObject uigroup = GameObject.Find("LevelPackCoverUIGroup_Android");
			uigroup.BroadcastMessage("MaybeStartUnlockVisuals", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Checks the inventory for each of the seven SKUs, delivering each owned one with the refresh
	/// suppressed. It then reports the count and refreshes the UI once. When not initialised it
	/// does nothing and shows no message. The count is of SKUs, so owning bundle 01 and pack 01
	/// reports 2 even though pack 1 is in both.
	/// </summary>
	public static void RestorePurchases()
	{
		int ItemsDelivered = 0;
		
		if( isInited )
		{
			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_01))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_01, true);
			}

			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_02))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_02, true);
			}

			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_03))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_03, true);
			}

			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_04))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_04, true);
			}

			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_05))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_05, true);
			}

			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_BUNDLE_01))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_BUNDLE_01, true);
			}
			
			if( Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(LEVEL_PACK_BUNDLE_02))
			{
				ItemsDelivered++;
				DeliverLevelPack(LEVEL_PACK_BUNDLE_02, true);
			}
			
			AndroidMessage.Create ("Restore Complete", "Restored " + ItemsDelivered + " purchases.");

            Debug.Log("MAYBE START UNLOCK VISUALS!!!");
            GameObject uigroup = GameObject.Find("LevelPackCoverUIGroup_Android");
            uigroup.BroadcastMessage("MaybeStartUnlockVisuals", SendMessageOptions.DontRequireReceiver);
        }
		
	}
	
	//When Product is consumed
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) 
	{
		if( purchase.SKU == LEVEL_PACK_01 )
		{
			Creeps1FileIO.LockLevelPack(1);
		}
		
		if( purchase.SKU == LEVEL_PACK_02 )
		{
			Creeps1FileIO.LockLevelPack(2);
		}
		
		if( purchase.SKU == LEVEL_PACK_03 )
		{
			Creeps1FileIO.LockLevelPack(3);
		}
		
		if( purchase.SKU == LEVEL_PACK_04 )
		{
			Creeps1FileIO.LockLevelPack(4);
		}
		
		if( purchase.SKU == LEVEL_PACK_05 )
		{
			Creeps1FileIO.LockLevelPack(5);
		}
		
		if (purchase.SKU == LEVEL_PACK_BUNDLE_01)
		{
			Creeps1FileIO.LockLevelPack(1);
			Creeps1FileIO.LockLevelPack(2);
			Creeps1FileIO.LockLevelPack(3);
			Creeps1FileIO.LockLevelPack(20);
		}
		
		if (purchase.SKU == LEVEL_PACK_BUNDLE_02)
		{
			Creeps1FileIO.LockLevelPack(4);
			Creeps1FileIO.LockLevelPack(5);
			Creeps1FileIO.LockLevelPack(21);
		}
		
		GameObject uigroup = GameObject.Find("LevelPackCoverUIGroup_Android");
		uigroup.BroadcastMessage("UpdateDisplay", SendMessageOptions.DontRequireReceiver);
		
	}
	
	//When Product is purchased
	private static void OnProductPurchased(CEvent e) 
	{
		// The outcome travels in the event data as a BillingResult.
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			if( result.response == RESPONSE_USER_CANCELED )
			{
				// Don't show anything for user canceling the purchase.
			}
			else if( result.response == RESPONSE_ITEM_ALREADY_OWNED )
			{
				// Restoring unlocks everything the inventory reports as owned, including the
				// product that was just refused.
				RestorePurchases();
				
				// More friendly popup
				AndroidMessage.Create ("Restoring Purchases", "You already own this! Restoring all Purchases.");
			}
			else
			{
				AndroidMessage.Create ("Product Purchase Failed", result.response + " " + result.message);
			}
		}
		
		Debug.Log("Purchased Response: "+result.response + " " + result.message);
	}
	
	//When Product is consumed
	private static void OnProductConsumed(CEvent e) {
		
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess)
		{
			AndroidMessage.Create ("Product Consumed", result.purchase.SKU);
			OnProcessingConsumeProduct(result.purchase);
		} else 
		{
			AndroidMessage.Create ("Product Consume Failed", result.response + " " + result.message);
		}
		
		Debug.Log("Consume Response: "+result.response + " " + result.message);
	}

	private static void HideConnectionDialog()
	{
		GameObject mb_ls = GameObject.Find("_MotherBrain_LevelSelect");
		MotherBrain_LevelSelect motherBrain = mb_ls.GetComponent<MotherBrain_LevelSelect>();
		motherBrain.connectingToStoreDialog.SetActive(false);
	}
	
	//When connection finised
	private static void OnBillingConnected(CEvent e) 
	{
		BillingResult result = e.data as BillingResult;
		// The listener is removed on the first callback, so a setup result is handled only once.
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Success", result.isSuccess ? "Yes" : "No");
		eventParams.Add("Result_Response", result.response.ToString());
		eventParams.Add("Result_Message", result.message);
		// The analytics event is logged before branching, so both successful and failed
		// connections are recorded.
		FlurryAgent.LogEvent("Connect_To_Store", eventParams, false);
		
		if(result.isSuccess) {
			//Store connection is Successful. Next we loading product and customer purchasing details
			Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			// Second stage: loads product details and owned purchases, which finishes in
			// OnRetriveProductsFinised.
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		} else {
			
			// On failure the chain stops here, so the connecting dialog is hidden now. On success
			// it stays visible until retrieval ends.
			HideConnectionDialog();
			AndroidMessage.Create ("Connection Response", result.response + " " + result.message);
		}
		
		Debug.Log("Connection Response: "+result.response + " " + result.message);
	}
	
	
	//When we struggling to get item details and user purchases we came here
	private static void OnRetriveProductsFinised(CEvent e) 
	{
		BillingResult result = e.data as BillingResult;
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		
		// Hidden before the result is checked, so the dialog closes on success and on failure
		// alike.
		HideConnectionDialog();
		
		if(result.isSuccess) {
			
			// This is the only point where initialisation completes. Prices, purchases and
			// restores all depend on this retrieval having succeeded.
			_isInited = true;
			
			if( _notifyThisObjectOnceInitialized != null )
			{
				_notifyThisObjectOnceInitialized.SendMessage("OnPaymentManagerInitialized");
			}
		} else {
			AndroidMessage.Create ("Connection Response", result.response + " " + result.message);
		}
		
		Debug.Log("Connection Response: "+result.response + " " + result.message);
	}
	
} // END GOOGLE PAYMENT MANAGER

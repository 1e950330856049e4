using System;
using System.Collections;
using UnityEngine;

// asks the billing store and answers the open shop, never in the frame it was asked in
public class IAP_Script : MonoBehaviour {
	
	public static IAP_Script instance;
	
	//the store's products, in buy-button order
	public string[] productIDs = {"zone2", "zone3", "hardzone1", "allunlock"};
	
	void Awake(){
		instance = this;
	}
	
	public IEnumerator GetProductsIDs(){
		BillingStore.Request request = BillingStore.GetPrices(productIDs);
		do { yield return null; } while(!request.done);
		
		if(request.failed){
			OpenShop().ProductDataFailed();
		} else {
			OpenShop().SetProductData(request.prices);
		}
	}
	
	public IEnumerator PurchaseProduct(int index){
		BillingStore.Request request = BillingStore.Purchase(productIDs[index]);
		do { yield return null; } while(!request.done);
		
		if(request.failed){
			OpenShop().PurchaseFailed();
		} else {
			OpenShop().PurchaseSuccess(index);
		}
	}
	
	public IEnumerator RestorePurchases(){
		BillingStore.Request request = BillingStore.Restore();
		do { yield return null; } while(!request.done);
		
		if(request.failed){
			OpenShop().RestorePurchaseFailed();
		} else if(request.bought.Count == 0){
			OpenShop().RestorePurchaseSuccessEmpty();
		} else {
			//each product given back is unlocked as when bought
			foreach(string id in request.bought){
				OpenShop().PurchaseSuccess(Array.IndexOf(productIDs, id));
			}
			OpenShop().RestorePurchaseSuccess();
		}
	}
	
	//the shop runs these coroutines, so it is open while they run
	private Shop_Script OpenShop(){
		return GameObject.Find("Shop").GetComponent<Shop_Script>();
	}
	
}

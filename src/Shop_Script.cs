/*
 * Runs the in-app shop screen. Start picks the camera for the current scene, lays out the buttons,
 * enters busy status 10 to fetch product data and shows placeholder prices until SetProductData
 * fills them in. Each frame, Update wobbles the button visuals, then either runs the busy overlay
 * (while busyStatus > 0) or reads taps through raycasts. A buy tap starts a purchase coroutine,
 * and the public result methods (PurchaseSuccess, PurchaseFailed and the restore ones) set unlock
 * flags and busy codes. Items are shown or hidden by moving them to far-off positions instead of
 * deactivating them.
 */
using UnityEngine;

public class Shop_Script : MonoBehaviour {

	
	/// <summary>
	/// doButtonAction reads these by index: 0 back, 1 restore, 2 remove ads, 3 close the connecting
	/// overlay. Each button's parent must have a Visual_Group child for ButtonDance.
	/// </summary>
	public Transform[] buttonTlist;
	/// <summary>
	/// Start renames these to buybutton1..buybutton4 so they match the children ResetStoreFrames
	/// looks up. The array index is also the product index passed to PurchaseProduct.
	/// </summary>
	public Transform[] buyButtonsTList;
	public Camera cam;
	
	public static int previousMenu = 0;
	
	/// <summary>
	/// Set when a press lands on a button and cleared on release, so a release counts only for the
	/// button the press started on.
	/// </summary>
	private ActiveButton activeButton;
	
	//for tapping
	private Transform[] allButtonVTlist;
	
	/// <summary>
	/// Busy overlay code. 0 hidden, 10 connecting, 15 store unavailable, 20/50 working, 30 purchase
	/// done, 40 purchase failed, 60 restore done, 70 restore failed, 80 restore found nothing.
	/// Static, so every instance shares it.
	/// </summary>
	public static int busyStatus;
	/// <summary>
	/// Time the current result message has been shown. DisplayBusyStatus clears the overlay once
	/// this passes 2 seconds.
	/// </summary>
	private float busyTime;
	
	/// <summary>
	/// When non-zero, SetProductData buys product automaticPurchase - 2 as soon as prices arrive,
	/// then resets this to 0. For example, 3 buys product index 1.
	/// </summary>
	public int automaticPurchase;
	
	/// <summary>
	/// Static. While true, getButtonClicks ignores all input. BringRemoveAdsGroup sets it.
	/// </summary>
	public static bool disableAllClicks;
	
	//remove Ads prefab
	public GameObject removeAdsPrefab;
	/// <summary>
	/// Saved by BringRemoveAdsGroup before the shop is moved away, and put back by
	/// ShopBackAfterRemoveAdsGroup.
	/// </summary>
	private Vector3 shopStartingPosition;
	
	/// <summary>
	/// Set by status 15. After that, doBuyButtonAction does nothing.
	/// </summary>
	private bool storeDisconnected;
	
	/// <summary>
	/// Seconds since status 10 began. Past 3, the close button appears.
	/// </summary>
	private float connectingTime;
	private bool connectingToStore;
	
	/// <summary>
	/// Set when the user gives up connecting. SetProductData then returns at once, so late product
	/// data can't reopen the shop.
	/// </summary>
	private bool storeCompletelyDisconnected;

	// Use this for initialization
	void Start () {
		//setting current cams
		
		if(GameObject.Find("MenuGroup")){
			// buttonClicked raycasts from this camera. If neither group exists, the camera
			// assigned in the Inspector is kept.
			cam = GameObject.Find("Main Camera").camera;
		} else if(GameObject.Find("Level_Stage_Group")){
			cam = GameObject.Find("Level_Stage_Group/HUD_Camera").camera;
		}

		if(GameControler_Script.currentAndroidBuildType == androidBuildType.Amazon){
			// Moving it 1000 units away hides the restore button on Amazon builds.
			transform.Find("ShopRestore").localPosition = new Vector3(1000f, 1000f, 1000f);
		}
		
		activeButton = null;
		
		SetButtonsAccordingToAspectRatio();
		
		allButtonVTlist = new Transform[buttonTlist.Length];
		
		//aquiring visible group parents of buttons
		for(int i=0; i<buttonTlist.Length; i++){
			// Cached so ButtonDance doesn't search the hierarchy every frame.
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		
		for(int i=0; i<buyButtonsTList.Length; i++){
			// buttonClicked matches by name, so each buy button needs its own name.
			buyButtonsTList[i].name = "buybutton"+(i+1);
		}
		
		// Hidden at first and shown only if connecting takes more than 3 seconds.
		transform.Find("Busy_Group/closeButton").localPosition = new Vector3(1000f, 1000f, 1000f);
		//connecting to store
		SetBusyStatus(10);
		// Needs GameControler_Script.instance, because it ends with SaveStore. It also syncs the
		// zone unlock flags from each zone's first level.
		ResetStoreFrames();
		
		//set text boxes with dummy data first
		SetInitialPrices();
		
		// The flag is static and may still be true from an earlier shop, so it is cleared here.
		disableAllClicks = false;
		
		//setting Localization text
		
		Localization_Script.instance.ChangeShopScreenText(transform);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		//attract buttons 
		ButtonDance();
		
		// While busy, only the overlay takes input. Escape closes the shop only when nothing is
		// pending.
		if(busyStatus > 0){
			
			DisplayBusyStatus();
			
		} else {

			getButtonClicks();
			
			if(Input.GetKeyDown(KeyCode.Escape)){
				print("Back");
				DestroyShop();
			}
			
		}
		
	
	}
	
	private void DisplayBusyStatus(){
		
		
		// Spins the busy icon at 140 degrees per second.
		transform.Find("Busy_Group/icon").Rotate(0, 0, Time.deltaTime*140);
		
		// Only result codes dismiss themselves. For example, status 30 hides the overlay about 2
		// seconds later. Codes 10, 20 and 50 stay until some other call changes the status.
		if(busyStatus == 15 || busyStatus == 30 || busyStatus == 40 || busyStatus == 60 || busyStatus == 70 || busyStatus == 80){
			busyTime += Time.deltaTime;
			if(busyTime > 2){
				busyTime = 0;
				SetBusyStatus(0);
			}
		}
		
		//check if we are connecting to store
		if(connectingToStore){
			
			//allow closing of store
			if(Input.GetKeyDown(KeyCode.Escape)){
				// Giving up goes to status 15, which clears connectingToStore and hides the close
				// and restore buttons.
				storeCompletelyDisconnected = true;
				SetBusyStatus(15);
			}
			
			connectingTime += Time.deltaTime;
			
			// From here on, the close button is polled every frame, because getButtonClicks
			// doesn't run while busy.
			if(connectingTime > 3){
				transform.Find("Busy_Group/closeButton").localPosition = new Vector3(0f, -5f, 5f);
				GetCloseButtonClick();
			}
			
		}
		
		
	}
	
	private void getButtonClicks(){
		
		if(disableAllClicks){ return; }
		
		int i = 0;
		//checking for touches
		 if(Input.GetMouseButtonDown(0)) {
			
			activeButton = null;
				
			// Both loops run, so the last hit wins. Type 1 marks a normal button and type 2 a buy
			// button.
			for(i=0; i<buttonTlist.Length; i++){
				if(buttonClicked(buttonTlist[i])){
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
			
			for(i=0; i<buyButtonsTList.Length; i++){
				if(buttonClicked(buyButtonsTList[i])){
					activeButton = new ActiveButton(buyButtonsTList[i], buyButtonsTList[i].parent.localScale, 2, i);
				}
			}
		
		}
		
		
		//diplay grow and shrink
		if(activeButton != null){
			// While held, the button grows when the pointer is on it and returns to normal when
			// the pointer slides off.
			if(buttonClicked(activeButton.buttonT)){
				activeButton.growScale(0f);
			} else {
				activeButton.resetScale();
			}
		}
		
		
		//check when we get touch lifted
		if( Input.GetMouseButtonUp(0) && activeButton != null){
			// The action fires only if the release is still over the pressed button.
			if(buttonClicked(activeButton.buttonT)){
				
				//play sound
				if(GameControler_Script.instance){
					GameControler_Script.instance.PlayTapSound();
				}
				
				//do action depending on the type
				if(activeButton.buttonType == 1){
					doButtonAction(activeButton.buttonIndex);
				} else if (activeButton.buttonType == 2) {
					doBuyButtonAction(activeButton.buttonIndex);
				}
				
				
			} 
			// Runs on every release, hit or miss, so no button stays grown.
			activeButton.resetScale();
			activeButton = null;
		}
		
		
	}
	
	/// <summary>
	/// Casts a ray from the pointer and returns true only if the nearest collider hit has the same
	/// name as b. Any object with that name counts.
	/// </summary>
	private bool buttonClicked(Transform b){
		
		RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		
		if ( Physics.Raycast(ray, out hit) ){
			if(hit.transform.name == b.name){
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
				
	}
	
	/// <summary>
	/// Index 1 shows status 50 before starting the restore coroutine. Index 3 gives up connecting,
	/// just as Escape does.
	/// </summary>
	private void doButtonAction(int index){
		
		if(index == 0){
			print("Back");
			DestroyShop();
		} else if (index == 1){
				print("Restore Purchase Request");
				AnalyticsManager.logEvent("Restore Purchase Request");
				SetBusyStatus(50);
				StartCoroutine(IAP_Script.instance.RestorePurchases());
		} else if (index == 2){
			print("Remove Ads Button from Shop");
			AnalyticsManager.logEvent("Remove Ads Button from Shop");
			BringRemoveAdsGroup();
		} else if (index == 3){
			print("Close Connecting to Store");
			AnalyticsManager.logEvent("Close Connecting to Store");
			storeCompletelyDisconnected = true;
			SetBusyStatus(15);
		}
		
		//restore Button = 1
		//remove Ads Button = 2
		
	}
	
	/// <summary>
	/// The index is used as the product index, so it must follow the same 0-3 order as
	/// PurchaseSuccess.
	/// </summary>
	private void doBuyButtonAction(int index){

		//check if store is disconnected
		if(storeDisconnected) return;
		
		//this only happens when store is not disconnected
		
		if(index == 0){
			print("IAP Request for Zone 2");
			AnalyticsManager.logEvent("IAP Request for Zone 2");
		} else if(index == 1){
			print("IAP Request for Zone 3");
			AnalyticsManager.logEvent("IAP Request for Zone 3");
		} else if(index == 2){
			print("IAP Request for Hard Zone 1");
			AnalyticsManager.logEvent("IAP Request for Hard Zone 1");
		} else if(index == 3){
			print("IAP Request for All Unlock");
			AnalyticsManager.logEvent("IAP Request for All Unlock");
		}
			
		// Status 20 has no timeout. The overlay stays until some other call changes the status.
		SetBusyStatus(20);
		StartCoroutine(IAP_Script.instance.PurchaseProduct(index));
		
	}
	
	/// <summary>
	/// Indices 0-2 set one zone flag and unlock that zone's first level. Index 3 unlocks every
	/// level in all four zones. Any index ends in status 30, and unlock work runs only when
	/// GameControler_Script.instance exists.
	/// </summary>
	public void PurchaseSuccess(int index){
		
		//set the relevant item as unlocked, save and reset frames.
		if(index == 0){
			
			print("IAP Success for Zone 2");
			AnalyticsManager.logEvent("IAP Success for Zone 2");
			GameControler_Script.zone2Unlock = true;
			if(GameControler_Script.instance){
				
				GameControler_Script.levelsZone2[0].unlockedFlag = true;
				
				// Refreshes whichever menu screen is loaded, so new unlocks show without reloading
				// it.
				if(GameObject.Find("MenuGroup")){
										
					if(MenuSelect_Script.screenToLoad == Screens.ZoneSelectScreen){
						GameObject.Find("MenuGroup/ZoneSelectScreen").GetComponent<ZoneSelectScreen_Script>().ResetLocks();
					} else if(MenuSelect_Script.screenToLoad == Screens.levelSelectScreen){
						GameObject.Find("MenuGroup/LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(LevelSelectScreen_Script.selectedZone);
					}
					
				}
				
				GameControler_Script.instance.SaveStore();
				GameControler_Script.instance.SaveStats();
			}
			
			ResetStoreFrames();
			
		} else if(index == 1){
			print("IAP Success for Zone 3");
			AnalyticsManager.logEvent("IAP Success for Zone 3");
			GameControler_Script.zone3Unlock = true;
			if(GameControler_Script.instance){
				
				GameControler_Script.levelsZone3[0].unlockedFlag = true;
				
				if(GameObject.Find("MenuGroup")){
					
					if(MenuSelect_Script.screenToLoad == Screens.ZoneSelectScreen){
						GameObject.Find("MenuGroup/ZoneSelectScreen").GetComponent<ZoneSelectScreen_Script>().ResetLocks();
					} else if(MenuSelect_Script.screenToLoad == Screens.levelSelectScreen){
						GameObject.Find("MenuGroup/LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(LevelSelectScreen_Script.selectedZone);
					}
					
				}
				
				GameControler_Script.instance.SaveStore();
				GameControler_Script.instance.SaveStats();
			}
			
			ResetStoreFrames();
			
		} else if(index == 2){
			print("IAP Success for Hard Zone 1");
			AnalyticsManager.logEvent("IAP Success for Hard Zone 1");
			GameControler_Script.hardZone1Unlock = true;
			if(GameControler_Script.instance){
				
				GameControler_Script.levelsZoneHard1[0].unlockedFlag = true;
				
				if(GameObject.Find("MenuGroup")){
					
					if(MenuSelect_Script.screenToLoad == Screens.ZoneSelectScreen){
						GameObject.Find("MenuGroup/ZoneSelectScreen").GetComponent<ZoneSelectScreen_Script>().ResetLocks();
					} else if(MenuSelect_Script.screenToLoad == Screens.levelSelectScreen){
						GameObject.Find("MenuGroup/LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(LevelSelectScreen_Script.selectedZone);
					}
					
				}
				
				GameControler_Script.instance.SaveStore();
				GameControler_Script.instance.SaveStats();
			}
			
			ResetStoreFrames();
			
		} else if (index == 3){
			print("IAP Success for All Unlock");
			AnalyticsManager.logEvent("IAP Success for All Unlock");
			GameControler_Script.globalUnlock = true;
			if(GameControler_Script.instance){
			
				for(int i=0; i<GameControler_Script.numberOfLevelsZone1; i++){
					GameControler_Script.levelsZone1[i].unlockedFlag = true;
					
				}
				for(int i=0; i<GameControler_Script.numberOfLevelsZone2; i++){
					GameControler_Script.levelsZone2[i].unlockedFlag = true;
				}
				for(int i=0; i<GameControler_Script.numberOfLevelsZone3; i++){
					GameControler_Script.levelsZone3[i].unlockedFlag = true;
				}
				for(int i=0; i<GameControler_Script.numberOfLevelsZoneHard1; i++){
					GameControler_Script.levelsZoneHard1[i].unlockedFlag = true;
				}
				
				if(GameObject.Find("MenuGroup")){
					
					if(MenuSelect_Script.screenToLoad == Screens.ZoneSelectScreen){
						GameObject.Find("MenuGroup/ZoneSelectScreen").GetComponent<ZoneSelectScreen_Script>().ResetLocks();
					} else if(MenuSelect_Script.screenToLoad == Screens.levelSelectScreen){
						GameObject.Find("MenuGroup/LevelSelectScreen").GetComponent<LevelSelectScreen_Script>().changeZone(LevelSelectScreen_Script.selectedZone);
					}
					
				}
				
				// Category "A" makes ResetStoreFrames hide the remove-ads buttons.
				GameControler_Script.categoryNumber = "A";
				GameControler_Script.categoryWritten = true;
			
				// The all-unlock path saves with SaveData, while the single-zone paths call
				// SaveStore and SaveStats.
				GameControler_Script.instance.SaveData();
				
			}
			
			// Swaps the price and buy button for the bought marker on any item now unlocked.
			ResetStoreFrames();
			
		} 
		
		
		SetBusyStatus(30);
		
	}
	
	/// <summary>
	/// Status 40 shows the failure text and clears itself after 2 seconds.
	/// </summary>
	public void PurchaseFailed(){

		SetBusyStatus(40);
		
	}
	
	public void RestorePurchaseFailed(){
		SetBusyStatus(70);
	}
	
	public void RestorePurchaseSuccess(){
		SetBusyStatus(60);
	}
	
	/// <summary>
	/// Status 80 is the restore that found nothing to restore.
	/// </summary>
	public void RestorePurchaseSuccessEmpty(){
		SetBusyStatus(80);
	}
	
	/// <summary>
	/// The back button moves right by aspectFactor*5 and the restore and remove-ads buttons move
	/// left by the same amount. With aspectFactor 0.4, each moves 2 units. The shifts add to the
	/// current position, so it is called once, from Start.
	/// </summary>
	private void SetButtonsAccordingToAspectRatio(){
		
		Transform t = transform.Find("ShopBack").transform;
		t.localPosition = new Vector3(t.localPosition.x + MenuSelect_Script.aspectFactor*5, t.localPosition.y, t.localPosition.z);

		t = transform.Find("ShopRestore").transform;
		t.localPosition = new Vector3(t.localPosition.x - MenuSelect_Script.aspectFactor*5, t.localPosition.y, t.localPosition.z);
		
		//also for remove ads
		t = transform.Find("ShopRemoveAds").transform;
		t.localPosition = new Vector3(t.localPosition.x - MenuSelect_Script.aspectFactor*5, t.localPosition.y, t.localPosition.z);
		
	}
	
	
	/// <summary>
	/// Each button samples Perlin noise at a phase 1/(n+1) apart. With 4 buttons that gap is 0.2.
	/// gx and gy fall about within ±0.2, which gives offsets of about ±0.1, a tilt of about ±10
	/// degrees and a scale of about 0.9 to 1.1.
	/// </summary>
	private void ButtonDance(){
		
		float gx;
		float gy;
		float incrementTimes = 1f/(allButtonVTlist.Length+1);
		for(int i=0; i<allButtonVTlist.Length; i++){
			gx = (Mathf.PerlinNoise(Time.time*0.7f + incrementTimes*i, 0) - 0.5f)*0.4f;
			gy = (Mathf.PerlinNoise(0, Time.time*0.7f + incrementTimes*i) - 0.5f)*0.4f;
			
			allButtonVTlist[i].localPosition = new Vector3(gx*0.5f, gy*0.5f, 0);
			allButtonVTlist[i].localEulerAngles = new Vector3(0, 0, gx*50f);
			allButtonVTlist[i].localScale = new Vector3(gx/2f+1f, gy/2f+1f, 1);
		}
		
	}
	
	private void DestroyShop(){
		
		// Disabled first so Update stops at once, because Destroy takes effect only at the end of
		// the frame.
		enabled = false;
		
		Object.Destroy(gameObject);
		
		//also let the previous thing enter active mode
		MenuSelect_Script.disableAllClicks = false;
		
		// Clears the static click locks of the screens the shop may have opened over.
		PauseMenu_Script.disableAllButtonClicks = false;
		SuccessMenu_Script.disableAllButtonClicks = false;
		ZoneUnlockedPopup_Script.disableAllButtonClicks = false;
		NotEnoughStarsGroup_Script.disableAllButtonClicks = false;
		
	}
	
	/// <summary>
	/// For frames 1-3, a set zone flag or an unlocked first level shows the bought marker and moves
	/// the buy button and price to y 1000. Otherwise it does the reverse. Frame 4 checks only
	/// globalUnlock.
	/// </summary>
	private void ResetStoreFrames(){
		
		//check for all unlocks (check for the 1st levels for each zone)
		if(GameControler_Script.zone2Unlock || GameControler_Script.levelsZone2[0].unlockedFlag){
			// Writes the flag back, so a zone unlocked through its levels also counts as bought.
			GameControler_Script.zone2Unlock = true;
			transform.Find("Frames_Group/Frame_1/bought").localPosition = new Vector3(8f, 0f, -1f);
			transform.Find("Frames_Group/Frame_1/buybutton1").localPosition = new Vector3(0f, 1000f, 0f);
			transform.Find("Frames_Group/Frame_1/price").localPosition = new Vector3(7.7f, 1000f, 0f);
		} else {
			transform.Find("Frames_Group/Frame_1/bought").localPosition = new Vector3(8f, 1000f, -1f);
			transform.Find("Frames_Group/Frame_1/buybutton1").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Frames_Group/Frame_1/price").localPosition = new Vector3(7.7f, 1.5f, 0f);
		}
		
		if(GameControler_Script.zone3Unlock || GameControler_Script.levelsZone3[0].unlockedFlag){
			GameControler_Script.zone3Unlock = true;
			transform.Find("Frames_Group/Frame_2/bought").localPosition = new Vector3(8f, 0f, -1f);
			transform.Find("Frames_Group/Frame_2/buybutton2").localPosition = new Vector3(0f, 1000f, 0f);
			transform.Find("Frames_Group/Frame_2/price").localPosition = new Vector3(7.7f, 1000f, 0f);
		} else {
			transform.Find("Frames_Group/Frame_2/bought").localPosition = new Vector3(8f, 1000f, -1f);
			transform.Find("Frames_Group/Frame_2/buybutton2").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Frames_Group/Frame_2/price").localPosition = new Vector3(7.7f, 1.5f, 0f);
		}

		if(GameControler_Script.hardZone1Unlock || GameControler_Script.levelsZoneHard1[0].unlockedFlag){
			GameControler_Script.hardZone1Unlock = true;
			transform.Find("Frames_Group/Frame_3/bought").localPosition = new Vector3(8f, 0f, -1f);
			transform.Find("Frames_Group/Frame_3/buybutton3").localPosition = new Vector3(0f, 1000f, 0f);
			transform.Find("Frames_Group/Frame_3/price").localPosition = new Vector3(8.2f, 1000f, 0f);
		} else {
			transform.Find("Frames_Group/Frame_3/bought").localPosition = new Vector3(8f, 1000f, -1f);
			transform.Find("Frames_Group/Frame_3/buybutton3").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Frames_Group/Frame_3/price").localPosition = new Vector3(8.2f, 1.5f, 0f);
		}
		
		if(GameControler_Script.globalUnlock){
			transform.Find("Frames_Group/Frame_4/bought").localPosition = new Vector3(8f, 0.2f, -1f);
			transform.Find("Frames_Group/Frame_4/buybutton4").localPosition = new Vector3(0f, 1000f, 0f);
			transform.Find("Frames_Group/Frame_4/price").localPosition = new Vector3(7.7f, 1000f, 0f);
		} else {
			transform.Find("Frames_Group/Frame_4/bought").localPosition = new Vector3(8f, 1000f, -1f);
			transform.Find("Frames_Group/Frame_4/buybutton4").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Frames_Group/Frame_4/price").localPosition = new Vector3(7.7f, 1.5f, 0f);
		}
		
		//hide Remove Ads button in following cases - 
		//for category A, or if remove ads is not available
		if(GameControler_Script.categoryNumber == "A" || !Ads_Script.hasCachedInterstitial("Remove_Ads")){
			// Also hides the remove-ads button on the main menu, if there is one.
			transform.Find("ShopRemoveAds").localPosition = new Vector3(1000f, 1000f, 1000f);
		
			if(GameObject.Find("MainRemoveAds")){
				GameObject.Find("MainRemoveAds").transform.localPosition = new Vector3(1000f, 1000f, 1000f);
			}
		}
		
		//save store to store in case of unlocks
		GameControler_Script.instance.SaveStore();
	}
	
	/// <summary>
	/// Takes at least four prices, in frame order. Fewer than four makes prices[3] throw.
	/// </summary>
	public void SetProductData(string[] prices){
		
		if(storeCompletelyDisconnected) return;
		
		// Prices arrived, so the close button and the connect timer stop.
		transform.Find("Busy_Group/closeButton").localPosition = new Vector3(1000f, 1000f, 1000f);
		connectingToStore = false;

		
		//current price
		print(prices[0]+"\n"+prices[1]+"\n"+prices[2]);
		transform.Find("Frames_Group/Frame_1/price").GetComponent<UILabel>().text = prices[0];
		transform.Find("Frames_Group/Frame_2/price").GetComponent<UILabel>().text = prices[1];
		transform.Find("Frames_Group/Frame_3/price").GetComponent<UILabel>().text = prices[2];
		transform.Find("Frames_Group/Frame_4/price").GetComponent<UILabel>().text = prices[3];
		
		//if we've chosen an item before going to frame.
		if(automaticPurchase == 0){
			SetBusyStatus(0);
		} else {
			// Goes straight from connecting to purchasing without showing the overlay as idle.
			SetBusyStatus(20);
			StartCoroutine(IAP_Script.instance.PurchaseProduct(automaticPurchase - 2));
			automaticPurchase = 0;
		}
		
	}
	
	/// <summary>
	/// Placeholders shown until SetProductData arrives.
	/// </summary>
	private void SetInitialPrices(){
		
		transform.Find("Frames_Group/Frame_1/price").GetComponent<UILabel>().text = "--.--";
		transform.Find("Frames_Group/Frame_2/price").GetComponent<UILabel>().text = "--.--";
		transform.Find("Frames_Group/Frame_3/price").GetComponent<UILabel>().text = "--.--";
		transform.Find("Frames_Group/Frame_4/price").GetComponent<UILabel>().text = "--.--";
		
	}
	
	/// <summary>
	/// Status 15 also sets storeDisconnected, so buy buttons stay inert for the rest of this shop.
	/// </summary>
	public void ProductDataFailed(){
		SetBusyStatus(15);
	}
	
	/// <summary>
	/// Overlay text comes from fixed menuStrings indices. Status 0 hides the group by moving it up
	/// 1000 units. Status 10 starts a product fetch each time it is set.
	/// </summary>
	private void SetBusyStatus(int status){
		
		busyStatus = status;
		
		if(status == 0){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 1000f, 0f);
		} else if(status == 10){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[27]+"...";
			StartCoroutine(IAP_Script.instance.GetProductsIDs());
			connectingTime = 0;
			connectingToStore = true;
		} else if(status == 15){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[28];
			busyTime = 0;
			storeDisconnected = true;
			// The restore button is hidden along with the buy actions once the store is
			// unavailable.
			transform.Find("ShopRestore").localPosition = new Vector3(1000f, 1000f, 1000f);
			transform.Find("Busy_Group/closeButton").localPosition = new Vector3(1000f, 1000f, 1000f);
			connectingToStore = false;
		} else if(status == 20){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[29]+"...";
		} else if(status == 30){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[30];
			busyTime = 0;
		} else if(status == 40){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[31];
			busyTime = 0;
		} else if(status == 50){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[29]+"...";
		} else if(status == 60){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[32];
			busyTime = 0;
		} else if(status == 70){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[33];
			busyTime = 0;
		} else if(status == 80){
			transform.Find("Busy_Group").localPosition = new Vector3(0f, 0f, 0f);
			transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[75];
			busyTime = 0;
		}
		
	}
	
	private void BringRemoveAdsGroup(){
		
		print("Bring Remove Ads Menu");
		Transform createdT;
		
		if(GameObject.Find("MenuGroup")){
			// In the menu, the prefab sits at the scene root. In a level, it goes under the HUD at
			// z -120.
			createdT = ((GameObject)Instantiate(removeAdsPrefab)).transform;
			createdT.localPosition = new Vector3(0f, 0f, 0f);
		} else if (GameObject.Find("Level_Stage_Group")){
			createdT = ((GameObject)Instantiate(removeAdsPrefab)).transform;
			createdT.parent = GameObject.Find("HUD_Main_Group").transform;
			
			createdT.localPosition = new Vector3(0f, 0f, -120f);
			
		}
		
		// The shop is moved away even if neither group is found. ShopBackAfterRemoveAdsGroup
		// restores only the position.
		shopStartingPosition = transform.localPosition;
		transform.localPosition = new Vector3(1000f, 1000f, 1000f);
		disableAllClicks = true;
		
	}
	
	public void ShopBackAfterRemoveAdsGroup(){
		
		transform.localPosition = shopStartingPosition;
		
	}
	
	/// <summary>
	/// A cut-down getButtonClicks that watches only buttonTlist[3], the close button. It runs while
	/// the overlay would otherwise block all taps.
	/// </summary>
	private void GetCloseButtonClick(){
		
		//checking for touches
		if(Input.GetMouseButtonDown(0)) {
			
			activeButton = null;
				
			if(buttonClicked(buttonTlist[3])){
				activeButton = new ActiveButton(buttonTlist[3], buttonTlist[3].parent.localScale, 1, 3);
			}
			
		}
		
		
		//diplay grow and shrink
		if(activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				activeButton.growScale(0f);
			} else {
				activeButton.resetScale();
			}
		}
		
		//check when we get touch lifted
		if( Input.GetMouseButtonUp(0) && activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				
				//play sound
				if(GameControler_Script.instance){	
					GameControler_Script.instance.PlayTapSound();
				}
				
				//do action depending on the type
				if(activeButton.buttonType == 1){
					doButtonAction(activeButton.buttonIndex);
				}
				
				
			} 
			activeButton.resetScale();
			activeButton = null;
		}
		
		
		
	}
	
}

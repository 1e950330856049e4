/*
 * Drives the shop through Host's scene and checks what Host.Show prints after taps, escapes and
 * waits. The constructor captures console output and resets saves, billing settings, cached ads
 * and statics before each test; parallel runs are off because all this state is static and shared.
 * Timing rests on BillingStore.delay: a 1.1-second wait passes the default one-second answer, and
 * 0.9 falls short.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The shop's jobs, run through the example host's scene.
public class ShopTests {

	/// <summary>
	/// "--.--" is what each frame shows before prices arrive, as these tests expect.
	/// </summary>
	const string NoPrices = "Zone 2: --.-- | Zone 3: --.-- | Hard Zone 1: --.-- | All Unlock: --.--\n";
	const string Connecting = "busy: Connecting to store...\n" + NoPrices;
	const string Prices = "Zone 2: $0.99 | Zone 3: $0.99 | Hard Zone 1: $1.99 | All Unlock: $2.99\n";
	/// <summary>
	/// removeAds is absent here because no ad location is cached by default.
	/// </summary>
	const string AllButtons = "buttons: back restore buybutton1 buybutton2 buybutton3 buybutton4";
	/// <summary>
	/// Receives every Console line (sounds, analytics and prints), so tests can search it for
	/// "[sound] tap" or "IAP Request".
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public ShopTests(){
		Console.SetOut(log);
		// PlayerPrefs lives in static memory; without clearing it, one test's saved unlocks would
		// be read back by the next test's Awake.
		PlayerPrefs.DeleteAll();
		BillingStore.delay = 1f;
		BillingStore.reachable = true;
		BillingStore.pays = false;
		BillingStore.bought.Clear();
		Ads_Script.cachedLocations.Clear();
		GameControler_Script.currentAndroidBuildType = androidBuildType.Google;
		MenuSelect_Script.screenToLoad = Screens.ZoneSelectScreen;
	}

	/// <summary>
	/// Throws when nothing matches the path, which fails the test.
	/// </summary>
	static Transform Find(string path){ return GameObject.Find(path).transform; }

	//taps a buy or restore button: "Processing...", then the screen once the store has answered
	static string Ask(string button){
		Assert.True(Host.Tap(button));
		Assert.StartsWith("busy: Processing...\n", Host.Show());
		// 1.1 seconds is 33 frames, enough to pass the one-second store delay.
		Host.Wait(1.1f);
		return Host.Show();
	}

	[Fact]
	public void OpeningAsksForPricesAndShowsTheSavedUnlocks(){
		PlayerPrefs.SetInt("hardZone1Unlock", 1);
		Shop_Script shop = Host.Open(false);
		// The saved hardZone1Unlock shows frame 3 as bought and drops buybutton3 from the visible
		// buttons.
		Assert.Equal("busy: Connecting to store...\nZone 2: --.-- | Zone 3: --.-- | Hard Zone 1: bought | All Unlock: --.--\nbuttons: back restore buybutton1 buybutton2 buybutton4", Host.Show());
		Assert.Same(Find("Main Camera").GetComponent<Camera>(), shop.cam);
		// Host places ShopBack at x 13. With 1920x1080 the aspect factor is 1.7778 - 1.5 = 0.2778,
		// and times 5 that moves it out to about 14.389.
		Assert.Equal(13f + (1920f/1080f - 1.5f)*5, Find("Shop/ShopBack").localPosition.x, 4);
		Assert.Equal("Back", Host.Text("ShopBack/Visual_Group/label"));
	}

	[Fact]
	public void PricesFillTheLabelsAndCloseTheBusyPanel(){
		Host.Open(false);
		// Open's frame plus 27 frames reach about 0.933 s, before the answer; six more frames pass
		// 1 s.
		Host.Wait(0.9f);
		Assert.Equal(Connecting + AllButtons, Host.Show());
		Host.Wait(0.2f);
		Assert.Equal(Prices + AllButtons, Host.Show());
	}

	[Fact]
	public void AStoreWithoutPricesBlocksBuyingForTheShopsLife(){
		BillingStore.reachable = false;
		Host.Open(false);
		Host.Wait(1.1f);
		Assert.StartsWith("busy: Store not available\n", Host.Show());
		Host.Wait(2.1f);
		Assert.True(Host.Tap("buybutton1"));
		Assert.Equal(NoPrices + "buttons: back buybutton1 buybutton2 buybutton3 buybutton4", Host.Show());
		// The tap on buybutton1 must not reach the store when prices never came.
		Assert.DoesNotContain("IAP Request", log.ToString());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GivingUpOnConnectingIgnoresLatePrices(bool escape){
		BillingStore.delay = 5f;
		Host.Open(false);
		// Near 2.9 s the close button is not yet on screen; 0.2 s later it is.
		Host.Wait(2.9f);
		Assert.False(Host.Tap("close"));
		Host.Wait(0.2f);
		if(escape) Host.Escape(); else Assert.True(Host.Tap("close"));
		Assert.StartsWith("busy: Store not available\n", Host.Show());
		// The 5-second answer arrives during this wait, yet the labels keep showing no prices.
		Host.Wait(3f);
		Assert.Equal(NoPrices + "buttons: back buybutton1 buybutton2 buybutton3 buybutton4", Host.Show());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RemoveAdsBringsItsGroupAndMovesTheShopAway(bool level){
		Ads_Script.cachedLocations.Add("Remove_Ads");
		Shop_Script shop = Host.Open(level);
		Assert.Same(Find(level ? "Level_Stage_Group/HUD_Camera" : "Main Camera").GetComponent<Camera>(), shop.cam);
		Host.Wait(1.1f);
		Assert.True(Host.Tap("removeAds"));
		Transform group = Find("RemoveAds_Group(Clone)");
		Assert.Equal(level ? "HUD_Main_Group" : null, group.parent?.name);
		// In a level the group goes under HUD_Main_Group at z -120; on the menu it stays at the
		// root at z 0.
		Assert.Equal(level ? -120f : 0f, group.localPosition.z);
		Assert.True(Shop_Script.disableAllClicks);
		Assert.False(Host.Tap("back"));
		// Called directly because the cloned group is a blank prefab with no buttons to tap.
		shop.ShopBackAfterRemoveAdsGroup();
		Assert.True(Host.OnScreen(Find("back")));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LeavingDestroysTheShopAndFreesTheOtherMenus(bool escape){
		// All five flags start set so the test can see that leaving clears each one.
		MenuSelect_Script.disableAllClicks = PauseMenu_Script.disableAllButtonClicks = SuccessMenu_Script.disableAllButtonClicks = true;
		ZoneUnlockedPopup_Script.disableAllButtonClicks = NotEnoughStarsGroup_Script.disableAllButtonClicks = true;
		Host.Open(false);
		Host.Wait(1.1f);
		if(escape) Host.Escape(); else Assert.True(Host.Tap("back"));
		Assert.Equal("the shop is closed", Host.Show());
		Assert.False(MenuSelect_Script.disableAllClicks || PauseMenu_Script.disableAllButtonClicks || SuccessMenu_Script.disableAllButtonClicks);
		Assert.False(ZoneUnlockedPopup_Script.disableAllButtonClicks || NotEnoughStarsGroup_Script.disableAllButtonClicks);
	}

	[Fact]
	public void PressingGrowsAButtonUntilReleaseOrSlideOff(){
		Host.Open(false);
		Transform icon = Find("Shop/Busy_Group/icon"), visual = Find("ShopBack/Visual_Group"), back = Find("ShopBack");
		float angle = icon.localEulerAngles.z, wobble = visual.localPosition.x;
		Host.Wait(1.1f);
		Assert.True(icon.localEulerAngles.z > angle);
		Assert.NotEqual(wobble, visual.localPosition.x);
		// The press is made by hand, not through Host.Tap, so the scale can be read between
		// frames.
		Input.mousePosition = Host.cam.WorldToScreenPoint(back.position);
		Input.mouseDown = true;
		Engine.Frame(Host.frameTime);
		float pressed = back.localScale.x;
		Engine.Frame(Host.frameTime);
		// ShopBack is the group that holds the back collider, so its scale shows the growth; it is
		// above 1 after one frame and grows again on the next.
		Assert.True(back.localScale.x > pressed && pressed > 1f);
		// Moving the pointer to the screen's corner slides off the button, and its scale returns
		// to 1.
		Input.mousePosition = new Vector3(0, 0, 0);
		Engine.Frame(Host.frameTime);
		Assert.Equal(1f, back.localScale.x);
		Input.mouseUp = true;
		Engine.Frame(Host.frameTime);
		// A release that comes after sliding off plays no tap sound, while a full tap does.
		Assert.DoesNotContain("[sound] tap", log.ToString());
		Assert.True(Host.Tap("back"));
		Assert.Contains("[sound] tap", log.ToString());
	}

	[Fact]
	public void AmazonHidesRestoreAndCategoryAHidesRemoveAds(){
		Ads_Script.cachedLocations.Add("Remove_Ads");
		GameControler_Script.currentAndroidBuildType = androidBuildType.Amazon;
		Host.Open(false);
		Assert.EndsWith("buttons: back removeAds buybutton1 buybutton2 buybutton3 buybutton4", Host.Show());
		GameControler_Script.currentAndroidBuildType = androidBuildType.Google;
		// Category "A" hides removeAds even with the ad cached, so only the usual buttons remain.
		PlayerPrefs.SetString("categoryNumber", "A");
		Host.Open(false);
		Assert.EndsWith(AllButtons, Host.Show());
	}

	[Theory]
	[InlineData(Screens.ZoneSelectScreen, "ZoneSelectScreen/Zone2/lock")]
	[InlineData(Screens.levelSelectScreen, "LevelSelectScreen/Level_1/lock")]
	public void BuyingUnlocksTheZoneOnlyWhenPaid(Screens screen, string lockPath){
		MenuSelect_Script.screenToLoad = screen;
		// Zone 2 is selected, so Level_1's lock on the level screen is zone 2's first level.
		LevelSelectScreen_Script.selectedZone = 2;
		Host.Open(false);
		Host.Wait(1.1f);
		// pays is still false, so the store fails the purchase.
		Assert.StartsWith("busy: Purchase failed\n", Ask("buybutton1"));
		Host.Wait(2.1f);
		Assert.Equal(Prices + AllButtons, Host.Show());
		BillingStore.pays = true;
		Assert.Equal("busy: Purchase successful\nZone 2: bought | Zone 3: $0.99 | Hard Zone 1: $1.99 | All Unlock: $2.99\nbuttons: back restore buybutton2 buybutton3 buybutton4", Ask("buybutton1"));
		// A y of 1000 moves the lock out of view.
		Assert.Equal(1000f, Find(lockPath).localPosition.y);
		GameControler_Script.zone2Unlock = GameControler_Script.levelsZone2[0].unlockedFlag = false;
		// Clearing the statics and waking a new controller reads the saves back, which proves the
		// purchase was saved.
		new GameObject("GameControler").AddComponent<GameControler_Script>();
		Assert.True(GameControler_Script.zone2Unlock && GameControler_Script.levelsZone2[0].unlockedFlag);
	}

	[Fact]
	public void RestoringGivesBackWhatWasBought(){
		Host.Open(false);
		Host.Wait(1.1f);
		Assert.StartsWith("busy: Nothing to restore\n", Ask("restore"));
		Host.Wait(2.1f);
		// These are added straight to the store's record, as if they had been bought earlier.
		BillingStore.bought.AddRange(new[]{"zone3", "hardzone1"});
		Assert.Equal("busy: Restore successful\nZone 2: $0.99 | Zone 3: bought | Hard Zone 1: bought | All Unlock: $2.99\nbuttons: back restore buybutton1 buybutton4", Ask("restore"));
		Host.Wait(2.1f);
		BillingStore.reachable = false;
		Assert.StartsWith("busy: Restore failed\n", Ask("restore"));
	}

	[Fact]
	public void AllUnlockUnlocksEveryLevelAndHidesRemoveAds(){
		Ads_Script.cachedLocations.Add("Remove_Ads");
		BillingStore.pays = true;
		Host.Open(false);
		Host.Wait(1.1f);
		Assert.Equal("busy: Purchase successful\nZone 2: bought | Zone 3: bought | Hard Zone 1: bought | All Unlock: bought\nbuttons: back restore", Ask("buybutton4"));
		Level[][] zones = {GameControler_Script.levelsZone1, GameControler_Script.levelsZone2, GameControler_Script.levelsZone3, GameControler_Script.levelsZoneHard1};
		Assert.True(zones.All(levels => levels.All(level => level.unlockedFlag)));
		// After All Unlock, the saved category is "A".
		Assert.Equal("A", PlayerPrefs.GetString("categoryNumber", ""));
	}

	[Fact]
	public void APreChosenItemIsBoughtWhenThePricesArrive(){
		BillingStore.pays = true;
		Shop_Script shop = Host.Open(false);
		// Per the assertion below, the value 3 ends with Zone 3 bought, not All Unlock.
		shop.automaticPurchase = 3;
		Host.Wait(1.1f);
		// The prices arrive at about 1.13 s and the purchase starts right away; another 1.1 s
		// brings its answer.
		Assert.StartsWith("busy: Processing...\n", Host.Show());
		Host.Wait(1.1f);
		Assert.StartsWith("busy: Purchase successful\nZone 2: $0.99 | Zone 3: bought |", Host.Show());
	}
}

using System;
using System.Linq;
using UnityEngine;

// Plays Unity's part for the shop: lays out the scene objects that the shop looks up (the menu, or a
// level), creates the game's objects, runs frames and turns taps, keys and time into them.
public static class Host {
	
	public const float frameTime = 1f/30f;
	
	public static Camera cam;
	public static Shop_Script shop;
	
	//builds the scene fresh and runs the shop's first frame
	public static Shop_Script Open(bool level){
		Engine.Reset();
		
		GameObject game = new GameObject("GameControler");
		game.AddComponent<GameControler_Script>().tapSound = new AudioClip { name = "tap" };
		game.AddComponent<Localization_Script>();
		game.AddComponent<IAP_Script>();
		
		Transform shopParent = null;
		if(level){
			Child(null, "Main Camera", 0f, 0f, -200f).gameObject.AddComponent<Camera>();
			cam = Child(Child(null, "Level_Stage_Group", 0f, 0f, 0f), "HUD_Camera", 0f, -100f, -200f).gameObject.AddComponent<Camera>();
			shopParent = Child(null, "HUD_Main_Group", 0f, -100f, 0f);
		} else {
			cam = Child(null, "Main Camera", 0f, 0f, -200f).gameObject.AddComponent<Camera>();
			Transform menu = Child(null, "MenuGroup", 0f, 0f, 0f);
			menu.gameObject.AddComponent<MenuSelect_Script>();
			Child(menu, "MainRemoveAds", 0f, -8f, 20f);
			//the zone and level select screens, beside the shop
			Transform zones = Child(menu, "ZoneSelectScreen", 100f, 0f, 0f);
			zones.gameObject.AddComponent<ZoneSelectScreen_Script>();
			foreach(string zone in new[]{"Zone2", "Zone3", "HardZone1"}) Child(Child(zones, zone, 0f, 0f, 0f), "lock", 0f, 0f, -1f);
			Transform levels = Child(menu, "LevelSelectScreen", 200f, 0f, 0f);
			levels.gameObject.AddComponent<LevelSelectScreen_Script>();
			for(int i=1; i<=12; i++) Child(Child(levels, "Level_"+i, 0f, 0f, 0f), "lock", 0f, 0f, -1f);
		}
		
		Transform shopT = Child(shopParent, "Shop", 0f, 0f, 0f);
		shop = shopT.gameObject.AddComponent<Shop_Script>();
		Transform busy = Child(shopT, "Busy_Group", 0f, 1000f, 0f);
		Label(busy, "text", 0f, 2f);
		Child(busy, "icon", 0f, 0f, 0f);
		shop.buttonTlist = new[]{
			EdgeButton(shopT, "ShopBack", "back", 13f, 8f),
			EdgeButton(shopT, "ShopRestore", "restore", -13f, 8f),
			EdgeButton(shopT, "ShopRemoveAds", "removeAds", -13f, -8f),
			EdgeButton(busy, "closeButton", "close", 0f, -5f)
		};
		//frames behind the busy panel, one above another
		Transform frames = Child(shopT, "Frames_Group", 0f, 0f, 10f);
		shop.buyButtonsTList = new Transform[4];
		for(int i=0; i<4; i++){
			Transform frame = Child(frames, "Frame_"+(i+1), -6f, 6f - 4f*i, 0f);
			shop.buyButtonsTList[i] = Button(frame, "buy", 0f, 0f, 5f, 3f);
			Child(frame, "bought", 8f, 1000f, -1f);
			Label(frame, "price", 7.7f, 1.5f);
			Label(frame, "title", 3f, 0f);
		}
		
		//a blank prefab, out of the scene
		shop.removeAdsPrefab = new GameObject("RemoveAds_Group");
		Engine.roots.Remove(shop.removeAdsPrefab.transform);
		
		Engine.Frame(frameTime);
		return shop;
	}
	
	static Transform Child(Transform parent, string name, float x, float y, float z){
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}
	
	static void Label(Transform parent, string name, float x, float y){
		Child(parent, name, x, y, 0f).gameObject.AddComponent<UILabel>();
	}
	
	static Transform Button(Transform parent, string name, float x, float y, float width, float height){
		Transform t = Child(parent, name, x, y, 0f);
		t.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		return t;
	}
	
	//a collider with its Visual_Group beside it, under a group of its own
	static Transform EdgeButton(Transform parent, string group, string name, float x, float y){
		Transform groupT = Child(parent, group, x, y, 0f);
		Label(Child(groupT, "Visual_Group", 0f, 0f, 0f), "label", 0f, 0f);
		return Button(groupT, name, 0f, 0f, 4f, 2f);
	}
	
	public static bool OnScreen(Transform t){
		Vector3 p = cam.WorldToScreenPoint(t.position);
		return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}
	
	//press over what is named, hold for a frame, release; false when it isn't on screen
	public static bool Tap(string name){
		GameObject target = GameObject.Find(name);
		if(!target || !OnScreen(target.transform)) return false;
		Input.mousePosition = cam.WorldToScreenPoint(target.transform.position);
		Input.mouseDown = true;
		Engine.Frame(frameTime);
		Engine.Frame(frameTime);
		Input.mouseUp = true;
		Engine.Frame(frameTime);
		return true;
	}
	
	public static void Escape(){
		Input.keyDown = KeyCode.Escape;
		Engine.Frame(frameTime);
	}
	
	public static void Wait(float seconds){
		for(int i=0; i<Math.Round(seconds/frameTime); i++) Engine.Frame(frameTime);
	}
	
	public static string Text(string path){
		return shop.transform.Find(path).GetComponent<UILabel>().text;
	}
	
	//what the screen shows
	public static string Show(){
		if(!shop) return "the shop is closed";
		string screen = "";
		if(GameObject.Find("RemoveAds_Group(Clone)")) screen += "the Remove Ads group is open\n";
		if(OnScreen(shop.transform.Find("Busy_Group"))) screen += "busy: " + Text("Busy_Group/text") + "\n";
		for(int i=1; i<=4; i++){
			string frame = "Frames_Group/Frame_"+i;
			screen += Text(frame+"/title") + ": " + (OnScreen(shop.transform.Find(frame+"/bought")) ? "bought" : Text(frame+"/price")) + (i < 4 ? " | " : "\n");
		}
		return screen + "buttons: " + string.Join(" ", shop.buttonTlist.Concat(shop.buyButtonsTList).Where(OnScreen).Select(b => b.name));
	}
	
}

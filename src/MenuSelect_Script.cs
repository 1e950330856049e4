using UnityEngine;

public enum Screens { ZoneSelectScreen, levelSelectScreen }

// the main menu
public class MenuSelect_Script : MonoBehaviour {
	
	//how much wider than 3:2 the screen is; edge buttons move out by it
	public static float aspectFactor;
	
	public static bool disableAllClicks;
	
	public static Screens screenToLoad;
	
	void Start(){
		aspectFactor = (float)Screen.width/Screen.height - 1.5f;
	}
	
}

using UnityEngine;

// the level select screen of the menu: the levels of one zone
public class LevelSelectScreen_Script : MonoBehaviour {
	
	//1-3 the zones, 4 the hard zone
	public static int selectedZone = 1;
	
	public void changeZone(int zone){
		selectedZone = zone;
		Level[] levels = zone == 1 ? GameControler_Script.levelsZone1 : zone == 2 ? GameControler_Script.levelsZone2 : zone == 3 ? GameControler_Script.levelsZone3 : GameControler_Script.levelsZoneHard1;
		
		//a level's lock shows until it is unlocked
		for(int i=0; i<levels.Length; i++){
			transform.Find("Level_"+(i+1)+"/lock").localPosition = new Vector3(0f, levels[i].unlockedFlag ? 1000f : 0f, -1f);
		}
	}
	
}

using UnityEngine;

// the zone select screen of the menu
public class ZoneSelectScreen_Script : MonoBehaviour {
	
	//a zone's lock shows until its first level is unlocked
	public void ResetLocks(){
		ShowLock("Zone2/lock", GameControler_Script.levelsZone2[0].unlockedFlag);
		ShowLock("Zone3/lock", GameControler_Script.levelsZone3[0].unlockedFlag);
		ShowLock("HardZone1/lock", GameControler_Script.levelsZoneHard1[0].unlockedFlag);
	}
	
	private void ShowLock(string path, bool unlocked){
		transform.Find(path).localPosition = new Vector3(0f, unlocked ? 1000f : 0f, -1f);
	}
	
}

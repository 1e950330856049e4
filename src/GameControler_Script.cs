/*
 * Keeps the game's progress in static fields (zone unlocks, a category string and four arrays of
 * levels) and moves it to and from PlayerPrefs. Awake sets instance and reads every key back,
 * defaulting to locked and empty. SaveStore, SaveStats and SaveData write back part or all of it,
 * so a change to the statics survives a later Awake only if a Save method ran in between.
 */
using UnityEngine;

public enum androidBuildType { Google, Amazon }

// a level's saved state
public class Level {
	public bool unlockedFlag;
}

// the game's state: unlocks, levels and category, saved through PlayerPrefs and read back on waking
public class GameControler_Script : MonoBehaviour {
	
	/// <summary>
	/// Each Awake sets this, so the newest woken controller replaces any earlier one.
	/// </summary>
	public static GameControler_Script instance;
	
	public static androidBuildType currentAndroidBuildType = androidBuildType.Google;
	
	public static bool zone2Unlock, zone3Unlock, hardZone1Unlock, globalUnlock;
	
	public static string categoryNumber;
	public static bool categoryWritten;
	
	/// <summary>
	/// These counts fix each array's length on load: saved flags past the count are dropped, and
	/// missing ones load locked.
	/// </summary>
	public static int numberOfLevelsZone1 = 12, numberOfLevelsZone2 = 12, numberOfLevelsZone3 = 12, numberOfLevelsZoneHard1 = 12;
	public static Level[] levelsZone1, levelsZone2, levelsZone3, levelsZoneHard1;
	
	public AudioClip tapSound;
	
	void Awake(){
		instance = this;
		
		//reading saves back
		zone2Unlock = PlayerPrefs.GetInt("zone2Unlock", 0) == 1;
		zone3Unlock = PlayerPrefs.GetInt("zone3Unlock", 0) == 1;
		hardZone1Unlock = PlayerPrefs.GetInt("hardZone1Unlock", 0) == 1;
		globalUnlock = PlayerPrefs.GetInt("globalUnlock", 0) == 1;
		categoryNumber = PlayerPrefs.GetString("categoryNumber", "");
		categoryWritten = PlayerPrefs.GetInt("categoryWritten", 0) == 1;
		levelsZone1 = LoadLevels("levelsZone1", numberOfLevelsZone1);
		levelsZone2 = LoadLevels("levelsZone2", numberOfLevelsZone2);
		levelsZone3 = LoadLevels("levelsZone3", numberOfLevelsZone3);
		levelsZoneHard1 = LoadLevels("levelsZoneHard1", numberOfLevelsZoneHard1);
	}
	
	public void PlayTapSound(){
		AudioSource.PlayClipAtPoint(tapSound, transform.position);
	}
	
	//the store's unlocks
	public void SaveStore(){
		PlayerPrefs.SetInt("zone2Unlock", zone2Unlock ? 1 : 0);
		PlayerPrefs.SetInt("zone3Unlock", zone3Unlock ? 1 : 0);
		PlayerPrefs.SetInt("hardZone1Unlock", hardZone1Unlock ? 1 : 0);
		PlayerPrefs.SetInt("globalUnlock", globalUnlock ? 1 : 0);
	}
	
	//the levels' flags
	public void SaveStats(){
		SaveLevels("levelsZone1", levelsZone1);
		SaveLevels("levelsZone2", levelsZone2);
		SaveLevels("levelsZone3", levelsZone3);
		SaveLevels("levelsZoneHard1", levelsZoneHard1);
	}
	
	//everything, category included
	public void SaveData(){
		SaveStore();
		SaveStats();
		PlayerPrefs.SetString("categoryNumber", categoryNumber);
		PlayerPrefs.SetInt("categoryWritten", categoryWritten ? 1 : 0);
	}
	
	//levels are saved as one string of 1s and 0s
	private void SaveLevels(string key, Level[] levels){
		// Example: unlocked, locked, unlocked gives "101". The arrays must already exist, which
		// Awake provides.
		string flags = "";
		foreach(Level level in levels){
			flags += level.unlockedFlag ? "1" : "0";
		}
		PlayerPrefs.SetString(key, flags);
	}
	
	private Level[] LoadLevels(string key, int count){
		string flags = PlayerPrefs.GetString(key, "");
		Level[] levels = new Level[count];
		for(int i=0; i<count; i++){
			levels[i] = new Level();
			// Example: "10" with a count of 4 unlocks level 0 only; levels 2 and 3 lie past the
			// string and stay locked.
			levels[i].unlockedFlag = i < flags.Length && flags[i] == '1';
		}
		return levels;
	}
	
}

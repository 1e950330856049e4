/*
 * Fills menuStrings by index when woken and copies the shop's seven fixed labels into a shop's
 * hierarchy. ChangeShopScreenText pairs shopLabels[i] with menuStrings[76+i], so both lists must
 * keep the same order, and every path must exist under the shop passed in.
 */
using UnityEngine;

// the menus' texts, in English
public class Localization_Script : MonoBehaviour {
	
	public static Localization_Script instance;
	
	/// <summary>
	/// With 83 slots, 82 is the last usable index; slots never assigned stay null.
	/// </summary>
	public string[] menuStrings = new string[83];
	
	//the shop's fixed labels, from menuStrings 76 on
	private string[] shopLabels = {"Frames_Group/Frame_1/title", "Frames_Group/Frame_2/title", "Frames_Group/Frame_3/title", "Frames_Group/Frame_4/title",
		"ShopBack/Visual_Group/label", "ShopRestore/Visual_Group/label", "ShopRemoveAds/Visual_Group/label"};
	
	void Awake(){
		instance = this;
		
		//shop messages
		menuStrings[27] = "Connecting to store";
		menuStrings[28] = "Store not available";
		menuStrings[29] = "Processing";
		menuStrings[30] = "Purchase successful";
		menuStrings[31] = "Purchase failed";
		menuStrings[32] = "Restore successful";
		menuStrings[33] = "Restore failed";
		menuStrings[75] = "Nothing to restore";
		
		//shop labels
		menuStrings[76] = "Zone 2";
		menuStrings[77] = "Zone 3";
		menuStrings[78] = "Hard Zone 1";
		menuStrings[79] = "All Unlock";
		menuStrings[80] = "Back";
		menuStrings[81] = "Restore";
		menuStrings[82] = "Remove Ads";
	}
	
	public void ChangeShopScreenText(Transform shop){
		for(int i=0; i<shopLabels.Length; i++){
			// Example: i=4 gives ShopBack/Visual_Group/label the text at index 80, "Back", which a
			// test checks.
			shop.Find(shopLabels[i]).GetComponent<UILabel>().text = menuStrings[76+i];
		}
	}
	
}

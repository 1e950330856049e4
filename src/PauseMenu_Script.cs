/*
 * Holds one static flag, disableAllButtonClicks, which leaving the shop clears.
 */
using UnityEngine;

public class PauseMenu_Script : MonoBehaviour {
	
	public static bool disableAllButtonClicks;
	
}

/*
 * Holds one static flag, disableAllButtonClicks, which leaving the shop clears.
 */
using UnityEngine;

public class NotEnoughStarsGroup_Script : MonoBehaviour {
	
	public static bool disableAllButtonClicks;
	
}

// Stand-in for the ad service: no interstitial is cached unless cachedLocations names its location.
using System.Collections.Generic;

public class Ads_Script {
	public static List<string> cachedLocations = new List<string>();
	public static bool hasCachedInterstitial(string location){ return cachedLocations.Contains(location); }
}

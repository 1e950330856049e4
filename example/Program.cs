using System;
using System.Linq;
using UnityEngine;

// The example host: opens the shop with the settings given as arguments, then takes commands from
// standard input and prints what the screen shows after each.
if(args.Contains("slow")) BillingStore.delay = 5f;
if(args.Contains("unreachable")) BillingStore.reachable = false;
if(args.Contains("ads")) Ads_Script.cachedLocations.Add("Remove_Ads");
if(args.Contains("amazon")) GameControler_Script.currentAndroidBuildType = androidBuildType.Amazon;

Host.Open(args.Contains("level"));
Console.WriteLine(Host.Show());
string line;
while((line = Console.ReadLine()) != null){
	string[] words = line.Trim().Split(' ', 2);
	if(words[0] == "tap" && words.Length == 2){
		if(!Host.Tap(words[1])) Console.WriteLine(words[1] + " is not on screen");
	} else if(words[0] == "escape"){
		Host.Escape();
	} else if(words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds)){
		Host.Wait(seconds);
	} else {
		Console.WriteLine("commands: tap NAME, escape, wait SECONDS");
		continue;
	}
	Console.WriteLine(Host.Show());
}

// Stand-in for the billing store behind IAP_Script (the app store can't be had here). It sells the
// catalogue below and answers each request after `delay` seconds of game time, or fails them all
// while unreachable. It answers unpaid: a purchase fails unless a test's own call sets `pays`.
// No setting or start sets it. A paid purchase is recorded, so a later restore gives it back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BillingStore {
	public static float delay = 1f;
	public static bool reachable = true;
	public static bool pays;
	public static List<string> bought = new List<string>();
	static Dictionary<string, string> catalogue = new Dictionary<string, string> {
		{"zone2", "$0.99"}, {"zone3", "$0.99"}, {"hardzone1", "$1.99"}, {"allunlock", "$2.99"}
	};

	// an answer that is done once its time has come
	public class Request {
		public float readyAt;
		public bool failed;
		public string[] prices;
		public List<string> bought;
		public bool done { get { return Time.time >= readyAt; } }
	}

	static Request Answer(){
		return new Request { readyAt = Time.time + delay, failed = !reachable };
	}

	public static Request GetPrices(string[] productIDs){
		Request r = Answer();
		r.prices = productIDs.Select(id => catalogue[id]).ToArray();
		return r;
	}

	public static Request Purchase(string productID){
		Request r = Answer();
		r.failed |= !pays;
		if(!r.failed) bought.Add(productID);
		return r;
	}

	public static Request Restore(){
		Request r = Answer();
		r.bought = bought.ToList();
		return r;
	}
}

// Stand-in for the analytics service: each event is written to the log.
using System;

public class AnalyticsManager {
	public static void logEvent(string eventName){ Console.WriteLine("[analytics] " + eventName); }
}

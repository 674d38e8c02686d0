// Stand-ins for the ad service (always ready; showing an ad prints a line) and the Flurry analytics
// plug-in (prints the session start).
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady() { return true; }

		public static void Show() { Console.WriteLine("ad shown"); }
	}
}

namespace Analytics
{
	public static class FlurryAndroid
	{
		public static void SetLogEnabled(bool enabled) { }

		public static void Init(string apiKey) { }

		public static void OnStartSession() { Console.WriteLine("analytics session started"); }
	}
}

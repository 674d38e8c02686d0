// Stand-ins for the ad service (always ready; showing an ad prints a line), the Flurry analytics
// plug-in (prints the session start) and the UnityScript/Boo runtime helpers that code converted
// from UnityScript calls.
using System;
using System.Collections;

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

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType) { return Convert.ChangeType(value, toType); }

		public static bool EqualityOperator(object lhs, object rhs) { return Equals(lhs, rhs); }
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		// Writes a changed value type back into its collection; the children here are references.
		public static void Update(IEnumerator e, object value) { }
	}
}

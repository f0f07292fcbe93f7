// Stand-ins for the ad networks' SDKs (Chartboost, AdColony, Heyzap), not the SDKs: no network; each
// prints a line saying what a user would see.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class CBExternal
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		public static void init () { }
		public static void cacheInterstitial (CBLocation location) { cached.Add("interstitial " + location); }
		public static void cacheMoreApps (CBLocation location) { cached.Add("more apps page " + location); }
		public static bool hasInterstitial (CBLocation location) { return cached.Contains("interstitial " + location); }
		public static bool hasMoreApps (CBLocation location) { return cached.Contains("more apps page " + location); }
		public static void showMoreApps (CBLocation location) { Show("more apps page", location); }

		/// <summary>
		/// Shows the ad and uses up its cache; one that is not cached is loaded first.
		/// </summary>
		internal static void Show (string ad, CBLocation location)
		{
			cached.Remove(ad + " " + location);
			Console.WriteLine("Chartboost: " + ad + " shown at " + location);
		}
	}

	public static class Chartboost
	{
		public static void showInterstitial (CBLocation location) { CBExternal.Show("interstitial", location); }
	}
}

public enum ADCVideoZoneType { None }

public static class AdColony
{
	static string[] zones = new string[0];

	public static void Configure (string version, string appId, params string[] zoneIds) { zones = zoneIds; }

	public static void ShowVideoAd ()
	{
		Console.WriteLine(zones.Length == 0 ? "AdColony is not configured" : "AdColony: video shown in zone " + zones[0]);
	}
}

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;
	internal static string publisher;

	public static void start (string publisherId, int options) { publisher = publisherId; }
}

public static class HZInterstitialAd
{
	public static void show (string tag)
	{
		Console.WriteLine(HeyzapAds.publisher == null ? "Heyzap was not started" : "Heyzap: interstitial shown for " + tag);
	}
}

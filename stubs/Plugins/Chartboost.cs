// Stand-in for the Chartboost plugin (ChartboostSDK): no ad is ever cached or ready; each request says so in a line.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		// Only a test sets this: every ad is ready; shown, it plays to the end and is dismissed
		public static bool testAdReady;

		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;

		public static void cacheInterstitial(CBLocation location)
		{
			NoneReady("interstitial to cache", location);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			NoneReady("interstitial", location);
			return testAdReady;
		}

		public static void showInterstitial(CBLocation location)
		{
			if (testAdReady)
			{
				didDisplayInterstitial?.Invoke(location);
				didDismissInterstitial?.Invoke(location);
			}
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			NoneReady("rewarded video to cache", location);
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			NoneReady("rewarded video", location);
			return testAdReady;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (testAdReady)
			{
				didCompleteRewardedVideo?.Invoke(location, 1);
				didDismissRewardedVideo?.Invoke(location);
			}
		}

		static void NoneReady(string ad, CBLocation location)
		{
			if (!testAdReady)
			{
				Console.WriteLine("Chartboost: no " + ad + " at " + location);
			}
		}
	}
}

// Stand-in for the Appodeal plugin (AppodealAds.Unity): no ad is ever loaded; each request says so in a line.
namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialShown();
		void onInterstitialClosed();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoFinished(double amount, string name);
		void onRewardedVideoClosed(bool finished);
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		public const int INTERSTITIAL = 3;
		public const int REWARDED_VIDEO = 128;
		public const int NON_SKIPPABLE_VIDEO = 256;

		// Only a test sets this: every ad is loaded; shown, it plays to the end and is closed
		public static bool testAdReady;

		private static IInterstitialAdListener interstitialListener;
		private static IRewardedVideoAdListener rewardedVideoListener;

		public static void initialize(string appKey, int adTypes)
		{
		}

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			interstitialListener = listener;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			rewardedVideoListener = listener;
		}

		public static bool isLoaded(int adTypes)
		{
			if (!testAdReady)
			{
				System.Console.WriteLine("Appodeal: no " + (adTypes == INTERSTITIAL ? "interstitial" : "video") + " loaded");
			}
			return testAdReady;
		}

		public static bool show(int adTypes)
		{
			if (!testAdReady)
			{
				return false;
			}
			if (adTypes == INTERSTITIAL && interstitialListener != null)
			{
				interstitialListener.onInterstitialShown();
				interstitialListener.onInterstitialClosed();
			}
			else if (adTypes == REWARDED_VIDEO && rewardedVideoListener != null)
			{
				rewardedVideoListener.onRewardedVideoFinished(1, "block");
				rewardedVideoListener.onRewardedVideoClosed(true);
			}
			return true;
		}
	}
}

// Stand-in for the Unity Ads plugin (UnityEngine.Advertisements): no ad is ever ready; each request says so in a line.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Only a test sets this: every zone has an ad ready, which plays to the end
		public static bool testAdReady;

		public static void Initialize(string gameId, bool testMode)
		{
		}

		public static bool IsReady(string zoneId)
		{
			if (!testAdReady)
			{
				Console.WriteLine("Unity Ads: no ad ready in " + zoneId);
			}
			return testAdReady;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(testAdReady ? ShowResult.Finished : ShowResult.Failed);
			}
		}
	}
}

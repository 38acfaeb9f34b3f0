using UnityEngine;
using Analytics;
using Soomla.Store;

// Analytics for the whole game: made in scene 0 and kept with DontDestroyOnLoad
public class AnalyticsHandler : MonoBehaviour
{
	public static AnalyticsHandler analyticsHandler;

	public bool useAnalytics = true;
	public Flurry analyticsService;

	void Awake()
	{
		// Singleton pattern: the first one is kept across scenes
		if (analyticsHandler == null)
		{
			analyticsHandler = this;
			DontDestroyOnLoad(gameObject);
			analyticsService = Flurry.Instance;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// Asks the store for the purchases of earlier installs (once a launch)
	public void BatchRestore()
	{
		SoomlaStore.RestoreTransactions();
	}
}

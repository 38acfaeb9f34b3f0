using UnityEngine;

// The objects scene 0 makes and keeps with DontDestroyOnLoad (their Awake keeps the first copy and destroys a second one)
public static class PersistentObjects
{
	public static void Build()
	{
		// Made inactive and switched on once their inspector values are set, so Awake sees them
		GameObject data = Make.Obj("Consistent Data Handler", null, null, false);
		ConsistentDataHandler consistentDataHandler = data.AddComponent<ConsistentDataHandler>();
		consistentDataHandler.currentPlatform = 1;
		consistentDataHandler.firstAdPlatform = 1;
		data.SetActive(true);

		GameObject analytics = Make.Obj("Analytics Handler", null, null, false);
		analytics.AddComponent<AnalyticsHandler>().useAnalytics = true;
		analytics.SetActive(true);

		Make.Obj("IAP Handler").AddComponent<IAPHandler>();
	}
}

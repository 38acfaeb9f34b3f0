/*
 * Shows an Appodeal interstitial from the main menu and keeps the menu in step with it:
 * onInterstitialShown sets mainMenuLogic.adActive and deactivates the menu elements, and
 * onInterstitialClosed undoes both. Start must run before either callback, since both use the
 * mainMenuLogic it caches, and OnDisable clears the registration so the plugin keeps no disabled
 * listener.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

// Appodeal interstitials in the main menu (firstAdPlatform 3), as MainMenuChartboostLogic shows Chartboost's
public class MainMenuAppodealLogic : MonoBehaviour, IInterstitialAdListener
{
	private MainMenuLogic mainMenuLogic;

	public string appKey = "YOUR_APPODEAL_APP_KEY";

	void Start()
	{
		mainMenuLogic = GameObject.Find("Scripts").GetComponent<MainMenuLogic>();

		if (ConsistentDataHandler.consistentDataHandler != null && ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3)
		{
			Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.NON_SKIPPABLE_VIDEO | Appodeal.REWARDED_VIDEO);
		}
		Appodeal.setInterstitialCallbacks(this);
	}

	void OnDisable()
	{
		Appodeal.setInterstitialCallbacks(null);
	}

	public void onInterstitialShown()
	{
		mainMenuLogic.adActive = true;
		mainMenuLogic.DeactivateMenuElements();
	}

	public void onInterstitialClosed()
	{
		mainMenuLogic.adActive = false;
		mainMenuLogic.ActivateMenuElements();
	}

	public void ShowInterstitial()
	{
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			// Feature 1 is the no-ads purchase, and an ad that has not loaded yet is skipped with
			// no retry.
			if (!IAPHandler.iapHandler.IsIAPUnlocked(1) && ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
				{
					Appodeal.show(Appodeal.INTERSTITIAL);
				}
			}
		}
	}
}

/*
 * Ties Chartboost interstitial ads to the main menu. On platform 1 without IAP 1 unlocked, it
 * caches an interstitial at start, and ShowInterstitial shows one when it is cached. The display
 * and dismiss events set mainMenuLogic.adActive and turn the menu elements off and back on while
 * the ad is up.
 */
using UnityEngine;

public class MainMenuChartboostLogic : MonoBehaviour
{
	private MainMenuLogic mainMenuLogic;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the Chartboost events from calling
	/// into this component while it is disabled.
	/// </summary>
	private void OnEnable() 
	{
		ChartboostSDK.Chartboost.didDismissInterstitial += OnDidDismissInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial += OnDidDisplayInterstitial;
	}

	private void OnDisable() 
	{
		ChartboostSDK.Chartboost.didDismissInterstitial -= OnDidDismissInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial -= OnDidDisplayInterstitial;
	}

	private void Start()
	{
		mainMenuLogic = GameObject.Find("Scripts").GetComponent<MainMenuLogic>();

		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			if (ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				if (!IAPHandler.iapHandler.IsIAPUnlocked(1))
				{
					// cache ad
					ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
				}
			}
		}
	}

	private void OnDidDismissInterstitial(ChartboostSDK.CBLocation location) 
	{
		mainMenuLogic.adActive = false;
		mainMenuLogic.ActivateMenuElements();
	}

	private void OnDidDisplayInterstitial(ChartboostSDK.CBLocation location)
	{
		mainMenuLogic.adActive = true;
		mainMenuLogic.DeactivateMenuElements();
	}

	public void ShowInterstitial()
	{
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			if (!IAPHandler.iapHandler.IsIAPUnlocked(1) && ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				// With nothing cached, this call shows no ad and only starts caching, so an
				// interstitial can appear on a later call.
				if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
				{
					ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
				}
				else
				{
					// cache ad
					ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
				}
			}
		}
	}
}

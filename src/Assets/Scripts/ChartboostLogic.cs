using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

// Chartboost ads in the worlds: interstitials between stages and the rewarded deco video
public class ChartboostLogic : MonoBehaviour
{
	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;
	private InGameMenuLogic inGameMenuLogic;
	private UnityAdsLogic unityAdsLogic;

	private AdvancedBuildingBlockButton lastVideoCallingButton;
	private bool videoCompleted;

	void OnEnable()
	{
		Chartboost.didCompleteRewardedVideo += OnDidCompleteRewardedVideo;
		Chartboost.didDismissRewardedVideo += OnDidDismissRewardedVideo;
	}

	void OnDisable()
	{
		Chartboost.didCompleteRewardedVideo -= OnDidCompleteRewardedVideo;
		Chartboost.didDismissRewardedVideo -= OnDidDismissRewardedVideo;
	}

	void Start()
	{
		GameObject scriptHolder = GameObject.Find("Scripts");
		timerLogic = scriptHolder.GetComponent<TimerLogic>();
		objectCreationLogic = scriptHolder.GetComponent<ObjectCreationLogic>();
		inGameMenuLogic = scriptHolder.GetComponent<InGameMenuLogic>();
		unityAdsLogic = scriptHolder.GetComponent<UnityAdsLogic>();

		if (ConsistentDataHandler.consistentDataHandler != null && ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
		{
			// cache ads
			if (!IAPHandler.iapHandler.IsIAPUnlocked(1))
			{
				Chartboost.cacheInterstitial(CBLocation.Default);
			}
			Chartboost.cacheRewardedVideo(CBLocation.Default);
		}
	}

	public void ShowInterstitial()
	{
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			if (!IAPHandler.iapHandler.IsIAPUnlocked(1) && ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				if (Chartboost.hasInterstitial(CBLocation.Default))
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
				else
				{
					// cache ad
					Chartboost.cacheInterstitial(CBLocation.Default);
				}
			}
		}
	}

	public void ShowRewardedVideo(AdvancedBuildingBlockButton callingButton)
	{
		lastVideoCallingButton = callingButton;
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			if (ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					timerLogic.blockPauseMenu = true;
					timerLogic.BlockAllSceneInput();

					timerLogic.masterMenuButton.PauseMenuOpened();

					Camera.main.gameObject.GetComponent<AudioSource>().Pause();

					videoCompleted = false;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else
				{
					// cache ad
					Chartboost.cacheRewardedVideo(CBLocation.Default);

					if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 1)
					{
						unityAdsLogic.ShowRewardedVideo(callingButton);
					}
					else if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 2)
					{
						//show text and disable "Watch Video" button
						CloseVideo();

						inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Sorry, there are no fitting\nvideo ads at the moment.\nPlease try again later!";
						inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

						inGameMenuLogic.ToggleInGameMenu(23);
						inGameMenuLogic.showRewardedVideo = false;

						if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
						{
							Debug.Log("No Video, Chartboost second platform");
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco video failed");
						}
					}
				}
			}
		}
	}

	// The video was watched to the end: one more block for the button
	void OnDidCompleteRewardedVideo(CBLocation location, int reward)
	{
		if (lastVideoCallingButton.unlimitedUse == false)
		{
			objectCreationLogic.ResetUndoSequence();
			lastVideoCallingButton.limitReached = false;
			lastVideoCallingButton.blocksLeft++;
			objectCreationLogic.SetButtonText(lastVideoCallingButton);
		}
		videoCompleted = true;
	}

	void OnDidDismissRewardedVideo(CBLocation location)
	{
		CloseVideo();
		if (videoCompleted)
		{
			inGameMenuLogic.ToggleInGameMenu(23);
		}
		inGameMenuLogic.showRewardedVideo = false;
	}

	// Gives the game back its input and music
	void CloseVideo()
	{
		timerLogic.masterMenuButton.PauseMenuClosed();

		timerLogic.AllowAllSceneInput();
		timerLogic.blockPauseMenu = false;

		if (ConsistentDataHandler.consistentDataHandler.musicActive)
		{
			Camera.main.gameObject.GetComponent<AudioSource>().Play();
		}
	}
}

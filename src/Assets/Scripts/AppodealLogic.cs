using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

// Appodeal ads in the worlds (firstAdPlatform 3): videos and interstitials between stages and the rewarded deco video
public class AppodealLogic : MonoBehaviour, IRewardedVideoAdListener
{
	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;
	private InGameMenuLogic inGameMenuLogic;

	private AdvancedBuildingBlockButton lastVideoCallingButton;

	void Start()
	{
		GameObject scriptHolder = GameObject.Find("Scripts");
		timerLogic = scriptHolder.GetComponent<TimerLogic>();
		objectCreationLogic = scriptHolder.GetComponent<ObjectCreationLogic>();
		inGameMenuLogic = scriptHolder.GetComponent<InGameMenuLogic>();

		Appodeal.setRewardedVideoCallbacks(this);
	}

	void OnDisable()
	{
		Appodeal.setRewardedVideoCallbacks(null);
	}

	// A video every third stage
	public void ShowVideo()
	{
		ShowAd(Appodeal.NON_SKIPPABLE_VIDEO);
	}

	public void ShowInterstitial()
	{
		ShowAd(Appodeal.INTERSTITIAL);
	}

	void ShowAd(int adType)
	{
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			if (!IAPHandler.iapHandler.IsIAPUnlocked(1) && ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				if (Appodeal.isLoaded(adType))
				{
					Appodeal.show(adType);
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
				if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
				{
					timerLogic.blockPauseMenu = true;
					timerLogic.BlockAllSceneInput();

					timerLogic.masterMenuButton.PauseMenuOpened();

					Camera.main.gameObject.GetComponent<AudioSource>().Pause();

					Appodeal.show(Appodeal.REWARDED_VIDEO);
				}
				else
				{
					//show text and disable "Watch Video" button
					CloseVideo();

					inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Sorry, there are no fitting\nvideo ads at the moment.\nPlease try again later!";
					inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

					inGameMenuLogic.ToggleInGameMenu(23);
					inGameMenuLogic.showRewardedVideo = false;

					if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						Debug.Log("No Video, Appodeal");
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco video failed");
					}
				}
			}
		}
	}

	// The video was watched to the end: one more block for the button
	public void onRewardedVideoFinished(double amount, string name)
	{
		if (lastVideoCallingButton.unlimitedUse == false)
		{
			objectCreationLogic.ResetUndoSequence();
			lastVideoCallingButton.limitReached = false;
			lastVideoCallingButton.blocksLeft++;
			objectCreationLogic.SetButtonText(lastVideoCallingButton);
		}
	}

	public void onRewardedVideoClosed(bool finished)
	{
		CloseVideo();
		if (finished)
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

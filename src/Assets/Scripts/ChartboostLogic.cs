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
					PauseForVideo();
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
						ShowNoVideo("No Video, Chartboost second platform");
					}
				}
			}
		}
	}

	// The video was watched to the end: one more block for the button
	void OnDidCompleteRewardedVideo(CBLocation location, int reward)
	{
		GiveBlock(lastVideoCallingButton);
		videoCompleted = true;
	}

	void OnDidDismissRewardedVideo(CBLocation location)
	{
		EndVideo(videoCompleted);
	}

	// The deco video handling that AppodealLogic shares: the game paused while a video plays
	public void PauseForVideo()
	{
		timerLogic.blockPauseMenu = true;
		timerLogic.BlockAllSceneInput();

		timerLogic.masterMenuButton.PauseMenuOpened();

		Camera.main.gameObject.GetComponent<AudioSource>().Pause();
	}

	// One more block for the button that asked for the video
	public void GiveBlock(AdvancedBuildingBlockButton callingButton)
	{
		if (callingButton.unlimitedUse == false)
		{
			objectCreationLogic.ResetUndoSequence();
			callingButton.limitReached = false;
			callingButton.blocksLeft++;
			objectCreationLogic.SetButtonText(callingButton);
		}
	}

	// The video closed: back to the game, and to the deco offer when it was watched to the end
	public void EndVideo(bool finished)
	{
		CloseVideo();
		if (finished)
		{
			inGameMenuLogic.ToggleInGameMenu(23);
		}
		inGameMenuLogic.showRewardedVideo = false;
	}

	// No video to show: the text, and the "Watch Video" button disabled
	public void ShowNoVideo(string logText)
	{
		CloseVideo();

		inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Sorry, there are no fitting\nvideo ads at the moment.\nPlease try again later!";
		inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

		inGameMenuLogic.ToggleInGameMenu(23);
		inGameMenuLogic.showRewardedVideo = false;

		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			Debug.Log(logText);
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco video failed");
		}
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

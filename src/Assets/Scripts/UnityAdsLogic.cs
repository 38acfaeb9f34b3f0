/*
 * Plays Unity Ads videos during a level: plain videos without a reward, and rewarded videos that
 * give the requesting block button one more block. ShowRewardedVideo pauses input, the pause menu
 * and the main camera's music before showing, and HandleRewardedVideoCallbacks undoes that pause
 * on every result. When no rewarded video is ready, or one fails while
 * inGameMenuLogic.showRewardedVideo is still set, firstAdPlatform picks the fallback. Value 1
 * shows a no-video message in the deco choice menu, and value 2 hands the request to
 * ChartboostLogic.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsLogic : MonoBehaviour 
{
	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;
	private InGameMenuLogic inGameMenuLogic;
	private ChartboostLogic chartboostLogic;

	/// <summary>
	/// Set by ShowRewardedVideo and read by the Finished callback, so the reward goes to the button
	/// that asked for it.
	/// </summary>
	private AdvancedBuildingBlockButton lastVideoCallingButton;

	public MasterMenuButton masterMenuButton;
	
	/// <summary>
	/// The second argument to Initialize turns on Unity Ads test mode.
	/// </summary>
	void Awake () 
	{
	    // it is advised that you initialise the Advertisement class during the same frame that your game's Awake() method is called
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
	}
	
	void Start () 
	{
		GameObject scriptHolder = GameObject.Find("Scripts");
		timerLogic = scriptHolder.GetComponent<TimerLogic>();
		objectCreationLogic = scriptHolder.GetComponent<ObjectCreationLogic>();
		inGameMenuLogic = scriptHolder.GetComponent<InGameMenuLogic>();
		chartboostLogic = scriptHolder.GetComponent<ChartboostLogic>();
	}
	
	public void ShowVideo()
	{
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			// Plain videos are skipped for players with IAP 1 unlocked. If no ad is ready, nothing
			// is shown or retried.
			if (!IAPHandler.iapHandler.IsIAPUnlocked(1) && ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleVideoCallbacks;
				
				if (Advertisement.IsReady("defaultZone"))
				{
					Advertisement.Show("defaultZone", options);
				}
			}
		}
	}

	public void ShowRewardedVideo(AdvancedBuildingBlockButton callingButton)
	{
		// Stored before any check so the callback can reach the button once the video reports its
		// result.
		lastVideoCallingButton = callingButton;
		if (ConsistentDataHandler.consistentDataHandler != null)
		{
			if (ConsistentDataHandler.consistentDataHandler.currentPlatform == 1)
			{
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleRewardedVideoCallbacks;
				
				if (Advertisement.IsReady("rewardedVideoZone"))
				{
					// Input, the pause menu and music stay held until HandleRewardedVideoCallbacks
					// reports a result.
					timerLogic.blockPauseMenu = true;
					timerLogic.BlockAllSceneInput();
					
					masterMenuButton.PauseMenuOpened();
					
					Camera.main.gameObject.GetComponent<AudioSource>().Pause();
					
					Advertisement.Show("rewardedVideoZone", options);
				}
				else if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 1)
				{
					//show text and disable "Watch Video" button
					masterMenuButton.PauseMenuClosed();
					
					// This branch restores input, the pause menu and music before showing the
					// message, the same running state the callback restores after a video.
					timerLogic.AllowAllSceneInput();
					timerLogic.blockPauseMenu = false;
					
					Camera.main.gameObject.GetComponent<AudioSource>().Play();
					
					inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Sorry, there are no fitting\nvideo ads at the moment.\nPlease try again later!";
					inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
					
					// Menu 23 is toggled with the message in place. Clearing showRewardedVideo
					// stops a later Failed callback from repeating this fallback.
					inGameMenuLogic.ToggleInGameMenu(23);
					inGameMenuLogic.showRewardedVideo = false;
					
					if (AnalyticsHandler.analyticsHandler != null)
					{
						if (AnalyticsHandler.analyticsHandler.useAnalytics)
						{
							Debug.Log("No Video, Unity Ads second platform");
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco video failed");
						}							
					}
				}
				else if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 2)
				{
					// Any firstAdPlatform value other than 1 or 2 leaves the request unanswered.
					chartboostLogic.ShowRewardedVideo(objectCreationLogic.activeButton);
				}
			}
		}
	}
	
	/// <summary>
	/// Plain videos carry no reward, so each result is only logged.
	/// </summary>
	void HandleVideoCallbacks (ShowResult result) 
	{
		switch (result) 
		{
		case ShowResult.Finished:
			Debug.Log("Video display finished.");
			break;
		case ShowResult.Skipped:
			Debug.Log("Video display skipped.");
			break;
		case ShowResult.Failed:
			Debug.Log("Video display failed.");
			break;
		}
	}

	void HandleRewardedVideoCallbacks(ShowResult result) 
	{
		switch (result) 
		{
		case ShowResult.Finished:
			Debug.Log("Rewarded video display finished.");

			// Unlimited buttons get no credit. For others, the undo sequence is reset and one
			// block is added back; for example, a button at 0 with limitReached set goes to 1 with
			// limitReached cleared.
			if (lastVideoCallingButton.unlimitedUse == false)
			{
				objectCreationLogic.ResetUndoSequence();
				lastVideoCallingButton.limitReached = false;
				lastVideoCallingButton.blocksLeft++;
				objectCreationLogic.SetButtonText(lastVideoCallingButton);
			}
			
			masterMenuButton.PauseMenuClosed();
			
			timerLogic.AllowAllSceneInput();
			timerLogic.blockPauseMenu = false;
			
			Camera.main.gameObject.GetComponent<AudioSource>().Play();

			inGameMenuLogic.ToggleInGameMenu(23);
			inGameMenuLogic.showRewardedVideo = false;

			break;
		// A skipped video gives no block and leaves menu 23 as it is.
		case ShowResult.Skipped:
			Debug.Log("Rewarded video display skipped.");
			
			masterMenuButton.PauseMenuClosed();
			
			timerLogic.AllowAllSceneInput();
			timerLogic.blockPauseMenu = false;
			
			Camera.main.gameObject.GetComponent<AudioSource>().Play();

			inGameMenuLogic.showRewardedVideo = false;
			
			break;
		case ShowResult.Failed:
			Debug.Log("Rewarded video display failed.");
			
			masterMenuButton.PauseMenuClosed();
			
			timerLogic.AllowAllSceneInput();
			timerLogic.blockPauseMenu = false;
			
			Camera.main.gameObject.GetComponent<AudioSource>().Play();
			
			// showRewardedVideo is still set only if no earlier branch cleared it, so this
			// fallback runs at most once per request.
			if (inGameMenuLogic.showRewardedVideo)
			{
				if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 1)
				{
					inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Sorry, there are no fitting\nvideo ads at the moment.\nPlease try again later!";
					inGameMenuLogic.decoChoiceMenu.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
					
					inGameMenuLogic.ToggleInGameMenu(23);
					inGameMenuLogic.showRewardedVideo = false;
					
					if (AnalyticsHandler.analyticsHandler != null)
					{
						if (AnalyticsHandler.analyticsHandler.useAnalytics)
						{
							Debug.Log("Unity Ads failed to show, Unity Ads second platform");
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco video failed");
						}							
					}
				}
				else if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 2)
				{
					chartboostLogic.ShowRewardedVideo(objectCreationLogic.activeButton);
				}
			}

			break;
		}
	}
}

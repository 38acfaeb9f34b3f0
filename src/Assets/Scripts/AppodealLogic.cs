using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

// Appodeal ads in the worlds (firstAdPlatform 3): videos and interstitials between stages and the rewarded deco video
public class AppodealLogic : MonoBehaviour, IRewardedVideoAdListener
{
	private ChartboostLogic chartboostLogic;	// the deco video handling both platforms share

	private AdvancedBuildingBlockButton lastVideoCallingButton;

	void Start()
	{
		chartboostLogic = GameObject.Find("Scripts").GetComponent<ChartboostLogic>();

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
					chartboostLogic.PauseForVideo();
					Appodeal.show(Appodeal.REWARDED_VIDEO);
				}
				else
				{
					chartboostLogic.ShowNoVideo("No Video, Appodeal");
				}
			}
		}
	}

	// The video was watched to the end: one more block for the button
	public void onRewardedVideoFinished(double amount, string name)
	{
		chartboostLogic.GiveBlock(lastVideoCallingButton);
	}

	public void onRewardedVideoClosed(bool finished)
	{
		chartboostLogic.EndVideo(finished);
	}
}

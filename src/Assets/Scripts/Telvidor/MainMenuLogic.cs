using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using Soomla.Store;

public class MainMenuLogic : MonoBehaviour
{
	GameObject tipsMenuBackground;
	GameObject worldSelectionMenuBackground;
	GameObject shopMenuBackground;
	GameObject messageScreenBackground;

	AudioSource musicSource;

	public GameObject titleText, menuElements, worldSelectionMenu, settingsMenu, infoMenu, quitMenu, tipsMenu, shopMenu, loadingScreen, messageScreen;
	public AudioSource menuClickSource;

	public Sprite gameServicesActiveTexture, gameServicesInactiveTexture, gameServicesDisabledTexture;
	public GameObject gameServicesLogInButton, gameServicesMenuContainer, bookmarks, motivationTextScreen;

	public bool adActive;

	MainMenuChartboostLogic mainMenuChartboostLogic;
	MainMenuAppodealLogic mainMenuAppodealLogic;

	bool menuActive;
	int activeMenu, currentWorldPage = 1, currentTip;
	List<Texture2D> tipTexturesList = new List<Texture2D>();
	bool signingInToGameServices, firstUpdate = true;

	public bool useQuitMenu = true;

	public List<GameObject> gameWorldPictureButtons = new List<GameObject>();

	////////////////////////////////////////////////////////////////

	void Awake()
	{
		Screen.fullScreen = false;
	}

	void Start()
	{
		mainMenuChartboostLogic = GameObject.Find("Scripts").GetComponent<MainMenuChartboostLogic>();
		mainMenuAppodealLogic = GameObject.Find("Scripts").GetComponent<MainMenuAppodealLogic>();

		tipsMenuBackground = tipsMenu.transform.GetChild(0).gameObject;
		worldSelectionMenuBackground = worldSelectionMenu.transform.GetChild(0).gameObject;
		shopMenuBackground = shopMenu.transform.GetChild(1).gameObject;

		musicSource = Camera.main.gameObject.GetComponent<AudioSource>();

		#if UNITY_ANDROID
		if (ConsistentDataHandler.consistentDataHandler.currentPlatform == 1 && ConsistentDataHandler.consistentDataHandler.gameServicesActivated)
		{
			if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
			{
				if (!ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive)
				{
					gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesActiveTexture;
					gameServicesMenuContainer.SetActive(false);
					foreach (Transform child in bookmarks.transform)
					{
						child.gameObject.SetActive(false);
					}
				}
				else
				{
					gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesActiveTexture;
					gameServicesMenuContainer.SetActive(true);
					foreach (Transform child in bookmarks.transform)
					{
						child.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				if (!ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive)
				{
					gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesInactiveTexture;
					gameServicesMenuContainer.SetActive(false);
					foreach (Transform child in bookmarks.transform)
					{
						child.gameObject.SetActive(false);
					}
				}
				else
				{
					gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesInactiveTexture;
					gameServicesMenuContainer.SetActive(true);
					foreach (Transform child in bookmarks.transform)
					{
						child.gameObject.SetActive(true);
					}
				}
			}
		}

		if (ConsistentDataHandler.consistentDataHandler.currentPlatform == 1 && !ConsistentDataHandler.consistentDataHandler.gameServicesActivated)
		{
			GooglePlayGames.PlayGamesPlatform.Activate();

			if (ConsistentDataHandler.consistentDataHandler.gameServicesActive)
			{
				gameServicesMenuContainer.SetActive(false);
				foreach (Transform child in bookmarks.transform)
				{
					child.gameObject.SetActive(false);
				}
				ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive = false;
				signingInToGameServices = true;
				gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesDisabledTexture;

				Social.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						signingInToGameServices = false;
						ConsistentDataHandler.consistentDataHandler.userSignedInToGameServices = true;
						gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesActiveTexture;

						ConsistentDataHandler.consistentDataHandler.UpdateGameServicesStates();
					}
					else
					{
						signingInToGameServices = false;
						ConsistentDataHandler.consistentDataHandler.userSignedInToGameServices = false;
						gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesInactiveTexture;
						gameServicesMenuContainer.SetActive(true);
						foreach (Transform child in bookmarks.transform)
						{
							child.gameObject.SetActive(true);
						}
						ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive = true;
					}
				});
			}
			ConsistentDataHandler.consistentDataHandler.gameServicesActivated = true;
		}
		#endif
	}

	void Update()
	{
		if (firstUpdate)
		{
			if (ConsistentDataHandler.consistentDataHandler.musicActive)
			{
				musicSource.Play();
			}
			else
			{
				musicSource.Stop();
			}

			if (ConsistentDataHandler.consistentDataHandler.openSettingsOnFirstUpdate)
			{
				menuActive = true;
				activeMenu = 2;
				DeactivateMenuElements();
				settingsMenu.SetActive(true);
				ConsistentDataHandler.consistentDataHandler.openSettingsOnFirstUpdate = false;
			}
			else if (ConsistentDataHandler.consistentDataHandler.openShopOnFirstUpdate)
			{
				ShopButtonClicked(0);
				ConsistentDataHandler.consistentDataHandler.openShopOnFirstUpdate = false;
			}

			if (ConsistentDataHandler.consistentDataHandler.testingMode || ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[6] == 1)
			{
				if (!ConsistentDataHandler.consistentDataHandler.testingMode)
				{
					ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[6] = 0;
				}

				if (ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3)
				{
					mainMenuAppodealLogic.ShowInterstitial();
				}
				else
				{
					mainMenuChartboostLogic.ShowInterstitial();
				}
			}
			firstUpdate = false;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (menuActive)
			{
				CloseButtonClicked(activeMenu);
			}
			else if (useQuitMenu && !adActive)
			{
				OpenQuitMenu();
			}
		}

		if (Input.GetKeyDown(KeyCode.Menu))
		{
			if (menuActive)
			{
				CloseButtonClicked (activeMenu);
			}
			else if (useQuitMenu && !adActive)
			{
				OpenQuitMenu ();
			}
		}
	}
		
	//Behaviour methods.
	public void DeactivateMenuElements()
	{
		Time.timeScale = 0;
		menuElements.SetActive(false);
		foreach (Transform child in bookmarks.transform)
		{
			child.gameObject.SetActive(false);
		}
	}

	public void ActivateMenuElements()
	{
		Time.timeScale = 1;
		menuElements.SetActive(true);
		if (gameServicesMenuContainer.activeSelf)
		{
			foreach (Transform child in bookmarks.transform)
			{
				child.gameObject.SetActive(true);
			}
		}
	}

	void OpenQuitMenu()
	{
		menuActive = true;
		activeMenu = 4;
		DeactivateMenuElements();
		quitMenu.SetActive(true);
	}

	public void UpdatePurchasedItems()
	{
		for (int i = 1; i <= 6; i++)
		{
			if (IAPHandler.iapHandler.CheckIfPurchased(i))
			{
				shopMenuBackground.transform.GetChild(i - 1).gameObject.GetComponent<Image>().color = new Color(0.1875f, 0.1875f, 0.1875f);
			}
			else
			{
				shopMenuBackground.transform.GetChild(i - 1).gameObject.GetComponent<Image>().color = new Color(0.4844f, 0.4844f, 0.4844f);
			}
		}
	}

	public void ColorItemInShop(int itemNumber, Color color)
	{
		shopMenuBackground.transform.GetChild(itemNumber - 1).gameObject.GetComponent<Image>().color = color;
	}

	////////////////////////////////////////////////////////////////

	//Button click methods
	public void WorldSelectionButtonClicked()
	{
		menuActive = true;
		activeMenu = 1;

		for (int i = 1; i < gameWorldPictureButtons.Count; i++)
		{
			if (ConsistentDataHandler.consistentDataHandler.worldsUnlocked[i - 1] == 0 && !IAPHandler.iapHandler.IsIAPUnlocked(3))
			{
				if (i != 1)
				{
					worldSelectionMenuBackground.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(true);
				}
			}
			else
			{
				worldSelectionMenuBackground.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(false);
			}
		}

		DeactivateMenuElements();
		worldSelectionMenu.SetActive(true);

		if (ConsistentDataHandler.consistentDataHandler.triggerBatchRestore)
		{
			AnalyticsHandler.analyticsHandler.BatchRestore();
			ConsistentDataHandler.consistentDataHandler.triggerBatchRestore = false;
		}
	}

	public void SettingsButtonClicked()
	{
		menuActive = true;
		activeMenu = 2;
		DeactivateMenuElements();
		settingsMenu.SetActive(true);

		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Settings menu activated");
		}
	}

	public void InfoButtonClicked()
	{
		menuActive = true;
		activeMenu = 3;
		DeactivateMenuElements();
		infoMenu.SetActive(true);
	}

	public void TipsButtonClicked()
	{
		menuActive = true;
		activeMenu = 5;
		DeactivateMenuElements();
		tipsMenu.SetActive(true);

		tipTexturesList.Clear();
		Texture2D[] textureArray = Resources.LoadAll<Texture2D>("Tips/");

		for (int i = 0; i < textureArray.Length; i++)
		{
			tipTexturesList.Add(textureArray[i]);
		}

		tipsMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = tipTexturesList[currentTip];
		SwitchTipsText();

		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Tips screen activated");
		}
	}

	public void HomepageButtonClicked(int type)
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Homepage button activated");
		}

		if (type == 1)
		{
			Application.OpenURL("http://www.towerstudio.example");
		}
		else
		{
			Application.OpenURL("http://www.towerstudio.example/blog/");
		}
	}

	public void FacebookButtonClicked()
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Facebook button activated");
		}

		Application.OpenURL("https://www.facebook.com/pages/Tower-Studio-Productions/100000000000000");
	}

	public void TwitterButtonClicked()
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Twitter button activated");
		}

		Application.OpenURL("https://twitter.com/TowerStudio");
	}

	public void PrivacyPolicyButtonClicked()
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Privacy policy button activated");
		}

		Application.OpenURL("http://www.towerstudio.example/privacy-policy/");
	}

	public void RatingButtonClicked()
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Rating button activated");
		}

		#if UNITY_ANDROID
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.towerstudio.thetowergame");
		#else
		Application.OpenURL("http://www.apple.com/itunes/charts/new-games/apps/play-mode/?country=de");
		#endif
	}

	public void QuitGameButtonClicked()
	{
		Application.Quit();
	}
		
	public void CloseButtonClicked(int menuType)
	{
		bool buttonPressAffectsMenuState = true;

		switch (menuType)
		{
			case 1:
				worldSelectionMenu.SetActive(false);
				break;
			case 2:
				ConsistentDataHandler.consistentDataHandler.SaveData();
				settingsMenu.SetActive(false);
				break;
			case 3:
				infoMenu.SetActive(false);
				break;
			case 4:
				quitMenu.SetActive(false);
				break;
			case 5:
				tipTexturesList.Clear();
				Resources.UnloadUnusedAssets();
				tipsMenu.SetActive(false);
				break;
			case 6:
				if (motivationTextScreen.activeSelf)
				{
					buttonPressAffectsMenuState = false;
					motivationTextScreen.SetActive(false);
				}
				else
				{
					SoomlaStore.StopIabServiceInBg();
					shopMenu.SetActive(false);
				}
				break;
			case 7:
				messageScreen.SetActive(false);
				break;
			default:
				worldSelectionMenu.SetActive(false);
				break;
		}

		if (buttonPressAffectsMenuState)
		{
			ActivateMenuElements();
			menuActive = false;
		}
	}

	public void StartWorldButtonClicked(int worldId)
	{
		if (worldId == 1)
		{
			if (ConsistentDataHandler.consistentDataHandler.worldsUnlocked[0] == 0)
			{
				ConsistentDataHandler.consistentDataHandler.openSettingsOnFirstUpdate = true;
			}
		}
		else if (worldId > 2)
		{
			if (ConsistentDataHandler.consistentDataHandler.worldsUnlocked[worldId - 2] == 0 && !IAPHandler.iapHandler.IsIAPUnlocked (3))
			{
				if (worldId == 3)
				{
					ShopButtonClicked (1);
				}
				return;
			}
			else
			{
				if (worldId > 3)
				{
					return;
				}
			}
		}
	
		Time.timeScale = 1.0f;
		loadingScreen.SetActive(true);
		worldSelectionMenu.SetActive(false);
		SceneManager.LoadScene(worldId);

		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("World started: " + (worldId - 1).ToString());
		}
	}

	public void ForwardButtonClicked()
	{
		gameWorldPictureButtons[currentWorldPage - 1].SetActive(false);
		if (currentWorldPage < gameWorldPictureButtons.Count)
		{
			currentWorldPage++;
		}
		else
		{
			currentWorldPage = 1;
		}
		gameWorldPictureButtons[currentWorldPage - 1].SetActive(true);
	}

	public void BackButtonClicked()
	{
		gameWorldPictureButtons[currentWorldPage - 1].SetActive(false);
		if (currentWorldPage > 1)
		{
			currentWorldPage--;
		}
		else
		{
			currentWorldPage = gameWorldPictureButtons.Count;
		}
		gameWorldPictureButtons[currentWorldPage - 1].SetActive(true);
	}

	public void IterateTipsButton(bool backwards)
	{
		if (backwards)
		{
			if (currentTip <= 0)
			{
				currentTip = tipTexturesList.Count - 1;
			}
			else
			{
				currentTip--;
			}

			tipsMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = tipTexturesList[currentTip];
			SwitchTipsText();
		}
		else
		{
			if (currentTip >= tipTexturesList.Count - 1)
			{
				currentTip = 0;
			}
			else
			{
				currentTip++;
			}

			tipsMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = tipTexturesList[currentTip];
			SwitchTipsText();
		}
	}

	public void GameControllerButtonClicked()
	{
		if (ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive)
		{
			gameServicesMenuContainer.SetActive(false);
			foreach (Transform child in bookmarks.transform)
			{
				child.gameObject.SetActive(false);
			}
			ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive = false;
		}
		else
		{
			gameServicesMenuContainer.SetActive(true);
			foreach (Transform child in bookmarks.transform)
			{
				child.gameObject.SetActive(true);
			}
			ConsistentDataHandler.consistentDataHandler.gameServicesMenuActive = true;
		}
	}

	public void AchievementsButtonClicked()
	{

		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Achievements button activated");
		}
		#if UNITY_ANDROID || UNITY_IPHONE
		Social.ShowAchievementsUI();
		#endif
	}

	public void LeaderboardsButtonClicked()
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Leaderboards button activated");
		}

		#if UNITY_ANDROID || UNITY_IPHONE
		Social.ShowLeaderboardUI();
		#endif
	}

	public void GameServicesLogInButtonClicked()
	{
		if (!signingInToGameServices)
		{
			if (ConsistentDataHandler.consistentDataHandler.userSignedInToGameServices)
			{
				GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
				ConsistentDataHandler.consistentDataHandler.gameServicesActive = false;
				ConsistentDataHandler.consistentDataHandler.userSignedInToGameServices = false;
				gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesInactiveTexture;
				ConsistentDataHandler.consistentDataHandler.SaveData();
			}
			else
			{
				signingInToGameServices = true;
				gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesDisabledTexture;

				Social.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						// Signed in
						ConsistentDataHandler.consistentDataHandler.gameServicesActive = true;
						ConsistentDataHandler.consistentDataHandler.userSignedInToGameServices = true;
						gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesActiveTexture;
						signingInToGameServices = false;

						ConsistentDataHandler.consistentDataHandler.UpdateGameServicesStates();
					}
					else
					{
						// Failed
						ConsistentDataHandler.consistentDataHandler.userSignedInToGameServices = false;
						gameServicesLogInButton.GetComponent<Image>().sprite = gameServicesInactiveTexture;
						signingInToGameServices = false;
					}
				});
				ConsistentDataHandler.consistentDataHandler.SaveData();
			}
		}
	}

	public void ShopButtonClicked(int currentlyActiveMenu)
	{
		if (currentlyActiveMenu > 0)
		{
			CloseButtonClicked (currentlyActiveMenu);
		}

		menuActive = true;
		activeMenu = 6;
		DeactivateMenuElements();

		if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[5] == 0 && currentlyActiveMenu != 1)
		{
			ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[5] = 1;
			ConsistentDataHandler.consistentDataHandler.SaveData();
			motivationTextScreen.SetActive(true);
		}

		shopMenu.SetActive(true);

		if (ConsistentDataHandler.consistentDataHandler.triggerBatchRestore)
		{
			AnalyticsHandler.analyticsHandler.BatchRestore();
			ConsistentDataHandler.consistentDataHandler.triggerBatchRestore = false;
		}

		if (AnalyticsHandler.analyticsHandler != null && currentlyActiveMenu == 0 && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Shop opened from main menu");
		}

		SoomlaStore.StartIabServiceInBg();

		UpdatePurchasedItems();
	}

	public void BuyButtonClicked(int itemType)
	{
		if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
		{
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Buy button activated: " + itemType.ToString());
		}

		IAPHandler.iapHandler.performIAP(itemType);
	}

	public void MotivationTextButtonClicked()
	{
		if (motivationTextScreen.activeSelf)
		{
			motivationTextScreen.SetActive(false);
		}
		else
		{
			if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[5] == 0)
			{
				ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[5] = 1;
				ConsistentDataHandler.consistentDataHandler.SaveData();
			}

			motivationTextScreen.SetActive(true);
			if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics)
			{
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Motivation text button activated");
			}
		}
	}

	public void ActivateMessageScreen(string message)
	{
		menuActive = true;
		activeMenu = 7;
		messageScreen.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().text = message;
		DeactivateMenuElements();
		messageScreen.SetActive(true);
	}

	public void PlayMenuClickSound()
	{
		if (ConsistentDataHandler.consistentDataHandler.soundActive)
		{
			menuClickSource.Play();
		}
	}

	//Info methods
	void SwitchTipsText()
	{
		switch (currentTip)
		{
			case 0:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "\nTry building\nstable towers.";
				break;
			case 1:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Delete black blocks\nto get more space\nand building options. ";
				break;
			case 2:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Use black blocks as\nanchor to keep the\nupward path open.";
				break;
			case 3:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Squeeze blocks into\ncarved out holes.\nEven if it seems\npointless at first...";
				break;
			case 4:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "\nFinish a level with a\nsolid foundation\nfor the next one.";
				break;
			case 5:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "You get more points\nfor collecting items\nthan for minimizing\nthe block count.";
				break;
			case 6:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Use flying blocks\nif you can't go on.\n\n(0 points then)";
				break;
			case 7:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "\nUse wedges to\nadjust imbalances.";
				break;
			case 8:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "These blocks\ndon't tilt or rotate.\nUse them as\nstable base.";
				break;
			case 9:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Use lowered blocks\nto reach items below\nyour current position.";
				break;
			case 10:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Blocks on the left stay.\n\nBlocks on the right don't.\nSo use them!";
				break;
			case 11:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "\nMake use of the many\nsavegame slots.";
				break;
			case 12:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "\nLet others know about\nyour awesomeness.";
				break;
			default:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty;
				break;
		}
	}
}

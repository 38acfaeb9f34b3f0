using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Opens, closes and chains the in-game menus and screens, and handles their buttons: saving,
/// loading, resets, tips, examples, screenshots, rating and ads.
/// </summary>
public class InGameMenuLogic : MonoBehaviour {

	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;
	private ChartboostLogic chartboostLogic;
	private UnityAdsLogic unityAdsLogic;
	private AppodealLogic appodealLogic;

	private bool menuActive;
	/// <summary>
	/// Menu type last opened, 0 to 25 as listed in ToggleInGameMenu. The Escape and Menu keys use
	/// it to close the right menu.
	/// </summary>
	private int activeMenu;

	public GameObject pauseMenu;
	public GameObject stageClearedMenu;
	public GameObject stageFailedMenu;
	public GameObject skipMenu;
	public GameObject pointsMenu;
	public GameObject savegameMenu;
	public GameObject loadingMenu;
	public GameObject choiceMenu;
	public GameObject chapterSwitchMenu;
	public GameObject ratingMenu;
	public GameObject decoChoiceMenu;
	public GameObject tutorialCompletedMenu;
	public GameObject bonusItemScreen;
	public GameObject redBlocksScreen;
	public GameObject insertionScreen;
	public GameObject flyingBlocksScreen;
	public GameObject pointsScreen;
	public GameObject bonusPointsScreen;
	public GameObject symbolScreen;
	public GameObject screenshotScreen;
	public GameObject tipsMenu;
	public GameObject dangerScreen;
	public GameObject textScreen;
	public GameObject lastChapterScreen;
	public GameObject photoLoadScreen;
	public GameObject exampleMenu;
	public GameObject chapterHeadlineDisplay;
	public GameObject tutorialObjectsContainer;

	private GameObject stageClearedMenuBackground;
	private GameObject stageFailedMenuBackground;
	private GameObject pointsMenuBackground;
	private GameObject savegameMenuBackground;
	private GameObject loadingMenuBackground;
	private GameObject tipsMenuBackground;
	private GameObject ratingMenuBackground;
	private GameObject exampleMenuBackground;
	private GameObject tutorialCompletedMenuBackground;
	private GameObject screenshotScreenBackground;

	/// <summary>
	/// Which button last closed a menu, read by HandleAfterMenuClosing. 0 resume or continue, 1
	/// retry or continue after screenshot, 2 reset or skip level, 3 reset world, 4 open load, 5
	/// open save, 6 main menu, 7 skip, 8 info, 9 load slot, 10 save slot, 13 open chapter switch,
	/// 14 switch chapter, 15 reset chapter, 16 abort, 17 tips, 24 example.
	/// </summary>
	private int lastButtonClicked;

	public int savegameId = 1;
	public int collectedEnergyItemsCount;
	public int collectedBonusItemsCount;
	public int newDecoItemsCount;
	public int newBlocksCount;
	public int newBonusBlocksCount;
	public int stageFailureCode;
	public int numberOfUsedBlocks;
	public int newBonusPoints;
	public int allNewPoints;
	public bool floatingBlockUsed;
	public int currentTip;
	/// <summary>
	/// Index 1 is the example page count used for wrapping.
	/// </summary>
	public int[] NumberOfAssetsIn = new int[] {13, 29}; 
	private List<Texture2D> tipTexturesList = new List<Texture2D>();
	public int currentExamplePage;
	public byte[] latestScreenshotBytes;
	public bool screenshotRecentlySaved;
	private bool lookModeActive;
	/// <summary>
	/// Set when Example is opened from the Stage Failed Menu, so that Example returns there.
	/// </summary>
	private bool toggleStageFailedMenu;
	
	public bool showRewardedVideo;
	
	void Start () {
		// Requires a GameObject named "Scripts" carrying all five components.
		GameObject scriptsObject = GameObject.Find ("Scripts");
		timerLogic = scriptsObject.GetComponent<TimerLogic> ();
		objectCreationLogic = scriptsObject.GetComponent<ObjectCreationLogic> ();
		chartboostLogic = scriptsObject.GetComponent<ChartboostLogic> ();
		unityAdsLogic = scriptsObject.GetComponent<UnityAdsLogic> ();
		appodealLogic = scriptsObject.GetComponent<AppodealLogic> ();
		
		// The Stage Cleared background is child 3; the other menus keep it at child 0. The UI
		// hierarchy must keep these indices.
		stageClearedMenuBackground = stageClearedMenu.transform.GetChild (3).gameObject;
		stageFailedMenuBackground = stageFailedMenu.transform.GetChild (0).gameObject;
		pointsMenuBackground = pointsMenu.transform.GetChild (0).gameObject;
		savegameMenuBackground = savegameMenu.transform.GetChild (0).gameObject;
		loadingMenuBackground = loadingMenu.transform.GetChild (0).gameObject;
		tipsMenuBackground = tipsMenu.transform.GetChild (0).gameObject;
		ratingMenuBackground = ratingMenu.transform.GetChild (0).gameObject;
		exampleMenuBackground = exampleMenu.transform.GetChild (0).gameObject;
		screenshotScreenBackground = screenshotScreen.transform.GetChild (0).gameObject;
		// Only World 1 has a Tutorial Completed Menu background, so the field stays null in other
		// worlds.
		if (WorldDataHandler.worldDataHandler.currentWorld == 1) {
			tutorialCompletedMenuBackground = tutorialCompletedMenu.transform.GetChild (0).gameObject;
		}
		
		// set the savegame descriptions to the stored Game Object
		if(ConsistentDataHandler.consistentDataHandler != null){
			string[] savegamesArray;
			if(WorldDataHandler.worldDataHandler.currentWorld == 2){
				savegamesArray = ConsistentDataHandler.consistentDataHandler.savegameLabelsWorld2;
			}else{
				savegamesArray = ConsistentDataHandler.consistentDataHandler.savegameLabelsWorld1;
			}
			// Slot labels start at child 3 of both the loading and the save background; label i
			// goes to child i + 3.
			for(int i=0; i < savegamesArray.Length ; i++){
				loadingMenuBackground.transform.GetChild(i+3).gameObject.GetComponentsInChildren<Text>(true)[0].text = savegamesArray[i];
				savegameMenuBackground.transform.GetChild(i+3).gameObject.GetComponentsInChildren<Text>(true)[0].text = savegamesArray[i];
			}
		}
	}
	
	void Update() {
		// Both keys are ignored while blockPauseMenu is set, for example during a slot save.
		if (Input.GetKeyDown(KeyCode.Escape) && !(timerLogic.blockPauseMenu)){
			if(chapterHeadlineDisplay.activeSelf){
				chapterHeadlineDisplay.SetActive(false);
			}
			if(menuActive){
				// In look mode the key only brings the Stage Cleared Menu back; it does not close
				// it.
				if(lookModeActive){
					LookButtonClicked();
				}else{
					// Same test as in ResumeButtonClicked. The game is saved and the next danger
					// code set unless the stage ends one of the first five chapters, which
					// HandleAfterMenuClosing sends to the Chapter Menu (15) instead. Stages past
					// levelsPerChapter * 5 + 1 and the stage at chapter offset + 1 always pass.
					// With levelsPerChapter = 10, stages 1, 11, 21, 31, 41 and 51 fail the modulo
					// test.
					if(activeMenu == 1 && (WorldDataHandler.worldDataHandler.currentStage > (timerLogic.levelsPerChapter * 5 + 1) || WorldDataHandler.worldDataHandler.currentStage == timerLogic.GetChapterOffset(WorldDataHandler.worldDataHandler.currentChapter) + 1 || (WorldDataHandler.worldDataHandler.currentStage - 1) % timerLogic.levelsPerChapter != 0)){	// Stage Cleared Menu
						if(!timerLogic.runBasicTutorial && !timerLogic.useTutorialClosingSequence){		// save game unless in tutorial
							timerLogic.StartSavingProcess(2, true);
						}
						timerLogic.SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage); // set dangerCode for next Level
					}else if(activeMenu == 25){
						timerLogic.useTutorialClosingSequence = false;
					}
				
					if(activeMenu == 2){	// Stage Failed Menu
						RetryButtonClicked(activeMenu);
					}else if(activeMenu == 25 && WorldDataHandler.worldDataHandler.currentWorld == 1){
						ResetWorldButtonClicked(activeMenu);
					}else{
						ToggleInGameMenu(activeMenu);
					}
				}
			}else if((timerLogic.masterMenuButton.gameObject).activeSelf){	// if not at the start (start has a different pause menu)
				if(timerLogic.runBasicTutorial){
					ToggleInGameMenu(3);	// First Skip Menu
				}else{
					ToggleInGameMenu(0);	// Pause Menu
				}
			}else{	// cancel the photo zooming
				// Normal time is restored before the zoom coroutine starts, since the photo view
				// may have left timeScale at another value.
				Time.timeScale = 1.0f;
				StartCoroutine (timerLogic.ZoomInToSize(timerLogic.photoStartFadeSize - 1.0f, 0.015f, true, 0));
			}
		}
		if (Input.GetKeyDown(KeyCode.Menu) && !(timerLogic.blockPauseMenu)){	// same for the Menu key
			if(chapterHeadlineDisplay.activeSelf){
				chapterHeadlineDisplay.SetActive(false);
			}
			if(menuActive){
				if(lookModeActive){
					LookButtonClicked();
				}else{
					if(activeMenu == 1 && (WorldDataHandler.worldDataHandler.currentStage > (timerLogic.levelsPerChapter * 5 + 1) || WorldDataHandler.worldDataHandler.currentStage == timerLogic.GetChapterOffset(WorldDataHandler.worldDataHandler.currentChapter) + 1 || (WorldDataHandler.worldDataHandler.currentStage - 1) % timerLogic.levelsPerChapter != 0)){	// Stage Cleared Menu
						if(!timerLogic.runBasicTutorial && !timerLogic.useTutorialClosingSequence){		// save game unless in tutorial
							timerLogic.StartSavingProcess(2, true);
						}
						timerLogic.SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage); // set dangerCode for next Level
					}else if(activeMenu == 25){
						timerLogic.useTutorialClosingSequence = false;
					}
			
					if(activeMenu != 2){	// Stage Failed Menu
						ToggleInGameMenu(activeMenu);
					}else{
						RetryButtonClicked(activeMenu);
					}
				}
			}else if((timerLogic.masterMenuButton.gameObject).activeSelf){	// if not at the start (start has a different pause menu)
				if(timerLogic.runBasicTutorial){
					ToggleInGameMenu(3);	// First Skip Menu
				}else{
					ToggleInGameMenu(0);	// Pause Menu
				}
			}else{	// cancel the photo zooming
				Time.timeScale = 1.0f;
				StartCoroutine (timerLogic.ZoomInToSize(timerLogic.photoStartFadeSize - 1.0f, 0.015f, true, 0));
			}
		}
	}

	private void UpdateStageClearedMenu(){
		stageClearedMenuBackground.transform.GetChild (0).gameObject.GetComponent<Text> ().text = WorldDataHandler.worldDataHandler.worldPoints.ToString ();
		// -1 means no further deco point limit exists.
		if (timerLogic.nextDecoPointLimit == -1) {
			stageClearedMenuBackground.transform.GetChild (14).gameObject.GetComponent<Text> ().text = "ALL UNLOCKED";
		} else {
			stageClearedMenuBackground.transform.GetChild (14).gameObject.GetComponent<Text> ().text = timerLogic.nextDecoPointLimit.ToString () + " Points";
		}
		if (newBlocksCount > 0) {
			stageClearedMenu.transform.GetChild(2).gameObject.SetActive(true);
			stageClearedMenuBackground.transform.GetChild (2).gameObject.SetActive (true);
			stageClearedMenuBackground.transform.GetChild (2).gameObject.GetComponent<Text> ().text = "+" + newBlocksCount;
			stageClearedMenuBackground.transform.GetChild (3).gameObject.SetActive (true);
		} else {
			stageClearedMenu.transform.GetChild(2).gameObject.SetActive(false);
			stageClearedMenuBackground.transform.GetChild (2).gameObject.SetActive (false);
			stageClearedMenuBackground.transform.GetChild (3).gameObject.SetActive (false);
		}
		// The floating blocks stage always shows the bonus line. For example, 1 new bonus block
		// shows "+3" and 0 shows "+2".
		if (newBonusBlocksCount > 0 || WorldDataHandler.worldDataHandler.currentStage == timerLogic.floatingBlocksStage) {	// gain two bonus blocks on the floating blocks stage
			stageClearedMenu.transform.GetChild(1).gameObject.SetActive(true);
			stageClearedMenuBackground.transform.GetChild (4).gameObject.SetActive (true);
			if(WorldDataHandler.worldDataHandler.currentStage == timerLogic.floatingBlocksStage){
				stageClearedMenuBackground.transform.GetChild (4).gameObject.GetComponent<Text> ().text = "+" + (newBonusBlocksCount + 2);
			}else{
				stageClearedMenuBackground.transform.GetChild (4).gameObject.GetComponent<Text> ().text = "+" + newBonusBlocksCount;
			}
			stageClearedMenuBackground.transform.GetChild (5).gameObject.SetActive (true);
		} else {
			stageClearedMenu.transform.GetChild(1).gameObject.SetActive(false);
			stageClearedMenuBackground.transform.GetChild (4).gameObject.SetActive (false);
			stageClearedMenuBackground.transform.GetChild (5).gameObject.SetActive (false);
		}
		if (newDecoItemsCount > 0) {
			stageClearedMenu.transform.GetChild(0).gameObject.SetActive(true);
			stageClearedMenuBackground.transform.GetChild(6).gameObject.SetActive (true);
			stageClearedMenuBackground.transform.GetChild(6).gameObject.GetComponent<Text> ().text = "+" + newDecoItemsCount;
			stageClearedMenuBackground.transform.GetChild(7).gameObject.SetActive (true);
		} else {
			stageClearedMenu.transform.GetChild(0).gameObject.SetActive(false);
			stageClearedMenuBackground.transform.GetChild(6).gameObject.SetActive (false);
			stageClearedMenuBackground.transform.GetChild(7).gameObject.SetActive (false);
		}
		Button continueButton = stageClearedMenuBackground.transform.GetChild(10).GetComponent<Button>(); 
		Button decoGalleryButton = stageClearedMenuBackground.transform.GetChild(11).GetComponent<Button>();
		// Tutorial levels must be left through their own sequence, so Continue and the deco
		// gallery are greyed out.
		if(timerLogic.runBasicTutorial || timerLogic.useTutorialClosingSequence){
			continueButton.interactable = false;
			continueButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.375f, 0.375f, 0.375f);
			decoGalleryButton.interactable = false;
			decoGalleryButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.375f, 0.375f, 0.375f);
		}else if(!continueButton.IsInteractable()){
			continueButton.interactable = true;
			continueButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			decoGalleryButton.interactable = true;
			decoGalleryButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
		}
	}

	private void UpdateStageFailedMenu(){
		// Failure codes 1 to 4 each show a message with its own set of hint children 1 to 6. Any
		// other code, including 0, clears the text and hides all six.
		if (stageFailureCode == 1) {
			stageFailedMenuBackground.transform.GetChild(0).gameObject.GetComponent<Text>().text = "energy missing!";
			stageFailedMenuBackground.transform.GetChild(1).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(2).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(3).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(4).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(5).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(6).gameObject.SetActive(false);
		} else if (stageFailureCode == 2) {
			stageFailedMenuBackground.transform.GetChild(0).gameObject.GetComponent<Text>().text = "roof placed too high!";
			stageFailedMenuBackground.transform.GetChild(1).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(2).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(3).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(4).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(5).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(6).gameObject.SetActive(false);
		} else if (stageFailureCode == 3) {
			stageFailedMenuBackground.transform.GetChild(0).gameObject.GetComponent<Text>().text = "roof missing!";
			stageFailedMenuBackground.transform.GetChild(1).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(2).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(3).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(4).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(5).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(6).gameObject.SetActive(false);
		} else if (stageFailureCode == 4) {
			stageFailedMenuBackground.transform.GetChild(0).gameObject.GetComponent<Text>().text = "reach the line!";
			stageFailedMenuBackground.transform.GetChild(1).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(2).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(3).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(4).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(5).gameObject.SetActive(true);
			stageFailedMenuBackground.transform.GetChild(6).gameObject.SetActive(true);
		} else{
			stageFailedMenuBackground.transform.GetChild(0).gameObject.GetComponent<Text>().text = string.Empty;
			stageFailedMenuBackground.transform.GetChild(1).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(2).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(3).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(4).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(5).gameObject.SetActive(false);
			stageFailedMenuBackground.transform.GetChild(6).gameObject.SetActive(false);
		}
	}

	private void UpdatePointsMenu(){
		pointsMenuBackground.transform.GetChild (0).gameObject.GetComponent<Text> ().text = WorldDataHandler.worldDataHandler.worldPoints.ToString ();
		// Layout example without a floating block, using base 100, 20 blocks, 5 bonus and 10
		// total: lines "100", "/ 20", "+ 5", "", "_______", "+10". With a floating block the first
		// three lines are wrapped as "(100" … "+ 5)", followed by "* 0", and the total shows "+0".
		pointsMenuBackground.transform.GetChild (2).gameObject.GetComponent<Text> ().text = (floatingBlockUsed? "(":string.Empty) + timerLogic.basePointsPerLevel.ToString () + "\n/ " + numberOfUsedBlocks.ToString () + "\n+ " + newBonusPoints.ToString () + (floatingBlockUsed? ")\n":"\n") + (floatingBlockUsed? "* 0":string.Empty) + "\n_______\n+" + (floatingBlockUsed? "0":allNewPoints.ToString ());
		if (timerLogic.nextDecoPointLimit == -1) {
			pointsMenuBackground.transform.GetChild (4).gameObject.GetComponent<Text> ().text = "ALL UNLOCKED";
		} else {
			pointsMenuBackground.transform.GetChild (4).gameObject.GetComponent<Text> ().text = timerLogic.nextDecoPointLimit.ToString () + " Points";
		}
		// One energy item is spent per level, so the count is shown minus one. 0 shows "- 1", 2
		// shows "+ 1 Energy Item", 3 shows "+ 2 Energy Items", and 1 shows "+ 0 Energy Items".
		if (collectedEnergyItemsCount == 0) {
			pointsMenuBackground.transform.GetChild (9).gameObject.GetComponent<Text> ().text = "- 1 Energy Item";
		} else if (collectedEnergyItemsCount == 2) {
			pointsMenuBackground.transform.GetChild (9).gameObject.GetComponent<Text> ().text = "+ 1 Energy Item";
		} else {
			pointsMenuBackground.transform.GetChild (9).gameObject.GetComponent<Text> ().text = "+ " + (collectedEnergyItemsCount - 1) + " Energy Items";
		}
		// Only exactly 1 takes the singular; 0 shows "+ 0 Bonus Items".
		if (collectedBonusItemsCount == 1) {
			pointsMenuBackground.transform.GetChild (11).gameObject.GetComponent<Text> ().text = "+ 1 Bonus Item";
		} else {
			pointsMenuBackground.transform.GetChild (11).gameObject.GetComponent<Text> ().text = "+ " + collectedBonusItemsCount + " Bonus Items";
		}
	}
	
	/// <summary>
	/// Decides what follows a closed menu from menuType and lastButtonClicked. It runs after
	/// menuActive is false, so each ToggleInGameMenu call here opens a menu. Menus without a branch
	/// simply close.
	/// </summary>
	void HandleAfterMenuClosing(int menuType){
		if (menuType == 0) {	// Pause Menu
			if(lastButtonClicked == 2){	// if Skip Level was clicked
				if(WorldDataHandler.worldDataHandler.currentStage == 2){	// finished Ch.1 Lvl 2 (Makeshift Mansion)
					ToggleInGameMenu(4);	// Bonus Item Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 3){	// finished Ch.1 Lvl 3 (Dolphins)
					ToggleInGameMenu(5);	// Red Blocks Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 5){	// finished Ch.1 Lvl 5 (Dolphins 2)
					ToggleInGameMenu(6);	// Insertion Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 6){	// finished Ch.1 Lvl 6 (Push It)
					ToggleInGameMenu(8);	// Points Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 11){	// finished Ch.1 Lvl 11 (Egbert Spans  District 6)
					ToggleInGameMenu(19);	// Text Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 21){
					ToggleInGameMenu(18);	// Chapter 3 Headline
				}else if(WorldDataHandler.worldDataHandler.currentStage == 102){
					ToggleInGameMenu(20);	// Last Chapter Screen
				}
			}else if(lastButtonClicked == 4){	// if Load was clicked
				ToggleInGameMenu(12);	// Loading Menu
			}else if(lastButtonClicked == 5){	// if Save was clicked
				ToggleInGameMenu(13);	// Saving Menu
			}else if(lastButtonClicked == 13){	// if Chapter Switch was clicked
				ToggleInGameMenu(16);	// Chapter Switch Menu
			}
		}else if (menuType == 1) {	// Stage Cleared Menu
			if(lastButtonClicked == 0){			// if Continue was clicked
				timerLogic.chapterSwitchSignal = 0;	// in rare cases it might still be 2, throwing off the sequence of pop-ups
				if(WorldDataHandler.worldDataHandler.currentStage == 2){	// finished Ch.1 Lvl 2 (Makeshift Mansion)
					if(WorldDataHandler.worldDataHandler.currentWorld == 1){
						timerLogic.undoButton.ActivateTutorial();
					}
					if(!timerLogic.runBasicTutorial){		// no fade-out (and zoom-in) if tutorial was not completed at once
						ToggleInGameMenu(4);	// Bonus Item Screen
					}else{
						StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
					}
				}else if(WorldDataHandler.worldDataHandler.currentStage == 3){	// finished Ch.1 Lvl 3 (Dolphins)
					if(!timerLogic.runBasicTutorial){		// no fade-out (and zoom-in) if tutorial was not completed at once
						ToggleInGameMenu(5);	// Red Blocks Screen
					}else{
						StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
					}
				}else if(WorldDataHandler.worldDataHandler.currentStage == 4){	// finished Ch.1 Lvl 4 (Island) 
					if(timerLogic.useTutorialClosingSequence){
						ToggleInGameMenu(25);	// Tutorial Completed Menu
					}
				}else if(WorldDataHandler.worldDataHandler.currentStage == 5){	// finished Ch.1 Lvl 5 (Dolphins 2)
					ToggleInGameMenu(6);	// Insertion Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 6){	// finished Ch.1 Lvl 6 (Push It)
					ToggleInGameMenu(8);	// Points Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 11){	// finished Ch.1 Lvl 11 (Egbert Spans  District 6)
					ToggleInGameMenu(19);	// Text Screen - Nice, You Are Getting The Hang Of This!
				}else if(WorldDataHandler.worldDataHandler.currentStage - 1 <= (timerLogic.levelsPerChapter * 5) && (WorldDataHandler.worldDataHandler.currentStage - 1) % timerLogic.levelsPerChapter == 0){
					ToggleInGameMenu(15);	// Again Chapter Menu for Ch.2 and later
				}else if(WorldDataHandler.worldDataHandler.currentStage == 102){	// finished World 2
					ToggleInGameMenu(20);	// World 2 Complete
				}else{
					// Ask for rating the app
					if(ConsistentDataHandler.consistentDataHandler.ratingQuestionState < 3 && (WorldDataHandler.worldDataHandler.currentStage == 15 || WorldDataHandler.worldDataHandler.currentStage == 30 || WorldDataHandler.worldDataHandler.currentStage == 45 || WorldDataHandler.worldDataHandler.currentStage == 60 || WorldDataHandler.worldDataHandler.currentStage == 75 || WorldDataHandler.worldDataHandler.currentStage == 90 || WorldDataHandler.worldDataHandler.currentStage == 105)){
						ToggleInGameMenu(22);
					}else{
						if(timerLogic.useAutoZoom){		// Auto Zoom was on, so zooming out during fade-in, zoom back in now
							// Every third stage shows a video and all other stages an
							// interstitial. firstAdPlatform 3 uses appodealLogic; any other value
							// uses unityAdsLogic or chartboostLogic.
							if(WorldDataHandler.worldDataHandler.currentStage % 3 == 0){
								if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
									appodealLogic.ShowVideo();
								}else{
									unityAdsLogic.ShowVideo(); // every third level
								}
							}else{
								if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
									appodealLogic.ShowInterstitial();
								}else{
									chartboostLogic.ShowInterstitial();
								}
							}
							StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
						}else{	// not in Auto Zoom - usually levels without any important events or items
							if(WorldDataHandler.worldDataHandler.currentStage % 3 == 0){
								if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
									appodealLogic.ShowVideo();
								}else{
									unityAdsLogic.ShowVideo(); // every third level
								}
							}else{
								if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
									appodealLogic.ShowInterstitial();
								}else{
									chartboostLogic.ShowInterstitial();
								}
							}
						}
					}
				}
					
				
				// Save Achievements that were gained from this level
				switch(WorldDataHandler.worldDataHandler.currentStage){
					// World 2 uses achievements 19 to 23 and World 1 uses 0 to 4 for the same
					// stages 2, 10, 25, 50 and 100.
					case(2):
						if(WorldDataHandler.worldDataHandler.currentWorld == 2){
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(19, false);
						}else{
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(0, false);	
						}
						break;
					case(10):
						if(WorldDataHandler.worldDataHandler.currentWorld == 2){
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(20, false);
						}else{
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(1, false);	
						}
						break;
					case(25):
						if(WorldDataHandler.worldDataHandler.currentWorld == 2){
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(21, false);
						}else{
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(2, false);	
						}
						break;
					case(50):
						if(WorldDataHandler.worldDataHandler.currentWorld == 2){
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(22, false);
						}else{
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(3, false);	
						}
						break;
					case(100):
						if(WorldDataHandler.worldDataHandler.currentWorld == 2){
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(23, false);
						}else{
							ConsistentDataHandler.consistentDataHandler.UnlockAchievement(4, false);	
						}
						break;
				}
				// Unlocked when local storage slot 1 reads exactly 20.
				if(WorldDataHandler.worldDataHandler.localMultiPurposeStorage[1] == 20){
					ConsistentDataHandler.consistentDataHandler.UnlockAchievement(15, false);	// Completed Ch.1 without leaving it
				}
				// save achievement state
				ConsistentDataHandler.consistentDataHandler.SaveData();
				
				// Analytics
				if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
					// Stages up to 41 are logged every time and later stages only on multiples of
					// 5. Continuing counts as starting the next level.
					if(WorldDataHandler.worldDataHandler.currentStage <= 41 || WorldDataHandler.worldDataHandler.currentStage%5 == 0){	// every fifth level from ch6 on
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level started (W" + WorldDataHandler.worldDataHandler.currentWorld + ")");	// Counter for all started levels
						if(timerLogic.runBasicTutorial){
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Tutorial level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): " + WorldDataHandler.worldDataHandler.currentStage);
						}else{
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): " + WorldDataHandler.worldDataHandler.currentStage);
						}
					}
				}
				
			}else if(lastButtonClicked == 1){	// if Continue After Screenshot was clicked
				if(timerLogic.useAutoZoom){	// Auto Zoom was on, so zooming out during fade-in, zoom back in now
					StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
				}
			}else if(lastButtonClicked == 2){	// if Skip Level was clicked
				if(WorldDataHandler.worldDataHandler.currentStage == 3){
					ToggleInGameMenu(4);	// Bonus Item Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 4){
					ToggleInGameMenu(5);	// Red Blocks Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 6){
					ToggleInGameMenu(6);	// Insertion Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 7){
					ToggleInGameMenu(8);	// Points Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 12){
					ToggleInGameMenu(19);	// Text Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 22){
					ToggleInGameMenu(18);	// Danger Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 103){
					ToggleInGameMenu(20);	// Last Chapter Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage != 5 && timerLogic.useAutoZoom){
					StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
				}
			}else if(lastButtonClicked == 8){	// if Info was clicked
				ToggleInGameMenu(10);	// Points Menu
			}
		}else if (menuType == 2) {	// Stage Failed Menu
			// Tips (17) and Example (24) come back to this menu when they close, and that menu
			// rebuilds its text from stageFailureCode. So the failure code and the master menu
			// state are kept only in those two cases.
			if(lastButtonClicked != 17 && lastButtonClicked != 24){	// not moving on to the Tips or Example Screen
				stageFailureCode = 0;
				timerLogic.masterMenuButton.HandleMasterMenu(false);
				timerLogic.masterMenuButton.OpenChildMenuImmediately(false);
			}
			if(lastButtonClicked == 0 || lastButtonClicked == 1){	// if Resume or Retry was clicked
				if(WorldDataHandler.worldDataHandler.currentWorld == 1){
					// In World 1 interstitials start at stage 6; in other worlds they appear on
					// every resume or retry.
					if(WorldDataHandler.worldDataHandler.currentStage >= 6){
						if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
							appodealLogic.ShowInterstitial();
						}else{
							chartboostLogic.ShowInterstitial();
						}
					}
				}else{
					if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
						appodealLogic.ShowInterstitial();
					}else{
						chartboostLogic.ShowInterstitial();
					}
				}
				if(timerLogic.useAutoZoom){	// Auto Zoom was on, so zooming out during fade-in, zoom back in now
					StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
				}
			}else if(lastButtonClicked == 2){	// if Skip Level was clicked
				if(WorldDataHandler.worldDataHandler.currentStage == 2){	// finished Ch.1 Lvl 2 (Makeshift Mansion)
					ToggleInGameMenu(4);	// Bonus Item Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 3){	// finished Ch.1 Lvl 3 (Dolphins)
					ToggleInGameMenu(5);	// Red Blocks Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 5){	// finished Ch.1 Lvl 5 (Dolphins 2)
					ToggleInGameMenu(6);	// Insertion Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 6){	// finished Ch.1 Lvl 6 (Push It)
					ToggleInGameMenu(8);	// Points Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage == 11){	// finished Ch.1 Lvl 11 (Egbert Spans  District 6)
					ToggleInGameMenu(19);	// Text Screen - Nice, You Are Getting The Hang Of This!
				}else if(WorldDataHandler.worldDataHandler.currentStage == 21){
					ToggleInGameMenu(18);	// Chapter 3 Headline
				}else if(WorldDataHandler.worldDataHandler.currentStage == 102){
					ToggleInGameMenu(20);	// Last Chapter Screen
				}else if(WorldDataHandler.worldDataHandler.currentStage != 4){
					if(timerLogic.useAutoZoom){	// Auto Zoom was on, so zooming out during fade-in, zoom back in now
						if(WorldDataHandler.worldDataHandler.currentWorld == 1){
							if(WorldDataHandler.worldDataHandler.currentStage >= 6){
								if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
									appodealLogic.ShowInterstitial();
								}else{
									chartboostLogic.ShowInterstitial();	// every store hero ad on way away from dying
								}
							}
						}else{
							if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
								appodealLogic.ShowInterstitial();
							}else{
								chartboostLogic.ShowInterstitial();		// just because they are already on the way back
							}
						}
						StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
					}else{	// not in Auto Zoom - usually levels without any important events or items
						if(WorldDataHandler.worldDataHandler.currentWorld == 1){
							if(WorldDataHandler.worldDataHandler.currentStage >= 6){
								if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
									appodealLogic.ShowInterstitial();
								}else{
									chartboostLogic.ShowInterstitial();	// every store hero ad on way away from dying
								}
							}
						}else{
							if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
								appodealLogic.ShowInterstitial();
							}else{
								chartboostLogic.ShowInterstitial();		// just because they are already on the way back
							}
						}
					}
				}
			}else if(lastButtonClicked == 17){	// if Try Again was clicked from Tips Screen
				ToggleInGameMenu(17);
			}else if(lastButtonClicked == 24){	// if Try Again was clicked from Example Screen
				// Makes closing the Example screen reopen the Stage Failed Menu instead of the
				// Tutorial Completed Menu.
				toggleStageFailedMenu = true;
				ToggleInGameMenu(24);
			}
		}else if(menuType == 3){
			// Reads TimerLogic and ObjectCreationLogic from this object, not from the cached
			// fields. Both point at the same components only when this script sits on the Scripts
			// object.
			if((gameObject.GetComponent<TimerLogic>()).runBasicTutorial){	// needs to be executed late, or it would be stopped by the helpObject check  
				(gameObject.GetComponent<ObjectCreationLogic>()).blockSpawningIndefinitely = true;					// and the time space between cell creations will be too long, so it is done after the first spawn

			}
		}else if (menuType == 4) {	// Bonus Item Screen
			ToggleInGameMenu(11);	// Symbol Screen
		}else if (menuType == 7) {	// Flying Blocks Screen
			ToggleInGameMenu(9);	// Bonus Points Screen
		}else if (menuType == 8) {	// Points Screen
			ToggleInGameMenu (7);	// Flying Blocks Screen
		}else if (menuType == 10){
			ToggleInGameMenu(1);	// Stage Cleared Menu
		}else if (menuType == 12 && lastButtonClicked == 0){	// Loading Menu
			ToggleInGameMenu(0);	// Pause Menu
		}else if (menuType == 13){	// Savegame Menu
			ToggleInGameMenu(0);	// Pause Menu
		}else{
			if(timerLogic.useAutoZoom && timerLogic.recentlyZoomedOut){
				// Screens 5, 6, 9 and 11 end a sequence, so the auto zoom resumes only if it had
				// zoomed out.
				if(menuType == 5 || menuType == 6 || menuType == 9 || menuType == 11){	// blocks screens after continuing, restart zoomer
					// World 1 stage 2 without the basic tutorial zooms to the fixed intro size 4.0
					// instead.
					if(WorldDataHandler.worldDataHandler.currentWorld == 1 && WorldDataHandler.worldDataHandler.currentStage == 2 && !timerLogic.runBasicTutorial){
						StartCoroutine (timerLogic.ZoomInToSize(4.0f, 0.015f, false, 0));	// explicitly zoom to intro size if tutorial was completed in one go
					}else{
						StartCoroutine (timerLogic.ZoomInToSize(timerLogic.cameraAutoZoomSize, 0.015f, false, 0));	// Zoom in slowly with 0.015f as increment
					}
				}
			}
			if(menuType == 14){	// Screenshot Screen
				// At or above photoStartFadeSize the photo button is reset. Below it, time, the
				// menu button, the danger display and the saved alpha values are restored.
				if(Camera.main.orthographicSize >= timerLogic.photoStartFadeSize){
					(timerLogic.masterPhotoButton).SetToInitialPosition();
					// The photo load button appears only once a second chapter has been reached.
					if(WorldDataHandler.worldDataHandler.reachedChapter > 1){
						(timerLogic.masterPhotoLoadButton).gameObject.SetActive(true);
					}
				}else{
					Time.timeScale = 1.0f;
					(timerLogic.masterMenuButton.gameObject).SetActive(true);
					timerLogic.masterMenuButton.OpenMenuImmediately();
					// just fade with no zoom if camera wasn't close to fullSize
					if(timerLogic.levelDangerCode != 0){
						(timerLogic.dangerDisplay.gameObject).SetActive(true);
					}
					timerLogic.alphaValue = timerLogic.tempAlphaValue;
					timerLogic.textAlphaValue = timerLogic.tempTextAlphaValue;
					timerLogic.FadeAllFadingObjects();
				}
			}else if (menuType == 15){	// Chapter Menu
				// Abort goes back to the Stage Cleared Menu; any other button moves on to the next
				// chapter.
				if(lastButtonClicked == 16){	// if Abort was clicked
					ToggleInGameMenu(1);	// Stage Cleared Menu
				}else{
					timerLogic.SwitchChapter(WorldDataHandler.worldDataHandler.currentChapter + 1, true, true);
					if(WorldDataHandler.worldDataHandler.currentStage == 21){
						ToggleInGameMenu(18);	// Chapter 3 Headline
					}
					if(WorldDataHandler.worldDataHandler.localMultiPurposeStorage[0] == 0){	// The player did not switch while in the middle of the last level
						// World 2 uses achievements 24 to 26 and World 1 uses 10 to 12 for
						// chapters 2, 3 and 6.
						if(WorldDataHandler.worldDataHandler.currentChapter == 2){
							if(WorldDataHandler.worldDataHandler.currentWorld == 2){
								ConsistentDataHandler.consistentDataHandler.UnlockAchievement(24, false);
							}else{
								ConsistentDataHandler.consistentDataHandler.UnlockAchievement(10, false);	// completed ch.2
							}
						}else if(WorldDataHandler.worldDataHandler.currentChapter == 3){
							if(WorldDataHandler.worldDataHandler.currentWorld == 2){
								ConsistentDataHandler.consistentDataHandler.UnlockAchievement(25, false);
							}else{
								ConsistentDataHandler.consistentDataHandler.UnlockAchievement(11, false);	// completed ch.3
							}
						}else if(WorldDataHandler.worldDataHandler.currentChapter == 6){
							if(WorldDataHandler.worldDataHandler.currentWorld == 2){
								ConsistentDataHandler.consistentDataHandler.UnlockAchievement(26, false);
							}else{
								ConsistentDataHandler.consistentDataHandler.UnlockAchievement(12, false);	// completed ch.6
							}
						}
					}
				}
			}else if(menuType == 16 && lastButtonClicked == 0){	// Chapter Switch Menu
				ToggleInGameMenu(0);	// Pause Menu
			}else if(menuType == 17){	// Tips Screen
				// The Tips screen always returns to the Stage Failed Menu. Its textures are
				// released first so they can be unloaded.
				tipTexturesList.Clear ();
				Resources.UnloadUnusedAssets();
				ToggleInGameMenu(2);		// Stage Failed Menu
			}else if(menuType == 18){	// Danger Screen
				chapterHeadlineDisplay.SetActive(true);
				chapterHeadlineDisplay.GetComponent<HeadlineDisplay>().ShowChapterHeadlines(WorldDataHandler.worldDataHandler.currentChapter);
			}else if(menuType == 19 && WorldDataHandler.worldDataHandler.currentWorld == 1){	// Text Screen	- only World 1
				if(!timerLogic.photoButton.photoTutorialHasBeenDisplayed){
					timerLogic.photoButton.photoTutorialActive = true;
					timerLogic.photoButton.firstTutorialObject.SetActive(true);
				}
			}else if(menuType == 24){	// Example Screen
				currentExamplePage = 0;	// reset pages
				exampleMenuBackground.transform.GetChild(2).gameObject.SetActive(false);		// Hide the previous arrow, since it goes to the other end
				Resources.UnloadUnusedAssets();
				// The flag is set only when Example was opened from the Stage Failed Menu. It is
				// cleared after use so a later visit from the tutorial goes back to menu 25.
				if(toggleStageFailedMenu){
					ToggleInGameMenu(2);
					toggleStageFailedMenu = false;
				}else if(timerLogic.useTutorialClosingSequence){
					ToggleInGameMenu(25);
				}
			}else if(menuType == 25){	// Tutorial Completed Menu
				// Example from this menu opens Example, whose closing returns here while
				// useTutorialClosingSequence is set.
				if(lastButtonClicked == 24){	// if Example was clicked
					ToggleInGameMenu(24);
				}else if(WorldDataHandler.worldDataHandler.currentWorld == 1 && lastButtonClicked != 3){	// if anything besides a reset was clicked
					StartCoroutine (timerLogic.ZoomInToSize(4.0f, 0.015f, false, 0));	// explicitly zoom to intro size if tutorial was completed in one go
				}
			}
		}
		
	}
	
	void SwitchTipsText(){
		switch(currentTip){
			case(0):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nTry building\nstable towers.";
				break;
			case(1):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Delete black blocks\nto get more space\nand building options. ";
				break;
			case(2):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Use black blocks as\nanchor to keep the\nupward path open.";
				break;
			case(3):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Squeeze blocks into\ncarved out holes.\nEven if it seems\npointless at first...";
				break;
			case(4):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nFinish a level with a\nsolid foundation\nfor the next one.";
				break;
			case(5):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "You get more points\nfor collecting items\nthan for minimizing\nthe block count.";
				break;
			case(6):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Use flying blocks\nif you can't go on.\n\n(0 points then)";
				break;
			case(7):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nUse wedges to\nadjust imbalances.";
				break;
			case(8):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "These blocks\ndon't tilt or rotate.\nUse them as\nstable base.";
				break;
			case(9):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Use lowered blocks\nto reach items below\nyour current position.";
				break;
			case(10):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Blocks on the left stay.\n\nBlocks on the right don't.\nSo use them!";
				break;
			case(11):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nMake use of the many\nsavegame slots.";
				break;
			case(12):
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nLet others know about\nyour awesomeness.";
				break;
			default:
				tipsMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
		}
	}
	
	void SwitchExampleText(){
		switch(currentExamplePage){
			case(0):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "How to build\nan impressive tower\n?";
				break;
			case(1):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nStart with a solid\nfoundation.";
				break;
			case(2):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(3):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nCollect as many items\nas possible.";
				break;
			case(4):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(5):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Blue items allow Egbert\nto create lightning bolts.\n\n(1 spent per level)";
				break;
			case(6):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Green items provide you\nwith useful bonus blocks.\n\n(flying blocks etc.)";
				break;
			case(7):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(8):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nDon't block your path\nwith roofs.";
				break;
			case(9):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(10):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Black blocks stay fixed.\n\nUse this insight in your\nbuilding strategy.";
				break;
			case(11):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(12):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Not all items can be\ncollected right away.\n\nBe patient.";
				break;
			case(13):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(14):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(15):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Don't only add blocks to\nthe top of your tower.\nLook at the existing\npart and improve it.";
				break;
			case(16):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(17):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(18):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "You can ALWAYS\ncontinue building.\n\nRefuse to give up!";
				break;
			case(19):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(20):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Rebalance your tower\nwith wedges, balanced\n(bonus) blocks, and\ncounterweights.";
				break;
			case(21):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(22):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(23):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Earn points to unlock\ndecoration elements and\nnew worlds and to climb\nthe leaderboards.";
				break;
			case(24):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(25):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "Make sure that you\nalways have some flying\nblocks ready by\ncollecting green items.";
				break;
			case(26):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(27):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
			case(28):
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = "\nDon't forget to\ncolor and decorate.";
				break;
			default:
				exampleMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text> ().text = string.Empty;
				break;
		}
	}
	
	/// <summary>
	/// Toggles on menuActive rather than on which menu is shown. Closing uses the given menuType,
	/// so callers must pass the menu that is actually open. Opening freezes time with timeScale 0
	/// and blocks scene input. Closing restores input, calls ContinueGame and then
	/// HandleAfterMenuClosing, which may open the next menu in a sequence.
	/// </summary>
	public void ToggleInGameMenu(int menuType){
		if(menuActive){
			// The First Skip Menu (3) never swaps the master menu button, neither on open nor on
			// close.
			if(menuType != 3){
				timerLogic.masterMenuButton.PauseMenuClosed();	// switch back menu button
			}
			if((timerLogic.masterMenuButton.gameObject).activeSelf){
				// Time only resumes here while the master menu button is visible. Otherwise
				// timeScale stays 0, which is why load, world reset and chapter switch set it to 1
				// themselves after closing.
				Time.timeScale = 1.0f;	// for non-instant menu button accessibility
			}
			timerLogic.AllowAllSceneInput();		// has to happen even for the instant menu button
			objectCreationLogic.activeGUI = false;
			
			// close menu
			if(menuType == 0){	// Pause Menu
				pauseMenu.SetActive(false);
			}else if(menuType == 1){	// Stage Cleared Menu
				stageClearedMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 2){	// Stage Failed Menu
				stageFailedMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 3){	// First Skip Menu
				skipMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 4){	// Bonus Item Screen
				bonusItemScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 5){	// Red Blocks Screen
				redBlocksScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 6){	// Insertion Screen
				insertionScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 7){	// Flying Blocks Screen
				flyingBlocksScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 8){	// Points Screen
				pointsScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 9){	// Bonus Points Screen
				bonusPointsScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 10){	// Points Menu
				pointsMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 11){	// Symbol Screen
				symbolScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 12){	// Loading Menu
				loadingMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 13){	// Savegame Menu
				savegameMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 14){	// Screenshot Screen
				screenshotScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 15){	// Chapter Menu
				// This text reset runs before HandleAfterMenuClosing switches chapter. The chapter
				// tested is therefore the same one that set the longer text on opening.
				if(WorldDataHandler.worldDataHandler.currentChapter == 5){
					choiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Congratulations!\n\nAll collected energy (   ) will be\nstored for the last chapter.";	// reset menu text
				}
				choiceMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 16){	// Chapter Switch Menu
				chapterSwitchMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 17){	// Tips Screen
				tipsMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 18){	// Danger Screen
				dangerScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 19){	// Text Screen
				textScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 20){	// Last Chapter Screen
				lastChapterScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 21){	// Screenshot load Screen
				photoLoadScreen.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 22){	// Rating Menu
				ratingMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 23){	// Deco Choice Menu
				// Label and video button are put back on close, so the next opening starts from
				// the default layout.
				decoChoiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "Some more deco items?";	// reset menu text
				decoChoiceMenu.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);	// Video Ad Button
				decoChoiceMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 24){	// Example Menu
				exampleMenu.SetActive(false);
				timerLogic.ContinueGame();
			}else if(menuType == 25){
				tutorialCompletedMenu.SetActive(false);
				timerLogic.ContinueGame();
			}
			// Cleared before the follow-up handler runs, so a ToggleInGameMenu call made from
			// HandleAfterMenuClosing opens the next menu instead of closing again.
			// lastButtonClicked still holds the button's value here, because only the opening
			// branch resets it.
			menuActive = false;
			HandleAfterMenuClosing(menuType); 	// only particular menus should be opened from other menus
		}else{
			// Reset on every open. A button handler must therefore set lastButtonClicked before it
			// closes its menu. Every menu chained from HandleAfterMenuClosing starts with 0 until
			// one of its own buttons sets it.
			lastButtonClicked = 0;
			if(menuType != 3){
				timerLogic.masterMenuButton.PauseMenuOpened();	// switch to close menu button for confirmation of returns (close and share)
			}		
			Time.timeScale = 0.0f;		// has to happen even for the instant menu button
			objectCreationLogic.activeGUI = true;
			timerLogic.BlockAllSceneInput();
			
			//open menu
			if(menuType == 0){	// Pause Menu
				pauseMenu.SetActive(true);
			}else if(menuType == 1){	// Stage Cleared Menu
				timerLogic.blockPauseMenu = false;
				UpdateStageClearedMenu();
				stageClearedMenu.SetActive(true);
			}else if(menuType == 2){	// Stage Failed Menu
				timerLogic.blockPauseMenu = false;
				UpdateStageFailedMenu();
				stageFailedMenu.SetActive(true);
			}else if(menuType == 3){	// First Skip Menu - no block pause menu use - called after Date Menu
				timerLogic.blockPauseMenu = false;
				skipMenu.SetActive(true);
			}else if(menuType == 4){	// Bonus Item Screen
				timerLogic.blockPauseMenu = false;
				bonusItemScreen.SetActive(true);
			}else if(menuType == 5){	// Red Blocks Screen
				timerLogic.blockPauseMenu = false;
				redBlocksScreen.SetActive(true);
			}else if(menuType == 6){	// Insertion Screen
				timerLogic.blockPauseMenu = false;
				insertionScreen.SetActive(true);
			}else if(menuType == 7){	// Flying Blocks Screen
				timerLogic.blockPauseMenu = false;
				flyingBlocksScreen.SetActive(true);
			}else if(menuType == 8){	// Points Screen
				timerLogic.blockPauseMenu = false;
				pointsScreen.SetActive(true);
			}else if(menuType == 9){	// Bonus Points Screen
				timerLogic.blockPauseMenu = false;
				bonusPointsScreen.SetActive(true);
			}else if(menuType == 10){	// Points Menu
				timerLogic.blockPauseMenu = false;
				UpdatePointsMenu();
				pointsMenu.SetActive(true);
			}else if(menuType == 11){	// Symbol Screen
				timerLogic.blockPauseMenu = false;
				symbolScreen.SetActive(true);
			}else if(menuType == 12){	// Loading Menu
				timerLogic.blockPauseMenu = false;
				loadingMenu.SetActive(true);
			}else if(menuType == 13){	// Savegame Menu
				timerLogic.blockPauseMenu = false;
				savegameMenu.SetActive(true);
			}else if(menuType == 14){	// Screenshot Screen
				timerLogic.blockPauseMenu = false;
				screenshotScreen.SetActive(true);
			}else if(menuType == 15){	// Chapter Menu
				timerLogic.blockPauseMenu = false;
				choiceMenu.SetActive(true);
				if(WorldDataHandler.worldDataHandler.currentChapter == 5){
					// Replaced only in chapter 5 and restored on close, so other chapters always
					// see the prefab text.
					choiceMenu.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = "You reached the last chapter!\n\nAll collected energy (   )\nis now at your disposal.\nYou can still reset some chapters\nand try to collect more energy.";	// add text to menu
				}
			}else if(menuType == 16){	// Chapter Switch Menu
				timerLogic.blockPauseMenu = false;
				chapterSwitchMenu.SetActive(true);
			}else if(menuType == 17){	// Tips Screen
				timerLogic.blockPauseMenu = false;
				tipsMenu.SetActive(true);
			}else if(menuType == 18){	// Danger Screen
				timerLogic.blockPauseMenu = false;
				// Opening the Danger Screen hides the headline, and closing it shows the headlines
				// for the current chapter.
				if(chapterHeadlineDisplay.activeSelf){
					chapterHeadlineDisplay.SetActive(false);
				}
				dangerScreen.SetActive(true);
			}else if(menuType == 19){	// Text Screen
				timerLogic.blockPauseMenu = false;
				textScreen.SetActive(true);
			}else if(menuType == 20){	// Last Chapter Screen
				timerLogic.blockPauseMenu = false;
				lastChapterScreen.SetActive(true);
			}else if(menuType == 21){	// Screenshot load Screen
				timerLogic.blockPauseMenu = false;
				photoLoadScreen.SetActive(true);
			}else if(menuType == 22){	// Rating Menu
				timerLogic.blockPauseMenu = false;
				ratingMenu.SetActive(true);
				// State 2 reopens directly with the rating question texts.
				if(ConsistentDataHandler.consistentDataHandler.ratingQuestionState == 2){	// yes was chosen on enjoyment menu
					ratingMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Would you care to give\nme a rating? (please)";
					ratingMenuBackground.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "No, and don't ask again";
					ratingMenuBackground.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = "Ask me later";
					ratingMenuBackground.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Text>().text = "Yes";
				}
			}else if(menuType == 23){	// Deco Choice Menu
				timerLogic.blockPauseMenu = false;
				decoChoiceMenu.SetActive(true);
			}else if(menuType == 24){	// Example Menu
				timerLogic.blockPauseMenu = false;
				StartExample();
				exampleMenu.SetActive(true);
			}else if(menuType == 25){	// Tutorial Completed Menu
				timerLogic.blockPauseMenu = false;
				tutorialCompletedMenu.SetActive(true);
			}
			activeMenu = menuType;		// remember current menu for optional button ToggleInGameMenu() call
			menuActive = true;
		}
	}
	
	public void ResumeButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){	// should be already disabled through the master menu button
			lastButtonClicked = 0;
			objectCreationLogic.consumeGUIClick = true;
			if(menuType == 1){	// Stage Cleared Menu
				if(WorldDataHandler.worldDataHandler.currentStage > (timerLogic.levelsPerChapter * 5 + 1) || WorldDataHandler.worldDataHandler.currentStage == timerLogic.GetChapterOffset(WorldDataHandler.worldDataHandler.currentChapter) + 1 || (WorldDataHandler.worldDataHandler.currentStage - 1) % timerLogic.levelsPerChapter != 0){	// Stage Cleared Menu
					if(!timerLogic.runBasicTutorial && !timerLogic.useTutorialClosingSequence){		// save game unless in tutorial
						timerLogic.StartSavingProcess(2, true);
					}
					timerLogic.SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage); // set dangerCode for next Level
				}
			}else if(menuType == 15){	// popped up again by accident
				// The danger code is set again because the earlier chapter switch cleared it.
				timerLogic.SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage); // set dangerCode for next Level, because chapter switch did clear it before
			}else if(menuType == 25){
				timerLogic.useTutorialClosingSequence = false;
			}
			ToggleInGameMenu(menuType);
		}
	}
	
	public void RetryButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 1;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
			WorldDataHandler.worldDataHandler.constructionDelayed = false;
			// Closing first lets the Stage Failed follow-up (ads and zoom) run before the level
			// reloads.
			timerLogic.StartLoadingProcess (3, 0);	// special slot, zero for default level behaviour "delayed = false"
			if(menuType == 1 || menuType == 2){
				// For stages up to 2 during the basic tutorial, the menu is reopened at once after
				// the reload.
				if(WorldDataHandler.worldDataHandler.currentStage <= 2 && timerLogic.runBasicTutorial){	// allows for two restarts of the first level
					timerLogic.masterMenuButton.OpenMenuImmediately();
				}
			}
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				if(WorldDataHandler.worldDataHandler.currentStage <= 41){
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level retried (W" + WorldDataHandler.worldDataHandler.currentWorld + ")");	// Counter for all retried/reset levels
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level reset/retried (W" + WorldDataHandler.worldDataHandler.currentWorld + "): " + WorldDataHandler.worldDataHandler.currentStage);
				}
			}
		}
	}
	
	public void ResetLevelButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			// RetryButtonClicked logs its own analytics events, so this flag keeps a fallback
			// retry from being logged twice.
			bool retried = false;
			// chapterSwitchSignal 1 resets the chapter, 2 rebuilds it while loading was
			// interrupted, otherwise the level is reloaded from slot 2. Right after a load, the
			// Pause Menu just resumes and other menus retry from slot 3.
			if(timerLogic.chapterSwitchSignal == 1){	// reset freshly built chapter
				lastButtonClicked = 2;
				objectCreationLogic.consumeGUIClick = true;
				ToggleInGameMenu(menuType);
				timerLogic.ResetChapter (WorldDataHandler.worldDataHandler.currentChapter);	// essentially a fresh start
			}else if(timerLogic.chapterSwitchSignal == 2){	// abort loading process and start from scratch (menus are already closed)
				WorldDataHandler.worldDataHandler.constructionDelayed = false;
				lastButtonClicked = 2;
				objectCreationLogic.consumeGUIClick = true;
				ToggleInGameMenu(menuType);
				timerLogic.SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage);
				timerLogic.BuildChapter (WorldDataHandler.worldDataHandler.currentChapter);	// essentially a fresh start
			}else if(!timerLogic.recentlyLoaded){
				lastButtonClicked = 2;
				objectCreationLogic.consumeGUIClick = true;
				ToggleInGameMenu(menuType);
				WorldDataHandler.worldDataHandler.constructionDelayed = false;
				timerLogic.StartLoadingProcess (2, 0);	// special slot, zero for default level behaviour "delayed = false"
				if(menuType == 1 || menuType == 2){
					if(WorldDataHandler.worldDataHandler.currentStage <= 2 && timerLogic.runBasicTutorial){	// allows for two restarts of the first level
						timerLogic.masterMenuButton.OpenMenuImmediately();
					}
				}
			}else{
				if(menuType == 0){
					ResumeButtonClicked(menuType);		// 0 is pause menu button, so we don't want to retry, just resume to the same frame
				}else{
					RetryButtonClicked(menuType);		// 0 is pause menu button, so we don't want this, else any menu
					retried = true;
				}
			}
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				if(WorldDataHandler.worldDataHandler.currentStage <= 41 && !retried){
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level reset (W" + WorldDataHandler.worldDataHandler.currentWorld + ")");	// Counter for all reset levels
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level reset/retried (W" + WorldDataHandler.worldDataHandler.currentWorld + "): " + WorldDataHandler.worldDataHandler.currentStage);
				}
			}
		}
	}
	
	public void ResetChapterButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 15;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
			timerLogic.ResetChapter (WorldDataHandler.worldDataHandler.currentChapter);
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Chapter reset (W" + WorldDataHandler.worldDataHandler.currentWorld + ")");	// Counter for all reset chapters
				if(WorldDataHandler.worldDataHandler.currentChapter == 1){
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): 1");	// resets are handled differently than regular loads, so everytime World 1 is reset, level 1 is started
				}
			}
		}
	}
	
	public void ResetWorldButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 3;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
			if(menuType == 25){
				timerLogic.useTutorialClosingSequence = false;
			}
			timerLogic.ResetCameraBorders();
			timerLogic.RepositionCamera();
			Time.timeScale = 1.0f;
			// Cleared before StartLoadingProcess, which reads it.
			WorldDataHandler.worldDataHandler.constructionDelayed = false;	// is not yet handled in LoadingProcess
			timerLogic.StartLoadingProcess (1, 1);	// special slot

			timerLogic.SetChapterBorders (WorldDataHandler.worldDataHandler.currentChapter);
			Vector3 tempCameraPosition = Camera.main.transform.position;
			tempCameraPosition.y = timerLogic.currentBottomCameraBorder + Camera.main.orthographicSize;
			Camera.main.transform.position = tempCameraPosition;	// optional - reset camera position
			Camera.main.gameObject.GetComponent<TouchReadyCamera>().CheckFinalBackgroundElements();
			timerLogic.masterMenuButton.CloseMenuImmediately();
			timerLogic.masterMenuButton.blockMenuDisplayed = false;
			timerLogic.masterMenuButton.bonusMenuDisplayed = false;
			timerLogic.mainMenuShouldBeOpen = false;
			objectCreationLogic.ResetActiveButton();
			// World 1 restarts the basic tutorial, except from the Tutorial Completed Menu, which
			// instead sets the intro zoom and menu state for the screenshot.
			if(WorldDataHandler.worldDataHandler.currentWorld == 1){
				if(menuType != 25){
					if(objectCreationLogic.activeButton != null){	// should never be called
						(objectCreationLogic.activeButton).GetComponent<GUITexture>().color = objectCreationLogic.inactiveColor;
					}
					objectCreationLogic.activeButton = null;
					timerLogic.runBasicTutorial = true;
					timerLogic.StartBasicTutorial();		// is not called in timerLogic.Initialize()
				}else{	// if showing the tutorial from the start
					timerLogic.ResetBonusItems();
					timerLogic.undoButton.tutorialObject.SetActive(false);	// so it is hidden, since it is enabled when showing the basic tutorial
					timerLogic.undoButton.tutorialActive = false;
					timerLogic.cameraAutoZoomEndingPosition = new Vector3(2.05f, 13.0f, Camera.main.transform.position.z);
					StartCoroutine (timerLogic.ZoomInToSize(4.0f, 0.015f, false, 0));	// explicitly zoom to intro size
					timerLogic.masterMenuButton.blockMenuDisplayed = true;	// leave the menu signal open for the screenshot
					timerLogic.masterMenuButton.closeBonusMenu = false;		// doesn't want to open the other menu temporarily
					timerLogic.masterMenuButton.bonusMenuDisplayed = true;
					// has to be implemented, or it will be overwritten by a save after level 1, file will be copied
					if(File.Exists(Application.persistentDataPath + "/gameData1World" + WorldDataHandler.worldDataHandler.currentWorld + ".dat")){
						// Overwrites any existing autoSave file for this world.
						File.Copy(Application.persistentDataPath + "/gameData1World" + WorldDataHandler.worldDataHandler.currentWorld + ".dat", Application.persistentDataPath + "/autoSaveWorld" + WorldDataHandler.worldDataHandler.currentWorld + ".dat", true); 
					}
				}
			}
			// All six chapter overflow counters start again from zero on a world reset.
			WorldDataHandler.worldDataHandler.chapter1BonusItemOverflow = 0;
			WorldDataHandler.worldDataHandler.chapter2BonusItemOverflow = 0;
			WorldDataHandler.worldDataHandler.chapter3BonusItemOverflow = 0;
			WorldDataHandler.worldDataHandler.chapter4BonusItemOverflow = 0;
			WorldDataHandler.worldDataHandler.chapter5BonusItemOverflow = 0;
			WorldDataHandler.worldDataHandler.chapter6BonusItemOverflow = 0;
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("World reset: " + WorldDataHandler.worldDataHandler.currentWorld);	// Counter for all reset worlds
				// runBasicTutorial is already set by the World 1 branch above, so the tutorial
				// event is logged for that reset.
				if(timerLogic.runBasicTutorial){
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Tutorial level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): 1");	// resets are handled differently than regular loads, so everytime World 1 is reset, level 1 is started
				}else{
					AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): 1");	// resets are handled differently than regular loads, so everytime World 1 is reset, level 1 is started
				}
			}
		}
	}
	
	public void MainLoadButtonClicked(int menuType){
			if(!timerLogic.blockPauseMenu){
				lastButtonClicked = 4;
				// 4 makes the closing Pause Menu open the Loading Menu.
				objectCreationLogic.consumeGUIClick = true;
				ToggleInGameMenu(menuType);
				// Analytics are handled in SimpleLoadButtonClicked
			}
	}
	
	public void SimpleLoadButtonClicked(int savegameSlot){
		// Save slot k is stored as file number k + 3, so slot 1 loads gameData4World1.dat in World
		// 1. Nothing happens if the file is absent.
		if (!timerLogic.blockPauseMenu && File.Exists(Application.persistentDataPath + "/gameData" + (savegameSlot + 3) + "World" + WorldDataHandler.worldDataHandler.currentWorld + ".dat")){		// load game according to button index
			// 9 keeps the closing Loading Menu from reopening the Pause Menu, which happens only
			// after 0.
			lastButtonClicked = 9;	// save last button for following menu toggle
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(12);
			// Closing may leave time frozen, so it is restarted before loading.
			Time.timeScale = 1.0f;
			WorldDataHandler.worldDataHandler.constructionDelayed = true;
			timerLogic.StartLoadingProcess (savegameSlot + 3, 0);	// special slot, zero for default level behaviour "delayed = false"
			timerLogic.SetChapterBorders (WorldDataHandler.worldDataHandler.currentChapter);
			Vector3 tempCameraPosition = Camera.main.transform.position;
			tempCameraPosition.y = timerLogic.currentBottomCameraBorder + Camera.main.orthographicSize;
			Camera.main.transform.position = tempCameraPosition;	// optional - reset camera position
			Camera.main.gameObject.GetComponent<TouchReadyCamera>().CheckFinalBackgroundElements();
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Game loaded");
			}
		}
	}
	
	public void MainSaveButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			// 5 makes the closing Pause Menu open the Savegame Menu; closing that menu always
			// returns to the Pause Menu.
			lastButtonClicked = 5;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
			// Analytics are handled in SimpleSaveButtonClicked
		}
	}
	
	public void SimpleSaveButtonClicked(int savegameSlot){
		if (!timerLogic.blockPauseMenu){
			// blockPauseMenu is held during the save so that every button guarded by it, and both
			// menu keys, do nothing until the labels and SaveData are done.
			DateTime now = DateTime.Now;
			// Two-line label, day.month.year over hours:minutes.
			string dateString = now.ToString ("dd.MM.yy\nHH:mm");
			// set the savegame descriptions to the stored Game Object
			timerLogic.blockPauseMenu = true;
			lastButtonClicked = 10;	// for save and pass behaviour
			timerLogic.StartSavingProcess (savegameSlot + 3, true);	// InternalSave not needed, this is not executed before destroying all objects (savegame-slot, save that stage as comeback stage)
			// Unity might be faster that it was assumed to be, hence just saving it is not enough before the player can perform an action
			// with the new descriptions, they lead to malfunctions
			savegameMenuBackground.transform.GetChild(savegameSlot + 2).gameObject.GetComponentInChildren<Text>().text = dateString;
			// Slot k uses child k + 2 and label index k - 1, which matches Start, where label i
			// goes to child i + 3. Slot 1 is label 0 and child 3, and SimpleLoadButtonClicked
			// finds its file as gameData4World{n}.dat.
			loadingMenuBackground.transform.GetChild (savegameSlot + 2).gameObject.GetComponentsInChildren<Text> (true) [0].text = dateString;
			if(ConsistentDataHandler.consistentDataHandler != null){
				if(WorldDataHandler.worldDataHandler.currentWorld == 2){
					ConsistentDataHandler.consistentDataHandler.savegameLabelsWorld2[savegameSlot - 1] = dateString;
				}else{
					ConsistentDataHandler.consistentDataHandler.savegameLabelsWorld1[savegameSlot - 1] = dateString;
				}
				ConsistentDataHandler.consistentDataHandler.SaveData();
			}
			timerLogic.blockPauseMenu = false;
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Game saved");
			}
		}
	}
	
	public void MainMenuButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 6;
			objectCreationLogic.consumeGUIClick = true;
			// bonus blocks are not to be stored!
			if(WorldDataHandler.worldDataHandler.currentWorld == 1 && WorldDataHandler.worldDataHandler.currentStage <= 5){	// store tutorial state
				ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[6] = 1;
			}
			// Time.timeScale is global and survives a scene load, so it is restored before leaving
			// a paused scene.
			Time.timeScale = 1.0f;
			SceneManager.LoadScene(0);
		}
	}
	
	public void SkipButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 7;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
			// Only the tutorial path ends the tutorial. Skipping on stage 1 also clears bonus
			// items collected so far.
			if(timerLogic.runBasicTutorial){		// should not be reachable from pause menu
				timerLogic.EndBasicTutorial(true);
				if(WorldDataHandler.worldDataHandler.currentStage == 1){
					timerLogic.ResetBonusItems();
				}
			}
		}
	}
	
	public void InfoButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 8;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
		}
	}
	
	public void LookButtonClicked(){
		if(lookModeActive){
			stageClearedMenuBackground.SetActive(true);
			// Children 0 to 2 are the item icons that UpdateStageClearedMenu shows or hides. Only
			// their alpha changes here, so hidden icons stay hidden.
			Image oldImage = stageClearedMenu.transform.GetChild(0).gameObject.GetComponent<Image>();
			oldImage.color = new Color(oldImage.color.r, oldImage.color.g, oldImage.color.b, 1.0f);
			oldImage = stageClearedMenu.transform.GetChild(1).gameObject.GetComponent<Image>();
			oldImage.color = new Color(oldImage.color.r, oldImage.color.g, oldImage.color.b, 1.0f);
			oldImage = stageClearedMenu.transform.GetChild(2).gameObject.GetComponent<Image>();
			oldImage.color = new Color(oldImage.color.r, oldImage.color.g, oldImage.color.b, 1.0f);
			// Child 4 is the look toggle. Its label reads "Menu" while the menu is hidden and
			// "Look" otherwise.
			stageClearedMenu.transform.GetChild(4).GetComponentInChildren<Text>().text = "Look";
			stageClearedMenu.transform.GetChild(4).GetComponentInChildren<Text>().color = new Color(0.75f, 0.75f, 0.75f, 1.0f);
			lookModeActive = false;
		}else{
			stageClearedMenuBackground.SetActive(false);
			Image oldImage = stageClearedMenu.transform.GetChild(0).gameObject.GetComponent<Image>();
			oldImage.color = new Color(oldImage.color.r, oldImage.color.g, oldImage.color.b, 0.0f);
			oldImage = stageClearedMenu.transform.GetChild(1).gameObject.GetComponent<Image>();
			oldImage.color = new Color(oldImage.color.r, oldImage.color.g, oldImage.color.b, 0.0f);
			oldImage = stageClearedMenu.transform.GetChild(2).gameObject.GetComponent<Image>();
			oldImage.color = new Color(oldImage.color.r, oldImage.color.g, oldImage.color.b, 0.0f);
			stageClearedMenu.transform.GetChild(4).GetComponentInChildren<Text>().text = "Menu";
			stageClearedMenu.transform.GetChild(4).GetComponentInChildren<Text>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
			lookModeActive = true;
		}
	}
	
	public void MainSwitchChapterButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			// 13 makes the closing Pause Menu open the Chapter Switch Menu after the buttons below
			// are set.
			lastButtonClicked = 13;
			objectCreationLogic.consumeGUIClick = true;
			Transform buttonContainer = chapterSwitchMenu.transform.GetChild(0).transform;
			Color interactable = new Color(0.75f, 0.75f, 0.75f);
			Color nonInteractable = new Color(0.25f, 0.25f, 0.25f);
			// Six chapter buttons; button i is enabled when reachedChapter > i. For example,
			// reachedChapter 3 enables chapters 1 to 3.
			for(int i=0; i<6; i++){
				if(WorldDataHandler.worldDataHandler.reachedChapter > i){		// currentStage is higher than 0 anyway (otherwise the player would immediately go to World 2)
					buttonContainer.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
					buttonContainer.GetChild(i).transform.GetChild(0).gameObject.GetComponent<Text>().color = interactable;
				}else{
					buttonContainer.GetChild(i).GetComponent<Button>().interactable = false;
					buttonContainer.GetChild(i).transform.GetChild(0).gameObject.GetComponent<Text>().color = nonInteractable;
				}
			}
			ToggleInGameMenu(menuType);		// open Chapter Switch Menu
		}
	}
	
	public void SimpleSwitchChapterButtonClicked(int chapter){
		if(!timerLogic.blockPauseMenu){
			// 14 keeps the closing Chapter Switch Menu from reopening the Pause Menu.
			lastButtonClicked = 14;
			objectCreationLogic.consumeGUIClick = true;
			(gameObject.GetComponent<ObjectCreationLogic>()).ResetUndoSequence();	// bonus block tutorial
			(gameObject.GetComponent<ObjectCreationLogic>()).ResetActiveButton();	// bonus block tutorial
			ToggleInGameMenu(16);	// close menu - needs to close here, else chapter switcher still collides with menu objects
			// Set again because closing only restores time while the master menu button is
			// visible.
			Time.timeScale = 1.0f;
			timerLogic.SwitchChapter (chapter, true, true);	// ignore sequences, integrateBlockStats
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Chapter switched");
			}
		}
	}
	
	public void AbortLevelSwitchButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 16;
			objectCreationLogic.consumeGUIClick = true;
			ToggleInGameMenu(menuType);
		}
	}
	
	public void TipsButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 17;
			objectCreationLogic.consumeGUIClick = true;
			tipsMenuBackground.transform.GetChild(2).gameObject.SetActive(true);	// show left arrow - reset
			ToggleInGameMenu(menuType);
			tipTexturesList.Clear ();
			Texture2D[] tipsObjects = Resources.LoadAll<Texture2D>("Tips/");
			for(int i=0; i<tipsObjects.Length; i++){
				tipTexturesList.Add (tipsObjects[i]);
			}
			// TipsButtonClicked requires the Tips resource folder to hold more than currentTip
			// textures, or this index throws.
			tipsMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = tipTexturesList[currentTip];
			SwitchTipsText();
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Tips screen activated");
			}
		}
	}
	
	public void HideTipsMenuCloseButton(){
		tipsMenuBackground.transform.GetChild(2).gameObject.SetActive(false);	// hide left arrow - new screen not in use yet
	}
	
	public void IterateTipsButton(bool backwards){
		// The left arrow may have been hidden by HideTipsMenuCloseButton; it is shown again once
		// the player pages from tip 0.
		if (currentTip == 0 && !(tipsMenuBackground.transform.GetChild(2).gameObject.activeSelf)){
			tipsMenuBackground.transform.GetChild(2).gameObject.SetActive(true);
		}
		if(backwards){
			if(currentTip <= 0){
				// Wraps by texture count. With 13 textures, going back from 0 gives 12 and going
				// forward from 12 gives 0.
				currentTip = tipTexturesList.Count - 1;
			}else{
				currentTip--;
			}
			tipsMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = tipTexturesList[currentTip];
			SwitchTipsText();
		}else{
			if(currentTip >= tipTexturesList.Count - 1){
				currentTip = 0;
			}else{
				currentTip++;
			}
			tipsMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = tipTexturesList[currentTip];
			SwitchTipsText();
		}
	}
	
	public void ExampleButtonClicked(int menuType){
		if(!timerLogic.blockPauseMenu){
			lastButtonClicked = 24;
			objectCreationLogic.consumeGUIClick = true;
			exampleMenuBackground.transform.GetChild(2).gameObject.SetActive(true);	// show left arrow - reset
			ToggleInGameMenu(menuType);
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Example screen activated");
			}
		}
	}

	public void IterateExampleButton(bool backwards){
		if (currentExamplePage == 0 && !(exampleMenuBackground.transform.GetChild(2).gameObject.activeSelf)){
			exampleMenuBackground.transform.GetChild(2).gameObject.SetActive(true);
		}
		if(backwards){
			if(currentExamplePage <= 0){
				// NumberOfAssetsIn[1] is the example page count. With 29, going back from 0 gives
				// 28 and going forward from 28 gives 0.
				currentExamplePage = (NumberOfAssetsIn[1] - 1);
			}else{
				currentExamplePage--;
			}
		}else{
			if(currentExamplePage >= NumberOfAssetsIn[1]-1){		// must be last page
				currentExamplePage = 0;		// first page
			}else{
				currentExamplePage++;
			}
		}
		Texture oldTexture = exampleMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture;
		// Page n loads Example{n + 1}, so pages 0 to 28 map to Example1 to Example29, matching
		// SwitchExampleText cases 0 to 28.
		Texture2D loadedTexture = (Resources.Load("Example/Example" + (currentExamplePage + 1), typeof(Texture2D))as Texture2D);
		exampleMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = loadedTexture;
		// The old texture is unloaded only after the new one is assigned, so the image never
		// references an unloaded asset.
		Resources.UnloadAsset (oldTexture);
		SwitchExampleText();
	}
	
	public void StartExample(){
		// Only sets page 0. currentExamplePage is reset when the Example Menu closes.
		Texture2D loadedTexture = (Resources.Load("Example/Example1", typeof(Texture2D))as Texture2D);
		exampleMenuBackground.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = loadedTexture;
		SwitchExampleText();	// account for text case 0 (prevent general prior switching to case 1: page 2)
	}
	
	public void ScreenshotGalleryButtonClicked(){
		// Analytics
		if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Screenshot gallery activated");
		}
		// redirect to web page
		Application.OpenURL("http://www.towergame.example/tower-challenge/");
	}
	
	public void ScreenshotSaveButton(){
		// Allows one save per screenshot until screenshotRecentlySaved is cleared again.
		if(!screenshotRecentlySaved){
			screenshotRecentlySaved = true;
			DateTime now = DateTime.Now;
			// Name such as screenshot_ddMMyy_HHmmss, unique per second.
			string dateString = "screenshot_" + now.ToString ("ddMMyy_HHmmss");
			StartCoroutine(ScreenshotManager.SaveExisting(latestScreenshotBytes, dateString, "Screenshots", false));
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Screenshot saved");
			}
			// optional tutorial behaviour
			if(WorldDataHandler.worldDataHandler.currentWorld == 1 && !ConsistentDataHandler.consistentDataHandler.firstScreenshotTaken){
				// The first saved or shared screenshot in World 1 hides the hint (child 4) for
				// good.
				screenshotScreenBackground.transform.GetChild(4).gameObject.SetActive(false);
				ConsistentDataHandler.consistentDataHandler.firstScreenshotTaken = true;
			}
			// false hides child 3 and shows child 5 of the screenshot screen.
			SwitchPhotoMenuButtons(false);
		}
	}
	
	public void ScreenshotShareButton(){
		string platformSpecificString = "file:///";
		if(!Application.isEditor){
			platformSpecificString = "file://";
		}
		// Analytics
		if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Screenshot shared");
		}
		// Sends the file latestScreenshot.png in persistentDataPath, which must already exist. On
		// other platforms only the analytics event and the tutorial hint change.
		if (Application.platform == RuntimePlatform.Android){	// share only works on Android
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			 
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			 
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse",platformSpecificString+Application.persistentDataPath+"/latestScreenshot.png");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Greetings from The Tower of Egbert");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Look at my newest tower! It's from the game The Tower of Egbert.\nhttps://play.google.com/store/apps/details?id=com.example.towergame");
			intentObject.Call<AndroidJavaObject>("setType", "image/png");   // mime type
			 
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			 
			currentActivity.Call("startActivity", intentObject);
		}
		// optional tutorial behaviour
		if(WorldDataHandler.worldDataHandler.currentWorld == 1 && !ConsistentDataHandler.consistentDataHandler.firstScreenshotTaken){
			screenshotScreenBackground.transform.GetChild(4).gameObject.SetActive(false);
			ConsistentDataHandler.consistentDataHandler.firstScreenshotTaken = true;
		}
	}
	
	public void RatingNoButton(){
		// From any state the answer No sets ratingQuestionState to 3, so the question never
		// returns.
		if(ConsistentDataHandler.consistentDataHandler.ratingQuestionState == 1){	// no was chosen on enjoyment menu
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Enjoying question: NO");
			}
		}else if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
			AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Rating question: NO");
		}
		ConsistentDataHandler.consistentDataHandler.ratingQuestionState = 3;
		ConsistentDataHandler.consistentDataHandler.SaveData();
		ResumeButtonClicked(22);
	}
	
	public void RatingMaybeButton(){		// Yes on enjoyment menu, Later on rating menu
		// In state 1 this answer also ends the questions. In other states "later" leaves the state
		// unchanged, so the question returns at the next multiple of 15.
		if(ConsistentDataHandler.consistentDataHandler.ratingQuestionState == 1){	// yes was chosen on enjoyment menu
			ConsistentDataHandler.consistentDataHandler.ratingQuestionState = 3;
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Enjoying question: OKAY");
			}
			ConsistentDataHandler.consistentDataHandler.SaveData();
			ResumeButtonClicked(22);
		}else{
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Rating question: LATER");
			}
			ResumeButtonClicked(22);
		}
	}
	
	public void RatingYesButton(){		// Yes on enjoyment menu, Yes on rating menu
		if(ConsistentDataHandler.consistentDataHandler.ratingQuestionState == 1){	// yes was chosen on enjoyment menu
			// State 1 moves to 2, and the menu stays open with the rating texts instead of
			// closing.
			ConsistentDataHandler.consistentDataHandler.ratingQuestionState = 2;
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Enjoying question: YES");
			}
			// Update text to rating question
			ratingMenuBackground.transform.GetChild(1).gameObject.GetComponent<Text>().text = "That's great! Would you care\nto give me a rating? (please)";
			ratingMenuBackground.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "No, and don't ask again";
			ratingMenuBackground.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = "Ask me later";
			ratingMenuBackground.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Text>().text = "Yes";
			ConsistentDataHandler.consistentDataHandler.SaveData();
		}else{
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Rating question: YES");
			}

			// A yes to the rating question opens the store page and ends all further questions.
			ConsistentDataHandler.consistentDataHandler.ratingQuestionState = 3;
		
			// open page for rating
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.towergame");
			ConsistentDataHandler.consistentDataHandler.SaveData();
			ResumeButtonClicked(22);
		}
	}
	
	public void DecoVideoButton(){
		if(!timerLogic.blockPauseMenu){
			objectCreationLogic.consumeGUIClick = true;
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco video activated");
			}
			ToggleInGameMenu (23);
			showRewardedVideo = true;
			// firstAdPlatform 1, 2 and 3 choose the ad component. Any other value shows no video,
			// although showRewardedVideo is still set.
			if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 1){
				chartboostLogic.ShowRewardedVideo(objectCreationLogic.activeButton);
			}else if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 2){
				unityAdsLogic.ShowRewardedVideo(objectCreationLogic.activeButton);
			}else if(ConsistentDataHandler.consistentDataHandler.firstAdPlatform == 3){
				appodealLogic.ShowRewardedVideo(objectCreationLogic.activeButton);
			}
		}
	}
	
	public void DecoShopButton(){
		if(!timerLogic.blockPauseMenu){
			objectCreationLogic.consumeGUIClick = true;
			// Stores the current level in slot 2 before leaving for the shop scene.
			timerLogic.StartSavingProcess(2, true);		// store level Information for the world
			// trigger shop opening after loading / at first call of Update()
			ConsistentDataHandler.consistentDataHandler.openShopOnFirstUpdate = true;
			Time.timeScale = 1.0f;
			// Analytics
			if(AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics){
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Shop opened from world");
			}
			SceneManager.LoadScene(0);
		}
	}
	
	public void SwitchPhotoMenuButtons(bool backwards){
		if(!backwards){
			screenshotScreenBackground.transform.GetChild (3).gameObject.SetActive (false);
			screenshotScreenBackground.transform.GetChild (5).gameObject.SetActive (true);
		}else{
			screenshotScreenBackground.transform.GetChild (5).gameObject.SetActive (false);
			screenshotScreenBackground.transform.GetChild (3).gameObject.SetActive (true);
		}
	}
}

/*
 * Runs the stage loop of a physics tower-building level. The player stacks blocks and starts a
 * timed simulation; when the countdown in Update reaches zero, OnTimerFinished tests every placed
 * block against a stage border line, then freezes the tower, scores it and prepares the next
 * stage. Stage progress, points and per-chapter counters are shared through the WorldDataHandler
 * singleton, and settings and persistent counters through ConsistentDataHandler. A new stage calls
 * HandleStageBorderPosition, DistributeBonusItems and DistributeBuildingBlocks in that order.
 * OnZoom fades overlays and switches a frozen photo mode as the camera size changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Expects InGameMenuLogic, ObjectCreationLogic, Lightning and PhotoModeLogic on the same
/// GameObject. Its methods fetch them with GetComponent on this object and use the results without
/// null checks, so a missing component throws at the first call that needs it.
/// </summary>
public class TimerLogic : MonoBehaviour {

	/// <summary>
	/// Instantiated once in Start to become the live stage border. DrawDebugStageBorderPositions
	/// also spawns extra copies of it as markers.
	/// </summary>
	public GameObject stageBorderPrefab;
	public GameObject infoDisplay;
	public GameObject countdown;
	public GameObject firstTutorialObject;
	public GameObject secondTutorialObject;
	public GameObject thirdTutorialObject;
	public GameObject fourthTutorialObject;
	/// <summary>
	/// Text object for the tutorial hints. Several tutorial steps assign its text and then show or
	/// hide it together with firstTutorialObject.
	/// </summary>
	public GameObject tutorialText;
	/// <summary>
	/// Its first child holds the "Tutorial - n/3" label; it is only shown or hidden when the
	/// current world is 1.
	/// </summary>
	public GameObject tutorialCounter;
	/// <summary>
	/// Placed at the previous stage's border height by HandleStageBorderPosition. Turned on by
	/// ActivateMinimalHeightBorder and turned off whenever a stage is won, loaded or rebuilt.
	/// </summary>
	public GameObject minimalHeightBorder;

    /// <summary>
    /// Searched by the bonusType of their BonusItem component: type 0 receives the leaf count, type
    /// 2 the holly-berry count and type 1 the present count when items are spawned.
    /// </summary>
    public List<GameObject> bonusItemPrefabs = new List<GameObject>();
    /// <summary>
    /// Scanned in DistributeBonusItems to collect the unlocked, limited bonus buttons that can be
    /// granted for collected special items.
    /// </summary>
    public List<AdvancedBuildingBlockButton> allBonusItemButtonsList = new List<AdvancedBuildingBlockButton>();
    /// <summary>
    /// Deco buttons that UpdateDecoLimitsAndButtons unlocks and refills when world points pass a
    /// threshold.
    /// </summary>
    public List<AdvancedBuildingBlockButton> allDecoItemButtonsList = new List<AdvancedBuildingBlockButton>();
    /// <summary>
    /// Blocks placed during the current stage. OnTimerFinished measures each one against the
    /// border, freezes them on success and divides the base points by their count.
    /// </summary>
    public List<GameObject> activeBuildingBlockList = new List<GameObject>();
    /// <summary>
    /// Every bonus item spawned by the two instantiate helpers. The tutorial reads its first two
    /// entries, and ResetBonusItems destroys and clears them.
    /// </summary>
    public List<GameObject> bonusItemList = new List<GameObject>();
    /// <summary>
    /// Wind areas that are switched on when a simulation begins and switched off again by
    /// ContinueGame.
    /// </summary>
    public List<GameObject> windAreaList = new List<GameObject>();

	/// <summary>
	/// Simulation length in seconds. UpdateCountdownDuration sets it per world and chapter, and
	/// Update divides it into equal slices for the lightning effects.
	/// </summary>
	public float counterTime = 5f;
	/// <summary>
	/// Set by StopGame and BlockAllSceneInput and cleared by ContinueGame and AllowAllSceneInput.
	/// </summary>
	public bool gameStopped = true;
	/// <summary>
	/// Camera size at which the border overlays become fully transparent. OnZoom fades them across
	/// the five units below this value.
	/// </summary>
	public int cameraZoomValue = 20;
	/// <summary>
	/// Upper camera limit. CalculateCurrentTopCameraBorder keeps it below chapterTopCameraBorder,
	/// and photo mode temporarily replaces it with the world-wide limit.
	/// </summary>
	public float currentTopCameraBorder;
	/// <summary>
	/// Y position of the border on stage 1. HandleStageBorderPosition always starts its sum from
	/// this value.
	/// </summary>
	public float initialStageHeight = 15f;
	/// <summary>
	/// Base height unit of the border increments. Most stages add a multiple of it, while
	/// chapter-crossing stages add fixed amounts instead.
	/// </summary>
	public float stageSteppingHeight = 6f;
	public GameObject forbiddenZone;
	public GameObject colorPickerButton;
	public Color inactiveStageColor = Color.white;
	public Color activeStageColor = Color.cyan;
	public Color inactiveUpperStageColor = Color.black;
	public Color inactiveStageTextColor = Color.black;
	public Color chosenColor = Color.black;
	/// <summary>
	/// Set from outside this class to begin a run. Update clears it 2.5 seconds after the countdown
	/// has reached zero.
	/// </summary>
	public bool simulationStarted;
    /// <summary>
    /// Remaining countdown time. It keeps falling below zero after the timer ends, so Update can
    /// time the closing sequence at -1 and -2.5 seconds.
    /// </summary>
    public float simulationTimeLeft;
	/// <summary>
	/// Cleared one physics step later by WaitBeforeAllowingTriggerEvents.
	/// </summary>
	public bool ignoreTriggerEvents;
	/// <summary>
	/// When true, the next stage gets fixed block grants from DistributeChosenBuildingBlocks
	/// instead of random ones, and several bonus items are placed at fixed positions. Start clears
	/// it outside world 1.
	/// </summary>
	public bool runBasicTutorial = true;
	public bool blockCameraInput = true;
	/// <summary>
	/// Alpha used by HandleBorderAlpha and the fade methods: 1 is fully visible and 0 is hidden.
	/// OnZoom derives it from the camera size.
	/// </summary>
	public float alphaValue;
	/// <summary>
	/// Alpha for the border texts. OnZoom sets it from the camera size and HandleBorderAlpha
	/// applies it.
	/// </summary>
	public float textAlphaValue;
	public bool colorPickerActive;
	public bool colorFieldActive;
	public Color activeButtonColor = new Color(1f, 1f, 1f, 0.5f);
	/// <summary>
	/// Points shared out over the blocks of a winning stage. With 5000 and 8 blocks, each stage
	/// scores 5000 / 8 = 625 by integer division.
	/// </summary>
	public int basePointsPerLevel = 5000;
    /// <summary>
    /// Lower camera limit. SetChapterBorders sets it per chapter and photo mode temporarily resets
    /// it to -43.
    /// </summary>
    public float currentBottomCameraBorder = -43f;
    /// <summary>
    /// Added to the border height, less initialStageHeight, to get the top camera limit for the
    /// current stage.
    /// </summary>
    public float topCameraBorderOffset = 117f;
    /// <summary>
    /// Hard ceiling for currentTopCameraBorder within the current chapter. Chapter 6 uses 1000000
    /// so the ceiling never applies in practice.
    /// </summary>
    public float chapterTopCameraBorder = 354f;
    public bool blockCameraScrolling;
    public bool blockCameraZooming;
	public bool blockPauseMenu;
	public MasterMenuButton masterMenuButton;
    public GameObject limitedCreationArea;
	public Texture2D lockTexture;
    public Texture2D presentTexture;
    public Texture2D decoTexture;
	/// <summary>
	/// Set when StartLoadingProcess runs with a savegame id of 4 or more, and cleared when
	/// StartSavingProcess runs with id 2.
	/// </summary>
	public bool recentlyLoaded;
	public bool useAutoZoom = true;
	public int releaseMode = 1;
	/// <summary>
	/// Border height of the previous stage, written by HandleStageBorderPosition. Roof buttons copy
	/// it into their block prefab's minimalHeight when they are granted.
	/// </summary>
	public float currentMinimalHeight = 15f;
	/// <summary>
	/// Target position for ZoomInToSize. ZoomOutToSize and photo-mode entry store the camera
	/// position here so the later zoom-in returns to it.
	/// </summary>
	public Vector3 cameraAutoZoomEndingPosition = new Vector3(-2f, 37f, -10f);

	/// <summary>
	/// Only its y changes, to initialStageHeight in Start; x and z stay as given here for the
	/// spawned border.
	/// </summary>
	private Vector3 initialStageBorderPosition = new Vector3(0f, -20f, -2.75f);
	private GameObject stageBorder;
	private Text[] stageBorderTexts;
	private MenuButton menuButton;
	private MenuButton bonusMenuButton;
	private PlayButton playButton;
	/// <summary>
	/// True when the current chapter's carried-over bonus items plus the items reached this stage
	/// are above zero. Only then can a block straddling the border win the stage.
	/// </summary>
	private bool useStageBorder;
	private GameObject sorcerer;
	/// <summary>
	/// Number of bonus buttons to grant at the next distribution. It is raised through
	/// RaiseSpecialItemsCount, spent in DistributeBonusItems and zeroed by loads, chapter switches
	/// and resets.
	/// </summary>
	private int specialItemsCount;
	private int currencyCount;
	/// <summary>
	/// Whole seconds shown by the countdown. It starts at (int)counterTime and Update lowers it by
	/// one each time the remaining time drops below value minus one.
	/// </summary>
	private int currentCountdownValue;
	private InGameMenuLogic inGameMenuLogic;
	/// <summary>
	/// Outcome of the last timer. OnTimerFinished decides it and Update then picks the success or
	/// failure menu from it.
	/// </summary>
	private bool finishedNewStage;
    /// <summary>
    /// Starts at -1 so the first increment in DistributeBuildingBlocks yields 0. A large roof
    /// becomes possible once it reaches 3.
    /// </summary>
    private int largeRoofCounter = -1;
	private bool useTutorial;
    /// <summary>
    /// Counts granted buttons whose usedAfterUnlock is false. Update hands it to the in-game menu
    /// after a win and then zeroes it.
    /// </summary>
    private int newBlocksCount;
    /// <summary>
    /// Same count as newBlocksCount, but for bonus buttons picked in DistributeBonusItems.
    /// </summary>
    private int newBonusBlocksCount;
    /// <summary>
    /// Next point total that unlocks deco items. It is -1 once all eighteen thresholds have been
    /// passed.
    /// </summary>
    public int nextDecoPointLimit;
	/// <summary>
	/// Arms the one-time setup at the start of a simulation. Update clears it and ContinueGame sets
	/// it again.
	/// </summary>
	private bool triggerSimulationBeginning = true;
	/// <summary>
	/// Arms the one-time closing step at -1 seconds. Update clears it after use and re-arms it when
	/// a simulation begins.
	/// </summary>
	private bool triggerSimulationEnding = true;
	/// <summary>
	/// Number of timed slices in TriggerSimulationEvents. With counterTime 3, each slice is 0.3
	/// seconds.
	/// </summary>
	private int numberSimulationEvents = 10;
	/// <summary>
	/// Makes the load or save and the music setup in Update run on the first frame only.
	/// </summary>
	private bool firstUpdate = true;
	private bool[] bonusItemsSwitches = new bool[5];
	/// <summary>
	/// Names of the bonus buttons chosen by DistributeBonusItems. DistributeBuildingBlocks matches
	/// button names against it to raise their limits, so the two must run in that order.
	/// </summary>
	private List<string> chosenBonusButtonNames = new List<string>();
	/// <summary>
	/// Records that the border fade or photo-mode band was entered. OnZoom uses it so one-time
	/// transitions happen only when the camera size leaves that band.
	/// </summary>
	private bool recentlyFaded;
	/// <summary>
	/// Records that the text fade band was entered, so text is hidden only once when zooming below
	/// size 10.
	/// </summary>
	private bool textRecentlyFaded;
	private int worldHighscore;
	/// <summary>
	/// Horizontal range used for randomly placed bonus items. DistributeBonusItems sets it per
	/// world, chapter and stage, and chapter 6 keeps whatever range was set before.
	/// </summary>
	private float leftWorldBorder = -4.2f;
	private float rightWorldBorder = 6.2f;
	/// <summary>
	/// Camera size stored by ZoomOutToSize before it zooms out.
	/// </summary>
	public float cameraAutoZoomSize;
	/// <summary>
	/// Camera limits saved when photo mode opens. UpdateCameraBorders restores them when photo mode
	/// closes.
	/// </summary>
	private float tempBottomCameraBorder;
	private float tempTopCameraBorder;
    /// <summary>
    /// Camera size at which photo mode begins. OnZoom fades photo objects between this size and
    /// photoEndFadeSize.
    /// </summary>
    public float photoStartFadeSize = 81f;
    public float photoEndFadeSize = 91f;
    /// <summary>
    /// Set when ZoomOutToSize finishes. It allows an unforced ZoomInToSize and is cleared after
    /// every ZoomInToSize call.
    /// </summary>
    public bool recentlyZoomedOut;
    /// <summary>
    /// When true at the next win, lastLevelHadRed is reset to 0. Any grant of a red-limited roof
    /// sets it to false so the roof carries over to the next chapter restore.
    /// </summary>
    private bool lastLevelRedExpired = true;
	/// <summary>
	/// Remembers that the main menu was open when photo mode started, so it is reopened when photo
	/// mode ends.
	/// </summary>
	public bool mainMenuShouldBeOpen;
    public GameObject graphicsLevelHighContainer;
    public GameObject graphicsLevelLowContainer;
    public List<GameObject> graphicsLevelRemovalObjects = new List<GameObject>();
    public PhotoButton masterPhotoButton;
	/// <summary>
	/// Set by SwitchChapter: 2 when a stored chapter was rebuilt and 1 when the chapter started
	/// empty.
	/// </summary>
	public int chapterSwitchSignal;
	public MasterPhotoLoadButton masterPhotoLoadButton;
	/// <summary>
	/// Danger type of the current level; 0 means none. SetLevelDangerCodeAndDisplay sets it from
	/// the level number, and code 3 turns on acid drop cleanup.
	/// </summary>
	public int levelDangerCode;
	public DangerDisplay dangerDisplay;
	public float tempAlphaValue;
	public float tempTextAlphaValue;
	/// <summary>
	/// Raised and lowered through OnBonusItemEvent. On a win it is added, less one, to the
	/// chapter's carried-over count and then reset.
	/// </summary>
	public int bonusItemsReachedThisStage;
	public SoundLogic soundLogic;
	public bool soundActive;
	public UndoButton undoButton;
	public PhotoButton photoButton;
	/// <summary>
	/// Tutorial progress. ActivateNewTutorialStep acts only on specific values and adds one to
	/// them; other values pass through that method untouched.
	/// </summary>
	public int currentTutorialStep;
	public bool useTutorialClosingSequence;
	/// <summary>
	/// Number of stages per chapter. Chapter offsets, the chapter's last stage and the border
	/// colour bands are all derived from it.
	/// </summary>
	public int levelsPerChapter = 20;
	/// <summary>
	/// Stage at which both floating block buttons are unlocked and handed out with fixed limits of
	/// 6 and 3.
	/// </summary>
	public int floatingBlocksStage = 4;

    // Use this for initialization
    void Start () {

        // GameObject.Find returns null when no active object has the given name, so renaming or
        // disabling any of these scene objects makes Start throw here.
        menuButton = GameObject.Find("Menu Button").GetComponent<MenuButton>();
        bonusMenuButton = GameObject.Find("Bonus Menu Button").GetComponent<MenuButton>();
		masterMenuButton = GameObject.Find("Master Menu Button").GetComponent<MasterMenuButton>();
        playButton = GameObject.Find("Play Button").GetComponent<PlayButton>();
        photoButton = GameObject.Find("Photo Button").GetComponent<PhotoButton>();
        masterPhotoButton = GameObject.Find("Master Photo Button").GetComponent<PhotoButton>();
        masterPhotoLoadButton = GameObject.Find("Master Photo Load Button").GetComponent<MasterPhotoLoadButton>();
		undoButton = GameObject.Find("Undo Button").GetComponent<UndoButton>();
		dangerDisplay = GameObject.Find("Danger Display").GetComponent<DangerDisplay>();
        sorcerer = GameObject.Find("Sorcerer");

        // The master photo button stays hidden until OnZoom enters photo mode.
        masterPhotoButton.gameObject.SetActive(false);

        inGameMenuLogic = GetComponent<InGameMenuLogic>();

        // Graphics level 2 shows the high-detail container and turns every removal object on; any
        // other level shows the low-detail container and turns them off. Without the persistent
        // handler both containers keep their scene state.
        if (ConsistentDataHandler.consistentDataHandler != null)
        {
            if(ConsistentDataHandler.consistentDataHandler.graphicsLevel == 2)
            {
                graphicsLevelLowContainer.SetActive(false);
                graphicsLevelHighContainer.SetActive(true);
                foreach(GameObject objectToRemove in graphicsLevelRemovalObjects)
                {
                    if (objectToRemove.activeSelf == false)
                    {
                        objectToRemove.SetActive(true);
                    }
                }
            }else{
                graphicsLevelLowContainer.SetActive(true);
                graphicsLevelHighContainer.SetActive(false);
                foreach (GameObject objectToRemove in graphicsLevelRemovalObjects)
                {
                    if (objectToRemove.activeSelf == true)
                    {
                        objectToRemove.SetActive(false);
                    }
                }
            }
        }

		// The border starts at initialStageHeight. It is only moved to the current stage's height
		// later, when HandleStageBorderPosition runs.
		initialStageBorderPosition.y = initialStageHeight;
		stageBorder = Instantiate(stageBorderPrefab) as GameObject;
		stageBorder.transform.position = initialStageBorderPosition;
		// Cached once; HandleBorderAlpha, OnZoom, HandleStageBorderStatus and UpdateInfoDisplay
		// all write to these texts.
		stageBorderTexts = stageBorder.GetComponentsInChildren<Text>();

		UpdateInfoDisplay();
		System.Array.Clear(bonusItemsSwitches, 0, bonusItemsSwitches.Length);
        // Spawns the current stage's bonus items and chooses bonus buttons. It must run before
        // SetLevelDangerCodeAndDisplay and before any load restores the scene.
        DistributeBonusItems(WorldDataHandler.worldDataHandler.currentStage, false);
        SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage);

		//check for tutorial execution
        AllowAllSceneInput();

		if (runBasicTutorial)
        {
			// The basic tutorial exists only in world 1. Anywhere else the flag is cleared so
			// later stages use random distribution.
			if (WorldDataHandler.worldDataHandler.currentWorld == 1)
            {
				StartBasicTutorial();
			}
            else
            {
				runBasicTutorial = false;
			}
		}
        // With justLoaded true, only the next deco threshold is computed; nothing is unlocked and
        // no analytics are logged.
        UpdateDecoLimitsAndButtons(true);

        currentTopCameraBorder = topCameraBorderOffset;

        // Sound follows the persistent setting when that handler exists; otherwise the Inspector
        // value of soundActive stays.
        if (ConsistentDataHandler.consistentDataHandler != null)
        {
            if (ConsistentDataHandler.consistentDataHandler.soundActive)
            {
                soundActive = true;
            }
            else
            {
                soundActive = false;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

        // Runs on the first frame, after every Start in the scene has finished, because it relies
        // on the menu logic and the camera components being initialised.
        if (firstUpdate)
        {
			masterPhotoLoadButton.gameObject.SetActive(false);
			// Writes the current scene under savegame id 1 before the autosave check below.
			StartSavingProcess(1, false);

			// An autosave file for this world means a session is being resumed: the file is loaded
			// with id -1, the chapter camera limits are restored, and the tutorial is closed with
			// input allowed.
			if (System.IO.File.Exists(Application.persistentDataPath + "/autoSaveWorld" + WorldDataHandler.worldDataHandler.currentWorld + ".dat"))
            {
				StartLoadingProcess(-1, 0);
				SetChapterBorders(WorldDataHandler.worldDataHandler.currentChapter);
				Camera.main.gameObject.GetComponent<TouchReadyCamera>().CheckFinalBackgroundElements();
				EndBasicTutorial(true);

				// The autosave file is then copied over the world's gameData2World file; the
				// overwrite flag replaces any copy that already exists.
				System.IO.File.Copy(Application.persistentDataPath + "/autoSaveWorld" + WorldDataHandler.worldDataHandler.currentWorld + ".dat", Application.persistentDataPath + "/gameData2World" + WorldDataHandler.worldDataHandler.currentWorld + ".dat", true);
			}
            else
            {
                // With no autosave, a new run is assumed: the scene is saved under id 2, the
                // chapter headline is shown, and a level-start event is logged.
                StartSavingProcess(2, false);

				inGameMenuLogic.chapterHeadlineDisplay.SetActive(true);
				inGameMenuLogic.chapterHeadlineDisplay.GetComponent<HeadlineDisplay>().ShowChapterHeadlines(WorldDataHandler.worldDataHandler.currentChapter);

				if(AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level started (W" + WorldDataHandler.worldDataHandler.currentWorld + ")");
						// The logged event name differs between a tutorial run and a normal run;
						// both carry the world number and the suffix 1.
						if (runBasicTutorial)
						{
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Tutorial level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): 1");
						}
						else
						{
							AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level started (W" + WorldDataHandler.worldDataHandler.currentWorld + "): 1");
						}
					}
				}
			}

			if (ConsistentDataHandler.consistentDataHandler != null)
            {
				if (ConsistentDataHandler.consistentDataHandler.musicActive)
                {
					// Music is played or stopped on the main camera's AudioSource to match the
					// persistent music setting.
					Camera.main.gameObject.GetComponent<AudioSource>().Play();
				}
                else
                {
					Camera.main.gameObject.GetComponent<AudioSource>().Stop();
				}
			}
            
            // This fetches this same component, so it is simply the undoButton field; the undo
            // button starts deactivated.
            GetComponent<TimerLogic>().undoButton.DeactivateButton();

			firstUpdate = false;
		}

        // The countdown phase runs while time is left. It hands over to the closing phase below
        // once simulationTimeLeft has dropped below zero.
        if (simulationStarted && simulationTimeLeft >= 0f)
        {
            // One-time start of a simulation: wind areas are enabled, the countdown text is shown,
            // the sorcerer rises over counterTime, and the lightning coroutine starts with
            // counterTime / 10 between events.
            if (triggerSimulationBeginning)
            {
                foreach(GameObject windArea in windAreaList)
                {
                    windArea.GetComponent<WindArea>().useWindArea = true;
                }
				countdown.GetComponent<GUIText>().enabled = true;
				sorcerer.GetComponent<Sorcerer>().Rise(counterTime);
                StartCoroutine(TriggerSimulationEvents(numberSimulationEvents, counterTime / numberSimulationEvents));
				triggerSimulationEnding = true;
                triggerSimulationBeginning = false;
            }

			simulationTimeLeft -= Time.deltaTime;

			// Lowers the shown number by at most one per frame. With counterTime 3, the display
			// shows 3 until 1.99 seconds remain, then 2 until 0.99 remain.
			if ((simulationTimeLeft) < (currentCountdownValue-1))
			{
				currentCountdownValue--;
			}

			countdown.GetComponent<GUIText>().text = currentCountdownValue.ToString();

			// Colour runs from green at 0 to red at 5; larger values keep the last colour set.
			switch (currentCountdownValue)
			{
				case 0: countdown.GetComponent<GUIText>().color = new Color(0f, 1f, 0.4f); break;
				case 1: countdown.GetComponent<GUIText>().color = new Color(0.4f, 1f, 0f); break;
				case 2: countdown.GetComponent<GUIText>().color = new Color(0.8f, 1f, 0f); break;
				case 3: countdown.GetComponent<GUIText>().color = new Color(1f, 0.8f, 0f); break;
				case 4: countdown.GetComponent<GUIText>().color = new Color(1f, 0.4f, 0f); break;
				case 5: countdown.GetComponent<GUIText>().color = new Color(1f, 0f, 0f); break;
				default: break;
			}

			// When time reaches zero, the text is pinned to "0" and the stage is judged
			// immediately.
			if (simulationTimeLeft <= 0f)
			{
				countdown.GetComponent<GUIText>().text = "0";
				OnTimerFinished();
			}
		}
		else if(simulationStarted && simulationTimeLeft <= 0f)
        {
			simulationTimeLeft -= Time.deltaTime;

            // The simulation flag stays on for 2.5 seconds after zero, and the closing step at -1
            // seconds runs only once because triggerSimulationEnding is cleared after it.
            if (simulationTimeLeft <= -2.5f)
            {
                simulationStarted = false;
            }
            else if (simulationTimeLeft <= -1f && triggerSimulationEnding)
            {
                countdown.GetComponent<GUIText>().enabled = false;
				// Danger code 3 removes every acid drop from ObjectCreationLogic's list and then
				// empties the list.
				if(levelDangerCode == 3)
				{
					foreach(GameObject acidDrop in this.gameObject.GetComponent<ObjectCreationLogic>().acidDropList)
					{
						// Skips list entries whose objects have already been destroyed, so only
						// live drops are disabled and destroyed.
						if(!acidDrop.Equals(null))
						{
							acidDrop.SetActive(false);
							Destroy(acidDrop);
						}
					}
					this.gameObject.GetComponent<ObjectCreationLogic>().acidDropList.Clear();
				}

                // A win passes the new-button counts to the menu and opens menu 1. A loss opens
                // menu 2. The counts are zeroed here so the next stage starts counting from 0.
                if (finishedNewStage)
                {
					inGameMenuLogic.newBlocksCount = newBlocksCount;
					inGameMenuLogic.newBonusBlocksCount = newBonusBlocksCount;
					newBlocksCount = 0;
					newBonusBlocksCount = 0;

                    inGameMenuLogic.ToggleInGameMenu(1);
                }
                else
                {
                    inGameMenuLogic.ToggleInGameMenu(2);

                    if (WorldDataHandler.worldDataHandler.currentWorld == 1)
                    {
                        // In world 1, storage slot 4 counts losses up to 10 and is saved at once;
                        // the 3rd loss opens tips page 2 without its close button, and the 10th
                        // opens it at tip 6.
                        if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[4] < 10)
                        {
                            ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[4]++;
                            ConsistentDataHandler.consistentDataHandler.SaveData();

                            if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[4] == 3)
                            {
                                inGameMenuLogic.TipsButtonClicked(2);
                                inGameMenuLogic.HideTipsMenuCloseButton();
                            }else if(ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[4] == 10)
                            {
                                inGameMenuLogic.currentTip = 6;
                                inGameMenuLogic.TipsButtonClicked(2);
                            }
                        }
                    }
                }

				// Camera zooming is released at the end of a run; ContinueGame also clears the
				// same block.
				blockCameraZooming = false;
				triggerSimulationEnding = false;
			}
		}
	}

	/// <summary>
	/// Judges the stage when the timer ends. A block that straddles the active border wins, blocks
	/// fully above it are removed, and unmet needed buttons or an inactive border turn the result
	/// into a loss with a failure code.
	/// </summary>
	void OnTimerFinished(){
        // Starts as a loss; only a block crossing the border can turn it into a win.
        finishedNewStage = false;
		List<GameObject> removeList = new List<GameObject>();

		if(levelDangerCode == 3)
		{
			// Danger code 3 stops new acid drops once the timer is over.
			this.gameObject.GetComponent<ObjectCreationLogic>().stopDropCreation = true;
		}

		foreach (GameObject block in activeBuildingBlockList) {
			// Tests whether the block's top reaches the bottom edge of the border while the border
			// is active. With the border at y 15 and 1 high (14.5 to 15.5), a 2-high block centred
			// at 15.2 spans 14.2 to 16.2 and passes.
			if ((block.transform.position.y + block.GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2) >= (stageBorder.transform.position.y - stageBorder.GetComponent<Renderer>().bounds.size.y / 2) && useStageBorder)
            {
                // A block whose bottom lies above the border's top edge is completely over the
                // line and is removed rather than counted.
                if (block.transform.position.y - block.GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2 > stageBorder.transform.position.y + stageBorder.GetComponent<Renderer>().bounds.size.y / 2)
                {
                    // A removed limited block returns its use to the matching button, found by
                    // name, and marks the stage as a loss with failure code 2.
                    if (block.name.Contains("Limited"))
                    {
                        AdvancedBuildingBlockButton matchingButton = GameObject.Find(block.GetComponent<LimitedBuildingBlock>().matchingButtonName).GetComponent<AdvancedBuildingBlockButton>();

                        if (!matchingButton.unlimitedUse)
                        {
                            matchingButton.limitReached = false;
                            matchingButton.blocksLeft++;
                            GetComponent<ObjectCreationLogic>().SetButtonText(matchingButton);
                        }

                        removeList.Add(block);
                        Destroy(block);

                        // The failure code is written only while it is still 0, so the first cause
                        // found is the one reported.
                        if (inGameMenuLogic.stageFailureCode == 0)
                        {
                            inGameMenuLogic.stageFailureCode = 2;
                        }

                        // While the failure code is 2, later straddling blocks compute false, so
                        // they cannot turn this loss back into a win.
                        finishedNewStage = false;
                    }
                    else
                    {
                        removeList.Add(block);
                        Destroy(block);
                    }
                }
                else
                {
                    // A straddling block wins the stage unless the failure code is already 2.
                    finishedNewStage = inGameMenuLogic.stageFailureCode != 2;   
                }
			}
			
		}

        if (finishedNewStage)
        {
            // On a win, the destroyed blocks are dropped from the list so scoring counts only the
            // blocks that remain.
            activeBuildingBlockList = activeBuildingBlockList.Except(removeList).ToList<GameObject>();
        }

        if (finishedNewStage)
        {
            // Even a winning tower loses when an in-menu button tagged Needed still has blocks
            // left; that sets failure code 3.
            List<AdvancedBuildingBlockButton> buttonList = GetComponent<ObjectCreationLogic>().buttonList;
            
            foreach (AdvancedBuildingBlockButton buttonScript in buttonList)
            {
                if (buttonScript.inMenu && buttonScript.gameObject.tag.Contains("Needed") && buttonScript.blocksLeft > 0)
                {
                    if (inGameMenuLogic.stageFailureCode == 0)
                    {
                        inGameMenuLogic.stageFailureCode = 3;
                    }
                    
                    finishedNewStage = false;
                    break;
                }
            }
        }
        else if(!useStageBorder && inGameMenuLogic.stageFailureCode == 0)
        {
            inGameMenuLogic.stageFailureCode = 1;
        }
        else if( inGameMenuLogic.stageFailureCode == 0)
        {
            inGameMenuLogic.stageFailureCode = 4;
        }

        bool floatingBlockUsed = false;

		if (finishedNewStage)
        {
            float maxHeight = -1000f;
            Vector3 topmostBlockLocation = new Vector3();

            // Resets the red-roof marker unless a roof grant in the last distribution kept it
            // alive.
            if(lastLevelRedExpired == true)
            {
                WorldDataHandler.worldDataHandler.lastLevelHadRed = 0;
            }

            // Every stage block is frozen by making it kinematic, turned black unless it is a
            // lantern, and retagged as fixed so saves and later stages treat it as part of the
            // tower.
            foreach (GameObject block in activeBuildingBlockList)
            {
                block.GetComponent<Rigidbody2D>().isKinematic = true;
                if (!block.name.Contains("Lantern"))
                {
                    block.GetComponentInChildren<SpriteRenderer>().color = Color.black;
                    block.GetComponent<BasicBuildingBlock>().originalColor = Color.black;
                }
                block.tag = "Fixed Building Block";
                // Keeps the highest block's position for the lightning strike further down.
                if(block.transform.position.y > maxHeight)
                {
                    maxHeight = block.transform.position.y;
                    topmostBlockLocation = block.transform.position;
                }

                if (block.name.Contains("Floating"))
                {
                    floatingBlockUsed = true;
                }
            }

            List<GameObject> decorationBlocks = new List<GameObject>();

            // Decorations placed this stage are retagged as old, so the save lists and later
            // lookups see them as settled.
            decorationBlocks.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block"));
            foreach (GameObject block in decorationBlocks)
            {
                block.tag = "Old Decoration Block";
            }

            // The stage counter moves on before the border is placed, so HandleStageBorderPosition
            // positions it for the new stage.
            WorldDataHandler.worldDataHandler.currentStage++;
            HandleStageBorderPosition(WorldDataHandler.worldDataHandler.currentStage, false);
            
            if(minimalHeightBorder.activeSelf)
            {
                DeactivateMinimalHeightBorder();
            }

            // A win leaves at least one straddling block in the list, so the count is not zero
            // here. With 5000 points and 4 blocks, the base score is 1250.
            int basePointsEarned = basePointsPerLevel / activeBuildingBlockList.Count;
            int extraPointsEarned = 0;
            GameObject[] bonusItems = GameObject.FindGameObjectsWithTag("Bonus Item");

            foreach (GameObject item in bonusItems)
            {
                // Each bonus item on the field reports the points it is worth through
                // CheckForBonusItemDestruction.
                extraPointsEarned += item.GetComponent<BonusItem>().CheckForBonusItemDestruction();
            } 
            

            // Points are granted only when no floating block was used: world points, the
            // leaderboard entry at index currentWorld - 1, and the current chapter's running total
            // all rise by the same amount.
            if (!floatingBlockUsed)
            {

                WorldDataHandler.worldDataHandler.worldPoints += (basePointsEarned + extraPointsEarned);

				ConsistentDataHandler.consistentDataHandler.UpdateLeaderboard(WorldDataHandler.worldDataHandler.currentWorld - 1, WorldDataHandler.worldDataHandler.worldPoints);

				// Reaching 150000 world points sets worldsUnlocked at index currentWorld to 1 and
				// saves once, but only while that entry is still 0.
				if(WorldDataHandler.worldDataHandler.worldPoints >= 150000 && ConsistentDataHandler.consistentDataHandler.worldsUnlocked[WorldDataHandler.worldDataHandler.currentWorld] == 0)
				{
					ConsistentDataHandler.consistentDataHandler.worldsUnlocked[WorldDataHandler.worldDataHandler.currentWorld] = 1;
					ConsistentDataHandler.consistentDataHandler.SaveData();
				}

                int tempPoints = GetChapterPoints(WorldDataHandler.worldDataHandler.currentChapter);
                SetChapterPoints(WorldDataHandler.worldDataHandler.currentChapter, (tempPoints + basePointsEarned + extraPointsEarned));

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level finished with floating block: NO");
					}
				}
            }
			else
            {
				// With a floating block, no points are given; local storage slot 0 is flagged and
				// slot 1 counts up to a limit of 21.
				if(WorldDataHandler.worldDataHandler.localMultiPurposeStorage[0] == 0)
				{
					WorldDataHandler.worldDataHandler.localMultiPurposeStorage[0] = 1;
				}
				if (WorldDataHandler.worldDataHandler.localMultiPurposeStorage[1] < 21)
				{
					WorldDataHandler.worldDataHandler.localMultiPurposeStorage[1]++;
				}

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Level finished with floating block: YES");
					}
				}
			}
            inGameMenuLogic.numberOfUsedBlocks = activeBuildingBlockList.Count;
            inGameMenuLogic.newBonusPoints = extraPointsEarned;
			inGameMenuLogic.allNewPoints = basePointsEarned + extraPointsEarned;
            inGameMenuLogic.floatingBlockUsed = floatingBlockUsed;

            // One reached item is used up by the stage and the rest carry over. With a carried
            // count of 1 and 3 items reached, the new count is 1 + 3 - 1 = 3. A win needs the sum
            // above zero, so the result is never negative.
            SetChapterBonusItemOverflow(WorldDataHandler.worldDataHandler.currentChapter, GetChapterBonusItemOverflow(WorldDataHandler.worldDataHandler.currentChapter) + bonusItemsReachedThisStage-1);
			inGameMenuLogic.collectedEnergyItemsCount = bonusItemsReachedThisStage;
			bonusItemsReachedThisStage = 0;

            // Recolours the border for the new stage and the updated counts.
            HandleStageBorderStatus();

			if (WorldDataHandler.worldDataHandler.currentChapter < 6)
			{
				// Inside chapters 1 to 5, items are spawned while the new stage belongs to the
				// chapter. With 20 stages per chapter in chapter 1, stage 20 spawns items, while
				// stage 21 only picks bonus buttons.
				if (WorldDataHandler.worldDataHandler.currentStage < GetChapterOffset(WorldDataHandler.worldDataHandler.currentChapter + 1) + 1)
				{
					DistributeBonusItems(WorldDataHandler.worldDataHandler.currentStage, false);
				}
				else
				{
					DistributeBonusItems(WorldDataHandler.worldDataHandler.currentStage, true);
				}
			}

			// The tutorial uses fixed per-stage grants; normal play uses the random distribution,
			// which reads the bonus button names chosen just above.
			if (runBasicTutorial)
			{
				DistributeChosenBuildingBlocks(WorldDataHandler.worldDataHandler.currentStage);
			}
			else
			{
				DistributeBuildingBlocks(WorldDataHandler.worldDataHandler.currentStage);
			}

            // With justLoaded false, this can unlock deco buttons for the new point total.
            UpdateDecoLimitsAndButtons(false);

            GetComponent<ObjectCreationLogic>().ResetActiveButton();
            

            // A bolt is drawn from the topmost block straight up 300 units, three times with
            // different values.
            Lightning lightning = GetComponent<Lightning>();
            lightning.startPoint = topmostBlockLocation;
            lightning.endPoint = new Vector3(topmostBlockLocation.x, topmostBlockLocation.y + 300f, topmostBlockLocation.z);
            lightning.CreateNewBolts();
            lightning.DrawRandomBolt(0.095f);
            lightning.DrawRandomBolt(0.04f);
            lightning.DrawRandomBolt(0.07f);

			if (soundActive)
			{
				soundLogic.PlayThunderSound();
			}

            maxHeight = 0f;
            UpdateInfoDisplay();
        }
		else if(soundActive)
		{
			soundLogic.PlayLevelFailedSound();
		}
	}

    /// <summary>
    /// Spawns a bonus item at a random x in [leftBorder, rightBorder] and a stage-dependent height
    /// just below the border. Size and facing are also random, and the item is added to
    /// bonusItemList.
    /// </summary>
    void InstantiateBonusItem(GameObject bonusItemPrefab, int itemType, float leftBorder, float rightBorder)
    {
        GameObject bonusItem = Instantiate(bonusItemPrefab) as GameObject;
        // The x scale is 0.3 to 0.4 and the y scale is up to 0.1 larger, so items are never
        // squashed vertically.
        float scaleReductionX = Random.Range(0.3f, 0.4f);
        float scaleReductionY = scaleReductionX + Random.Range(0f, 0.1f);

        if (WorldDataHandler.worldDataHandler.currentStage == 1)
        {
            // On stage 1 the first item sits 1 to 2 units below the border and later ones 3 to 4
            // units below it.
            if (bonusItemList.Count == 0)
            {
                bonusItem.transform.position = new Vector3(Random.Range(leftBorder, rightBorder), Random.Range((stageBorder.transform.position.y - 2f), (stageBorder.transform.position.y - 1f)), bonusItemPrefab.transform.position.z);
            }
            else
            {
                bonusItem.transform.position = new Vector3(Random.Range(leftBorder, rightBorder), Random.Range((stageBorder.transform.position.y - 4f), (stageBorder.transform.position.y - 3f)), bonusItemPrefab.transform.position.z);
            }
        }
        else if(WorldDataHandler.worldDataHandler.currentStage == 2)
        {
            // On stage 2 the third spawned item goes in the upper half of the step, from 2.5 to 1
            // unit below the border when stageSteppingHeight is 6; the others go from 5 to 3.5
            // below it.
            if (bonusItemList.Count == 2)
            {
                bonusItem.transform.position = new Vector3(Random.Range(leftBorder, rightBorder), Random.Range((stageBorder.transform.position.y - stageSteppingHeight/2f+0.5f), (stageBorder.transform.position.y - 1f)), bonusItemPrefab.transform.position.z);
            }
            else
            {
                bonusItem.transform.position = new Vector3(Random.Range(leftBorder, rightBorder), Random.Range((stageBorder.transform.position.y - stageSteppingHeight + 1f), (stageBorder.transform.position.y - stageSteppingHeight / 2f-0.5f)), bonusItemPrefab.transform.position.z);
            }
        }
        else
        {
            // From stage 3 on, items fill the step from stageSteppingHeight - 1 to 1 unit below
            // the border, which is 5 to 1 unit with the default height.
            bonusItem.transform.position = new Vector3(Random.Range(leftBorder, rightBorder), Random.Range((stageBorder.transform.position.y - stageSteppingHeight+1f), (stageBorder.transform.position.y - 1f)), bonusItemPrefab.transform.position.z);
        }

        


        // The integer Random.Range excludes its maximum, so this is a 50% chance; a negative x
        // scale mirrors the item horizontally.
        if (Random.Range(0, 2) > 0)
        {
            bonusItem.transform.localScale = new Vector3(scaleReductionX, scaleReductionY, 1f);
        }
        else
        {
            bonusItem.transform.localScale = new Vector3((-1) * scaleReductionX, scaleReductionY, 1f);
        }

        bonusItemList.Add(bonusItem);
    }

	/// <summary>
	/// Places an item at an exact position and scale with no randomness; the tutorial stages use it
	/// for fixed layouts.
	/// </summary>
	void InstantiateBonusItemAtPosition(GameObject bonusItemPrefab, int itemType, Vector3 position, float scaleX, float scaleY)
	{
		GameObject bonusItem = Instantiate(bonusItemPrefab) as GameObject;
		bonusItem.transform.position = position;
		bonusItem.transform.localScale = new Vector3(scaleX, scaleY, 1f);
		bonusItemList.Add(bonusItem);
	}

	/// <summary>
	/// Spawns the stage's bonus items unless onlyButtons is true, then always selects which bonus
	/// buttons the next distribution will refill, storing their names in chosenBonusButtonNames.
	/// </summary>
	void DistributeBonusItems(int stage, bool onlyButtons){

		if (!onlyButtons)
        {
            // Both defaults fall back to the first prefab; the loop then keeps the last prefab of
            // type 0 and of type 2.
            GameObject leafPrefab = bonusItemPrefabs[0];
            GameObject bushPrefab = bonusItemPrefabs[0];

			foreach (GameObject prefab in bonusItemPrefabs)
            {
				if (prefab.gameObject.GetComponent<BonusItem>().bonusType == 0)
                {
					leafPrefab = prefab;
				}
				else if (prefab.gameObject.GetComponent<BonusItem>().bonusType == 2)
                {
					bushPrefab = prefab;
				}
			}

			// These counts build up below and are spawned together at the end, inside the
			// horizontal range chosen for the world and chapter.
			int numberOfLeavesToCreate = 0;
			int numberOfHollyBerriesToCreate = 0;
            int numberOfPresentsToCreate = 0;

            if (WorldDataHandler.worldDataHandler.currentWorld == 1)
            {
                if (!runBasicTutorial)
                {
                    // Outside the tutorial, every world 1 stage starts with one leaf.
                    numberOfLeavesToCreate = 1;
                }

                // Certain world 1 stages get fixed groups of bushes at set x ranges, in addition
                // to the random counts below.
                if (stage == 76)
                {
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                }
                else if (stage == 75)
                {
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                    InstantiateBonusItem(bushPrefab, 2, -198f, -193f);
                }else if (stage == 54)
                {
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                }else if (stage == 53)
                {
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                }else if (stage == 51)
                {
                    InstantiateBonusItem(bushPrefab, 2, -38f, -31f);
                    InstantiateBonusItem(bushPrefab, 2, -38f, -31f);
                    InstantiateBonusItem(bushPrefab, 2, -38f, -31f);
                    InstantiateBonusItem(bushPrefab, 2, -38f, -31f);
                }else if (stage == 46 || stage == 47)
                {
                    InstantiateBonusItem(bushPrefab, 2, (-58f), -69f);
                    InstantiateBonusItem(bushPrefab, 2, (-58f), -69f);
                    InstantiateBonusItem(bushPrefab, 2, (-58f), -69f);
                }else if (stage == 44 || stage == 45)
                {
                    InstantiateBonusItem(bushPrefab, 2, -258f, -254f);
                    InstantiateBonusItem(bushPrefab, 2, -258f, -254f);
                    InstantiateBonusItem(bushPrefab, 2, -258f, -254f);
                    InstantiateBonusItem(bushPrefab, 2, -258f, -254f);
                }else if (stage == 40)
                {
                    InstantiateBonusItem(bushPrefab, 2, 32f, 40f);
                    InstantiateBonusItem(bushPrefab, 2, 32f, 40f);
                    InstantiateBonusItem(bushPrefab, 2, 32f, 40f);
                }else if (stage == 28)
                {
                    InstantiateBonusItem(bushPrefab, 2, 16f, 45f);
                    InstantiateBonusItem(bushPrefab, 2, 16f, 45f);
                    InstantiateBonusItem(bushPrefab, 2, 16f, 45f);
                    InstantiateBonusItem(bushPrefab, 2, 16f, 45f);
                }else if (stage == 27)
                {
                    InstantiateBonusItem(bushPrefab, 2, 16f, 45f);
                    InstantiateBonusItem(bushPrefab, 2, 16f, 45f);
                }
                else if (stage == 26)
                {
                    InstantiateBonusItem(bushPrefab, 2, 24f, 32f);
                    InstantiateBonusItem(bushPrefab, 2, 34f, 40f);
                    InstantiateBonusItem(bushPrefab, 2, 34f, 40f);
                }else if (stage == 21 || stage == 22)
                {
                    InstantiateBonusItem(bushPrefab, 2, -151f, -144f);
                    InstantiateBonusItem(bushPrefab, 2, -151f, -144f);
                    InstantiateBonusItem(bushPrefab, 2, -151f, -144f);
                    InstantiateBonusItem(bushPrefab, 2, -151f, -144f);
                }else if (stage == 16 || stage == 17)
                {
                    InstantiateBonusItem(bushPrefab, 2, -64f, -54f);
                    InstantiateBonusItem(bushPrefab, 2, -64f, -54f);
                    InstantiateBonusItem(bushPrefab, 2, -64f, -54f);
                    InstantiateBonusItem(bushPrefab, 2, -64f, -54f);
                }else if (stage == 12)
                {
                    InstantiateBonusItem(bushPrefab, 2, -32f, -18f);
                    InstantiateBonusItem(bushPrefab, 2, -32f, -18f);
                    InstantiateBonusItem(bushPrefab, 2, -32f, -18f);
                }
                else if(stage == 3 && runBasicTutorial)
                {
                    // Tutorial stages 1 to 3 place their items at fixed positions and sizes, so
                    // the tutorial arrows can point at them.
                    InstantiateBonusItemAtPosition(leafPrefab, 0, new Vector3(-2.17f, 28.8f, leafPrefab.transform.position.z), 0.36f, 0.37f);
                    InstantiateBonusItemAtPosition(leafPrefab, 0, new Vector3(3.83f, 30.15f, leafPrefab.transform.position.z), 0.35f, 0.39f);
                }else if(stage == 2 && runBasicTutorial)
                {
                    InstantiateBonusItemAtPosition(leafPrefab,0, new Vector3(0.85f,20.5f, leafPrefab.transform.position.z), 0.35f, 0.36f);
                    InstantiateBonusItemAtPosition(bushPrefab, 2, new Vector3(-4.0f, 16.7f, leafPrefab.transform.position.z), 0.37f, 0.4f);
                }else if(stage == 1 && runBasicTutorial)
                {
                    InstantiateBonusItemAtPosition(leafPrefab,0, new Vector3(-2.5f,10.9f, leafPrefab.transform.position.z), 0.37f, 0.39f);
                    InstantiateBonusItemAtPosition(leafPrefab,0, new Vector3(-0.5f, 14.15f, leafPrefab.transform.position.z), 0.35f, 0.35f);
                }

                // Chooses the horizontal range for randomly placed items. In chapter 1 it widens
                // from stage 10 and again from stage 12, and chapter 6 leaves the range from the
                // previous call.
                switch (WorldDataHandler.worldDataHandler.currentChapter)
                {
                    case 1:
                        { 
                            if (stage >= 12)
                            {
                                leftWorldBorder = -6.0f;
                                rightWorldBorder = 8.0f;
                            }
                            else if (stage >= 10)
                            {
                                leftWorldBorder = -5.0f;
                                rightWorldBorder = 7.0f;
                            }
                            else
                            {
                                leftWorldBorder = -4.2f;
                                rightWorldBorder = 6.2f;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (stage != 0)
                            {
                                leftWorldBorder = -83.0f;
                                rightWorldBorder = -69.0f;
                            }
                            break;
                        }
                    case 3:
                        {
                            if (stage != 0)
                            {
                                leftWorldBorder = -4f;
                                rightWorldBorder = 10f;
                            }
                            break;
                        }
                    case 4:
                        {
                            if(stage == 62)
                            {
                                leftWorldBorder = -18.5f;
                                rightWorldBorder = -6.5f;
                            }else if (stage == 61)
                            {
                                leftWorldBorder = -17.5f;
                                rightWorldBorder = -7.5f;
                            }
                            else
                            {
								leftWorldBorder = -19.5f;
                                rightWorldBorder = -5.5f;
                            }
                            break;
                        }
                    case 5:
                        {
                            if(stage == 82)
                            {
                                leftWorldBorder = 6f;
								rightWorldBorder = 18f;
                            }else if (stage == 81)
                            {
								leftWorldBorder = 7f;
                                rightWorldBorder = 17f;
                            }
                            else
                            {
                                leftWorldBorder = 5f;
                                rightWorldBorder = 19f;
                            }
                            break;
                        }
                    case 6:
                        {

                            break;
                        }

                }

                // Stages 1 to 3 give fixed extras outside the tutorial. Other stages draw 0 to 9:
                // a 0 adds one leaf (10%), 1 to 3 add one berry (30%), 4 to 6 add two berries
                // (30%), and 7 to 9 add one leaf and one berry (30%).
                if (stage == 1)
                {
                    if (!runBasicTutorial)
                    {
                        // Stage 1 outside the tutorial spawns one more leaf directly, within x
                        // 0.25 to 3.95, instead of adding to the count.
                        InstantiateBonusItem(leafPrefab, 0, .25f, 3.95f);
                    }
                }else if(stage == 2)
                {
                    if(!runBasicTutorial)
                    {
                        numberOfHollyBerriesToCreate++;
                    }
                }else if(stage == 3)
                {
                    if(!runBasicTutorial)
                    {
                        numberOfLeavesToCreate++;
                    }
                }else if(stage == floatingBlocksStage-1)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate+1;
                }
				else
                {
					int rand = Random.Range(0, 10);
					if(rand == 0)
                    {
						numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
					}
					else if(rand <= 3)
                    {
						numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
					}
					else if(rand <= 6)
                    {
						numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 2;
					}
					else
                    {
						numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
						numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
					}
				}

                //special bonus items
                if (stage == 5)
                {
                    numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                }
                else if (stage == 7)
                {
                    numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                }
                else if (stage == 10)
                {
                    numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                }
                else if (stage == 21)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
                else if (stage == 31)
                {
                    numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                }
                else if (stage == 41)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
                else if (stage == 61)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
                else if (stage == 81)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
            }else if (WorldDataHandler.worldDataHandler.currentWorld == 2)
            {
                // World 2 stages get fixed bush or leaf groups at set x ranges; stages 1 to 6 are
                // seeded mainly with leaves across several areas.
                if (stage == 98 || stage == 99)
                {
                    InstantiateBonusItem(bushPrefab, 2, -46f, -39f);
                    InstantiateBonusItem(bushPrefab, 2, -46f, -39f);
                }else if (stage == 88)
                {
                    InstantiateBonusItem(bushPrefab, 2, -210f, -200f);
                    InstantiateBonusItem(bushPrefab, 2, -210f, -200f);
                    InstantiateBonusItem(bushPrefab, 2, -190f, -182f);
                    InstantiateBonusItem(bushPrefab, 2, -190f, -182f);
                    InstantiateBonusItem(bushPrefab, 2, -181f, -174f);
                    InstantiateBonusItem(bushPrefab, 2, -181f, -174f);
                }else if (stage == 87)
                {
                    InstantiateBonusItem(bushPrefab, 2, -190f, -182f);
                    InstantiateBonusItem(bushPrefab, 2, -190f, -182f);
                    InstantiateBonusItem(bushPrefab, 2, -181f, -174f);
                    InstantiateBonusItem(bushPrefab, 2, -181f, -174f);
                }else if (stage == 86)
                {
                    InstantiateBonusItem(bushPrefab, 2, -181f, -174f);
                    InstantiateBonusItem(bushPrefab, 2, -181f, -174f);
                }else if (stage == 54)
                {
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                }else if (stage == 53)
                {
                    InstantiateBonusItem(bushPrefab, 2, -81f, -71f);
                }else if (stage == 50)
                {
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                }else if (stage >= 46 && stage <= 49)
                {
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                    InstantiateBonusItem(bushPrefab, 2, -147f, -140f);
                }else if (stage >= 29 && stage <= 31)
                {
                    InstantiateBonusItem(bushPrefab, 2, -102f, -94f);
                    InstantiateBonusItem(bushPrefab, 2, -102f, -94f);
                }else if (stage == 28)
                {
                    InstantiateBonusItem(bushPrefab, 2, -130f, -92f);
                    InstantiateBonusItem(bushPrefab, 2, -130f, -92f);
                    InstantiateBonusItem(bushPrefab, 2, -130f, -92f);
                    InstantiateBonusItem(bushPrefab, 2, -130f, -92f);
                }else if (stage == 21 || stage == 22 || stage == 23)
                {
                    InstantiateBonusItem(bushPrefab, 2, -274f, -267f);
                    InstantiateBonusItem(bushPrefab, 2, -274f, -267f);
                    InstantiateBonusItem(bushPrefab, 2, -274f, -267f);
                }else if (stage == 10)
                {
                    InstantiateBonusItem(bushPrefab, 2, -261f, -251f);
                }else if (stage == 9)
                {
                    InstantiateBonusItem(bushPrefab, 2, -261f, -251f);
                    InstantiateBonusItem(bushPrefab, 2, 32f, 42f);
                    InstantiateBonusItem(bushPrefab, 2, 32f, 42f);
                }else if (stage == 8)
                {
                    InstantiateBonusItem(bushPrefab, 2, -261f, -251f);
                    InstantiateBonusItem(bushPrefab, 2, -50f, -40f);
                    InstantiateBonusItem(bushPrefab, 2, 33f, 41f);
                    InstantiateBonusItem(bushPrefab, 2, 34f, 41f);
                }else if (stage == 7)
                {
                    InstantiateBonusItem(bushPrefab, 2, -261f, -251f);
                    InstantiateBonusItem(bushPrefab, 2, -50f, -40f);
                    InstantiateBonusItem(bushPrefab, 2, 35f, 40f);
                    InstantiateBonusItem(bushPrefab, 2, 35f, 40f);
                }else if (stage == 6)
                {
                    InstantiateBonusItem(leafPrefab, 0, -261f, -251f);
                    InstantiateBonusItem(leafPrefab, 0, -50f, -40f);
                }else if (stage == 5)
                {
                    InstantiateBonusItem(leafPrefab, 0, -261f, -251f);
                    InstantiateBonusItem(leafPrefab, 0, -50f, -40f);
                }else if (stage == 4)
                {
                    InstantiateBonusItem(leafPrefab, 0, -261f, -251f);
                    InstantiateBonusItem(leafPrefab, 0, -50f, -40f);
                    InstantiateBonusItem(leafPrefab, 0, -40f, -30f);
                }else if (stage == 3)
                {
                    InstantiateBonusItem(leafPrefab, 0, -261f, -251f);
                    InstantiateBonusItem(leafPrefab, 0, -241f, -231f);
                    InstantiateBonusItem(leafPrefab, 0, -70f, -60f);
                    InstantiateBonusItem(leafPrefab, 0, -50f, -40f);
                    InstantiateBonusItem(leafPrefab, 0, -40f, -30f);
                }else if (stage == 2)
                {
                    InstantiateBonusItem(leafPrefab, 0, -261f, -251f);
                    InstantiateBonusItem(leafPrefab, 0, -241f, -231f);
                    InstantiateBonusItem(leafPrefab, 0, -170f, -160f);
                    InstantiateBonusItem(leafPrefab, 0, -70f, -60f);
                    InstantiateBonusItem(leafPrefab, 0, -50f, -40f);
                    InstantiateBonusItem(leafPrefab, 0, -40f, -30f);
                }else if (stage == 1)
                {
                    InstantiateBonusItem(leafPrefab, 0, -261f, -251f);
                    InstantiateBonusItem(leafPrefab, 0, -241f, -231f);
                    InstantiateBonusItem(leafPrefab, 0, -170f, -160f);
                    InstantiateBonusItem(leafPrefab, 0, -70f, -60f);
                    InstantiateBonusItem(leafPrefab, 0, -50f, -40f);
                    InstantiateBonusItem(leafPrefab, 0, -40f, -30f);
                }

                // World 2 ranges depend on the chapter, with small stage-based adjustments in
                // chapters 2, 4 and 5; chapter 6 keeps the previous range.
                switch (WorldDataHandler.worldDataHandler.currentChapter)
                {
                    case 1:
                        {
                            leftWorldBorder = -180f;
                            rightWorldBorder = -170f;
                            break;
                        }
                    case 2:
                        {
                            if (stage >= 25)
                            {
                                leftWorldBorder = -202f;
                                rightWorldBorder = -188f;
                            }
                            else
                            {
                                leftWorldBorder = -198f;
                                rightWorldBorder = -188f;
                            }
                            break;
                        }
                    case 3:
                        {
                            leftWorldBorder = -237f;
                            rightWorldBorder = -223f;
                            break;
                        }
                    case 4:
                        {
                            if (stage == 63)
                            {
                                leftWorldBorder = -26f;
                                rightWorldBorder = -13f;
                            }else if (stage == 62)
                            {
                                leftWorldBorder = -24f;
                                rightWorldBorder = -13f;
                            }else if (stage == 61)
                            {
                                leftWorldBorder = -23f;
                                rightWorldBorder = -13f;
                            }else if (stage == 60)
                            {
                                leftWorldBorder = -23f;
                                rightWorldBorder = -13f;
                            }else
                            {
                                leftWorldBorder = -27f;
                                rightWorldBorder = -13f;
                            }
                            break;
                        }
                    case 5:
                        {
                            if (stage >= 86)
                            {
                                leftWorldBorder = -173f;
                                rightWorldBorder = -159f;
                            }
                            else
                            {
                                leftWorldBorder = -210f;
                                rightWorldBorder = -196f;
                            }
                            break;
                        }
                    case 6:
                        {

                            break;
                        }

                }

                // World 2 stages up to 7 add one leaf, and stages 5 to 7 also a berry. Later
                // chapter 1 stages draw 0 to 9: 0 to 1 give one berry (20%), 2 to 7 give two
                // (60%), and 8 to 9 give three (20%).
                if (stage <= 7)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                    if(stage >= 5)
                    {
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                    }
                }
                else if(WorldDataHandler.worldDataHandler.currentChapter == 1)
                {
                    int rand = Random.Range(0, 10);
                    if (rand <= 1)
                    {
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                    }
                    else if (rand <= 7)
                    {
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 2;
                    }
                    else
                    {
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 3;
                    }
                }
                else if(stage != 84 && stage != 85)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                    int rand = Random.Range(0, 10);
                    if (rand == 0)
                    {
                        numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                    }
                    else if (rand <= 3)
                    {
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                    }
                    else if (rand <= 6)
                    {
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 2;
                    }
                    else
                    {
                        numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                        numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                    }
                }

                //special bonus items
                if (stage == 21)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
                else if (stage == 31)
                {
                    numberOfHollyBerriesToCreate = numberOfHollyBerriesToCreate + 1;
                }
                else if (stage == 41)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
                else if (stage == 61)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
                }
                else if (stage == 81)
                {
                    numberOfLeavesToCreate = numberOfLeavesToCreate + 2;
                }
                else if (stage == 82)
                {
					numberOfLeavesToCreate = numberOfLeavesToCreate + 1;
				}
            }

            // Each count is spent down to zero by the first prefab of its type, so further prefabs
            // of the same type spawn nothing. A prefab of any other type uses the leaf count.
            foreach (GameObject prefab in bonusItemPrefabs)
            {
                switch (prefab.gameObject.GetComponent<BonusItem>().bonusType)
                {
                    case 0:
                        {
                            for (; numberOfLeavesToCreate > 0; numberOfLeavesToCreate--)
                            {
                                InstantiateBonusItem(prefab, 0, leftWorldBorder, rightWorldBorder);
                            }
                            break;
                        }
                    case 1:
                        {
                            // numberOfPresentsToCreate is never raised above 0 in this method, so
                            // type 1 prefabs spawn nothing from here.
                            for (; numberOfPresentsToCreate > 0; numberOfPresentsToCreate--)
                            {
                                InstantiateBonusItem(prefab, 1, leftWorldBorder, rightWorldBorder);
                            }
                            break;
                        }
                    case 2:
                        {
                            for (; numberOfHollyBerriesToCreate > 0; numberOfHollyBerriesToCreate--)
                            {
                                InstantiateBonusItem(prefab, 2, leftWorldBorder, rightWorldBorder);
                            }
                            break;
                        }
                    default:
                        {
                            for (; numberOfLeavesToCreate > 0; numberOfLeavesToCreate--)
                            {
                                InstantiateBonusItem(prefab, 0, leftWorldBorder, rightWorldBorder);
                            }
                            break;
                        }
                }
            }
		}

		//buttons

		List<AdvancedBuildingBlockButton> unlockedBonusItemButtons = new List<AdvancedBuildingBlockButton>();
        // Names from the previous call are dropped so that only this stage's picks reach
        // DistributeBuildingBlocks.
        chosenBonusButtonNames.Clear();

        foreach (AdvancedBuildingBlockButton buttonScript in allBonusItemButtonsList)
        {
                // Only unlocked, limited bonus buttons can be picked. The buttons unlocked further
                // down in this loop join the pool only on a later call, because they are tested
                // before being unlocked.
                if (buttonScript.unlocked && !buttonScript.unlimitedUse)
                {
                    unlockedBonusItemButtons.Add(buttonScript);
                }

                // The floating stage unlocks both floating block buttons, and stage 6 unlocks the
                // balanced block button.
                if (stage == floatingBlocksStage)
                {
                    if (buttonScript.name.Equals("Floating Block Button") || buttonScript.name.Equals("Big Floating Block Button"))
                    {
                        buttonScript.unlocked = true;
                    }
                }

                if (stage == 6)
                {
                    if (buttonScript.name.Equals("Balanced Block Button"))
                    {
                        buttonScript.unlocked = true;
                    }
                }
        }

        // The menu receives the count before it is spent below.
        inGameMenuLogic.collectedBonusItemsCount = specialItemsCount;

        // On the floating stage, both floating buttons are granted and the special items are
        // dropped. The bonus menu is flagged as displayed on the master menu button.
        if (stage == floatingBlocksStage)
        {
            specialItemsCount = 0;
            chosenBonusButtonNames.Add("Floating Block Button");
            chosenBonusButtonNames.Add("Big Floating Block Button");
            masterMenuButton.bonusMenuDisplayed = true;
        }
        else
        {
            // After the floating stage, when no floating button still has blocks left, the big
            // floating button is taken first and costs one special item.
            if (specialItemsCount > 0 && unlockedBonusItemButtons.Count > 0 && stage > floatingBlocksStage)
            {
                bool floatingButtonsAreReady = false;

                foreach (AdvancedBuildingBlockButton buttonScript in unlockedBonusItemButtons)
                {
                    if (buttonScript.name.Contains("Floating") && buttonScript.blocksLeft > 0)
                    {
                        floatingButtonsAreReady = true;
                        break;
                    }
                }

                if (!floatingButtonsAreReady)
                {
                    AdvancedBuildingBlockButton tempScript = null;

                    foreach (AdvancedBuildingBlockButton buttonScript in unlockedBonusItemButtons)
                    {
                        if (buttonScript.name.Equals("Big Floating Block Button"))
                        {
                            tempScript = buttonScript;
                            break;
                        }
                    }

                    if (tempScript != null)
                    {
                        chosenBonusButtonNames.Add(tempScript.name);
                        unlockedBonusItemButtons.Remove(tempScript);
                        specialItemsCount--;
                    }
                }
            }

            // Draws random buttons until the items are spent or the pool is empty. Buttons tagged
            // Bonus Type 3 are accepted 1 time in 3 and Type 2 1 time in 2; rejected draws are
            // retried.
            while (specialItemsCount > 0)
            {
                if (unlockedBonusItemButtons.Count > 0)
                {
                    int indexNumber = Random.Range(0, unlockedBonusItemButtons.Count);
                    bool addButton = false;

                    if(unlockedBonusItemButtons[indexNumber].tag.Equals("Bonus Type 3 Button"))
                    {
                        int rand = Random.Range(0,3);
                        if(rand == 2)
                        {
                            addButton = true;
                            if(!(unlockedBonusItemButtons[indexNumber].usedAfterUnlock))
                            {
                                newBonusBlocksCount++;
                            }
                        }
                    }else if (unlockedBonusItemButtons[indexNumber].tag.Equals("Bonus Type 2 Button"))
                    {
                        int rand = Random.Range(0, 2);
                        if (rand == 1)
                        {
                            addButton = true;
                            if (!(unlockedBonusItemButtons[indexNumber].usedAfterUnlock))
                            {
                                newBonusBlocksCount++;
                            }
                        }
                    }else
                    {
                        addButton = true;
                        if (!(unlockedBonusItemButtons[indexNumber].usedAfterUnlock))
                        {
                            newBonusBlocksCount++;
                        }
                    }

                    // Accepted buttons leave the pool, so no button is picked twice for one stage.
                    if (addButton)
                    {
                        chosenBonusButtonNames.Add(unlockedBonusItemButtons[indexNumber].name);
                        unlockedBonusItemButtons.RemoveAt(indexNumber);
                        specialItemsCount--;
                    }
                }
                else
                {
                    break;
                }
            }
        }
	}

    /// <summary>
    /// Fixed tutorial grants for stages 2 and 3; any other stage changes nothing here.
    /// </summary>
    void DistributeChosenBuildingBlocks(int stage)
    {
        List<AdvancedBuildingBlockButton> buttonList = GetComponent<ObjectCreationLogic>().buttonList;
        // Tutorial stages carry no red roof forward, so the next win resets lastLevelHadRed.
        lastLevelRedExpired = true;

        if (stage == 2)
        {
            foreach (AdvancedBuildingBlockButton buttonScript in buttonList)
            {
                if (buttonScript.name.Equals("Medium Pillar Button"))
                {
                    // Stage 2 gives four medium pillars.
                    buttonScript.blockLimit = 4;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }

                    buttonScript.HandleMenuVisibility(true);
                }
            }
        }
        else if (stage == 3)
        {
            foreach (AdvancedBuildingBlockButton buttonScript in buttonList)
            {
                // Stage 3 re-enables the medium pillar button with a limit of 0 and ends its
                // tutorial highlight. It grants one large double pillar, one medium roof whose
                // minimal height is the previous border, and one big floating block.
                if (buttonScript.name.Equals("Medium Pillar Button"))
                {
                    buttonScript.ActivateButton(true);
                    buttonScript.DeactivateTutorial();
                    buttonScript.blockLimit = 0;
                    buttonScript.HandleMenuVisibility(true);
                }
                else if (buttonScript.name.Equals("Large Double Pillar Button"))
                {
                    buttonScript.blockLimit = 1;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }

                    buttonScript.HandleMenuVisibility(true);
                }else if (buttonScript.name.Equals("Medium Roof Button"))
                {
                    buttonScript.blockLimit = 1;
                    buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }
                    buttonScript.HandleMenuVisibility(true);
                }else if (buttonScript.name.Equals("Big Floating Block Button"))
                {
                    buttonScript.unlocked = true;
                    buttonScript.blockLimit = 1;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }

                    buttonScript.HandleMenuVisibility(true);
                }
            }
        }
    }

    /// <summary>
    /// Resets all button limits, then hands out random quantities to a random number of button
    /// types. Special roofs, arches, wedges and lanterns are added, the bonus buttons picked by
    /// DistributeBonusItems are refilled, and every button's menu visibility is refreshed. Stage 0
    /// is used after chapter switches and resets.
    /// </summary>
    void DistributeBuildingBlocks(int stage)
    {
        List<AdvancedBuildingBlockButton> buttonList = GetComponent<ObjectCreationLogic>().buttonList;

        List<AdvancedBuildingBlockButton> type1Buttons = new List<AdvancedBuildingBlockButton>();
        List<AdvancedBuildingBlockButton> type2Buttons = new List<AdvancedBuildingBlockButton>();
        List<AdvancedBuildingBlockButton> type3Buttons = new List<AdvancedBuildingBlockButton>();
        List<AdvancedBuildingBlockButton> type4Buttons = new List<AdvancedBuildingBlockButton>();

        int typeDrawCount = 0;
        int type1Count = 0;
        int type2Count = 0;
        int type3Count = 0;
        int type4Count = 0;
        // Integer Random.Range excludes its maximum, so a pick gives type 1 buttons 5 to 8 uses,
        // type 2 buttons 2 to 4, type 3 buttons 1 to 2, and type 4 buttons exactly 1.
        int numberOfType1Buttons = Random.Range(5, 9);
        int numberOfType2Buttons = Random.Range(2, 5);
        int numberOfType3Buttons = Random.Range(1, 3);
        int numberOfType4Buttons = 1;
        lastLevelRedExpired = true;

        // Number of type draws by stage: 3 from stage 30, 2 for stages 6 to 29 and stage 4, 1 for
        // stage 5 and stages 1 to 3, and none for stage 0.
        if (stage >= 30)
        {
            typeDrawCount = 3;
        }
        else if (stage >= 6)
        {
            typeDrawCount = 2;
        }
        else if(stage == 5)
        {
            typeDrawCount = 1;
        }
        else if (stage >= 4)
        {
            typeDrawCount = 2;
        }
        else if (stage > 0)
        {
            typeDrawCount = 1;
        }

        for (int i = 0; i < typeDrawCount; i++)
        {
            // Each draw picks type 1 at 30%, type 2 and type 3 at 25% each, and type 4 at 20%.
            // Drawing one type twice picks two different buttons of that type.
            int rand = Random.Range(0, 100);

            if (rand < 30)
            {
                type1Count++;
            }
            else if (rand < 55)
            {
                type2Count++;
            }
            else if (rand < 80)
            {
                type3Count++;
            }
            else if (rand < 100)
            {
                type4Count++;
            }
        }


        foreach (AdvancedBuildingBlockButton buttonScript in buttonList)
        {
            // Unlimited buttons and ordinary block buttons start from 0. Bonus and deco buttons
            // keep their remaining blocks as the limit, so unused bonus uses carry over.
            if (buttonScript.unlimitedUse || (!buttonScript.tag.Contains("Bonus") && !buttonScript.tag.Contains("Deco")))
            {
                buttonScript.blockLimit = 0;
            }
            else if (buttonScript.tag.Contains("Bonus") || buttonScript.tag.Contains("Deco"))
            {
                buttonScript.blockLimit = buttonScript.blocksLeft;
            }

			// Only unlocked, limited buttons with a Type tag can be picked, grouped by their exact
			// tag.
			if (buttonScript.unlocked && buttonScript.tag.StartsWith("Type") && !(buttonScript.unlimitedUse))
            {
                if (buttonScript.tag.Equals("Type 1 Button"))
                {
                    type1Buttons.Add(buttonScript);
                }
                else if (buttonScript.tag.Equals("Type 2 Button"))
                {
                    type2Buttons.Add(buttonScript);
                }
                else if (buttonScript.tag.Equals("Type 3 Button"))
                {
                    type3Buttons.Add(buttonScript);
                }
                else if (buttonScript.tag.Equals("Type 4 Button"))
                {
                    type4Buttons.Add(buttonScript);
                }
            }
        }


        for (int i = 0; i < type1Count; i++)
        {
            // With an empty pool, Random.Range(0, 0) returns 0 and the Count check skips the pick,
            // so the draw is simply lost.
            int indexNumber = Random.Range(0, type1Buttons.Count);
            if (type1Buttons.Count > indexNumber)
            {
                AdvancedBuildingBlockButton tempScript = type1Buttons[indexNumber];
                type1Buttons.RemoveAt(indexNumber);
                tempScript.blockLimit = numberOfType1Buttons;
                if (!(tempScript.usedAfterUnlock))
                {
                    newBlocksCount++;
                }
            }
        }
        for (int i = 0; i < type2Count; i++)
        {
            int indexNumber = Random.Range(0, type2Buttons.Count);
            if (type2Buttons.Count > indexNumber)
            {
                AdvancedBuildingBlockButton tempScript = type2Buttons[indexNumber];
                type2Buttons.RemoveAt(indexNumber);
                tempScript.blockLimit = numberOfType2Buttons;
                if (!(tempScript.usedAfterUnlock))
                {
                    newBlocksCount++;
                }
            }
        }
        for (int i = 0; i < type3Count; i++)
        {
            int indexNumber = Random.Range(0, type3Buttons.Count);
            if (type3Buttons.Count > indexNumber)
            {
                AdvancedBuildingBlockButton tempScript = type3Buttons[indexNumber];
                type3Buttons.RemoveAt(indexNumber);
                tempScript.blockLimit = numberOfType3Buttons;
                if (!(tempScript.usedAfterUnlock))
                {
                    newBlocksCount++;
                }
            }
        }
        for (int i = 0; i < type4Count; i++)
        {
            int indexNumber = Random.Range(0, type4Buttons.Count);
            if (type4Buttons.Count > indexNumber)
            {
                AdvancedBuildingBlockButton tempScript = type4Buttons[indexNumber];
                type4Buttons.RemoveAt(indexNumber);
                tempScript.blockLimit = numberOfType4Buttons;
                if (!(tempScript.usedAfterUnlock))
                {
                    newBlocksCount++;
                }
            }
        }

        //special buttons
        int redNumberTypeChooser = Random.Range(0, 10);
        bool useBigRoof = false;

        // The counter rises once per call. From 3 on, past stage 3, a coin flip can grant a large
        // roof, reset the counter and set lastLevelHadRed to 4. Starting from -1, the fourth call
        // is the first eligible one, and the counter also wraps to 0 at 5.
        largeRoofCounter++;
        if (largeRoofCounter >= 3 && stage > 3)
        {
            int rand = Random.Range(0, 2);
            if (rand == 1)
            {
                useBigRoof = true;
                largeRoofCounter = 0;
                redNumberTypeChooser = 0;
                WorldDataHandler.worldDataHandler.lastLevelHadRed = 4;
                lastLevelRedExpired = false;
            }
        }

        if (largeRoofCounter >= 5)
        {
            largeRoofCounter = 0;
        }

        // Chooses which of three block buttons gets an extra grant on stages 4 to 69.
        int floatingBlockType = Random.Range(0, 3);


        foreach (AdvancedBuildingBlockButton buttonScript in buttonList)
        {
            if (!buttonScript.unlimitedUse)
            {
                // On stage 0, the red roof noted in lastLevelHadRed is handed out again: 1 or 5
                // for the small roof, 2 or 6 for the medium roof, 3 for both, and 4 for the large
                // roof. Below stage 3 nothing is granted but the note is kept for later.
                if (stage == 0 && WorldDataHandler.worldDataHandler.lastLevelHadRed > 0)
                {
                    if (WorldDataHandler.worldDataHandler.lastLevelHadRed == 1 ||  WorldDataHandler.worldDataHandler.lastLevelHadRed == 5)
                    {
                        if (buttonScript.unlocked && buttonScript.name.Equals("Small Roof Button"))
                        {
                            if (WorldDataHandler.worldDataHandler.currentStage >= 3)
                            {
                                buttonScript.blockLimit = 1;
                                buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                            }
                            else
                            {
                                lastLevelRedExpired = false;
                            }

                            // Values 5 and 6 return to 3 once the second roof of a pair has been
                            // handled.
                            if (WorldDataHandler.worldDataHandler.lastLevelHadRed == 5)
                            {
                                WorldDataHandler.worldDataHandler.lastLevelHadRed = 3;
                            }
                        }
                    }
                    else if (WorldDataHandler.worldDataHandler.lastLevelHadRed == 2 ||  WorldDataHandler.worldDataHandler.lastLevelHadRed == 6)
                    {
                        if (buttonScript.unlocked && buttonScript.name.Equals("Medium Roof Button"))
                        {
                            if (WorldDataHandler.worldDataHandler.currentStage >= 3)
                            {
                                buttonScript.blockLimit = 1;
                                buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                            }
                            else
                            {
                                lastLevelRedExpired = false;
                            }

                            if (WorldDataHandler.worldDataHandler.lastLevelHadRed == 6)
                            {
                                WorldDataHandler.worldDataHandler.lastLevelHadRed = 3;
                            }
                        }
                    }
                    else if (WorldDataHandler.worldDataHandler.lastLevelHadRed == 3)
                    {
                        // With value 3, the first roof met sets the value that makes the other
                        // roof's branch fire, so both get one block in either list order. Small
                        // first turns 3 into 6, then Medium turns 6 back into 3.
                        if (buttonScript.unlocked && (buttonScript.name.Equals("Small Roof Button") || buttonScript.name.Equals("Medium Roof Button")))
                        {
                            if (WorldDataHandler.worldDataHandler.currentStage >= 3)
                            {
                                buttonScript.blockLimit = 1;
                                buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;

                                if (buttonScript.name.Equals("Small Roof Button"))
                                {
                                    WorldDataHandler.worldDataHandler.lastLevelHadRed = 6;
                                }
                                else
                                {
                                    WorldDataHandler.worldDataHandler.lastLevelHadRed = 5;
                                }
                            }
                        }
                    }
                    else if (WorldDataHandler.worldDataHandler.lastLevelHadRed == 4)
                    {
                        if (buttonScript.unlocked && buttonScript.name.Equals("Large Roof Button"))
                        {
                            if (WorldDataHandler.worldDataHandler.currentStage >= 3)
                            {
                                buttonScript.blockLimit = 1;
                                buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                            }
                            else
                            {
                                lastLevelRedExpired = false;
                            }
                        }
                    }
                }

                // World 2 adds fixed extras for specific buttons on stages 21, 41, 61, 81 and 101.
                // It reads the current stage rather than the stage argument, so it also applies
                // when called with 0.
                if(WorldDataHandler.worldDataHandler.currentWorld == 2)
                {
                    if(buttonScript.unlocked)
                    {
                        int w2Stage = WorldDataHandler.worldDataHandler.currentStage;
                        if(w2Stage == 21)
                        {
                            if(buttonScript.name.Equals("Quadratic Block Button"))
                            {
                                buttonScript.blockLimit += 3;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }else if( buttonScript.name.Equals("Left Wedge Block Button") || buttonScript.name.Equals("Right Wedge Block Button"))
                            {
                                buttonScript.blockLimit += 6;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                        }else if(w2Stage == 41)
                        {
                            if (buttonScript.name.Equals("Left Wedge Block Button") || buttonScript.name.Equals("Right Wedge Block Button"))
                            {
                                buttonScript.blockLimit += 6;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                        }else if(w2Stage == 61)
                        {
                            if (buttonScript.name.Equals("Large Double Pillar Button"))
                            {
                                buttonScript.blockLimit += 1;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                            else if (buttonScript.name.Equals("Left Wedge Block Button") || buttonScript.name.Equals("Right Wedge Block Button"))
                            {
                                buttonScript.blockLimit += 8;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                        }else if(w2Stage == 81)
                        {
                            if (buttonScript.name.Equals("Left Wedge Block Button") || buttonScript.name.Equals("Right Wedge Block Button"))
                            {
                                buttonScript.blockLimit += 6;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                        }
                        else if(w2Stage == 101)
                        {
                            if (buttonScript.name.Equals("Large Double Pillar Button"))
                            {
                                buttonScript.blockLimit += 10;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                            else if (buttonScript.name.Equals("Left Wedge Block Button") || buttonScript.name.Equals("Right Wedge Block Button"))
                            {
                                buttonScript.blockLimit += 10;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                            }
                        }
                    }
                }

                // On stages 4 to 69, one of the long block, large pillar or large double pillar
                // buttons, chosen by floatingBlockType, gets one or two extra uses.
                if (stage >= 4 && stage < 70)
                {

                    if (buttonScript.unlocked && buttonScript.tag.StartsWith("Type"))
                    {
                        if (floatingBlockType == 0 && buttonScript.name.Equals("Long Block Button"))
                        {
                            buttonScript.blockLimit += 1;
                            if (!(buttonScript.usedAfterUnlock))
                            {
                                newBlocksCount++;
                            }
                        }
                        else if (floatingBlockType == 1 && buttonScript.name.Equals("Large Pillar Button"))
                        {
                            buttonScript.blockLimit += 2;
                            if (!(buttonScript.usedAfterUnlock))
                            {
                                newBlocksCount++;
                            }
                        }
                        else if (floatingBlockType == 2 && buttonScript.name.Equals("Large Double Pillar Button"))
                        {
                            buttonScript.blockLimit += 1;
                            if (!(buttonScript.usedAfterUnlock))
                            {
                                newBlocksCount++;
                            }
                        }
                    }
                }
                // Stage 5 adds two medium blocks.
                if(stage == 5)
                {
                    if(buttonScript.unlocked && buttonScript.tag.StartsWith("Type") && buttonScript.name.Equals("Medium Block Button"))
                    {
                        buttonScript.blockLimit += 2;
                        if (!(buttonScript.usedAfterUnlock))
                        {
                            newBlocksCount++;
                        }
                    }
                }

                // Stage 3 grants one small roof when the chooser is 0 to 4, or one medium roof
                // when it is 5 to 9, and records which one in lastLevelHadRed.
                if(stage == 3 && buttonScript.unlocked && buttonScript.name.Equals("Small Roof Button") && redNumberTypeChooser <= 4)
                {
                    buttonScript.blockLimit = 1;
                    buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }
                    WorldDataHandler.worldDataHandler.lastLevelHadRed = 1;
                    lastLevelRedExpired = false;
                }else if (stage == 3 && buttonScript.unlocked && buttonScript.name.Equals("Medium Roof Button") && redNumberTypeChooser >= 5)
                {
                    buttonScript.blockLimit = 1;
                    buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }
                    WorldDataHandler.worldDataHandler.lastLevelHadRed = 2;
                    lastLevelRedExpired = false;
                }

                // On a chapter's last stage, 0 to 3 grants a small roof, 0 to 2 and 4 to 6 a
                // medium roof, and 7 to 9 a large roof. Values 0 to 2 grant both small and medium,
                // and lastLevelHadRed keeps whichever button the loop meets last.
                if (stage > 0 && stage % levelsPerChapter == 0)
                {
                    if (buttonScript.unlocked && buttonScript.name.Equals("Small Roof Button") && redNumberTypeChooser <= 3)
                    {
                        buttonScript.blockLimit = 1;
                        buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                        if (!(buttonScript.usedAfterUnlock))
                        {
                            newBlocksCount++;
                        }
                        WorldDataHandler.worldDataHandler.lastLevelHadRed = 1;
                        lastLevelRedExpired = false;
                    }

                    if (buttonScript.unlocked && buttonScript.name.Equals("Medium Roof Button"))
                    {
                        if (redNumberTypeChooser <= 2 || (redNumberTypeChooser > 3 && redNumberTypeChooser <= 6))
                        {
                            buttonScript.blockLimit = 1;
                            buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                            if (!(buttonScript.usedAfterUnlock))
                            {
                                newBlocksCount++;
                            }
                            WorldDataHandler.worldDataHandler.lastLevelHadRed = 2;
                            lastLevelRedExpired = false;
                        }
                    }

                    if (buttonScript.unlocked && buttonScript.name.Equals("Large Roof Button") && redNumberTypeChooser > 6)
                    {
                        buttonScript.blockLimit = 1;
                        buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                        if (!(buttonScript.usedAfterUnlock))
                        {
                            newBlocksCount++;
                        }
                        WorldDataHandler.worldDataHandler.lastLevelHadRed = 4;
                        lastLevelRedExpired = false;
                    }
                }

                // The large roof won through largeRoofCounter is granted on any stage that is not
                // a chapter end; its lastLevelHadRed value was already set when it was won.
                if (useBigRoof && stage % levelsPerChapter != 0 && buttonScript.unlocked && buttonScript.name.Equals("Large Roof Button"))
                {
                    buttonScript.blockLimit = 1;
                    buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }
                }
                else if (stage >= 4 && stage % levelsPerChapter != 0 && buttonScript.unlocked)
                {
                    if (buttonScript.name.Equals("Small Roof Button") || buttonScript.name.Equals("Medium Roof Button"))
                    {
                        if (redNumberTypeChooser == 9)
                        {
                            buttonScript.blockLimit = 1;
                            buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                            if (!(buttonScript.usedAfterUnlock))
                            {
                                newBlocksCount++;
                            }
                            WorldDataHandler.worldDataHandler.lastLevelHadRed = 3;
                            lastLevelRedExpired = false;
                        }
                        else if(redNumberTypeChooser == 7 || redNumberTypeChooser == 8)
                        {
                            if (buttonScript.name.Equals("Medium Roof Button"))
                            {
                                buttonScript.blockLimit = 1;
                                buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                                WorldDataHandler.worldDataHandler.lastLevelHadRed = 2;
                                lastLevelRedExpired = false;
                            }
                        }
                        else if (redNumberTypeChooser == 5 || redNumberTypeChooser == 6)
                        {
                            if (buttonScript.name.Equals("Small Roof Button"))
                            {
                                buttonScript.blockLimit = 1;
                                buttonScript.blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = currentMinimalHeight;
                                if (!(buttonScript.usedAfterUnlock))
                                {
                                    newBlocksCount++;
                                }
                                WorldDataHandler.worldDataHandler.lastLevelHadRed = 1;
                                lastLevelRedExpired = false;
                            }
                        }
                    }
                }

                // From stage 4, each half arch button independently gets one use with a 1 in 3
                // chance.
                if (stage >= 4 && buttonScript.unlocked)
                {
                    if (buttonScript.name.Equals("Left Half Arch Button") || buttonScript.name.Equals("Right Half Arch Button"))
                    {
                        int rand = Random.Range(0, 3);
                        if(rand == 2)
                        {
                            buttonScript.blockLimit = 1;
                            if (!(buttonScript.usedAfterUnlock))
                            {
                                newBlocksCount++;
                            }
                        }
                    }
                }

                // From stage 2, the little roof gets 2 to 4 uses with a 2 in 3 chance.
                if (stage >= 2 && buttonScript.unlocked && buttonScript.name.Equals("Little Roof Button"))
                {
                    int rand = Random.Range(0, 3);
                    if (rand > 0)
                    {
                        buttonScript.blockLimit = Random.Range(2, 5);
                        if (!(buttonScript.usedAfterUnlock))
                        {
                            newBlocksCount++;
                        }
                    }
                }

                // From stage 4, every wedge button gets 7 or 8 uses; this assignment replaces any
                // limit the button had at this point.
                if (stage >= 4 && buttonScript.unlocked && buttonScript.name.Contains("Wedge Block Button"))
                {
                    buttonScript.blockLimit = Random.Range(7, 9);
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }
                }

                // Lanterns become available once chapter 4 has been reached, with 4 to 7 uses.
                if (WorldDataHandler.worldDataHandler.reachedChapter >= 4 && buttonScript.unlocked && buttonScript.name.Equals("Lantern Block Button"))
                {
                    buttonScript.blockLimit = Random.Range(4, 8);
                    if (!(buttonScript.usedAfterUnlock))
                    {
                        newBlocksCount++;
                    }
                }


                // Bonus buttons picked by DistributeBonusItems are refilled here: on the floating
                // stage to fixed limits of 6 and 3, otherwise by one use, kept within
                // maximalBlockLimit when that is positive.
                if (chosenBonusButtonNames.Contains(buttonScript.name))
                {
                    if(stage == floatingBlocksStage)
                    {
                        if(buttonScript.name.Equals("Floating Block Button"))
                        {
                            buttonScript.blockLimit = 6;
                        }else if (buttonScript.name.Equals("Big Floating Block Button"))
                        {
                            buttonScript.blockLimit = 3;
                        }
                    }else
                    {
                        if (buttonScript.maximalBlockLimit > 0)
                        {
                            if (buttonScript.blockLimit < buttonScript.maximalBlockLimit)
                            {
                                buttonScript.blockLimit += 1;
                            }
                        }
                        else
                        {
                            buttonScript.blockLimit += 1;
                        }
                    }
                }

                if(WorldDataHandler.worldDataHandler.currentWorld == 2)
                {
                    // On world 2 chapter-start stages the balanced block is unlocked and gains one
                    // use while below maximalBlockLimit. With maximalBlockLimit 0, the test fails
                    // and no use is added.
                    if(stage == 41 || stage == 61 || stage == 81 || stage == 101)
                    {
                        if (buttonScript.name.Equals("Balanced Block Button"))
                        {
                            if(!buttonScript.unlocked)
                            {
                                buttonScript.unlocked = true;
                            }

                            if (buttonScript.blockLimit < buttonScript.maximalBlockLimit)
                            {
                                buttonScript.blockLimit += 1;
                            }
                        }
                    }
                }
            }

            // Every button, limited or not, refreshes its menu visibility after its limit has been
            // settled.
            buttonScript.HandleMenuVisibility(true);
        }
    }

	/// <summary>
	/// Applies the current fade to a border. Child sprites get half of alphaValue, except those
	/// named Forbidden, which keep their alpha; texts get textAlphaValue; the root sprite then gets
	/// the full alphaValue. With alphaValue 0.8, children end at 0.4 and the root at 0.8.
	/// </summary>
	void HandleBorderAlpha(GameObject border)
    {
		// The array also contains the root renderer, which is why the root is set again after the
		// loop.
		SpriteRenderer[] renderers = border.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer renderer in renderers) {
			Color tempColor = renderer.color;
			if(!renderer.gameObject.name.Contains("Forbidden"))
            {
				tempColor.a = alphaValue/2;
			}
			renderer.color = tempColor;
		}

		// Always writes to the main border's cached texts, even when the border passed in is
		// minimalHeightBorder.
		foreach(Text stageBorderText in stageBorderTexts) {
			Color textColor = stageBorderText.color;
			textColor.a = textAlphaValue;
			stageBorderText.color = textColor;
		}

		Color tempStageBorderColor = border.GetComponent<SpriteRenderer>().color;
		tempStageBorderColor.a = alphaValue;
		border.GetComponent<SpriteRenderer>().color = tempStageBorderColor;
	}

	/// <summary>
	/// Waits one frame so that objects destroyed this frame are gone before the border and every
	/// bonus item check which blocks still touch them.
	/// </summary>
	private IEnumerator DelayedCheckForBlockDeletions()
    {
		yield return 0;
		stageBorder.GetComponent<StageBorder>().CheckForBlockDeletions();
		foreach (GameObject bonusItem in bonusItemList)
        {
			bonusItem.GetComponent<BonusItem>().CheckForBlockDeletions();
		}
	}

	/// <summary>
	/// Spreads lightning bolts over the countdown, with numberEvents slices of waitingTime each.
	/// With ten slices, 0.2 s slices fire at slices 5 and 7, 0.3 s at 4, 6 and 7, 0.4 s at 4, 6, 7
	/// and 8, and longer slices at 4 through 8.
	/// </summary>
	private IEnumerator TriggerSimulationEvents(int numberEvents, float waitingTime)
    {
		Lightning sorcererLightning = sorcerer.GetComponent<Lightning>();

		for (int i = 0; i < numberEvents; i++)
        {
            if(waitingTime <= 0.25f)
            {
                if (i == 5 || i == 7)
                {
					if (soundActive)
					{
						soundLogic.PlayLightningSound();
					}
					sorcererLightning.DrawRandomBolt(0.05f);
                }
            }else if (waitingTime <= 0.35f)
            {
                if(i == 4 || i == 6 || i == 7)
                {
					if (soundActive)
					{
						soundLogic.PlayLightningSound();
					}
					sorcererLightning.DrawRandomBolt(0.05f);
                }
            }else if (waitingTime <= 0.45f)
            {
                if(i == 4 || i == 6 || i == 7 || i == 8)
                {
					if (soundActive)
					{
						soundLogic.PlayLightningSound();
					}
					sorcererLightning.DrawRandomBolt(0.05f);
                }
            }else if(i > 3 && i < 9)
            {
				if (soundActive)
				{
					soundLogic.PlayLightningSound();
				}
				sorcererLightning.DrawRandomBolt(0.05f);
            }
            

			// Uses scaled time, so photo mode, which sets Time.timeScale to 0, pauses the
			// sequence.
			yield return new WaitForSeconds(waitingTime);
		}
	}

	private void DoAfterZoomingIn(int action)
    {
		switch (action)
        {
			case 1: {
					break;
				}
		}
	}

	//Called just to handle decoLimits
	void UpdateDecoLimitsAndButtons(bool justLoaded){

		// Eighteen rising point thresholds; the nineteenth value of -1 marks that no further
		// threshold exists.
		int extraBlocks = 0;
		int pointLimitOne = 5000;
		int pointLimitTwo = 7500;
		int pointLimitThree = 10000;
		int pointLimitFour = 15000;
        int pointLimitFive = 20000;
        int pointLimitSix = 25000;
        int pointLimitSeven = 30000;
        int pointLimitEight = 35000;
        int pointLimitNine = 40000;
        int pointLimitTen = 45000;
        int pointLimitEleven = 50000;
        int pointLimitTwelve = 60000;
        int pointLimitThirteen = 70000;
        int pointLimitFourteen = 80000;
        int pointLimitFifteen = 100000;
        int pointLimitSixteen = 120000;
        int pointLimitSeventeen = 150000;
        int pointLimitEighteen = 200000;
        int pointLimitNineteen = -1;
		bool activateFlags = false;
		bool activateColorPicker = false;
        bool activateBanners = false;
        bool activateBigFlags = false;
        bool activateGarlands = false;
        bool activateWindow = false;
        bool activateTiledWindow = false;
        bool activateTallBanner = false;
        bool activateDoor = false;
        bool activateClock = false;
        bool activateSizeableGarlands = false;
        bool activateChainOfLights = false;
        bool activateIvy = false;
        bool activateGrass = false;
        bool activateBranch = false;
        bool activateChimney = false;
        bool activateTelescope = false;
        bool activateFire = false;

		// Before the first threshold is reached, the next limit is 5000 whether or not the call
		// comes from a load.
		if (WorldDataHandler.worldDataHandler.lastDecoLimitReached == 0 && WorldDataHandler.worldDataHandler.worldPoints < pointLimitOne)
        {
			nextDecoPointLimit = pointLimitOne;
		}
        else if(!justLoaded)
        {
			// Each check reads the level just written by the one before it, so a single call can
			// pass several thresholds. From level 1 with 12000 points, levels 2 and 3 are both
			// reached, the next limit becomes 15000, and the colour picker and banner flags are
			// both set.
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 1 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitOne)
            {
                nextDecoPointLimit = pointLimitTwo;
                activateFlags = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 1;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 1");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 2 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitTwo)
            {
                nextDecoPointLimit = pointLimitThree;
                activateColorPicker = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 2;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 2");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached< 3 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitThree)
            {
                nextDecoPointLimit = pointLimitFour;
                activateBanners = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 3;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 3");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 4 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitFour)
            {
                nextDecoPointLimit = pointLimitFive;
                activateBigFlags = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 4;
                // Levels 4, 8 and 16 also unlock an achievement through ConsistentDataHandler.
                ConsistentDataHandler.consistentDataHandler.UnlockAchievement(16, false);

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 4");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 5 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitFive)
            {
                nextDecoPointLimit = pointLimitSix;
                activateGarlands = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 5;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 5");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 6 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitSix)
            {
                nextDecoPointLimit = pointLimitSeven;
                activateWindow = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 6;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 6");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 7 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitSeven)
            {
                nextDecoPointLimit = pointLimitEight;
                activateTiledWindow = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 7;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 7");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 8 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitEight)
            {
                nextDecoPointLimit = pointLimitNine;
                activateTallBanner = true;
				WorldDataHandler.worldDataHandler.lastDecoLimitReached = 8;
                ConsistentDataHandler.consistentDataHandler.UnlockAchievement(17, false);

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 8");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 9 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitNine)
            {
                nextDecoPointLimit = pointLimitTen;
                activateDoor = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 9;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 9");
					}
				}
			}
			if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 10 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitTen)
            {
                nextDecoPointLimit = pointLimitEleven;
                activateClock = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 10;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 10");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 11 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitEleven)
            {
                nextDecoPointLimit = pointLimitTwelve;
                activateSizeableGarlands = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 11;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 11");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 12 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitTwelve)
            {
                nextDecoPointLimit = pointLimitThirteen;
                activateChainOfLights = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 12;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 12");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 13 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitThirteen)
            {
                nextDecoPointLimit = pointLimitFourteen;
                activateIvy = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 13;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 13");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 14 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitFourteen)
            {
                nextDecoPointLimit = pointLimitFifteen;
                activateGrass = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 14;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 14");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 15 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitFifteen)
            {
                nextDecoPointLimit = pointLimitSixteen;
                activateBranch = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 15;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 15");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 16 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitSixteen)
            {
                nextDecoPointLimit = pointLimitSeventeen;
                activateChimney = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 16;
                ConsistentDataHandler.consistentDataHandler.UnlockAchievement(18, false);

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 16");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 17 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitSeventeen)
            {
                nextDecoPointLimit = pointLimitEighteen;
                activateTelescope = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 17;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 17");
					}
				}
			}
            if (WorldDataHandler.worldDataHandler.lastDecoLimitReached < 18 && WorldDataHandler.worldDataHandler.worldPoints >= pointLimitEighteen)
            {
                nextDecoPointLimit = pointLimitNineteen;
                activateFire = true;
                WorldDataHandler.worldDataHandler.lastDecoLimitReached = 18;

				if (AnalyticsHandler.analyticsHandler != null)
				{
					if (AnalyticsHandler.analyticsHandler.useAnalytics)
					{
						AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Deco limit reached: 18");
					}
				}
			}
		}
        else
        {
			// After a load, only the next limit is derived from the stored level; unknown levels,
			// including 0, fall back to 5000.
			switch (WorldDataHandler.worldDataHandler.lastDecoLimitReached)
            {
				case 1: nextDecoPointLimit = pointLimitTwo; break;
				case 2: nextDecoPointLimit = pointLimitThree; break;
				case 3: nextDecoPointLimit = pointLimitFour; break;
				case 4: nextDecoPointLimit = pointLimitFive; break;
				case 5: nextDecoPointLimit = pointLimitSix; break;
				case 6: nextDecoPointLimit = pointLimitSeven; break;
				case 7: nextDecoPointLimit = pointLimitEight; break;
				case 8: nextDecoPointLimit = pointLimitNine; break;
				case 9: nextDecoPointLimit = pointLimitTen; break;
                case 10: nextDecoPointLimit = pointLimitEleven; break;
                case 11: nextDecoPointLimit = pointLimitTwelve; break;
                case 12: nextDecoPointLimit = pointLimitThirteen; break;
                case 13: nextDecoPointLimit = pointLimitFourteen; break;
                case 14: nextDecoPointLimit = pointLimitFifteen; break;
                case 15: nextDecoPointLimit = pointLimitSixteen; break;
                case 16: nextDecoPointLimit = pointLimitSeventeen; break;
                case 17: nextDecoPointLimit = pointLimitEighteen; break;
                case 18: nextDecoPointLimit = pointLimitNineteen; break;
				default: nextDecoPointLimit = pointLimitOne; break;
			}
		}

		// Buttons change only when not just loaded. World 1 and world 2 map the same flags to
		// partly different button names and amounts, and each button that was still locked counts
		// as one new item for the menu.
		if(justLoaded == false)
        {
            if(WorldDataHandler.worldDataHandler.currentWorld == 1)
            {
                if (WorldDataHandler.worldDataHandler.lastDecoLimitReached > 0)
                {
                    foreach (AdvancedBuildingBlockButton buttonScript in allDecoItemButtonsList)
                    {
                        if (activateFlags)
                        {
                            // The flag pole button appears under both the flag and the big flag
                            // thresholds, so it gains uses from each.
                            if (buttonScript.name.Equals("Small Flag Button") || buttonScript.name.Equals("Large Flag Pole Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                // Unlimited buttons are unlocked and shown, but their limit is
                                // left alone.
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 10;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateColorPicker)
                        {
                            if (buttonScript.name.Equals("Color Picker Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 10;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateBanners)
                        {
                            if (buttonScript.name.Equals("Banner Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 4;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateBigFlags)
                        {
                            if (buttonScript.name.Equals("Big Flag Button") || buttonScript.name.Equals("Large Flag Pole Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateGarlands)
                        {
                            if (buttonScript.name.Equals("Garland Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateWindow)
                        {
                            if (buttonScript.name.Equals("Window Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 3;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateTiledWindow)
                        {
                            if (buttonScript.name.Equals("Tiled Window Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateTallBanner)
                        {
                            if (buttonScript.name.Equals("Tall Banner Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateDoor)
                        {
                            if (buttonScript.name.Equals("Door Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateClock)
                        {
                            if (buttonScript.name.Equals("Clock Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                     buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateSizeableGarlands)
                        {
                            if (buttonScript.name.Equals("Large Garland Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateChainOfLights)
                        {
                            if (buttonScript.name.Equals("Chain Of Lights Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateIvy)
                        {
                            if (buttonScript.name.Equals("Ivy Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateGrass)
                        {
                            if (buttonScript.name.Equals("Grass Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateBranch)
                        {
                            if (buttonScript.name.Equals("Branch Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateChimney)
                        {
                            if (buttonScript.name.Equals("Chimney Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateTelescope)
                        {
                            if (buttonScript.name.Equals("Telescope Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateFire)
                        {
                            if (buttonScript.name.Equals("Fire Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                    }
                }
            }else if(WorldDataHandler.worldDataHandler.currentWorld == 2)
            {
                if (WorldDataHandler.worldDataHandler.lastDecoLimitReached > 0)
                {
                    foreach (AdvancedBuildingBlockButton buttonScript in allDecoItemButtonsList)
                    {
                        // World 2 gives different amounts from world 1, and several flags unlock
                        // other buttons; the flag named for the telescope, for example, unlocks
                        // the fire button here.
                        if (activateFlags)
                        {
                            if (buttonScript.name.Equals("Small Flag Button") || buttonScript.name.Equals("Large Flag Pole Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 3;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateColorPicker)
                        {
                            if (buttonScript.name.Equals("Color Picker Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 10;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateBanners)
                        {
                            if (buttonScript.name.Equals("Banner Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateBigFlags)
                        {
                            if (buttonScript.name.Equals("Big Flag Button") || buttonScript.name.Equals("Large Flag Pole Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateGarlands)
                        {
                            if (buttonScript.name.Equals("Cloth Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateWindow)
                        {

                            if (buttonScript.name.Equals("Window Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 3;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateTiledWindow)
                        {
                            if (buttonScript.name.Equals("Tiled Window Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateTallBanner)
                        {
                            if (buttonScript.name.Equals("Tall Banner Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateDoor)
                        {
                            if (buttonScript.name.Equals("Door Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateClock)
                        {
                            if (buttonScript.name.Equals("Large Cloth Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 1;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateSizeableGarlands)
                        {
                            if (buttonScript.name.Equals("Ornament Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateChainOfLights)
                        {
                            if (buttonScript.name.Equals("Sphere Pole Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateIvy)
                        {
                            if (buttonScript.name.Equals("Thorns Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateGrass)
                        {
                            if (buttonScript.name.Equals("Grass Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateBranch)
                        {
                            if (buttonScript.name.Equals("Flower Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 5;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateChimney)
                        {
                            if (buttonScript.name.Equals("Hut Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateTelescope)
                        {
                            if (buttonScript.name.Equals("Fire Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                        if (activateFire)
                        {
                            if (buttonScript.name.Equals("Funnel Button"))
                            {
                                if (buttonScript.unlocked == false)
                                {
                                    buttonScript.unlocked = true;
                                    extraBlocks++;
                                }
                                if (!buttonScript.unlimitedUse)
                                {
                                    buttonScript.blockLimit += 2;
                                }
                                buttonScript.HandleMenuVisibility(true);
                            }
                        }
                    }
                }
            }
			// Tells the menu how many deco buttons were unlocked for the first time by this call.
			inGameMenuLogic.newDecoItemsCount = extraBlocks;
		}
	}

	/// <summary>
	/// Restores the camera limits saved when photo mode opened.
	/// </summary>
	void UpdateCameraBorders()
    {
        currentBottomCameraBorder = tempBottomCameraBorder;
		currentTopCameraBorder = tempTopCameraBorder;
    }

    /// <summary>
    /// Destroys every spawned bonus item, zeroes this stage's reached count, then redraws the
    /// border and info display before spawning a fresh set for the current stage.
    /// </summary>
    public void ResetBonusItems()
    {
        foreach (GameObject bonusItem in bonusItemList)
        {
            Destroy(bonusItem);
        }

        bonusItemList.Clear();

		bonusItemsReachedThisStage = 0;
        HandleStageBorderStatus();
        UpdateInfoDisplay();
		DistributeBonusItems(WorldDataHandler.worldDataHandler.currentStage, false);
    }

    /// <summary>
    /// The top limit follows the border height up to the chapter ceiling. In world 1 chapter 1
    /// (offset 117, initial height 15), a border at 100 gives 117 + 100 - 15 = 202, which is below
    /// 355 and is used as is.
    /// </summary>
    void CalculateCurrentTopCameraBorder(float borderHeight)
    {
		float newBorder = topCameraBorderOffset + borderHeight - initialStageHeight;

		if (newBorder < chapterTopCameraBorder)
        {
            currentTopCameraBorder = newBorder;
        }
        else
        {
			currentTopCameraBorder = chapterTopCameraBorder;
        }
    }

    /// <summary>
    /// Sets the bottom limit, chapter ceiling, top offset and forbidden zone position for the given
    /// chapter of world 1 or 2. It then recomputes the top limit from the border and resets the
    /// camera. Other worlds keep their limits but are still repositioned.
    /// </summary>
    public void SetChapterBorders(int chapter)
    {
        if(WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
            switch (chapter)
            {
                case 1:
                    {
                        currentBottomCameraBorder = -43f;
                        chapterTopCameraBorder = 355f;
                        topCameraBorderOffset = 117f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, -280f, 0);
                        break;
                    }
                case 2:
                    {
                        currentBottomCameraBorder = 354f;
                        chapterTopCameraBorder = 750f;
                        topCameraBorderOffset = 160f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 105f, 0);
                        break;
                    }
                case 3:
                    {
                        currentBottomCameraBorder = 750f;
                        chapterTopCameraBorder = 1150f;
                        topCameraBorderOffset = 160f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 502f, 0);
                        break;
                    }
                case 4:
                    {
                        currentBottomCameraBorder = 1100f;
                        chapterTopCameraBorder = 1550f;
                        topCameraBorderOffset = 160f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 851f, 0);
                        break;
                    }
                case 5:
                    {
                        currentBottomCameraBorder = 1550f;
                        chapterTopCameraBorder = 1900f;
                        topCameraBorderOffset = 160f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 1301f, 0);
                        break;
                    }
                // Chapter 6 sets both the ceiling and the offset to 1000000, so the top limit
                // effectively stops applying.
                case 6:
                    {
                        currentBottomCameraBorder = 1900f;
                        chapterTopCameraBorder = 1000000f;
                        topCameraBorderOffset = 1000000f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 1650f, 0);
                        break;
                    }
                default:
                    {
                        currentBottomCameraBorder = -43f;
                        chapterTopCameraBorder = 354f;
                        topCameraBorderOffset = 117f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0f, -280, 0);
                        break;
                    }
            }
        }
        if (WorldDataHandler.worldDataHandler.currentWorld == 2)
        {
            switch (chapter)
            {
                case 1:
                    {
                        currentBottomCameraBorder = -43f;
                        chapterTopCameraBorder = 334f;
                        topCameraBorderOffset = 117f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, -280f, 0);
                        break;
                    }
                case 2:
                    {
                        currentBottomCameraBorder = 252f;
                        chapterTopCameraBorder = 767f;
                        topCameraBorderOffset = 100f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, -2f, 0);
                        break;
                    }
                case 3:
                    {
                        currentBottomCameraBorder = 725f;
                        chapterTopCameraBorder = 1167f;
                        topCameraBorderOffset = 110f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 458f, 0);
                        break;
                    }
                case 4:
                    {
                        currentBottomCameraBorder = 1112f;
                        chapterTopCameraBorder = 1543f;
                        topCameraBorderOffset = 110f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 866f, 0);
                        break;
                    }
                case 5:
                    {
                        currentBottomCameraBorder = 1480f;
                        chapterTopCameraBorder = 1883f;
                        topCameraBorderOffset = 110f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 1237f, 0);
                        break;
                    }
                case 6:
                    { 
                        currentBottomCameraBorder = 1832f;
                        chapterTopCameraBorder = 1000000f;
                        topCameraBorderOffset = 1000000f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0, 1589f, 0);
                        break;
                    }
                default:
                    {
                        currentBottomCameraBorder = -43f;
                        chapterTopCameraBorder = 254f;
                        topCameraBorderOffset = 117f;
                        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
                        forbiddenZone.transform.position = new Vector3(0f, -280, 0);
                        break;
                    }
            }
        }

        RepositionCamera();
    }

    /// <summary>
    /// Deferred to the next frame, so blocks destroyed in the current frame no longer count.
    /// </summary>
    public void CheckForBlockDeletions()
    {
        StartCoroutine(DelayedCheckForBlockDeletions());
    }

	/// <summary>
	/// Called when a bonus item is reached or lost. The border turns active or inactive at once,
	/// because activity depends on this count.
	/// </summary>
	public void OnBonusItemEvent(bool activated)
    {

        if (activated)
        {
            bonusItemsReachedThisStage++;
        }
        else
        {
            bonusItemsReachedThisStage--;
        }

		HandleStageBorderStatus();
	}

	/// <summary>
	/// Applies alphaValue to both borders, to every bonus item, and to wind areas at a quarter of
	/// it.
	/// </summary>
	public void FadeAllFadingObjects()
    {
        HandleBorderAlpha(stageBorder);
        if (minimalHeightBorder.activeSelf)
        {
            HandleBorderAlpha(minimalHeightBorder);
        }
		
		foreach (GameObject bonusItem in bonusItemList)
        {
			bonusItem.GetComponent<BonusItem>().SetAlpha(alphaValue);
		}

        foreach(GameObject windArea in windAreaList)
        {
			windArea.GetComponent<WindArea>().SetAlpha(alphaValue/4);
		}
	}

	/// <summary>
	/// Maps the camera size to fades and modes. Border text is hidden below 10 and fades in from 10
	/// to 20. Overlays fade out between cameraZoomValue - 5 and cameraZoomValue and stay hidden up
	/// to photoStartFadeSize. Photo mode opens between the two photo sizes.
	/// </summary>
	public void OnZoom(float cameraSize)
    {
		if (cameraSize < 10 && textRecentlyFaded)
        {
			textAlphaValue = 0f;
			foreach (Text stageBorderText in stageBorderTexts)
            {
				Color textColor = stageBorderText.color;
				textColor.a = textAlphaValue;
				stageBorderText.color = textColor;
			}
			textRecentlyFaded = false;
		}
		else if (cameraSize <= 20
		         && cameraSize >= 10)
        {
			// Text alpha rises linearly across the band; a camera size of 15 gives 0.5.
			textAlphaValue = (cameraSize - 10) / 10f;
			foreach (Text stageBorderText in stageBorderTexts)
            {
				Color textColor = stageBorderText.color;
				textColor.a = textAlphaValue;
				stageBorderText.color = textColor;
			}
			textRecentlyFaded = true;
		}

        // Below the fade band, everything returns to full alpha once on the way in, guarded by
        // recentlyFaded.
        if (cameraSize < cameraZoomValue - 5 && recentlyFaded)
        {
			alphaValue = 1f;
			textAlphaValue = alphaValue;
			FadeAllFadingObjects();
			recentlyFaded = false;
		}
        else if (cameraSize <= cameraZoomValue
            && cameraSize >= cameraZoomValue - 5
        )
        {
			// With cameraZoomValue 20, a size of 17 gives 1 - (17 - 15) / 5 = 0.6, so overlays
			// vanish as the camera zooms out.
			alphaValue = 1f - (cameraSize - (cameraZoomValue - 5)) / 5f;
			textAlphaValue = alphaValue;
			FadeAllFadingObjects();
			recentlyFaded = true;
		}
        else if (cameraSize > cameraZoomValue && cameraSize < photoStartFadeSize && recentlyFaded)
        {
            if(alphaValue != 0f)
            {
			    alphaValue = 0f;
			    textAlphaValue = alphaValue;
			    FadeAllFadingObjects();
                gameObject.GetComponent<PhotoModeLogic>().SetAlphaValues(0f);
            }
            
            if (masterPhotoButton.gameObject.activeSelf)
            {
				masterPhotoButton.gameObject.SetActive(false);

                if (WorldDataHandler.worldDataHandler.reachedChapter > 1)
                {
					masterPhotoLoadButton.DeactivateButtonAndResetChildren();
				}

				masterMenuButton.gameObject.SetActive(true);

                if (levelDangerCode != 0)
                {dangerDisplay.gameObject.SetActive(true);}

                // The camera slides back inside the limits saved before photo mode, and the limits
                // are restored when the move ends; if it is already inside, they are restored
                // immediately.
                if (Camera.main.transform.position.y + Camera.main.orthographicSize > tempTopCameraBorder)
                {
                    StartCoroutine(MoveToPosition(new Vector3(Camera.main.transform.position.x, (tempTopCameraBorder - Camera.main.orthographicSize), Camera.main.transform.position.z), 0.015f, true));
                }
                else if(Camera.main.transform.position.y - Camera.main.orthographicSize < tempBottomCameraBorder)
                {
					StartCoroutine(MoveToPosition(new Vector3(Camera.main.transform.position.x, (tempBottomCameraBorder + Camera.main.orthographicSize), Camera.main.transform.position.z), 0.015f, true));
                }
                else
                {
					UpdateCameraBorders();
                }

                // Resumes physics and scaled time, which photo mode froze.
                Time.timeScale = 1;

				if (mainMenuShouldBeOpen)
                {
					masterMenuButton.OpenMenuImmediately();
				}

                gameObject.GetComponent<PhotoModeLogic>().SetAlphaValues(0f);
                gameObject.GetComponent<ObjectCreationLogic>().photoModeActive = false;
			}

			recentlyFaded = false;
		}
        else if (cameraSize <= photoEndFadeSize && cameraSize >= photoStartFadeSize)
        {
            if (!recentlyFaded && masterMenuButton.gameObject.activeSelf)
            {
                if(masterMenuButton.mainMenuDisplayed)
                {
                    mainMenuShouldBeOpen = true;
                    masterMenuButton.CloseMenuImmediately();
                }else
                {
                    mainMenuShouldBeOpen = false;
                }

                tempBottomCameraBorder = currentBottomCameraBorder;
				tempTopCameraBorder = currentTopCameraBorder;
                currentBottomCameraBorder = -43f;
                currentTopCameraBorder = WorldDataHandler.worldDataHandler.worldTopCameraBorder;

				masterMenuButton.gameObject.SetActive(false);

                masterPhotoButton.gameObject.SetActive(true);

                if (WorldDataHandler.worldDataHandler.reachedChapter > 1)
                {
					masterPhotoLoadButton.ActivateButtonAndPrepareChildren();
				}

				// Stored so that a later ZoomInToSize returns to where photo mode started.
				cameraAutoZoomEndingPosition = Camera.main.transform.position;

                if (levelDangerCode != 0)
                {
					dangerDisplay.gameObject.SetActive(false);
                }

                if(inGameMenuLogic.chapterHeadlineDisplay.activeSelf)
                {
					inGameMenuLogic.chapterHeadlineDisplay.SetActive(false);
                }

                Time.timeScale = 0;

                gameObject.GetComponent<ObjectCreationLogic>().photoModeActive = true;
            }
            // Photo objects fade on every call within the band, not only on the first.
            gameObject.GetComponent<PhotoModeLogic>().FadeObjects(cameraSize, photoEndFadeSize);
			recentlyFaded = true;
		}
        else if (cameraSize > photoEndFadeSize && recentlyFaded)
        {
            gameObject.GetComponent<PhotoModeLogic>().SetAlphaValues(1f);
			recentlyFaded = false;
		}
	}

	/// <summary>
	/// Waits for the next physics step before trigger events are counted again, so contacts from
	/// the current step are ignored.
	/// </summary>
	public IEnumerator WaitBeforeAllowingTriggerEvents()
    {
		yield return new WaitForFixedUpdate();
		ignoreTriggerEvents = false;
	}

	public Vector3 GetStageBorderPosition()
    {
		return stageBorder.transform.position;
	}

	/// <summary>
	/// Blocks the pause menu, the menus, the photo button, zooming and block spawning until
	/// ContinueGame.
	/// </summary>
	public void StopGame()
    {
        blockPauseMenu = true;
        gameStopped = true;
        menuButton.blockMenu = true;
        bonusMenuButton.blockMenu = true;
		masterMenuButton.blockMenu = true;
        photoButton.blockButton = true;
        blockCameraZooming = true;
        gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = true;
	}

	/// <summary>
	/// Reverses StopGame and re-arms the simulation start. Wind areas are switched off so they only
	/// act while a simulation runs.
	/// </summary>
	public void ContinueGame()
    {
        triggerSimulationBeginning = true;

        foreach (GameObject windArea in windAreaList)
        {
            windArea.GetComponent<WindArea>().useWindArea = false;
        }

        blockPauseMenu = false;
		gameStopped = false;
        menuButton.blockMenu = false;
        bonusMenuButton.blockMenu = false;
		masterMenuButton.blockMenu = false;
        photoButton.blockButton = false;
        blockCameraZooming = false;
        gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = false;
	}

    /// <summary>
    /// The border is active when the chapter's carried-over items plus those reached this stage are
    /// above zero. It then takes the active colour and stage-band colours from GetActiveColor;
    /// otherwise it takes the inactive colours. Both cases reapply the current fade.
    /// </summary>
    public void HandleStageBorderStatus()
    {
		if (GetChapterBonusItemOverflow(WorldDataHandler.worldDataHandler.currentChapter) + bonusItemsReachedThisStage > 0)
        {
			useStageBorder = true;
			stageBorder.GetComponent<SpriteRenderer>().color = activeStageColor;
            stageBorder.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = GetActiveColor(1);
            Color upperTextColor = GetActiveColor(2);

            foreach (Text stageBorderText in stageBorderTexts)
            {
                stageBorderText.color = upperTextColor;
            }

            HandleBorderAlpha(stageBorder);
            if (minimalHeightBorder.activeSelf)
            {
                HandleBorderAlpha(minimalHeightBorder);
            }

		}
        else
        {
			useStageBorder = false;
			stageBorder.GetComponent<SpriteRenderer>().color = inactiveStageColor;
			stageBorder.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = inactiveUpperStageColor;

            foreach (Text stageBorderText in stageBorderTexts)
            {
                stageBorderText.color = inactiveStageTextColor;
            }

			HandleBorderAlpha(stageBorder);
            if (minimalHeightBorder.activeSelf)
            {
                HandleBorderAlpha(minimalHeightBorder);
            }

		}

		UpdateInfoDisplay();
	}

	/// <summary>
	/// Recomputes the border height for a stage from initialStageHeight by summing one increment
	/// per earlier stage, so it is correct for any stage without depending on the previous
	/// position. The same loop moves minimalHeightBorder to the previous stage's height.
	/// </summary>
	public void HandleStageBorderPosition(int stage, bool justLoadedProperly)
    {
		Vector3 stageBorderPosition = stageBorder.transform.position;
		stageBorderPosition.y = initialStageHeight;


        if (WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
            // With stageSteppingHeight 6, steps 1 to 6 add 6 + 1.5 x step, that is 7.5, 9, 10.5
            // and so on up to 15, and steps 7 to 14 add 15 each. Stage 3 therefore sits at 15 +
            // 7.5 + 9 = 31.5.
            for (int i = 1; i < stage; i++)
            {

                if (i <= 14)
                {
                    if (i <= 6)
                    {
                        stageBorderPosition.y += (stageSteppingHeight + (stageSteppingHeight / 4) * i);
                    }
                    else
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2.5f;
                    }
                }
                else if (i == 20)
                {
                    stageBorderPosition.y += 135f;
                }
                else if (i == 38)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 40)
                {
                    stageBorderPosition.y += 110f;
                }
                else if (i == 43)
                {
                    stageBorderPosition.y += stageSteppingHeight * 3.5f;
                }
                else if (i == 49)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 50)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 51)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 58)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 59)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 60)
                {
                    stageBorderPosition.y += 100f;
                }
                else if (i == 61)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 62)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 70)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i >= 72 && i <= 73)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 80)
                {
                    stageBorderPosition.y += 100f;
                }
                else if (i == 82)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 84)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.75f;
                }
                else if (i == 87)
                {
                    stageBorderPosition.y += stageSteppingHeight * 2f;
                }
                else if (i == 88)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 92)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 97)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.3f;
                }
                else if (i == 99)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 100)
                {
                    stageBorderPosition.y += 140f;
                }
                else
                {
                    stageBorderPosition.y += stageSteppingHeight * 2.5f;
                }

                // After step stage - 2, the sum equals the previous stage's border height. For
                // stage 3 that is 22.5. Stages 1 and 2 never reach this check and keep the old
                // minimal height.
                if (i == (stage - 2))
                {
                    currentMinimalHeight = stageBorderPosition.y;
                    Vector3 minHeightPos = new Vector3(minimalHeightBorder.transform.position.x, currentMinimalHeight, minimalHeightBorder.transform.position.z);
                    minimalHeightBorder.transform.position = minHeightPos;
                }
            }
        }
        else if (WorldDataHandler.worldDataHandler.currentWorld == 2)
        {
            // World 2 uses the same scheme with its own list of special steps and chapter-crossing
            // heights.
            for (int i = 1; i < stage; i++)
            {

                if (i <= 14)
                {
                    if (i <= 6)
                    {
                        stageBorderPosition.y += (stageSteppingHeight + (stageSteppingHeight / 4) * i);
                    }
                    else
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2.5f;
                    }
                }
                else if (i == 20)
                {
                    stageBorderPosition.y += 125f;
                }
                else if (i == 27)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 28)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 30)
                {
                    stageBorderPosition.y += stageSteppingHeight * 2f;
                }
                else if (i == 31)
                {
                    stageBorderPosition.y += stageSteppingHeight * 4f;
                }
                else if (i == 33)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 40)
                {
                    stageBorderPosition.y += 155f;
                }
                else if (i == 43)
                {
                    stageBorderPosition.y += stageSteppingHeight * 3.5f;
                }
                else if (i == 49)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 50)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 51)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 58)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 59)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 60)
                {
                    stageBorderPosition.y += 80f;
                }
                else if (i == 61)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 62)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 70)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i >= 72 && i <= 73)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 78)
                {
                    stageBorderPosition.y += stageSteppingHeight * 3f;
                }
                else if (i == 79)
                {
                    stageBorderPosition.y += stageSteppingHeight * 2f;
                }
                else if (i == 80)
                {
                    stageBorderPosition.y += 78f;
                }
                else if (i == 82)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.25f;
                }
                else if (i == 83)
                {
                    stageBorderPosition.y += stageSteppingHeight * 5f;
                }
                else if (i == 84)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.75f;
                }
                else if (i == 87)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1.5f;
                }
                else if (i == 88)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 91)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 95)
                {
                    stageBorderPosition.y += stageSteppingHeight * 2f;
                }
                else if (i == 96)
                {
                    stageBorderPosition.y += stageSteppingHeight * 3f;
                }
                else if (i == 97)
                {
                    stageBorderPosition.y += stageSteppingHeight * 2f;
                }
                else if (i == 99)
                {
                    stageBorderPosition.y += stageSteppingHeight * 1f;
                }
                else if (i == 100)
                {
                    stageBorderPosition.y += 140f;
                }
                else
                {
                    stageBorderPosition.y += stageSteppingHeight * 2.5f;
                }

                if (i == (stage - 2))
                {
                    currentMinimalHeight = stageBorderPosition.y;
                    Vector3 minHeightPos = new Vector3(minimalHeightBorder.transform.position.x, currentMinimalHeight, minimalHeightBorder.transform.position.z);
                    minimalHeightBorder.transform.position = minHeightPos;
                }
            }
        }

		stageBorder.transform.position = stageBorderPosition;
		// The border's trigger state is reset, so reached contacts from the old position are
		// dropped.
		stageBorder.GetComponent<StageBorder>().ResetTrigger();
		CalculateCurrentTopCameraBorder(stageBorderPosition.y);

        // The world-wide top limit used by photo mode only grows, and a proper load leaves it
        // unchanged.
        if (!justLoadedProperly && currentTopCameraBorder > WorldDataHandler.worldDataHandler.worldTopCameraBorder)
        {
            WorldDataHandler.worldDataHandler.worldTopCameraBorder = currentTopCameraBorder;
        }
	}

	/// <summary>
	/// Only forgets the spawned items and the reached count; the objects themselves are not
	/// destroyed here.
	/// </summary>
	public void ClearValues(){
		bonusItemList.Clear();
		bonusItemsReachedThisStage = 0;
	}

	//debugging only
    public void DrawDebugStageBorderPositions()
    {
		// Spawns a white marker for each of stages 1 to 135 using sums that repeat
		// HandleStageBorderPosition, so the two must change together to stay in line.
		Vector3 stageBorderPosition = stageBorder.transform.position;

        for (int i = 1; i <= 135; i++)
        {
            stageBorderPosition.y = initialStageHeight;

            if (WorldDataHandler.worldDataHandler.currentWorld == 1)
            {
                for (int j = 1; j < i; j++)
                {
                    if (j <= 14)
                    {
                        if (j <= 6)
                        {
                            stageBorderPosition.y += (stageSteppingHeight + (stageSteppingHeight / 4) * j);
                        }
                        else
                        {
                            stageBorderPosition.y += stageSteppingHeight * 2.5f;
                        }
                    }
                    else if (j == 20)
                    {
                        stageBorderPosition.y += 135f;
                    }
                    else if (j == 38)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 40)
                    {
                        stageBorderPosition.y += 110f;
                    }
                    else if (j == 43)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 3.5f;
                    }
                    else if (j == 49)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 50)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 51)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 58)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 59)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 60)
                    {
                        stageBorderPosition.y += 100f;
                    }
                    else if (j == 61)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 62)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 70)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j >= 72 && j <= 73)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 80)
                    {
                        stageBorderPosition.y += 100f;
                    }
                    else if (j == 82)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 84)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.75f;
                    }
                    else if (j == 87)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2f;
                    }
                    else if (j == 88)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 92)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 97)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.3f;
                    }
                    else if (j == 99)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 100)
                    {
                        stageBorderPosition.y += 140f;
                    }
                    else
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2.5f;
                    }
                }
            }
            else if (WorldDataHandler.worldDataHandler.currentWorld == 2)
            {
                for (int j = 1; j < i; j++)
                {
                    if (j <= 14)
                    {
                        if (j <= 6)
                        {
                            stageBorderPosition.y += (stageSteppingHeight + (stageSteppingHeight / 4) * j);
                        }
                        else
                        {
                            stageBorderPosition.y += stageSteppingHeight * 2.5f;
                        }
                    }
                    else if (j == 20)
                    {
                        stageBorderPosition.y += 125f;
                    }
                    else if (j == 27)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 28)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 30)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2f;
                    }
                    else if (j == 31)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 4f;
                    }
                    else if (j == 33)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 40)
                    {
                        stageBorderPosition.y += 155f;
                    }
                    else if (j == 43)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 3.5f;
                    }
                    else if (j == 49)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 50)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 51)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 58)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 59)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 60)
                    {
                        stageBorderPosition.y += 80f;
                    }
                    else if (j == 61)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 62)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 70)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j >= 72 && j <= 73)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 78)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 3f;
                    }
                    else if (j == 79)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2f;
                    }
                    else if (j == 80)
                    {
                        stageBorderPosition.y += 78f;
                    }
                    else if (j == 82)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.25f;
                    }
                    else if (j == 83)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 5f;
                    }
                    else if (j == 84)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.75f;
                    }
                    else if (j == 87)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1.5f;
                    }
                    else if (j == 88)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 91)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 95)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2f;
                    }
                    else if (j == 96)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 3f;
                    }
                    else if (j == 97)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2f;
                    }
                    else if (j == 99)
                    {
                        stageBorderPosition.y += stageSteppingHeight * 1f;
                    }
                    else if (j == 100)
                    {
                        stageBorderPosition.y += 140f;
                    }
                    else
                    {
                        stageBorderPosition.y += stageSteppingHeight * 2.5f;
                    }
                }
            }
            GameObject newStageBorder = Instantiate(stageBorderPrefab) as GameObject;
            newStageBorder.GetComponent<SpriteRenderer>().color = Color.white;
            newStageBorder.transform.position = stageBorderPosition;
            // A large negative x scale stretches each marker far across the scene and mirrors it.
            newStageBorder.transform.localScale = new Vector3(-600, 1f, 0f);
        }
	}

	public void LowerCurrencyCount(int value){
		currencyCount = currencyCount - value;
	}

	public void RaiseCurrencyCount(int value){
		currencyCount = currencyCount + value;
	}

	/// <summary>
	/// The added count is spent on bonus buttons at the next DistributeBonusItems call.
	/// </summary>
	public void RaiseSpecialItemsCount(int value)
    {
		specialItemsCount = specialItemsCount + value;
	}

	/// <summary>
	/// Writes chapter, stage within the chapter's range, points and available energy to the GUI
	/// text, and stage/level to the border texts. Chapter 2 with 20 stages per chapter at stage 27
	/// shows "C 2, L 27/40".
	/// </summary>
	public void UpdateInfoDisplay()
    {
		int chapter = WorldDataHandler.worldDataHandler.currentChapter;
        
		string stage = WorldDataHandler.worldDataHandler.currentStage.ToString();
        // The shown maximum is the chapter's last stage, which is the next chapter's offset.
        string level = (GetChapterOffset(chapter + 1)).ToString();

        if (chapter < 6)
        {
            // A stage past the chapter's range shows "-", and chapter 6 shows "-" as its maximum.
            if(WorldDataHandler.worldDataHandler.currentStage > GetChapterOffset(chapter+1))
            {
                stage = "-";
            }
        }
        else
        {
            level = "-";
        }


		// The energy figure is the chapter's carried-over items plus those reached this stage, the
		// same sum that decides whether the border is active.
		infoDisplay.GetComponentInChildren<GUIText>().text = "C " + WorldDataHandler.worldDataHandler.currentChapter + ", L " + stage + "/" + level +"\nP " + WorldDataHandler.worldDataHandler.worldPoints + "\nE x " + (GetChapterBonusItemOverflow(WorldDataHandler.worldDataHandler.currentChapter) + bonusItemsReachedThisStage);

        foreach (Text stageBorderText in stageBorderTexts)
        {
            // The label is repeated with tabs along the border so it stays visible across the
            // border's width.
            stageBorderText.text = "\t\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t\t\t" + stage + "/" + level + "\t";
        }
	}

    /// <summary>
    /// Also blocks the master button and both photo buttons; the pause menu block is left to
    /// callers, which set blockPauseMenu themselves.
    /// </summary>
    public void BlockAllSceneInput()
    {
		masterMenuButton.blockMasterButton = true;

		blockCameraInput = true;
		gameStopped = true;
		menuButton.blockMenu = true;
		bonusMenuButton.blockMenu = true;
        photoButton.blockButton = true;
        masterPhotoButton.blockButton = true;
        masterPhotoLoadButton.blockButton = true;
		gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = true;
	}

	/// <summary>
	/// Exact reverse of BlockAllSceneInput; it does not touch blockPauseMenu.
	/// </summary>
	public void AllowAllSceneInput()
    {
		blockCameraInput = false;
		gameStopped = false;
		menuButton.blockMenu = false;
		bonusMenuButton.blockMenu = false;
        photoButton.blockButton = false;
        masterPhotoButton.blockButton = false;
        masterPhotoLoadButton.blockButton = false;
        gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = false;
		masterMenuButton.blockMasterButton = false;
	}

    /// <summary>
    /// Zooms in only when the target is smaller and the call is forced or follows a ZoomOutToSize.
    /// It steps the size down by 2 per event while sliding the camera towards
    /// cameraAutoZoomEndingPosition, and blocks input throughout.
    /// </summary>
    public IEnumerator ZoomInToSize(float newCameraSize, float zoomSpeed, bool forceZoom, int actionAfterZoom)
    {
        float oldCameraSize = Camera.main.orthographicSize;
        Vector3 cameraStartingPosition = Camera.main.transform.position;

        if (oldCameraSize > newCameraSize)
        {
            if (forceZoom || recentlyZoomedOut)
            {
                bool heightLimitInUse = false;
                // The camera height limit is switched off during the move and restored afterwards
                // if it was on.
                if (Camera.main.gameObject.GetComponent<TouchReadyCamera>().useCameraHeightLimit)
                {
                    Camera.main.gameObject.GetComponent<TouchReadyCamera>().useCameraHeightLimit = false;
                    heightLimitInUse = true;
                }

                blockPauseMenu = true;
				BlockAllSceneInput();

                float cameraDistance = oldCameraSize - newCameraSize;
                // From 81 to 20, the distance 61 gives ceil(61 / 2) = 31 steps; the last step
                // would reach 19 and is clamped to 20, so position and size finish together.
                int numberOfEvents = Mathf.CeilToInt(cameraDistance / 2);

                for (int i = 0; i < numberOfEvents; i++)
                {
                    Camera.main.orthographicSize -= 2;
                    Camera.main.transform.position = Vector3.Lerp(cameraStartingPosition, cameraAutoZoomEndingPosition, (i + 1) * (1f / numberOfEvents));
                    if (Camera.main.orthographicSize < newCameraSize)
                    {
                        Camera.main.orthographicSize = newCameraSize;
                    }
                    // Each step runs OnZoom, so fades and the photo mode exit follow the zoom.
                    OnZoom(Camera.main.orthographicSize);

                    yield return new WaitForSeconds(zoomSpeed);
                }

                AllowAllSceneInput();

                // In the tutorial, spawning stays blocked and the master menu opens to show the
                // next tutorial step.
                if (runBasicTutorial)
                {
                    gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = true;

                    if (!masterMenuButton.mainMenuDisplayed)
                    {
						masterMenuButton.HandleMasterMenu(true);
						ActivateNewTutorialStep();
                    }
                }

                blockPauseMenu = false;

                if (heightLimitInUse)
                {
                    Camera.main.gameObject.GetComponent<TouchReadyCamera>().useCameraHeightLimit = true;
                }
            }
        }
        // Background checks and the zoomed-out flag are reset even when no zoom happened.
        Camera.main.gameObject.GetComponent<TouchReadyCamera>().CheckFinalBackgroundElements();
        recentlyZoomedOut = false;

		DoAfterZoomingIn(actionAfterZoom);
    }

    /// <summary>
    /// Zooms out in steps of 2 while the target is larger. The start position and size are stored
    /// first so a later ZoomInToSize can return there.
    /// </summary>
    public IEnumerator ZoomOutToSize(float newCameraSize, float zoomSpeed)
    {
        float oldCameraSize = Camera.main.orthographicSize;

        if (oldCameraSize < newCameraSize)
        {
            cameraAutoZoomEndingPosition = Camera.main.transform.position;
            cameraAutoZoomSize = oldCameraSize;

            float cameraDistance = newCameraSize - oldCameraSize;
            // The count is sized for half-unit steps, but the size grows by 2 per step, so the
            // loop ends at the clamp. From 20 to 80 the size reaches 80 after 30 steps, and the
            // 31st step overshoots to 82, is clamped and stops.
            int numberOfEvents = Mathf.CeilToInt(cameraDistance / 0.5f);

            for (int i = 0; i < numberOfEvents; i++)
            {
                Camera.main.orthographicSize += 2;
                if (Camera.main.orthographicSize > newCameraSize)
                {
                    Camera.main.orthographicSize = newCameraSize;
                    OnZoom(Camera.main.orthographicSize);
                    break;
                }
                OnZoom(Camera.main.orthographicSize);
                yield return new WaitForSeconds(zoomSpeed);
            }

            recentlyZoomedOut = true;
        }
    }

	/// <summary>
	/// Slides the camera to the target in 30 equal steps, with input blocked. At a movement speed
	/// of 0.015 the waits add up to about 0.45 seconds of scaled time.
	/// </summary>
	public IEnumerator MoveToPosition(Vector3 cameraEndingPosition, float movementSpeed, bool updateCameraBorders)
    {
		Vector3 cameraStartingPosition = Camera.main.transform.position;

		blockPauseMenu = true;
		BlockAllSceneInput();

		int numberOfEvents = 30;

		for (int i = 0; i < numberOfEvents; i++)
        {
            Camera.main.transform.position = Vector3.Lerp(cameraStartingPosition, cameraEndingPosition, (i + 1) * (1f / numberOfEvents));

            yield return new WaitForSeconds(movementSpeed);
		}

		AllowAllSceneInput();

		blockPauseMenu = false;

		// Only the photo mode exit asks for the saved camera limits to be restored after the move.
		if (updateCameraBorders)
        {
			UpdateCameraBorders();
		}
        Camera.main.gameObject.GetComponent<TouchReadyCamera>().CheckFinalBackgroundElements();
	}

    /// <summary>
    /// Resets counters, the minimal height border and the undo history, blocks spawning and
    /// destruction, and stops the game. It then loads the saved data and refreshes the headline,
    /// danger display, deco limit and info display.
    /// </summary>
    public void StartLoadingProcess(int savegameId, int chapterToLoad)
    {   
        currencyCount = 0;
        specialItemsCount = 0;
        inGameMenuLogic.collectedEnergyItemsCount = 0;
        inGameMenuLogic.collectedBonusItemsCount = 0;

        if (minimalHeightBorder.activeSelf)
        {
            DeactivateMinimalHeightBorder();
        }

		gameObject.GetComponent<ObjectCreationLogic>().ResetUndoSequence();

		// Savegame ids 4 and above mark the scene as recently loaded.
		if (savegameId >= 4)
        {
			recentlyLoaded = true;
		}

        WorldDataHandler.worldDataHandler.activeSavegameId = savegameId;

        gameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        gameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
        StopGame();
		// The master menu is closed except during tutorial stages 1 and 2.
		if (WorldDataHandler.worldDataHandler.currentStage > 2 || !runBasicTutorial)
        {
			masterMenuButton.CloseMenuImmediately();
		}

		WorldDataHandler.worldDataHandler.LoadDataFromFile(chapterToLoad);

        // Savegame ids 2 and 3 load without showing the chapter headline.
        if (savegameId != 2 && savegameId != 3)
        {
			inGameMenuLogic.chapterHeadlineDisplay.SetActive(true);
			inGameMenuLogic.chapterHeadlineDisplay.GetComponent<HeadlineDisplay>().ShowChapterHeadlines(WorldDataHandler.worldDataHandler.currentChapter);
		}

		// The danger code is refreshed unless the stage starts a chapter other than the current
		// chapter's first stage. In chapter 1 at stage 21 with 20 stages per chapter, 21 is
		// neither above 100 nor stage 1, and (21 - 1) % 20 is 0, so the old code stays.
		if(WorldDataHandler.worldDataHandler.currentStage > (levelsPerChapter * 5) || WorldDataHandler.worldDataHandler.currentStage == GetChapterOffset(WorldDataHandler.worldDataHandler.currentChapter) + 1 || (WorldDataHandler.worldDataHandler.currentStage - 1) % levelsPerChapter != 0)
		{SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage);}

		UpdateDecoLimitsAndButtons(true);
        UpdateInfoDisplay();
    }

    /// <summary>
    /// Collects every fixed and active block and every old and new decoration by tag into
    /// WorldDataHandler's lists, then asks it to write them to file.
    /// </summary>
    public void StartSavingProcess(int savegameId, bool useAutoSave)
    {
		WorldDataHandler.worldDataHandler.activeSavegameId = savegameId;
        WorldDataHandler.worldDataHandler.completeBuildingBlockList.Clear();
        WorldDataHandler.worldDataHandler.completeDecorationBlockList.Clear();
        WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Fixed Building Block"));
        WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block"));
        WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("Old Decoration Block"));
        WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block"));
		WorldDataHandler.worldDataHandler.SaveDataToFile(useAutoSave);

        // Saving under id 2 clears the recently loaded mark set by loads with ids 4 and above.
        if(savegameId == 2)
        {
			recentlyLoaded = false;
		}
    }

    //Tutorial
    public void ActivateTutorialStep1()
    {
        if (bonusItemList.Count >= 2)
        {
            Vector3 tutorialPos = bonusItemList[0].transform.position;
            tutorialPos.x -= 1.3f;
            tutorialPos.y -= 0.1f;

            firstTutorialObject.transform.position = tutorialPos;
            firstTutorialObject.transform.rotation = Quaternion.Euler(0, 0, 0);

            tutorialPos = bonusItemList[1].transform.position;
            tutorialPos.x -= 1.3f;
            tutorialPos.y -= 0.1f;

            secondTutorialObject.transform.position = tutorialPos;
            secondTutorialObject.transform.rotation = Quaternion.Euler(0, 0, 0);

            firstTutorialObject.SetActive(true);
            secondTutorialObject.SetActive(true);

			tutorialText.GetComponent<Text>().text = "activate a\nmagic energy source...";
            tutorialText.SetActive(true);
            useTutorial = true;
            stageBorder.GetComponent<StageBorder>().DeactivateTutorial();
			playButton.ResetTutorial();
		}
	}

    /// <summary>
    /// Skips straight to step 3 when the border has already been touched; otherwise it points an
    /// arrow just above and right of the border.
    /// </summary>
    public void ActivateTutorialStep2()
    {
        if (stageBorder.GetComponent<StageBorder>().triggerCounter > 0)
        {
            stageBorder.GetComponent<StageBorder>().ActivateTutorial();
            ActivateTutorialStep3();
        }
        else
        {
            Vector3 tutorialPos = stageBorder.transform.position;
            tutorialPos.x += 0.9f;
            tutorialPos.y += 1;

            firstTutorialObject.transform.position = tutorialPos;
            firstTutorialObject.transform.rotation = Quaternion.Euler(0, 0, 270);

            firstTutorialObject.SetActive(true);
            secondTutorialObject.SetActive(false);

			tutorialText.GetComponent<Text>().text = "reach the line...";
            tutorialText.SetActive(true);

            stageBorder.GetComponent<StageBorder>().ActivateTutorial();
			playButton.ResetTutorial();
		}
	}

    /// <summary>
    /// Hands the tutorial to the play button and hides the arrows and hint.
    /// </summary>
    public void ActivateTutorialStep3()
    {
        playButton.ActivateTutorial();
        firstTutorialObject.SetActive(false);
        secondTutorialObject.SetActive(false);
        tutorialText.SetActive(false);
    }

    public void DeactivateTutorial()
    {
        useTutorial = false;
        runBasicTutorial = false;
        firstTutorialObject.SetActive(false);
        secondTutorialObject.SetActive(false);
        tutorialText.SetActive(false);

        if(WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
			tutorialCounter.SetActive(false);
		}
    }

    //New Tutorial
	public void StartBasicTutorial()
    {
		if(undoButton.tutorialActive)
        {
			undoButton.tutorialObject.SetActive(false);
			undoButton.tutorialActive = false;
		}
		if(bonusMenuButton.presentTutorialActive)
        {
			bonusMenuButton.secondTutorialObject.SetActive(false);
			bonusMenuButton.presentTutorialActive = false;
		}
		if (photoButton.photoTutorialActive)
        {
			photoButton.firstTutorialObject.SetActive(false);
			photoButton.photoTutorialActive = false;
		}

		foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList) {

            buttonScript.DeactivateButton();
        }

		masterMenuButton.ActivateTutorial();

        if(WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
			tutorialCounter.transform.GetChild(0).GetComponent<Text>().text = "Tutorial - 1/3";
			tutorialCounter.SetActive(true);
		}
	}

    /// <summary>
    /// Turns off every tutorial part, resets the step to 0 and re-enables every main and bonus menu
    /// button. Spawning is unblocked only when allowInput is true.
    /// </summary>
    public void EndBasicTutorial(bool allowInput)
    {
        DeactivateTutorial();
        masterMenuButton.DeactivateTutorial();
        menuButton.DeactivateBasicTutorial();
        bonusMenuButton.DeactivateBasicTutorial();
        playButton.DeactivateTutorial();
        photoButton.DeactivateBasicTutorial();

        stageBorder.GetComponent<StageBorder>().DeactivateTutorial();

        if (allowInput)
        {
            gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = false;
        }
		currentTutorialStep = 0;

		foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList) {
            buttonScript.ActivateButton(false);
            buttonScript.DeactivateTutorial();
		}

		foreach (AdvancedBuildingBlockButton buttonScript in bonusMenuButton.buttonList)
        {
			buttonScript.ActivateButton(false);
			buttonScript.DeactivateTutorial();
		}

		if (WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
			thirdTutorialObject.SetActive(false);
			fourthTutorialObject.SetActive(false);
		}
    }

    /// <summary>
    /// Acts only on specific step values. Each handled value is raised by one, and the values in
    /// between are advanced elsewhere. Odd transitions mostly hide the hint and switch which single
    /// button is enabled, while the following value shows the arrow and text for the new task.
    /// </summary>
    public void ActivateNewTutorialStep()
    {
        gameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = false; //each tutorial step lets the player spawn and delete again
        // First step: an arrow at the stage-1 area and the instruction to reach the line.
        if(currentTutorialStep == 0)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-1.96f, 16f, -3);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\nbasic blocks...";
			tutorialText.GetComponent<Text>().text = "spawn blocks until\nyou reach the line...";
            tutorialText.SetActive(true);
        }else if(currentTutorialStep == 11)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

            foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Half Block Button"))
                {
                    buttonScript.ActivateButton(true);
                    buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 12)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-0.7f, 10.15f, -3);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\nshort blocks...";
			tutorialText.GetComponent<Text>().text = "stabilize your tower\nwith short blocks...";
			tutorialText.SetActive(true);
        }else if(currentTutorialStep == 23)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

			playButton.ActivateTutorial();
			firstTutorialObject.SetActive(false);
			secondTutorialObject.SetActive(false);
			tutorialText.SetActive(false);
		}else if(currentTutorialStep == 24)
        {
			currentTutorialStep++;

            if (WorldDataHandler.worldDataHandler.currentWorld == 1)
            {
				tutorialCounter.transform.GetChild(0).GetComponent<Text>().text = "Tutorial - 2/3";
				tutorialCounter.SetActive(true);
			}

			foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Half Block Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Medium Pillar Button"))
                {
                    buttonScript.DeactivateButton();
                }
            }

			firstTutorialObject.transform.position = new Vector3(-0.692f, 13.4f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "delete some\nfixed blocks...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
        }else if(currentTutorialStep == 26)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-0.692f, 14.484f, -3f);
		}else if(currentTutorialStep == 28)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

            foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
					buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 29)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-0.32f, 13.395f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\nbasic blocks...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.GetComponent<Text>().text = "now you can anchor\nnew blocks in the\nfixed part...";
            tutorialText.SetActive(true);
        }else if(currentTutorialStep == 38)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

            foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Medium Pillar Button"))
                {
                    buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 39)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-2.41f, 18.72f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\npillars...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
        }else if(currentTutorialStep == 44)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);

			foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }
                else if (buttonScript.name.Equals("Medium Pillar Button"))
                {
					buttonScript.DeactivateButton();
                }
            }
        }else if(currentTutorialStep == 45)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-1.16f, 23.6f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\nbasic blocks...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
            // The third and fourth tutorial objects are hidden from this step on.
            thirdTutorialObject.SetActive(false);
            fourthTutorialObject.SetActive(false);
        }else if(currentTutorialStep == 52)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

            foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Half Block Button"))
                {
                    buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 53)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-0.7f, 20.44f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\nshort blocks...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
        }else if(currentTutorialStep == 58)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

			playButton.ActivateTutorial();
			firstTutorialObject.SetActive(false);
			secondTutorialObject.SetActive(false);
			tutorialText.SetActive(false);
		}
		else if(currentTutorialStep == 59)
        {
			currentTutorialStep++;

            if (WorldDataHandler.worldDataHandler.currentWorld == 1)
            {
				tutorialCounter.transform.GetChild(0).GetComponent<Text>().text = "Tutorial - 3/3";
				tutorialCounter.SetActive(true);
			}

			foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Half Block Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Large Double Pillar Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Medium Roof Button"))
                {
                    buttonScript.DeactivateButton();
                }
            }

			firstTutorialObject.transform.position = new Vector3(-0.7f, 21.53f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "delete this\nfixed block...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
        }else if(currentTutorialStep == 61)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

            foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Large Double Pillar Button"))
                {
					buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 62)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(-1.96f, 23.4f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn a\n large pillar...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
		}else if(currentTutorialStep == 64)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

			foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
					buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }else if (buttonScript.name.Equals("Large Double Pillar Button"))
                {
					buttonScript.DeactivateButton();
                }
            }
        }else if(currentTutorialStep == 65)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(0.5f, 21.52f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn some\nbasic blocks...";
			tutorialText.GetComponent<Text>().text = "look around to find\nall spawning points...";
			tutorialText.GetComponent<Text>().text = "";
			tutorialText.SetActive(true);
        }else if(currentTutorialStep == 81)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

            foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Standard Button"))
                {
                    buttonScript.DeactivateButton();
                }
                else if (buttonScript.name.Equals("Medium Roof Button"))
                {
                    // The roof button is enabled with false, unlike the other steps, which pass
                    // true.
                    buttonScript.ActivateButton(false);
					buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 82)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(0.5f, 24f, -3f);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "spawn a\nroof...";
			tutorialText.GetComponent<Text>().text = "always place\nred numbered items\nabove the red line...";
			tutorialText.SetActive(true);
			// The camera moves to show the red line; the saved camera limits are not restored
			// afterwards.
			StartCoroutine(MoveToPosition(new Vector3(0.055f, 30.75f, Camera.main.transform.position.z), 0.015f, false));
        }else if(currentTutorialStep == 84)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

			foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Medium Roof Button"))
                {
					buttonScript.DeactivateButton();
                }
            }

			// Unlocks the bonus menu button and starts its tutorial so flying blocks can be chosen
			// next.
			masterMenuButton.bonusMenuButtonGameObject.GetComponent<MenuButton>().tutorialLock = false;
			masterMenuButton.bonusMenuButtonGameObject.GetComponent<MenuButton>().ActivateBasicTutorial();
        }else if(currentTutorialStep == 85)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(3.964f, 30.761f, -3);
            firstTutorialObject.SetActive(true);
			tutorialText.GetComponent<Text>().text = "use flying blocks to\nexpand your reach...";
			tutorialText.SetActive(true);
			// Moves the camera sideways to show where the flying block helps.
			StartCoroutine(MoveToPosition(new Vector3(3.8f, 30.75f, Camera.main.transform.position.z), 0.015f, false));
		}
		else if(currentTutorialStep == 87)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

			foreach (AdvancedBuildingBlockButton buttonScript in bonusMenuButton.buttonList)
            {
                if (buttonScript.name.Equals("Big Floating Block Button"))
                {
					buttonScript.DeactivateButton();
                }
            }

			foreach (AdvancedBuildingBlockButton buttonScript in menuButton.buttonList)
            {
                if (buttonScript.name.Equals("Half Block Button"))
                {
					buttonScript.ActivateButton(true);
					buttonScript.ActivateTutorial();
                }
            }
        }else if(currentTutorialStep == 88)
        {
			currentTutorialStep++;

			firstTutorialObject.transform.position = new Vector3(3.524f, 35f, -3f);
            firstTutorialObject.SetActive(true);

			tutorialText.GetComponent<Text>().text = "";
            tutorialText.SetActive(true);
        }else if(currentTutorialStep == 92)
        {
			currentTutorialStep++;

			firstTutorialObject.SetActive(false);
			tutorialText.SetActive(false);

			playButton.ActivateTutorial();
			firstTutorialObject.SetActive(false);
			secondTutorialObject.SetActive(false);
			tutorialText.SetActive(false);
		}
    }

    /// <summary>
    /// The current alphaValue is applied when the border appears, so it matches the fade of the
    /// main border.
    /// </summary>
    public void ActivateMinimalHeightBorder()
    {
        minimalHeightBorder.SetActive(true);
        HandleBorderAlpha(minimalHeightBorder);
    }

    public void DeactivateMinimalHeightBorder()
    {
        minimalHeightBorder.SetActive(false);
    }

    /// <summary>
    /// Places the camera for the current world and chapter, usually 80 units above the bottom
    /// limit, at size 80. That is just below photoStartFadeSize, so photo mode stays closed while
    /// overlays are fully hidden.
    /// </summary>
    public void RepositionCamera()
    {
        float newCameraX = 0f;
        float newCameraY = 0f;

		if(WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
			switch (WorldDataHandler.worldDataHandler.currentChapter)
            {
				case 1: {
                        newCameraX = -2f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
					}
				case 2: {
                        newCameraX = -78f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
					}
				case 3: {
                        newCameraX = -2f;
                        newCameraY = currentBottomCameraBorder + 80f;
						break;
					}
				case 4: {
                        newCameraX = -2f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
					}
				case 5: {
                        newCameraX = -2f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
					}
				case 6: {
                        newCameraX = -2f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
					}
				default: {
                        newCameraX = -2f;
                        newCameraY = currentBottomCameraBorder + 80f;
						break;
					}
			}
		}
		else if(WorldDataHandler.worldDataHandler.currentWorld == 2)
        {
			switch (WorldDataHandler.worldDataHandler.currentChapter)
            {
                case 1:
                    {
                        newCameraX = -236f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
                    }
                case 2:
                    {
                        newCameraX = -191f;
                        newCameraY = 401f;
                        break;
                    }
                case 3:
                    {
                        newCameraX = -236f;
                        newCameraY = 848f;
                        break;
                    }
                case 4:
                    {
                        newCameraX = -22f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
                    }
                case 5:
                    {
                        newCameraX = -222f;
                        newCameraY = 1609f;
                        break;
                    }
                case 6:
                    {
                        newCameraX = -143f;
                        newCameraY = 1947f;
                        break;
                    }
                default:
                    {
                        newCameraX = -236f;
                        newCameraY = currentBottomCameraBorder + 80f;
                        break;
                    }
            }
        }

        Camera.main.transform.position = new Vector3(newCameraX, newCameraY, -10);
        Camera.main.orthographicSize = 80f;
        alphaValue = 0f;
        textAlphaValue = alphaValue;
        FadeAllFadingObjects();
	}

    /// <summary>
    /// Changes chapter. It stores the current chapter when saveChapter is true, then rebuilds the
    /// new one from stored data or starts it empty. Stage-0 distribution restores any carried-over
    /// red roof, and the method finishes by updating limits, camera, danger display and border
    /// state.
    /// </summary>
    public void SwitchChapter(int newChapter, bool loadChapter, bool saveChapter)
    {
        WorldDataHandler.worldDataHandler.constructionDelayed = false;
        inGameMenuLogic.chapterHeadlineDisplay.SetActive(true);
        inGameMenuLogic.chapterHeadlineDisplay.GetComponent<HeadlineDisplay>().ShowChapterHeadlines(newChapter);

        if (masterMenuButton.mainMenuDisplayed)
        {
            masterMenuButton.HandleMasterMenu(false);
			masterMenuButton.refreshChildMenus = true;
        }

        if (saveChapter)
        {
            WorldDataHandler.worldDataHandler.completeBuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.completeDecorationBlockList.Clear();
            WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Fixed Building Block"));
            WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block"));
            WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("Old Decoration Block"));
            WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block"));
            WorldDataHandler.worldDataHandler.StoreChapterInformation(WorldDataHandler.worldDataHandler.currentChapter);
        }

        WorldDataHandler.worldDataHandler.currentChapter = newChapter;

        // Only chapters already reached can be rebuilt from stored information; otherwise the
        // scene is cleared, counters reset and fresh bonus items spawned.
        if (loadChapter && newChapter <= WorldDataHandler.worldDataHandler.reachedChapter)
        {
            BuildChapter(newChapter);
            chapterSwitchSignal = 2;
        }
        else
        {
			WorldDataHandler.worldDataHandler.ClearScene();
            currencyCount = 0;
            specialItemsCount = 0;
            inGameMenuLogic.collectedEnergyItemsCount = 0;
            inGameMenuLogic.collectedBonusItemsCount = 0;

            if (WorldDataHandler.worldDataHandler.currentChapter < 6)
			{
				DistributeBonusItems(WorldDataHandler.worldDataHandler.currentStage, false);
			}

            chapterSwitchSignal = 1;

            // A chapter started empty begins with no carried-over bonus items.
            if (newChapter < 6)
            {
                SetChapterBonusItemOverflow(newChapter, 0);
            }
        }

        // Chapter 6 carries at least the sum of chapters 1 to 5. With 2, 0, 1, 3 and 1 carried, it
        // gets 7 unless its own count is already higher.
        if (newChapter == 6)
        {
            int bonusItemOverflowTemp = 0;
            for (int i = 1; i < newChapter; i++)
            {
                bonusItemOverflowTemp += GetChapterBonusItemOverflow(i);
            }

            if (GetChapterBonusItemOverflow(newChapter) < bonusItemOverflowTemp)
            {
                SetChapterBonusItemOverflow(newChapter, bonusItemOverflowTemp);
            }
        }

		// Stage 0 skips the random type draws but restores the red roof recorded in
		// lastLevelHadRed.
		DistributeBuildingBlocks(0);

        if (newChapter > WorldDataHandler.worldDataHandler.reachedChapter)
        {
            WorldDataHandler.worldDataHandler.reachedChapter = newChapter;
        }

        SetChapterBorders(newChapter);

        if (currentTopCameraBorder > WorldDataHandler.worldDataHandler.worldTopCameraBorder)
        {
            WorldDataHandler.worldDataHandler.worldTopCameraBorder = currentTopCameraBorder;
        }
        // Zooming out to one unit below the photo band shows the whole chapter without opening
        // photo mode.
        StartCoroutine(ZoomOutToSize(photoStartFadeSize - 1, 0.015f));

        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);

        // The danger display shows only when the current stage lies within or before the new
        // chapter's range, or beyond stage 100. Switching to chapter 1 while at stage 45 passes
        // -1, which matches no level and hides it.
        if ((newChapter*levelsPerChapter) >= WorldDataHandler.worldDataHandler.currentStage || WorldDataHandler.worldDataHandler.currentStage > 100)
        {
            SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage);
        }
        else
        {
            SetLevelDangerCodeAndDisplay(-1);
        }

        Camera.main.gameObject.GetComponent<TouchReadyCamera>().CheckFinalBackgroundElements();
        HandleStageBorderStatus();
		UpdateInfoDisplay();

		if (WorldDataHandler.worldDataHandler.reachedChapter > 1 && !masterPhotoLoadButton.photoLoadMenuOpen)
        {
			masterPhotoLoadButton.GetComponent<GUITexture>().color = masterPhotoLoadButton.highlightColor;
		}
	}

    /// <summary>
    /// Clears the chapter and sets the stage to its first level, then takes the chapter's points
    /// off the world total and zeroes them. Carried-over items are reset, chapter 6 receiving the
    /// sum of chapters 1 to 5, before bonus items and blocks are redistributed and the camera is
    /// reset.
    /// </summary>
    public void ResetChapter(int chapter)
    {
        if (masterMenuButton.mainMenuDisplayed)
        {
			masterMenuButton.HandleMasterMenu(false);
			masterMenuButton.refreshChildMenus = true;
		}

		WorldDataHandler.worldDataHandler.ClearScene();
		// The first stage of chapter 3 with 20 stages per chapter is 1 + 40 = 41.
		WorldDataHandler.worldDataHandler.currentStage = 1 + GetChapterOffset(chapter);

		HandleStageBorderPosition(WorldDataHandler.worldDataHandler.currentStage, false);
        
        if(minimalHeightBorder.activeSelf)
        {
            DeactivateMinimalHeightBorder();
        }

		gameObject.GetComponent<ObjectCreationLogic>().ResetUndoSequence();
		gameObject.GetComponent<ObjectCreationLogic>().ResetActiveButton();
		WorldDataHandler.worldDataHandler.worldPoints = WorldDataHandler.worldDataHandler.worldPoints - GetChapterPoints(chapter);
		SetChapterPoints(chapter, 0);

        if (chapter == 6)
        {
            int bonusItemOverflowTemp = 0;
            for (int i = 1; i < chapter; i++)
            {
                bonusItemOverflowTemp += GetChapterBonusItemOverflow(i);
            }
            
            SetChapterBonusItemOverflow(chapter, bonusItemOverflowTemp);
        }
        else
        {
            SetChapterBonusItemOverflow(chapter, 0);
        }

        currencyCount = 0;
		specialItemsCount = 0;
        inGameMenuLogic.collectedEnergyItemsCount = 0;
        inGameMenuLogic.collectedBonusItemsCount = 0;

        if (WorldDataHandler.worldDataHandler.currentChapter < 6)
		{
			DistributeBonusItems(WorldDataHandler.worldDataHandler.currentStage, false);
		}

		DistributeBuildingBlocks(0);

        // The headline is not shown while the danger screen is open.
        if (!inGameMenuLogic.dangerScreen.activeSelf)
        {
			inGameMenuLogic.chapterHeadlineDisplay.SetActive(true);
			inGameMenuLogic.chapterHeadlineDisplay.GetComponent<HeadlineDisplay>().ShowChapterHeadlines(WorldDataHandler.worldDataHandler.currentChapter);
		}

		SetLevelDangerCodeAndDisplay(WorldDataHandler.worldDataHandler.currentStage);
		HandleStageBorderStatus();
		UpdateInfoDisplay();
        RepositionCamera();
	}

    /// <summary>
    /// Clears the scene, resets counters and the undo history, and blocks spawning and destruction
    /// before loading the stored chapter.
    /// </summary>
    public void BuildChapter(int chapter)
    {
		WorldDataHandler.worldDataHandler.ClearScene();

		currencyCount = 0;
        specialItemsCount = 0;
        inGameMenuLogic.collectedEnergyItemsCount = 0;
        inGameMenuLogic.collectedBonusItemsCount = 0;

		if (minimalHeightBorder.activeSelf)
        {
			DeactivateMinimalHeightBorder();
		}

		gameObject.GetComponent<ObjectCreationLogic>().ResetUndoSequence();
        gameObject.GetComponent<ObjectCreationLogic>().ResetActiveButton();
        gameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        gameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
        StopGame();
        if (WorldDataHandler.worldDataHandler.currentStage > 2 || !runBasicTutorial)
        {
			masterMenuButton.CloseMenuImmediately();
		}

		WorldDataHandler.worldDataHandler.LoadChapterInformation(chapter, false);
	}

    /// <summary>
    /// Resets the camera limits to chapter 1 values with a ceiling of 254. Both the saved copies
    /// and the world-wide top limit are overwritten.
    /// </summary>
    public void ResetCameraBorders()
    {
        currentBottomCameraBorder = -43f;
        chapterTopCameraBorder = 254f;
        topCameraBorderOffset = 117f;

        CalculateCurrentTopCameraBorder(stageBorder.transform.position.y);
        tempBottomCameraBorder = currentBottomCameraBorder;
		tempTopCameraBorder = currentTopCameraBorder;
        WorldDataHandler.worldDataHandler.worldTopCameraBorder = currentTopCameraBorder;
    }

    /// <summary>
    /// Number of stages before the chapter: (chapter - 1) x levelsPerChapter for chapters 1 to 6.
    /// Chapter 3 with 20 stages per chapter gives 40, and any other value gives 0.
    /// </summary>
    public int GetChapterOffset(int chapter)
    {
        int offsetTemp = 0;

        switch (chapter)
        {
            case 1:
                {
                    offsetTemp = 0;
                    break;
                }
            case 2:
                {
                    offsetTemp = levelsPerChapter;
                    break;
                }
            case 3:
                {
                    offsetTemp = levelsPerChapter*2;
                    break;
                }
            case 4:
                {
                    offsetTemp = levelsPerChapter*3;
                    break;
                }
            case 5:
                {
                    offsetTemp = levelsPerChapter*4;
                    break;
                }
            case 6:
                {
                    offsetTemp = levelsPerChapter*5;
                    break;
                }
            default:
                {

                    offsetTemp = 0;
                    break;
                }
        }

        return offsetTemp;
    }

    /// <summary>
    /// Reads the points total of chapters 1 to 6; any other number reads chapter 1.
    /// </summary>
    public int GetChapterPoints(int chapter)
    {
        int pointsTemp = 0;

        switch (chapter)
        {
            case 1:
                {
                    pointsTemp = WorldDataHandler.worldDataHandler.chapter1Points;
                    break;
                }
            case 2:
                {
                    pointsTemp = WorldDataHandler.worldDataHandler.chapter2Points;
                    break;
                }
            case 3:
                {
                    pointsTemp = WorldDataHandler.worldDataHandler.chapter3Points;
                    break;
                }
            case 4:
                {
                    pointsTemp = WorldDataHandler.worldDataHandler.chapter4Points;
                    break;
                }
            case 5:
                {
                    pointsTemp = WorldDataHandler.worldDataHandler.chapter5Points;
                    break;
                }
            case 6:
                {
                    pointsTemp = WorldDataHandler.worldDataHandler.chapter6Points;
                    break;
                }
            default:
                {

                    pointsTemp = WorldDataHandler.worldDataHandler.chapter1Points;
                    break;
                }
        }

        return pointsTemp;
    }

    /// <summary>
    /// Writes the points total of chapters 1 to 6; any other number writes chapter 1.
    /// </summary>
    public void SetChapterPoints(int chapter, int points)
    {
        switch (chapter)
        {
            case 1:
                {
                    WorldDataHandler.worldDataHandler.chapter1Points = points;
                    break;
                }
            case 2:
                {
                    WorldDataHandler.worldDataHandler.chapter2Points = points;
                    break;
                }
            case 3:
                {
                    WorldDataHandler.worldDataHandler.chapter3Points = points;
                    break;
                }
            case 4:
                {
                    WorldDataHandler.worldDataHandler.chapter4Points = points;
                    break;
                }
            case 5:
                {
                    WorldDataHandler.worldDataHandler.chapter5Points = points;
                    break;
                }
            case 6:
                {
                    WorldDataHandler.worldDataHandler.chapter6Points = points;
                    break;
                }
            default:
                {

                    WorldDataHandler.worldDataHandler.chapter1Points = points;
                    break;
                }
        }
    }

    /// <summary>
    /// Reads the chapter's carried-over bonus items; numbers outside 1 to 6 read chapter 1.
    /// </summary>
    int GetChapterBonusItemOverflow(int chapter)
    {
        int overflowAmount = 0;

        switch (chapter)
        {
            case 1:
                {
                    overflowAmount = WorldDataHandler.worldDataHandler.chapter1BonusItemOverflow;
                    break;
                }
            case 2:
                {
                    overflowAmount = WorldDataHandler.worldDataHandler.chapter2BonusItemOverflow;
                    break;
                }
            case 3:
                {
                    overflowAmount = WorldDataHandler.worldDataHandler.chapter3BonusItemOverflow;
                    break;
                }
            case 4:
                {
                    overflowAmount = WorldDataHandler.worldDataHandler.chapter4BonusItemOverflow;
                    break;
                }
            case 5:
                {
                    overflowAmount = WorldDataHandler.worldDataHandler.chapter5BonusItemOverflow;
                    break;
                }
            case 6:
                {
                    overflowAmount = WorldDataHandler.worldDataHandler.chapter6BonusItemOverflow;
                    break;
                }
            default:
                {

                    overflowAmount = WorldDataHandler.worldDataHandler.chapter1BonusItemOverflow;
                    break;
                }
        }

        return overflowAmount;
    }

    /// <summary>
    /// Writes the chapter's carried-over bonus items; numbers outside 1 to 6 write chapter 1.
    /// </summary>
    void SetChapterBonusItemOverflow(int chapter, int value)
    {
        switch (chapter)
        {
            case 1:
                {
                    WorldDataHandler.worldDataHandler.chapter1BonusItemOverflow = value;
                    break;
                }
            case 2:
                {
                    WorldDataHandler.worldDataHandler.chapter2BonusItemOverflow = value;
                    break;
                }
            case 3:
                {
                    WorldDataHandler.worldDataHandler.chapter3BonusItemOverflow = value;
                    break;
                }
            case 4:
                {
                    WorldDataHandler.worldDataHandler.chapter4BonusItemOverflow = value;
                    break;
                }
            case 5:
                {
                    WorldDataHandler.worldDataHandler.chapter5BonusItemOverflow = value;
                    break;
                }
            case 6:
                {
                    WorldDataHandler.worldDataHandler.chapter6BonusItemOverflow = value;
                    break;
                }
            default:
                {

                    WorldDataHandler.worldDataHandler.chapter1BonusItemOverflow = value;
                    break;
                }
        }
    }

    /// <summary>
    /// Colours the active border by the stage's position within its chapter. Type 1 is the darker
    /// line colour and type 2 the brighter text colour, in bands for stages 1 to 5, 6 to 10, 11 to
    /// 15 and 16 onward; a remainder of 0, the chapter's last stage, falls in the last band for
    /// type 1 and has its own colour for type 2.
    /// </summary>
    Color GetActiveColor(int type)
    {
        Color tempColor = new Color(0f, 0.25f, 0.25f);
        // With 20 stages per chapter, stage 27 gives 7, which falls in the 6 to 10 band.
        int stageInChapter = WorldDataHandler.worldDataHandler.currentStage % levelsPerChapter;
        if (type == 1)
        {
            if (stageInChapter == 0 || ( stageInChapter > 15))
            {
                tempColor = new Color(0.25f, 0f, 0.125f);
            }
            else if (stageInChapter > 10)
            {
                tempColor = new Color(0.25f, 0.22f, 0f);       
            }
            else if (stageInChapter > 5)
            {
                tempColor = new Color(0.125f, 0f, 0.25f);
            }
            else
            {
                tempColor = new Color(0f, 0.25f, 0.25f);
            }
        }
        else if (type == 2)
        {
            switch (stageInChapter)
            {
                case 1: tempColor = new Color(0f, 0.75f, 0.75f); break;
                case 2: tempColor = new Color(0f, 0.75f, 0.75f); break;
                case 3: tempColor = new Color(0f, 0.75f, 0.75f); break;
                case 4: tempColor = new Color(0f, 0.75f, 0.75f); break;
                case 5: tempColor = new Color(0f, 0.75f, 0.75f); break;
                case 6: tempColor = new Color(0.625f, 0.34375f, 1f); break;
                case 7: tempColor = new Color(0.625f, 0.34375f, 1f); break;
                case 8: tempColor = new Color(0.625f, 0.34375f, 1f); break;
                case 9: tempColor = new Color(0.625f, 0.34375f, 1f); break;
                case 10: tempColor = new Color(0.625f, 0.34375f, 1f); break;
                case 11: tempColor = new Color(0.875f, 0.67f, 0.2148f); break;
                case 12: tempColor = new Color(0.875f, 0.67f, 0.2148f); break;
                case 13: tempColor = new Color(0.875f, 0.67f, 0.2148f); break;
                case 14: tempColor = new Color(0.875f, 0.67f, 0.2148f); break;
                case 15: tempColor = new Color(0.875f, 0.67f, 0.2148f); break;
                case 16: tempColor = new Color(0.8281f, 0f, 0.3332f); break;
                case 17: tempColor = new Color(0.8281f, 0f, 0.3332f); break;
                case 18: tempColor = new Color(0.8281f, 0f, 0.3332f); break;
                case 19: tempColor = new Color(0.8281f, 0f, 0.3332f); break;
                case 0: tempColor = new Color(0f, 1f, 0.79f); break;
                default: tempColor = new Color(0f, 0.75f, 0.75f); break;
            }
        }

        return tempColor;
    }

    /// <summary>
    /// Sets levelDangerCode from fixed level lists per world and shows the matching texture, or
    /// hides the display when the level is in no list. Passing -1 always clears the code.
    /// </summary>
    public void SetLevelDangerCodeAndDisplay(int level)
    {
        if(WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
            if (level == 21 || level == 22 || (level >= 26 && level <= 30))
            {
                levelDangerCode = 1;
                dangerDisplay.gameObject.SetActive(true);
                dangerDisplay.SetNewTexture(levelDangerCode);
            }
            else if (level == 42 || level == 46 || level == 47 || level == 52 || level == 53 || level == 54 || level == 56 || level == 57 || level == 58)
            {
                levelDangerCode = 2;
                dangerDisplay.gameObject.SetActive(true);
                dangerDisplay.SetNewTexture(levelDangerCode);
            }
            else if (level > 80 && level <= 100)
            {
                levelDangerCode = 3;
                dangerDisplay.gameObject.SetActive(true);
                dangerDisplay.SetNewTexture(levelDangerCode);
            }
            else
            {
                levelDangerCode = 0;
                dangerDisplay.gameObject.SetActive(false);
            }
        }else if(WorldDataHandler.worldDataHandler.currentWorld == 2)
        {
            if (level > 20 && level <= 33)
            {
                levelDangerCode = 4;
                dangerDisplay.gameObject.SetActive(true);
                dangerDisplay.SetNewTexture(levelDangerCode);
            }
            else if ((level >= 42 && level <= 45) || (level == 47 || level == 48 || level == 57 || level == 58))
            {
                levelDangerCode = 1;
                dangerDisplay.gameObject.SetActive(true);
                dangerDisplay.SetNewTexture(levelDangerCode);
            }
            else if (level == 86 || level == 88 || level == 89 || level == 92 || level == 95 || level == 96 || level == 97)
            {
                levelDangerCode = 5;
                dangerDisplay.gameObject.SetActive(true);
                dangerDisplay.SetNewTexture(levelDangerCode);
            }
            else
            {
                levelDangerCode = 0;
                dangerDisplay.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets the countdown to the length for the current world, chapter and tutorial state, and
    /// also refreshes the shown number and the remaining time. It has to run before a simulation
    /// starts so Update counts down from the full time.
    /// </summary>
    public void UpdateCountdownDuration()
    {
        counterTime = 5f;

        if (WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
            // World 1 chapter 1 is shortest: 4 seconds on tutorial stage 1, 3 on later tutorial
            // stages and 2 outside the tutorial. Chapters 2 and 3 get 3 seconds, 4 and 5 get 4,
            // and chapter 6 keeps the default 5.
            if (WorldDataHandler.worldDataHandler.currentChapter == 1)
            {
                if (runBasicTutorial)
                {
                    if (WorldDataHandler.worldDataHandler.currentStage == 1)
                    {
                        counterTime = 4f;
                    }
                    else
                    {
                        counterTime = 3f;
                    }
                }
                else
                {
                    counterTime = 2f;
                }
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 2)
            {
                counterTime = 3f;
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 3)
            {
                counterTime = 3f;
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 4)
            {
                counterTime = 4f;
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 5)
            {
                counterTime = 4f;
            }
        }else if(WorldDataHandler.worldDataHandler.currentWorld >= 2)
        {
            if (WorldDataHandler.worldDataHandler.currentChapter == 1)
            {
                counterTime = 3f;
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 2)
            {
                counterTime = 3f;
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 3)
            {
                counterTime = 4f;
            }
            else if (WorldDataHandler.worldDataHandler.currentChapter == 4)
            {
                counterTime = 4f;
            }
        }
        // The displayed number starts at the whole seconds of counterTime, so a 3-second run shows
        // 3, 2, 1 and then 0.
        currentCountdownValue = (int)counterTime;
        countdown.GetComponent<GUIText>().text = counterTime.ToString("0");
        simulationTimeLeft = counterTime;
    }
}

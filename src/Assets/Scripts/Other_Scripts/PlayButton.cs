/*
 * Runs the play button that starts a stage's physics simulation. Pressing tints the button and
 * sets blocking flags on ObjectCreationLogic, and releasing restores the color. A full click does
 * one of two things. If stage blocks remain, or the simulation is already running, it only resets
 * those flags. Otherwise it starts the simulation: it hands the active blocks to TimerLogic,
 * begins saving and releases the movable blocks to physics. It also locks the menus, starts any
 * danger-level hazard, sets up tutorial camera targets and the countdown, and marks the simulation
 * started. Start must run first, because every handler uses the objects it finds by name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;



public class PlayButton : MonoBehaviour {

    /// <summary>
    /// Found by name in Start; every handler reads TimerLogic and ObjectCreationLogic from this
    /// object.
    /// </summary>
    private GameObject scriptsGameObject;
    private GameObject menuButtonGameObject;
    private GameObject bonusMenuButtonGameObject;
    private GameObject masterMenuButtonGameObject;
    /// <summary>
    /// Set by ActivateTutorial and cleared by ResetTutorial and DeactivateTutorial; when true, the
    /// next simulation start also runs the tutorial steps.
    /// </summary>
    private bool useTutorial = false;
    /// <summary>
    /// Reused on each start; it is cleared, refilled and then given to TimerLogic as the same list
    /// object.
    /// </summary>
    private List<GameObject> buildingBlockList = new List<GameObject>();
    public float initialTime = 5f;
    public float stageSteppingHeight = 5f;
    /// <summary>
    /// Captured in Start from the button's own GUITexture and restored on mouse up.
    /// </summary>
    private Color unmarkedColor;
    private Color activeColor;
    public GameObject firstTutorialObject;
    /// <summary>
    /// While true, a click only sets the spawn and destruction blocks on press, and
    /// OnMouseUpAsButton does nothing. ResetTutorial sets it.
    /// </summary>
    public bool tutorialLock = false;

	// Use this for initialization
	void Start () {
        scriptsGameObject = GameObject.Find("Scripts");
        menuButtonGameObject = GameObject.Find("Menu Button");
        bonusMenuButtonGameObject = GameObject.Find("Bonus Menu Button");
        masterMenuButtonGameObject = GameObject.Find("Master Menu Button");
        // Both colors are read once here, so later changes to TimerLogic.activeButtonColor don't
        // reach this button.
        unmarkedColor = this.gameObject.GetComponent<GUITexture>().color;
        activeColor = scriptsGameObject.GetComponent<TimerLogic>().activeButtonColor;
    }

    private void OnMouseDown()
    {
        if (tutorialLock == false)
        {
            // Set only for the duration of the press; both non-starting click branches clear it
            // again.
            scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = true;
        }
        else
        {
            // While the tutorial lock holds, pressing blocks spawning and destruction but nothing
            // else.
            scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
            scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
        }

        this.gameObject.GetComponent<GUITexture>().color = activeColor;
    }



    private void OnMouseUp()
    {

        this.gameObject.GetComponent<GUITexture>().color = unmarkedColor;
    }



    private void OnMouseUpAsButton()
    {
        // With the tutorial lock set, a completed click is ignored entirely.
        if (tutorialLock == false)
        {
            // This is used if standing spaces are still available, and the play button usage will only allow for building blocks to be made unstoppable
            if (WorldDataHandler.worldDataHandler.blocksLeftInStage > 0)
            {
                // Blocks remain to be placed, so the click cannot start the simulation; it only
                // switches the press flag to ordinary blocking.
                scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = false;
                scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
                scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
            }
            else if (scriptsGameObject.GetComponent<TimerLogic>().simulationStarted == false && scriptsGameObject.GetComponent<TimerLogic>().gameStopped == false)
            {
                // ResetTutorial clears useTutorial, so whether the tutorial ran is captured here
                // for the camera setup further down.
                bool activateNoticeWindow = false;
                scriptsGameObject.GetComponent<ObjectCreationLogic>().ResetUndoSequence();

                if (useTutorial == true)
                {
                    activateNoticeWindow = true;

                    // Stage 3 closes the basic tutorial through TimerLogic and keeps the tutorial
                    // state. Other stages call ResetTutorial, which sets tutorialLock, so later
                    // clicks are ignored.
                    if (WorldDataHandler.worldDataHandler.currentStage == 3)
                    {
                        scriptsGameObject.GetComponent<TimerLogic>().EndBasicTutorial(false);
                        scriptsGameObject.GetComponent<TimerLogic>().useTutorialClosingSequence = true;
                    }
                    else
                    {
                        ResetTutorial();
                    }
                }

                buildingBlockList.Clear();
                // Only objects tagged "Active Building Block" at this moment take part in the
                // simulation.
                buildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block"));
                scriptsGameObject.GetComponent<TimerLogic>().activeBuildingBlockList = buildingBlockList;
                // Saving is started after the list has been given to TimerLogic.
                scriptsGameObject.GetComponent<TimerLogic>().StartSavingProcess(3, false);

                // Triggers are switched off before the bodies are changed, and the waiting
                // coroutine is started only after the loop.
                scriptsGameObject.GetComponent<TimerLogic>().ignoreTriggerEvents = true;
                
                foreach (GameObject g in buildingBlockList)
                {
                    // Blocks whose names contain "Fixed" or "Stable" are left as they are. All
                    // others get rotation unfrozen and end up non-kinematic, so physics moves
                    // them.
                    if (g.name.Contains("Fixed") == false && g.name.Contains("Stable") == false)
                    {
                        g.GetComponent<Rigidbody2D>().isKinematic = true;
                        g.GetComponent<Rigidbody2D>().freezeRotation = false;
                        g.GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                }
                
                StartCoroutine(scriptsGameObject.GetComponent<TimerLogic>().WaitBeforeAllowingTriggerEvents());
                
                // Menus are locked so they cannot be opened during the running simulation, and the
                // master menu is closed.
                menuButtonGameObject.GetComponent<MenuButton>().blockMenu = true;
                bonusMenuButtonGameObject.GetComponent<MenuButton>().blockMenu = true;
                masterMenuButtonGameObject.GetComponent<MasterMenuButton>().blockMenu = true;
                masterMenuButtonGameObject.GetComponent<MasterMenuButton>().HandleMasterMenu(false);
                masterMenuButtonGameObject.GetComponent<MasterMenuButton>().refreshChildMenus = true;



                // This following internal block is used for the various danger level measures


                int shortDangerCode = scriptsGameObject.GetComponent<TimerLogic>().levelDangerCode;

                // Code 2 starts a star shower 20 units above the current top camera border. Code 3
                // starts acid and code 4 rocks, both 10 units above it, and code 5 starts
                // fireflies at the stage border height. Any other value starts nothing.
                if (shortDangerCode > 0)
                {
                    if (shortDangerCode == 1)
                    {
                        // Do nothing for now
                    }
                    
                    else if (shortDangerCode == 2)
                    {
                        StartCoroutine(scriptsGameObject.GetComponent<ObjectCreationLogic>().GenerateStarShower(10, 0.05f, 4f, scriptsGameObject.GetComponent<TimerLogic>().currentTopCameraBorder + 20f));
                    }
                    
                    else if (shortDangerCode == 3)
                    {
                        StartCoroutine(scriptsGameObject.GetComponent<ObjectCreationLogic>().GenerateAcidShower(0.1f, (scriptsGameObject.GetComponent<TimerLogic>().currentTopCameraBorder + 10f), 2));
                    }

                    else if (shortDangerCode == 4)
                    {
                        StartCoroutine(scriptsGameObject.GetComponent<ObjectCreationLogic>().GenerateRockShower(30, 0.1f, 0.1f, (scriptsGameObject.GetComponent<TimerLogic>().currentTopCameraBorder + 10f)));
                    }

                    else if (shortDangerCode == 5)
                    {
                        StartCoroutine(scriptsGameObject.GetComponent<ObjectCreationLogic>().GenerateFireflies(2, 0.3f, 1f, scriptsGameObject.GetComponent<TimerLogic>().GetStageBorderPosition().y));
                    }

                }

                
                // Below are the executions for auto zoom if desired
                
                if (scriptsGameObject.GetComponent<TimerLogic>().useAutoZoom == true)
                {
                    // Auto zoom zooms out toward size 70, stepping by 0.015.
                    StartCoroutine(scriptsGameObject.GetComponent<TimerLogic>().ZoomOutToSize(70f, 0.015f));
                }


                // This part deals with setting up the cutscene for the tutorial where the main character falls to his demise
                
                if (activateNoticeWindow == true)
                {
                    // Stages 1 and 2 share one end position and a zoom size of 10. Stage 3 sets
                    // only the end position, keeping the earlier size.
                    if (WorldDataHandler.worldDataHandler.currentStage == 1)
                    {
                        scriptsGameObject.GetComponent<TimerLogic>().cameraAutoZoomEndingPosition = new Vector3(0.5f, 21.525f, Camera.main.transform.position.z);
                        scriptsGameObject.GetComponent<TimerLogic>().cameraAutoZoomSize = 10f;
                    }
                    else if (WorldDataHandler.worldDataHandler.currentStage == 2)
                    {
                        scriptsGameObject.GetComponent<TimerLogic>().cameraAutoZoomEndingPosition = new Vector3(0.5f, 21.525f, Camera.main.transform.position.z);
                        scriptsGameObject.GetComponent<TimerLogic>().cameraAutoZoomSize = 10f;
                    }
                    else if (WorldDataHandler.worldDataHandler.currentStage == 3)
                    {
                        scriptsGameObject.GetComponent<TimerLogic>().cameraAutoZoomEndingPosition = new Vector3(-2.08f, 34.86f, Camera.main.transform.position.z);
                    }
                }
                
                // Called after the camera targets are set, so the countdown sees the final values.
                scriptsGameObject.GetComponent<TimerLogic>().UpdateCountdownDuration();
                
                // The pause menu and manual zoom stay blocked while the simulation runs.
                scriptsGameObject.GetComponent<TimerLogic>().blockPauseMenu = true;
                scriptsGameObject.GetComponent<TimerLogic>().blockCameraZooming = true;

                // Set last. Once it is true, a second click fails the starting check and falls
                // through to the flag reset below.
                scriptsGameObject.GetComponent<TimerLogic>().simulationStarted = true;


            }
            
            else
            {
                // Same flag reset as the branch for remaining blocks, used when the simulation has
                // already started or the game is stopped.
                scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = false;
                scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
                scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
            }
        }
    }



    /// <summary>
    /// Shows the first tutorial object and allows clicks, so the next start runs the tutorial
    /// steps.
    /// </summary>
    public void ActivateTutorial()
    {
        firstTutorialObject.SetActive(true);
        useTutorial = true;
        tutorialLock = false;
    }

    /// <summary>
    /// Hides the tutorial and locks the button; in world 1 it also hides TimerLogic's tutorial
    /// counter.
    /// </summary>
    public void ResetTutorial()
    {
        firstTutorialObject.SetActive(false);
        useTutorial = false;
        tutorialLock = true;
        
        if (WorldDataHandler.worldDataHandler.currentWorld == 1)
        {
            scriptsGameObject.GetComponent<TimerLogic>().tutorialCounter.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the tutorial like ResetTutorial but leaves clicks allowed.
    /// </summary>
    public void DeactivateTutorial()
    {
        firstTutorialObject.SetActive(false);
        useTutorial = false;
        tutorialLock = false;
    }


}

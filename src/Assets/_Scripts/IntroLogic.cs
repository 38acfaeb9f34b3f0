using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroLogic : MonoBehaviour {

    /// <summary>
    /// Game object for accessing the sorcerer script.
    /// </summary>
    GameObject sorcerer;


	//---InternalExtension_start------------------(don't change this line)---

	///<summary>
	///Indicates whether the sizing of the fountain was triggered or not.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroLogic</c> script to know more about it. </remarks>
	bool triggerSimulationBeginning = true;

	///<summary>
	///Indicates whether the menu buttons were triggered or not.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroLogic</c> script to know more about it. </remarks>
	bool triggerSimulationEnding = true;

    
    /// <summary>
    /// Indicates the chosen number of events that will be triggered to simulate a slowly rising water level.
    /// </summary>
    /// <remarks> See the internal extension of the <c>IntroLogic</c> script to know more about it. </remarks>
    int numberSimulationEvents = 10;

	///<summary>
	///Indicates if the scene is initialized for the first time.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroLogic</c> script to know more about it. </remarks>
	bool firstUpdate = true;

	///<summary>
	///Indicates the currently active menu out of the three options.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroLogic</c> script to know more about it. </remarks>
	int activeMenu = 2;


	private int currentCountdownValue;
	//---InternalExtension_end--------------------(don't change this line)---

    /// <summary>
    /// Indicates the time remaining until the fountain will be sized.
    /// </summary>
    public float initialTime = 5;


	/// <summary>
	/// Intro text bubble list.
	/// </summary>
	public List<Sprite> storyTexturesList = new List<Sprite>();

	/// <summary>
	/// Intro foreground mask list.
	/// </summary>
	public List<Sprite> foregroundMaskTexturesList = new List<Sprite>();

	/// <summary>
	/// The intro bubble list.
	/// </summary>
	public List<GameObject> bubbleList = new List<GameObject>();

	/// <summary>
	/// The list of all active building blocks.
	/// </summary>
	public List<GameObject> activeBuildingBlockList = new List<GameObject>();


	/// <summary>
	/// The current stage of the intro animation.
	/// </summary>
	private int currentStoryPart;

	/// <summary>
	/// The intro countdown object.
	/// </summary>
	public GameObject countdown;

	/// <summary>
	/// The quit menu object.
	/// </summary>
	public GameObject quitMenu;

	/// <summary>
	/// The menu elements object.
	/// </summary>
	public GameObject menuElements;

	/// <summary>
	/// The story bubble object.
	/// </summary>
	public GameObject storyBubble;

	/// <summary>
	/// The foreground mask object.
	/// </summary>
	public GameObject foregroundMask;

	/// <summary>
	/// Defines whether to use linear story progression when going back from tutorial.
	/// </summary>
	///<remarks> If it's set to false instead, the story will restart from the beginning. </remarks>
	public bool linearStory;

	/// <summary>
	/// The iterate story button object.
	/// </summary>
	public GameObject iterateStoryButton;

	/// <summary>
	/// The play button object.
	/// </summary>
	public GameObject playButton;

	/// <summary>
	/// The tutorial container object.
	/// </summary>
	public GameObject tutorialContainer;

	/// <summary>
	/// The foreground camera object.
	/// </summary>
	public GameObject foregroundCamera;

	/// <summary>
	/// The close button sprite for the with story (menu number 2).
	/// </summary>
	public Sprite closeButtonSprite;

	/// <summary>
	/// Intro text container object.
	/// </summary>
	public GameObject introTextContainer;

	/// <summary>
	/// Indicates whether the water has risen or not, simulating the fountain.
	/// </summary>
	public bool simulationStarted;

	/// <summary>
	/// Indicates the time remaining until the fountain will be sized.
	/// </summary>
	public float time;

	/// <summary>
	/// Indicates whether the camera should be blocked at its current position or not.
	/// </summary>
	public bool blockCameraScrolling;

	/// <summary>
	/// Indicates whether the camera should be blocked at its current zoom or not.
	/// </summary>
	public bool blockCameraZooming;

	/// <summary>
	/// Indicates whether user input should be blocked at the current moment or not.
	/// </summary>
	public bool blockInput;

	/// <summary>
	/// The sound logic reference.
	/// </summary>
	public SoundLogic soundLogic;

	/// <summary>
	/// Indicates whether the sound effects are active or not.
	/// </summary>
	public bool soundActive;

	/// <summary>
	/// Indicates whether the camera should be blocked during user input or not.
	/// </summary>
	public bool blockCameraInput = true;


	/// <summary>
	/// Indicates whether menu is active or not.
	/// </summary>
	public bool menuActive = true;


	/// <summary>
	/// Indicates which level version to fetch when preparing the level by default.
	/// </summary>
	public int fileToLoad = 1;

	/// <summary>
	/// Indicates the current step of the intro animation.
	/// </summary>
	public int currentIntroStep;

	/// <summary>
	/// Indicates whether to show intro text or not.
	/// </summary>
	public bool useIntroText = true;


	/// <summary>
	/// Override this procedure to initialize game objects when level is first loaded.
	/// </summary>
	void Start () {

        //Save sorcerer reference
        sorcerer = GameObject.Find("Sorcerer");

        //Set intro time and its UI text
        time = initialTime;
		DeactivateMenuElements();
		introTextContainer.SetActive (true);
		// The cast truncates, so a non-integer initialTime such as 5.7 counts from 5.
		currentCountdownValue = (int)initialTime;
		countdown.GetComponent<GUIText> ().text = initialTime.ToString ("0");


		//Check if sound effects are active
		if (ConsistentDataHandler.consistentDataHandler != null) {

			if (ConsistentDataHandler.consistentDataHandler.soundActive) {
				soundActive = true;
			} else {
				soundActive = false;
			}


			//Unlock first regular world
			ConsistentDataHandler.consistentDataHandler.worldsUnlocked [0] = 1;
			// Persists the unlock immediately so it holds even if the intro is left early.
			ConsistentDataHandler.consistentDataHandler.SaveData();

		}

    }


	/// <summary>
	/// This procedure makes changes to the scene at each frame.
	/// </summary>
	void Update () {

		//Perform first actions that are usually not possible at initialization
		if (firstUpdate == true) {

			//Activate / deactivate music
			if (ConsistentDataHandler.consistentDataHandler != null) {
				if (ConsistentDataHandler.consistentDataHandler.musicActive) {
					Camera.main.gameObject.GetComponent<AudioSource> ().Play ();
				} else {
					Camera.main.gameObject.GetComponent<AudioSource> ().Stop ();
				}
			}

			//Trigger first bubble sequence
			if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics) {
				// Paired with EndLogEvent when the story is played backwards before quitting.
				AnalyticsHandler.analyticsHandler.analyticsService.BeginLogEvent ("Playing intro");
			}
			StartCoroutine (PlayBubbleSequence(0.5f, 0.25f, false));
			// Cleared so the music and bubble setup run only on the first frame.
			firstUpdate = false;

		}


		//Check if back button was clicked
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (iterateStoryButton.activeSelf || playButton.transform.position.x != 10) {

				// While the story bubble is the active menu, back advances the story. Otherwise it
				// closes an open menu or opens the quit menu.
				if (activeMenu == 2) {
					IterateBubbleStory ();
				} else if (menuActive == true) {
					CloseButtonClicked (activeMenu);
				} else {
					OpenQuitMenu ();
				}

			}

		}

		// The Menu key goes through the same handling as Escape.
		if (Input.GetKeyDown (KeyCode.Menu)) {

			if (iterateStoryButton.activeSelf || playButton.transform.position.x != 10) {

				if (activeMenu == 2) {
					IterateBubbleStory ();
				} else if (menuActive == true) {
					CloseButtonClicked (activeMenu);
				} else {
					OpenQuitMenu ();
				}

			}

		}
        
        
        //Simulate rising fountain water level, if it has started 
        if(simulationStarted && time >= 0){
            
            //Check if firstly entered
            if (triggerSimulationBeginning == true){
            
                //Activate countdown
				countdown.GetComponent<GUIText>().enabled = true;

                //Guide sorcerer to water
                sorcerer.GetComponent<Sorcerer>().Rise(5);

                //Start simulation
				StartCoroutine(TriggerSimulationEvents(numberSimulationEvents,initialTime/numberSimulationEvents));
                
                //Trigger logic for simulation end
                triggerSimulationEnding = true;
                // Cleared so the setup above runs once per simulation. It is set back to true only
                // after the 2.5 s cleanup.
                triggerSimulationBeginning = false;

				OnSimulationStarted ();
            }
            
            //Count down
            time = time - Time.deltaTime;
            // Decrements only once time falls a whole second below the shown value, so the display
            // reads like a ceiling. With initialTime 5 it shows 5 until time drops under 4, then
            // 4, and so on. It changes by at most one per frame.
            if(time < currentCountdownValue - 1){
                currentCountdownValue--;
            }
			countdown.GetComponent<GUIText> ().text = currentCountdownValue.ToString ();


			//Activate certain color on certain countdown value
			switch (currentCountdownValue) {
			// Colour runs from red at 5 to green at 0. Values above 5 keep the previous colour.
			case 0:
				countdown.GetComponent<GUIText> ().color = new Color (0f, 1f, 0.4f);
				break;
			case 1:
				countdown.GetComponent<GUIText> ().color = new Color (0.4f, 1f, 0f);
				break;
			case 2:
				countdown.GetComponent<GUIText> ().color = new Color (0.8f, 1f, 0f);
				break;
			case 3:
				countdown.GetComponent<GUIText> ().color = new Color (1f, 0.8f, 0f);
				break;
			case 4:
				countdown.GetComponent<GUIText> ().color = new Color (1f, 0.4f, 0f);
				break;
			case 5:
				countdown.GetComponent<GUIText> ().color = new Color (255 / 255f, 0 / 255f, 0 / 255f);
				break;
			default:
				break;
			}


            //Check logic for once simulation is finished
            if (time <= 0){
				countdown.GetComponent<GUIText> ().text = "0";
                // Restores the display counter for the next simulation round, since the countdown
                // branch decrements it.
                currentCountdownValue = (int)initialTime;
                OnTimerFinished();
            }
            
            
        //Clean up after simulation, if it was finished
        } else if(simulationStarted && time <= 0){
            
            //Count a little bit more to make time for water wash over
            time = time - Time.deltaTime;
            // Cleanup happens 2.5 s after the countdown hits zero. The countdown text was already
            // hidden at -1 s by the branch below.
            if(time <= -2.5){
                
                //Reset game variables
                simulationStarted = false;
                time = initialTime;

                currentIntroStep++;
                OnNewIntroStep ();

                // Each finished round loads the next level version. Step 5 loads none and does not
                // advance fileToLoad.
                if (currentIntroStep != 5) {
                    IntroDataHandler.introDataHandler.LoadDataFromFile (fileToLoad, false);
                    fileToLoad++;
                }

                triggerSimulationBeginning = true;

            } else if (time <= -1 && triggerSimulationEnding) {

				countdown.GetComponent<GUIText>().enabled = false;
                blockCameraZooming = false;

                // Cleared so the hide step runs only once between -1 s and -2.5 s.
                triggerSimulationEnding = false;
            }
        }
	}
    
	///<summary>
	///Simulate rising fountain water level by calling the lightning script regularly.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroLogic</c> script to know more about it. </remarks>
    IEnumerator TriggerSimulationEvents(int numberEvents, float waitingTime){

		//Save lightning script from sorcerer
		Lightning sorcererLightning = sorcerer.GetComponent<Lightning> ();

        //Trigger lightning events by constant time parameter
        for(int i = 0; i < numberEvents; i++){

            // Bolts fire only for i = 4..8, five of the ten events, about 2.0 s to 4.0 s into a 5
            // s countdown at 0.5 s spacing.
            if(i > 3 && i < 9){

				if (soundActive) {
					soundLogic.PlayLightningSound ();
				}
					
				sorcererLightning.DrawRandomBolt(0.05f);

			}

            yield return new WaitForSeconds(waitingTime);

        }
    }

	/// <summary>
	/// Hide menus and UI elements.
	/// </summary>
	void DeactivateMenuElements(){

		//Hide all menu parts but logo
		menuElements.SetActive(false);
		introTextContainer.SetActive (false);
	}

	/// <summary>
	/// Activates the menu elements.
	/// </summary>
	void ActivateMenuElements(){

		activeMenu = 0;

		//Show all menu parts but logo
		menuElements.SetActive (true);
		introTextContainer.SetActive (true);
	}


	/// <summary>
	/// Open the quit menu.
	/// </summary>
	void OpenQuitMenu(){
			

		//Shows menu for confirming whether to quit or not
		menuActive = true;
		activeMenu = 1;
		// Time.timeScale 0 stalls Time.deltaTime and every WaitForSeconds coroutine until a close
		// or quit sets it back to 1.
		Time.timeScale = 0;
		DeactivateMenuElements();
		quitMenu.SetActive(true);
	}




	/// <summary>
	/// This procedure triggers logic when the timer has finished.
	/// </summary>
	void OnTimerFinished () {

		//Initialize variables for triggering lightning logic
		float maximumHeight = 0;
		Vector3 maximumPosition = new Vector3 ();

		//Check for all building blocks
		foreach (GameObject block in activeBuildingBlockList) {

			//Set all moving blocks to frozen state
			block.GetComponent<Rigidbody2D> ().isKinematic = true;

			//Change sprite to 'exploded' state
			block.GetComponentInChildren<SpriteRenderer>().color = Color.black;

			//Change tag to 'fixed'
			block.tag = "Fixed Building Block";


			//Check for building block with maximum height
			if (block.transform.position.y > maximumHeight) {
				maximumHeight = block.transform.position.y;
				maximumPosition = block.transform.position;
			}
		}


		//Hit highest building block with clouds
		Lightning lightningScript = this.gameObject.GetComponent<Lightning> ();
		lightningScript.startPoint = maximumPosition;
		// The bolt spans from the highest block to a point 300 units straight above it.
		lightningScript.endPoint = new Vector3(maximumPosition.x, maximumPosition.y + 300, maximumPosition.z);

		lightningScript.CreateNewBolts ();

		lightningScript.DrawRandomBolt (0.095f);
		lightningScript.DrawRandomBolt (0.04f);
		lightningScript.DrawRandomBolt (0.07f);


		//Also play thunder
		if (soundActive) {
			soundLogic.PlayThunderSound ();
		}
	}



	void OnZoomInFinished(){

		//Activate sorcerer UI text
		if (currentIntroStep == 5) {
			// At step 5 the third tutorial element appears and the play button is reset once the
			// zoom has finished.
			tutorialContainer.transform.GetChild (2).gameObject.SetActive (true);
			playButton.GetComponent<IntroPlayButton> ().ResetButtonPosition ();

			if (useIntroText == true) {
				ActivateIntroText (7);
			}
		}
	}

	void OnSimulationStarted(){

		//Deactivate all UI text
		if (currentIntroStep == 3) {

			tutorialContainer.transform.GetChild (0).gameObject.SetActive (false);

			if (useIntroText == true) {
				DeactivateIntroText (5);
			}

		} else if (currentIntroStep == 4) {

			tutorialContainer.transform.GetChild (1).gameObject.SetActive (false);

			if (useIntroText == true) {
				DeactivateIntroText (6);
			}
		}
	}

	/// <summary>
	/// Plays the bubble sequence animation.
	/// </summary>
	/// <returns>Delay between bubble appearance.</returns>
	/// <param name="additionalStop">Additional waiting time in seconds.</param>
	IEnumerator PlayBubbleSequence(float additionalStop, float stepTime, bool backwards){

		//Disable story iteration buttons
		iterateStoryButton.SetActive(false);

		//Check if animation is played in the wrong direction (forwards or backwards)
		if (backwards == true) {

			//Deactivate story
			storyBubble.transform.GetChild (0).gameObject.SetActive (false);
			yield return new WaitForSeconds (stepTime);

			//Play reverse bubble animation
			for (int i = bubbleList.Count - 1; i >= 0; i--) {
				yield return new WaitForSeconds (stepTime);

				bubbleList [i].SetActive (false);

				if (soundActive) {
					soundLogic.PlayBlopSound ();
				}
			}
			yield return new WaitForSeconds (additionalStop);


			//Close menu once bubble animation has been played backwards
			if (AnalyticsHandler.analyticsHandler != null && AnalyticsHandler.analyticsHandler.useAnalytics) {
				AnalyticsHandler.analyticsHandler.analyticsService.EndLogEvent ("Playing intro");
			}
			// Backwards playback always ends by returning to scene 0.
			QuitButtonClicked ();

		} else {

			//Play bubble animation
			yield return new WaitForSeconds (additionalStop);
			// All bubbles are hidden first so each one reappears in list order with its own blop.
			foreach (GameObject bubble in bubbleList) {
				bubble.SetActive (false);
			}

			foreach (GameObject bubble in bubbleList) {
				yield return new WaitForSeconds (stepTime);

				bubble.SetActive (true);

				if (soundActive) {
					soundLogic.PlayBlopSound ();
				}
			}
			yield return new WaitForSeconds (stepTime);


			//Display first part of story
			storyBubble.transform.GetChild (0).gameObject.SetActive (true);
			// storyTexturesList must hold an entry at currentStoryPart; the increment below points
			// it at the next part.
			storyBubble.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = storyTexturesList [currentStoryPart];

			if (soundActive) {
				soundLogic.PlayBlopSound ();
			}

			if (useIntroText == true) {
				ActivateIntroText (1);
			}

			currentStoryPart++;

			//Enable story iteration buttons
			iterateStoryButton.SetActive(true);
		}
    }


	public void ActivateIntroText(int introTextNumber){

		//Display certain UI text
		introTextContainer.transform.GetChild (introTextNumber - 1).gameObject.SetActive (true);
	}

	public void DeactivateIntroText(int introTextNumber){

		//Deactivate certain UI text
		introTextContainer.transform.GetChild (introTextNumber - 1).gameObject.SetActive (false);
	}

	/// <summary>
	/// Plays the background scrolling sequence to display tutorial.
	/// </summary>
	/// <param name="initialStop">Initial stop.</param>
	/// <param name="stepTime">Step time.</param>
	/// <param name="backwards">If set to <c>true</c> backwards.</param>
	public IEnumerator PlayBubbleScrollSequence(float initialStop, float stepTime, bool backwards){

		//Initial waiting phase
		yield return new WaitForSeconds (initialStop);

        //Scroll up screen
		for (int i = 0; i < 40; i++) {

			if (backwards == true) {
				// The foreground camera moves 0.095 units per unit of the main camera: over 40
				// steps, 3.8 units against 40.
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y - 1, Camera.main.transform.position.z);
				foregroundCamera.transform.position = new Vector3 (foregroundCamera.transform.position.x, foregroundCamera.transform.position.y - 0.095f, foregroundCamera.transform.position.z);
			} else {
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y + 1, Camera.main.transform.position.z);
				foregroundCamera.transform.position = new Vector3 (foregroundCamera.transform.position.x, foregroundCamera.transform.position.y + 0.095f, foregroundCamera.transform.position.z);
			}

			yield return new WaitForSeconds (stepTime);
		}

		//Show play button
		if (backwards == true) {
			playButton.GetComponent<IntroPlayButton>().ResetButtonPosition();
		} else {
			yield return new WaitForSeconds (0.25f);
			playButton.GetComponent<IntroPlayButton>().MakeNextButtonStep();
		}
	}



	/// <summary>
	/// On the build animation's end, show button again.
	/// </summary>
	public void OnBuildFinished(){

		//Show "Play" button again for next tutorial step
		if (currentIntroStep == 3) {

			tutorialContainer.transform.GetChild (0).gameObject.SetActive (true);

			if (useIntroText == true) {				
				ActivateIntroText (5);
			}

		} else if (currentIntroStep == 4) {

			tutorialContainer.transform.GetChild (1).gameObject.SetActive (true);

			if (useIntroText == true) {
				ActivateIntroText (6);
			}

		} else if (currentIntroStep == 7) {

			//Change game objects' colors again
			GameObject[] buildingBlocks = GameObject.FindGameObjectsWithTag ("Fixed Building Block");
			foreach (GameObject buildingBlock in buildingBlocks) {

				if (buildingBlock.name.Contains("Roof")) {

					// Recolours only roofs whose red channel is 0, as with the Color.black set in
					// OnTimerFinished. Roofs below y 35 get the darker shade.
					if (buildingBlock.GetComponent<SpriteRenderer>().color.r == 0) {

						if (buildingBlock.transform.position.y < 35) {
							buildingBlock.GetComponent<SpriteRenderer>().color = new Color(0.6078f, 0.133333f, 0f);
						} else {
							buildingBlock.GetComponent<SpriteRenderer>().color = new Color (0.8824f, 0.2784f, 0f);
						}
					}
				}
			}

			if (useIntroText == true) {
				ActivateIntroText (9);
			}
		}
	}



	/// <summary>
	/// Destroy a few blocks.
	/// </summary>
	public void PerformBlockDestructionStep(){

		//Get all fixed building blocks
		GameObject[] buildingBlocks = GameObject.FindGameObjectsWithTag ("Fixed Building Block");

		//Destroy a few blocks
		foreach (GameObject buildingBlock in buildingBlocks) {
			// Matches by substring, so any block whose name contains one of these words is
			// destroyed.
			if (buildingBlock.name.Contains ("Quadratic") || buildingBlock.name.Contains ("LeftHalfArch") || buildingBlock.name.Contains ("LargePillar")) {
				Destroy (buildingBlock);
			}
		}
	}



	/// <summary>
	/// Disables the menu when close button is clicked.
	/// </summary>
	/// <param name="menuType">Type of menu to close.</param>
	public void CloseButtonClicked(int menuType){

		switch(menuType){

		case 1:

			//Resets game state to when last seen
			Time.timeScale = 1;
			quitMenu.SetActive(false);
			break;

		case 2:

			//Resume playing
			storyBubble.SetActive(false);
			iterateStoryButton.SetActive (false);

			// Only the first close from step 0 advances to step 1 and swaps in the second
			// foreground mask.
			if (currentIntroStep == 0) {
				currentIntroStep++;
				foregroundMask.GetComponent<SpriteRenderer> ().sprite = foregroundMaskTexturesList [1];
				playButton.GetComponent<IntroPlayButton>().ResetButtonPosition();
			}

			break;

		default:
			quitMenu.SetActive(false);
			break;
		}

		// After any close, activeMenu becomes 0 and menuActive false, so the next back press opens
		// the quit menu.
		ActivateMenuElements();
		menuActive = false;
	}


	/// <summary>
	/// Exits to main menu.
	/// </summary>
	public void QuitButtonClicked () {

		// Time.timeScale is global and survives LoadScene, so it must be reset before leaving, or
		// the next scene starts paused.
		Time.timeScale = 1;

		SceneManager.LoadScene(0);
	}



	/// <summary>
	/// Iterates the bubble story object between given bubble textures.
	/// </summary>
	public void IterateBubbleStory(){

		//Activate UI text
		if (useIntroText == true && currentStoryPart == 1) {
			DeactivateIntroText (1);
			ActivateIntroText (2);
		} else if (useIntroText == true && currentStoryPart == 2) {
			DeactivateIntroText (2);
			ActivateIntroText (3);
		} else if (useIntroText == true && currentStoryPart == 3) {
			DeactivateIntroText (3);
			ActivateIntroText (4);
		} else if (useIntroText == true && currentStoryPart == 4) {
			DeactivateIntroText (12);
		}
		


		//Choose the right behavior for next iteration
		if (currentStoryPart == 3) {
			//Leave menu completely
			CloseButtonClicked(activeMenu);
		} else if (currentStoryPart == 4) {
			//Go back to tutorial
			StartCoroutine (PlayBubbleSequence(0.25f, 0.25f, true));
		} else {
			//Iterate bubble menu
			storyBubble.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = storyTexturesList [currentStoryPart];
			currentStoryPart++;
		}
	}


	/// <summary>
	/// Resumes the bubble story efter is has been paused.
	/// </summary>
	public void ResumeBubbleStory(){

		//Activate story button again
		activeMenu = 2;

		foregroundMask.GetComponent<SpriteRenderer> ().sprite = foregroundMaskTexturesList [0];
		storyBubble.SetActive(true);
		storyBubble.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = storyTexturesList [currentStoryPart];

		currentStoryPart++;


		iterateStoryButton.GetComponent<Image> ().sprite = closeButtonSprite;
		// Equal min and max anchors pin the button to one point of its parent.
		iterateStoryButton.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.9273065f, 0.04167131f);
		iterateStoryButton.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.9273065f, 0.04167131f);
		iterateStoryButton.SetActive (true);
	}


	/// <summary>
	/// Execute logic for a new intro step.
	/// </summary>
	public void OnNewIntroStep(){

		//Zoom closer
		if(currentIntroStep == 4){
			// Step 4 zooms to size 20 and step 5 to size 12, each with its own camera target.
			StartCoroutine(ZoomInToSize(20, new Vector3(-1, 50, -10), 0.015f));
		} else if(currentIntroStep == 5){
			StartCoroutine(ZoomInToSize(12, new Vector3(-2, 49, -10), 0.015f));
		}
	}


	/// <summary>
	/// Zooms into the proper screen size.
	/// </summary>
	/// <returns>Zooming step.</returns>
	/// <param name="newCameraSize">New camera size.</param>
	/// <param name="cameraEndingPosition">New camera position.</param>
	/// <param name="zoomSpeed">Zooming speed.</param>
	public IEnumerator ZoomInToSize(float newCameraSize, Vector3 cameraEndingPosition, float zoomSpeed){

		//Initialize variables
		float oldCameraSize = Camera.main.orthographicSize;

		Vector3 cameraStartingPosition = Camera.main.transform.position;

		// Only zooms in. If the camera is already at or below the target size, nothing happens and
		// OnZoomInFinished is not called.
		if (oldCameraSize > newCameraSize) {

			// Input is blocked for the whole zoom and released only after it completes.
			blockInput = true;


			//Compute distance needed to zoom
			float cameraDistance = oldCameraSize - newCameraSize;
			// Each step shrinks the size by 2, so ceil(distance / 2) steps are needed. Going from
			// 25 to 20 gives 3 steps (23, 21, 19). The last one is clamped to 20 with Lerp t
			// already at 3/3, so the camera ends exactly at cameraEndingPosition.
			int numberOfEvents = Mathf.CeilToInt (cameraDistance / 2);


			//Move camera / zoom in
			for (int i = 0; i < numberOfEvents; i++) {

				//Lerp size / position between start and end
				Camera.main.orthographicSize -= 2;
				Camera.main.transform.position = Vector3.Lerp (cameraStartingPosition, cameraEndingPosition, (i + 1) * (1.0f / numberOfEvents));

				//Put camera back into place if it slightly overshoots
				if (Camera.main.orthographicSize < newCameraSize) {
					Camera.main.orthographicSize = newCameraSize;
					break;
				}

				yield return new WaitForSeconds (zoomSpeed);
			}

			OnZoomInFinished ();

			blockInput = false;

		}
	}


	/// <summary>
	/// Zooms out to normal screen size.
	/// </summary>
	/// <returns>Zooming step.</returns>
	/// <param name="newCameraSize">New camera size.</param>
	/// <param name="cameraEndingPosition">New camera position.</param>
	/// <param name="zoomSpeed">Zooming speed.</param>
	/// <param name="initialWaitingTime">Initial waiting time.</param>
	public IEnumerator ZoomOutToSize(float newCameraSize, Vector3 cameraEndingPosition, float zoomSpeed, float initialWaitingTime){

		//Initialize variables
		float oldCameraSize = Camera.main.orthographicSize;
		Vector3 cameraStartingPosition = Camera.main.transform.position;

		// Only zooms out. If the camera is already at or above the target size, the method does
		// nothing, including the wait and the tutorial child hiding.
		if (oldCameraSize < newCameraSize) {

			blockInput = true;


			//Check if an initial waiting time was provided
			if (initialWaitingTime > 0) {

				// The tutorial text at child 2 is hidden only after the initial wait, and only
				// when a wait is given.
				yield return new WaitForSeconds (initialWaitingTime);
				tutorialContainer.transform.GetChild (2).gameObject.SetActive (false);
			}


			//Compute distance needed to zoom
			float cameraDistance = newCameraSize - oldCameraSize;
			// The 0.5 divisor and the 4.0 Lerp factor cancel, so t reaches 1 after distance / 2
			// steps of +2. From 12 to 20 this gives 16 events, and t is 1.0 when the size hits 20
			// at step 4. The loop then ends on step 5, where the size exceeds 20 and is clamped.
			// Vector3.Lerp clamps t, so t = 1.25 leaves the position at the end point.
			int numberOfEvents = Mathf.CeilToInt (cameraDistance / 0.5f);


			//Move camera / zoom out
			for (int i = 0; i < numberOfEvents; i++) {

				//Lerp size / position between start and end
				Camera.main.orthographicSize += 2;
				Camera.main.transform.position = Vector3.Lerp (cameraStartingPosition, cameraEndingPosition, (i + 1) * (4.0f / numberOfEvents));


				//Put camera back into place if it slightly overshoots
				if (Camera.main.orthographicSize > newCameraSize) {
					Camera.main.orthographicSize = newCameraSize;
					break;
				}

				yield return new WaitForSeconds (zoomSpeed);
			}


			blockInput = false;

		}
	}
}

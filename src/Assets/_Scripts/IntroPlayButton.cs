using UnityEngine;
using System.Collections.Generic;

public class IntroPlayButton : MonoBehaviour {

	/// <summary>
	/// The initial position used to store the state at which the button looked when it was first loaded.
	/// </summary>
	Vector3 initialPosition = new Vector3 ();

    /// <summary>
    /// Game object for accessing script.
    /// </summary>
    GameObject scriptsGameObject;
    
    
    /// <summary>
    /// Unmarked color state for the play button.
    /// </summary>
    Color unmarkedColor;
    
    /// <summary>
    /// Indicates the time remaining until the fountain will be sized.
    /// </summary>
    public float initialTime = 5;    
    
    /// <summary>
    /// Active color (on click) for the play button.
    /// </summary>
    public Color activeColor;

	///<summary>
	///The height of a single stage we want the fountain to rise.
	///</summary>
	public float stageSteppingHeight = 5;



	//---InternalExtension_start---------------------------(don't change this line)---

	///<summary>
	///The intro logic reference.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroPlayButton</c> script to know more about it. </remarks>
	public IntroLogic introLogic;

    /// <summary>
    /// Defines whether tutorial is locked.
    /// </summary>
    /// <remarks> See the internal extension of the <c>IntroPlayButton</c> script to know more about it. </remarks>
    public bool tutorialLock;

	///<summary>
	///A list of all building blocks currently in the scene.
	///</summary>
	///<remarks> See the internal extension of the <c>IntroPlayButton</c> script to know more about it. </remarks>
	private List<GameObject> buildingBlockList = new List<GameObject> ();

	//---InternalExtension_end------------------------(don't change this line)---

	/// <summary>
	/// Override this procedure to initialize game objects when level is first loaded.
	/// </summary>
	void Start () {
        
        //Save initial color
        unmarkedColor = gameObject.GetComponent<GUITexture>().color;          

		//Remember initial size of play button
		initialPosition = this.transform.position;

		//Move play button out of screen
		this.transform.position = new Vector3(10,0,0);
    }

    void OnMouseDown(){
        gameObject.GetComponent<GUITexture>().color = activeColor;
    }
	
    void OnMouseUp(){
        gameObject.GetComponent<GUITexture>().color = unmarkedColor;
    }
    
	/// <summary>
	/// This procedure is called when button is clicked upon.
	/// </summary>
	void OnMouseUpAsButton () {

		if (introLogic.simulationStarted == false && introLogic.blockInput == false) {

			if (introLogic.soundActive) {
				introLogic.soundLogic.PlayMenuClickSound ();
			}
				
            MakeNextButtonStep();
			
		}
	}


	/// <summary>
	/// Resets the button to its original state.
	/// </summary>
	public void ResetButtonPosition(){

		//Show button again, ready for next tutorial step
		this.transform.position = initialPosition;
	}



	/// <summary>
	/// Make next button step.
	/// </summary>
	public void MakeNextButtonStep(){

		if (introLogic.simulationStarted == false && introLogic.blockInput == false) {

			//Hide button immediately
			this.transform.position = new Vector3 (10, 0, 0);

			if (introLogic.currentIntroStep == 1) {

				//Scroll down tutorial field
				StartCoroutine (introLogic.PlayBubbleScrollSequence (0f, 0.015f, false));
				introLogic.currentIntroStep++;
				introLogic.OnNewIntroStep ();

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.DeactivateIntroText (4);
				}

			} else if (introLogic.currentIntroStep == 2) {

                //Load first level of intro
				IntroDataHandler.introDataHandler.LoadDataFromFile (introLogic.fileToLoad, false);
				introLogic.fileToLoad++;
				introLogic.currentIntroStep++;

                introLogic.OnNewIntroStep();

                //Zoom into foreground
                StartCoroutine (introLogic.ZoomInToSize (30, new Vector3 (2, 37, -10), 0.015f));

			} else if (introLogic.currentIntroStep == 5) { 

				//Perform first destruction step
				introLogic.PerformBlockDestructionStep ();

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.DeactivateIntroText (7);
					introLogic.ActivateIntroText (8);
				}

				//Restart pressing button
				ResetButtonPosition ();
				introLogic.currentIntroStep += 1;
				introLogic.OnNewIntroStep ();

			} else if (introLogic.currentIntroStep == 6) {

				//Zoom out
				StartCoroutine (introLogic.ZoomOutToSize (80, new Vector3 (-2, 37, -10), 0.015f, 2.5f));

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.DeactivateIntroText (8);
				}

                //Load second level of intro
				IntroDataHandler.introDataHandler.LoadDataFromFile (introLogic.fileToLoad, false);
				introLogic.fileToLoad++;
				introLogic.currentIntroStep += 1;
				introLogic.OnNewIntroStep ();

			} else if (introLogic.currentIntroStep == 7) {

                //Load third level of intro
                IntroDataHandler.introDataHandler.constructionDelayed = false;
				IntroDataHandler.introDataHandler.LoadDataFromFile (introLogic.fileToLoad, true);
				introLogic.fileToLoad++;

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.DeactivateIntroText (9);
					introLogic.ActivateIntroText (10);
				}

				introLogic.currentIntroStep += 1;
				introLogic.OnNewIntroStep ();

			} else if (introLogic.currentIntroStep == 8) {

                //Load fourth level of intro
                IntroDataHandler.introDataHandler.LoadDataFromFile (introLogic.fileToLoad, true);
				introLogic.fileToLoad++;

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.DeactivateIntroText (10);
					introLogic.ActivateIntroText (11);
				}

				introLogic.currentIntroStep += 1;
				introLogic.OnNewIntroStep ();

			} else if (introLogic.currentIntroStep == 9) {

				//Scroll down tutorial field
				StartCoroutine (introLogic.PlayBubbleScrollSequence (0f, 0.015f, true));
				introLogic.currentIntroStep++;
				introLogic.OnNewIntroStep ();

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.DeactivateIntroText (11);
				}

			} else if (introLogic.currentIntroStep == 10) {

				//Resume bubble story
				introLogic.ResumeBubbleStory ();

				//Handle intro text
				if (introLogic.useIntroText == true) {
					introLogic.ActivateIntroText (12);
				}

			} else {

				//Zoom out
				StartCoroutine (introLogic.ZoomOutToSize (80, new Vector3 (-2, 37, -10), 0.015f, 0));

				//Collect all active building blocks
				buildingBlockList.Clear ();
				buildingBlockList.AddRange (GameObject.FindGameObjectsWithTag ("Active Building Block"));

				//Register all active blocks to end level manually
				introLogic.activeBuildingBlockList = buildingBlockList;

				//Cause blocks to start moving
				foreach (GameObject building_block in buildingBlockList) {
					if (building_block.name.Contains ("Fixed")==false && building_block.name.Contains("Stable")==false) {

						//Need short update for king placement
						building_block.GetComponent<Rigidbody2D> ().isKinematic = true;
						building_block.GetComponent<Rigidbody2D>().freezeRotation = false;
						building_block.GetComponent<Rigidbody2D> ().isKinematic = false;
					}
				}


				//Activate zooming and simulation
				introLogic.blockCameraZooming = true;

				introLogic.simulationStarted = true;
			}
		} 
	}
}

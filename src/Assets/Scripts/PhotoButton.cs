/*
 * Takes an in-game photo: a click hides the on-screen GUI and waits for the frame to finish
 * rendering. It then captures the screen to a PNG, saves it under the persistent data path and
 * shows it in a RawImage. The press handlers tint the button and block spawning and destruction,
 * like the other buttons. tutorialLock and blockButton disable the click. The first tutorial
 * object is dismissed on use, and the second is shown after a capture in world 1 while
 * firstScreenshotTaken is false.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PhotoButton : MonoBehaviour {	

    private GameObject scriptsGameObject;

    private Color unmarkedColor;
    private Color activeColor;
    /// <summary>
    /// Stored in Start so that SetToInitialPosition can undo the move made when the menu button is
    /// not showing.
    /// </summary>
    private Vector3 initialPosition;

    public float initialTime = 5f;
    public float stageSteppingHeight = 5f;
	public GameObject firstTutorialObject;
	public GameObject secondTutorialObject;

	public GameObject screenshotHolder;

	public bool tutorialLock = false;
	public bool blockButton = false;
	public bool photoTutorialActive = false;
	public bool photoTutorialHasBeenDisplayed = false;

    void Start()
    {
        scriptsGameObject = GameObject.Find("Scripts");
        unmarkedColor = this.gameObject.GetComponent<GUITexture>().color;
        activeColor = scriptsGameObject.GetComponent<TimerLogic>().activeButtonColor;
        initialPosition = this.gameObject.transform.position;
    }

    void OnMouseDown()
    {
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
        this.gameObject.GetComponent<GUITexture>().color = activeColor;
    }

    void OnMouseUp()
    {
        this.gameObject.GetComponent<GUITexture>().color = unmarkedColor;
    }

    void OnMouseUpAsButton()
    {
    	if (!tutorialLock && !blockButton)
        {
			if (photoTutorialActive)
			{
				firstTutorialObject.SetActive(false);
				photoTutorialActive = false;
				photoTutorialHasBeenDisplayed = true;
			}
			string filename = "/latestScreenshot.png";
			MasterMenuButton masterMenuButton = scriptsGameObject.GetComponent<TimerLogic>().masterMenuButton;
			scriptsGameObject.GetComponent<InGameMenuLogic>().screenshotRecentlySaved = false;
			scriptsGameObject.GetComponent<ObjectCreationLogic>().activeGUI = true;
			scriptsGameObject.GetComponent<TimerLogic>().BlockAllSceneInput();
	    	// If the menu button is showing, the menu, its button and any danger display are
	    	// hidden. The alpha values are then kept in the temp fields and set to zero before
	    	// fading. Otherwise this button is moved away and, beyond chapter 1, the photo load
	    	// button is hidden.
	    	if (masterMenuButton.gameObject.activeSelf)
	    	{
	        	masterMenuButton.CloseMenuImmediately();
	        	masterMenuButton.gameObject.SetActive(false);
				if (scriptsGameObject.GetComponent<TimerLogic>().levelDangerCode != 0)
				{
					scriptsGameObject.GetComponent<TimerLogic>().dangerDisplay.gameObject.SetActive(false);
				}
	        	scriptsGameObject.GetComponent<TimerLogic>().tempAlphaValue = scriptsGameObject.GetComponent<TimerLogic>().alphaValue;
				scriptsGameObject.GetComponent<TimerLogic>().tempTextAlphaValue = scriptsGameObject.GetComponent<TimerLogic>().textAlphaValue;
				scriptsGameObject.GetComponent<TimerLogic>().alphaValue = 0;
				scriptsGameObject.GetComponent<TimerLogic>().textAlphaValue = 0;
				scriptsGameObject.GetComponent<TimerLogic>().FadeAllFadingObjects();
	    	}
	    	else
	    	{
	    		// Puts the button far outside the viewport so it does not appear in the capture.
	    		this.gameObject.transform.position = new Vector3(1000, 0, 0);
				if (WorldDataHandler.worldDataHandler.reachedChapter > 1)
				{
					scriptsGameObject.GetComponent<TimerLogic>().masterPhotoLoadButton.gameObject.SetActive(false);
				}
	    	}
        	StartCoroutine(TakeAndShowScreenshot(filename));
        }
    }

    private IEnumerator TakeAndShowScreenshot(string filename)
    {
		// Counts screenshots in slot 0 of globalMultiPurposeStorage. The counter increments and
		// saves only while below 26, so it stops at 26. Achievement 5 unlocks on the step that
		// reaches exactly 25.
		if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[0] < 26)
		{ //Unlocking the achievement with value 25 or over...
			//Increment the counter value
			ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[0]++;
			if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[0] == 25)
			{
				ConsistentDataHandler.consistentDataHandler.UnlockAchievement(5, false);
			}
			ConsistentDataHandler.consistentDataHandler.SaveData();
		}
       	// ReadPixels must run after the frame has rendered. Waiting here also lets the GUI changes
       	// made in OnMouseUpAsButton show up before the capture.
       	yield return new WaitForEndOfFrame();
       	TakeScreenshot(Application.persistentDataPath + filename);
		if (scriptsGameObject.GetComponent<InGameMenuLogic>().chapterHeadlineDisplay.activeSelf)
		{
			scriptsGameObject.GetComponent<InGameMenuLogic>().chapterHeadlineDisplay.SetActive(false);
		}
       	// Reloads the file just written, in a separate coroutine, so the menu switch below goes
       	// ahead without waiting for the load.
       	StartCoroutine(ShowScreenshot(Application.persistentDataPath + filename));
		scriptsGameObject.GetComponent<InGameMenuLogic>().SwitchPhotoMenuButtons(true);
		if (WorldDataHandler.worldDataHandler.currentWorld == 1 && !ConsistentDataHandler.consistentDataHandler.firstScreenshotTaken)
		{
			secondTutorialObject.SetActive(true);
		}
		scriptsGameObject.GetComponent<InGameMenuLogic>().ToggleInGameMenu(14);
    }

    private void TakeScreenshot(string path)
    {
    	int width = Screen.width;
		int height = Screen.height;
    	// RGB24 without mipmaps; ReadPixels copies the whole screen into it from the current
    	// render target.
    	Texture2D screenImage = new Texture2D(width, height, TextureFormat.RGB24, false);
		//Get Image from screen
		screenImage.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenImage.Apply();
		//Convert to png
		byte[] imageBytes = screenImage.EncodeToPNG();
		// The texture is destroyed once encoded. The PNG bytes are kept on InGameMenuLogic and
		// written to disk, replacing any earlier file at the same path.
		Destroy(screenImage);
		scriptsGameObject.GetComponent<InGameMenuLogic>().latestScreenshotBytes = imageBytes;
		//Save image to file
		System.IO.File.WriteAllBytes(path, imageBytes);

		//Analytics
		if (AnalyticsHandler.analyticsHandler != null)
		{
			if (AnalyticsHandler.analyticsHandler.useAnalytics)
			{
				AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Screenshot taken");
			}
		}
	}

	private IEnumerator ShowScreenshot(string path)
    {
    	string filePrefix = "file:///";
		// Builds a file URL with three slashes in the editor and two elsewhere, placed in front of
		// the absolute path.
		if (!Application.isEditor)
        {
            filePrefix = "file://";
        }
        WWW www = new WWW(filePrefix + path);
        // Suspends until the WWW request finishes, so its texture is complete when read.
        yield return www;
        screenshotHolder.GetComponent<RawImage>().texture = www.texture;
    }

	public void SetToInitialPosition()
	{
		this.gameObject.transform.position = initialPosition;
	}

	public void ActivateBasicTutorial()
	{
		tutorialLock = true;
	}

	public void DeactivateBasicTutorial()
	{
		tutorialLock = false;
	}
}

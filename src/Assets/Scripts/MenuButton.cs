/*
 * Runs a GUITexture menu button that opens and closes a list of AdvancedBuildingBlockButton
 * entries, one page of menuPageLength buttons at a time. A click sets changeMenu, and Update then
 * shows or hides one button every menuConstructionInterval seconds, chaining each shown button one
 * offset step from the previous one. When there are more buttons than fit on one page, RefreshMenu
 * turns on a page button, and TurnMenuPage swaps pages instantly through CloseMenuImmediately and
 * OpenMenuImmediately. Flags on a shared "Scripts" object block spawning and destruction. An
 * optional basic tutorial locks the menu after it opens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuButton : MonoBehaviour
{
	private GameObject scriptsGameObject;
	/// <summary>
	/// True while an animated open or close is running. It is set by OnMouseUpAsButton and cleared
	/// by Update, and it blocks further clicks and refreshes until then.
	/// </summary>
	private bool changeMenu = false;
	/// <summary>
	/// While opening, this holds the absolute list index of the next button to show. While closing,
	/// it holds how many buttons have been hidden so far.
	/// </summary>
	private int buttonCounter;
	private float time;
	/// <summary>
	/// Position of the button placed most recently. Each new button goes one offset step beyond it,
	/// and it is reset to this object's position after every open or close.
	/// </summary>
	private Vector3 lastPosition;
    private int buttonListStartingPoint;
    private int buttonListEndingPoint;
	private bool multiPaged;
	private bool refreshPageButtonPosition;

	public int currentMenuPage;
	public float menuOffsetX;
	public float menuOffsetY;
	public float menuConstructionInterval = 0.025f;
	public int menuPageLength = 7;
	public GameObject pageButton;
	public List<AdvancedBuildingBlockButton> buttonList = new List<AdvancedBuildingBlockButton>();
	public GameObject menuBackground;
	public GameObject firstTutorialObject;
	public GameObject secondTutorialObject;
	
	private bool useBasicTutorial = false;	
	
	private Color unmarkedColor;
	private Color activeColor;

	public bool blockMenu = true;
	public bool menuDisplayed = false;
	public Texture2D activeTexture;
	public Texture2D inactiveTexture;
	public bool tutorialLock = false;
	public bool presentTutorialActive = false;
	
    void Start()
    {
        scriptsGameObject = GameObject.Find("Scripts");
        time = menuConstructionInterval;
        lastPosition = transform.position;
        // Scales the vertical step by the aspect ratio. For example, at 1920x1080 a menuOffsetY of
        // 0.05 becomes about 0.089.
        menuOffsetY *= (float)Screen.width / (float)Screen.height;
        // No page has been chosen yet, so the start point is 0 and the first page covers indices 0
        // to menuPageLength-1.
        buttonListEndingPoint = buttonListStartingPoint + menuPageLength;
        unmarkedColor = this.gameObject.GetComponent<GUITexture>().color;
        activeColor = scriptsGameObject.GetComponent<TimerLogic>().activeButtonColor;
    }

    void Update()
    {
        if (changeMenu)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = menuConstructionInterval;
                // Closing step: it hides at most one page, and never runs past the end of the
                // list. With 10 buttons on page 1 (start 7), it stops after 3 buttons.
                if (menuDisplayed && buttonCounter < menuPageLength && buttonListStartingPoint + buttonCounter < buttonList.Count)
                {
                    AdvancedBuildingBlockButton currentButton;
                    // Buttons are hidden from the end of the page backwards. On a full page 0 of
                    // size 7 that is 6,5,...,0. On the short page 1 of 10 buttons, the end (14)
                    // exceeds the count, so it counts down from the last item: 9,8,7.
                    if (buttonListEndingPoint <= buttonList.Count)
                    {
                        currentButton = buttonList[buttonListEndingPoint - 1 - buttonCounter];
                    }
                    else
                    {
                        currentButton = buttonList[buttonList.Count - 1 - buttonCounter];
                    }
                    //Deactivate components
                    GUITexture[] guiTextures = currentButton.gameObject.GetComponentsInChildren<GUITexture>();
                    foreach (GUITexture guiTexture in guiTextures)
                    {
                        guiTexture.enabled = false;
                    }
                    currentButton.gameObject.GetComponentInChildren<GUIText>().enabled = false;
                    if (currentButton.isColorPickerButton)
                    {
                        currentButton.CloseColorPicker();
                    }
                    buttonCounter++;
                }
                else if (!menuDisplayed && buttonCounter < buttonListEndingPoint && buttonCounter < buttonList.Count)
                {
                    //Activate components
                    AdvancedBuildingBlockButton currentButton = buttonList[buttonCounter];
                    GUITexture[] guiTextures = currentButton.gameObject.GetComponentsInChildren<GUITexture>();
                    foreach (GUITexture guiTexture in guiTextures)
                    {
                        guiTexture.enabled = true;
                    }
                    currentButton.gameObject.GetComponentInChildren<GUIText>().enabled = true;
                    //Set position
                    Vector3 newPosition = new Vector3(lastPosition.x - menuOffsetX, lastPosition.y - menuOffsetY, lastPosition.z);
                    buttonList[buttonCounter].gameObject.transform.position = newPosition;
                    lastPosition = newPosition;
                    buttonCounter++;
                }
                else
                {
                    if (menuDisplayed)
                    {
                        this.gameObject.GetComponent<GUITexture>().texture = inactiveTexture;
                        menuBackground.GetComponent<GUITexture>().enabled = false;
                        menuDisplayed = false;
                    }
                    else
                    {
                        if (multiPaged)
                        {
                            pageButton.GetComponent<GUITexture>().enabled = true;
                            pageButton.GetComponentInChildren<GUIText>().enabled = true;
                            // The page button is placed one further offset step beyond the last
                            // button shown.
                            Vector3 newPageButtonPosition = new Vector3(lastPosition.x - menuOffsetX, lastPosition.y - menuOffsetY, lastPosition.z);
                            pageButton.transform.position = newPageButtonPosition;
                        }
                        menuDisplayed = true;
                    }
                    buttonCounter = 0;
                    lastPosition = this.gameObject.transform.position;
                    changeMenu = false;
                    // The tutorial takes effect only once an open has finished. It activates the
                    // two named buttons, then sets tutorialLock, which blocks menu clicks until
                    // DeactivateBasicTutorial clears it.
                    if (useBasicTutorial)
                    {
                        foreach (AdvancedBuildingBlockButton buttonInList in buttonList)
                        {
                            if (buttonInList.name.Equals("Standard Button"))
                            {
                                buttonInList.ActivateButton(true);
                                buttonInList.ActivateTutorial();
                            }
                            else if (buttonInList.name.Equals("Big Floating Block Button"))
                            {
                                buttonInList.ActivateButton(false);
                                buttonInList.ActivateTutorial();
                            }
                        }
                        tutorialLock = true;
                        useBasicTutorial = false;
                        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawningIndefinitely = true;
                    }
                }
            }
        }
    }

    void OnMouseDown()
    {
        // These flags are set on every press, even while the menu is blocked or animating.
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
        if (!blockMenu && !changeMenu)
        {
            // Passing false keeps the page button at the position it already has.
            RefreshMenu(false);
        }
        this.gameObject.GetComponent<GUITexture>().color = activeColor;
    }

    void OnMouseUp()
    {
        this.gameObject.GetComponent<GUITexture>().color = unmarkedColor;
    }

    void OnMouseUpAsButton()
    {
        
		// Clicks are ignored while an animation runs, while the menu is blocked, or while the
		// tutorial lock is set.
		if (!blockMenu && !changeMenu && !tutorialLock)
		{
			if (useBasicTutorial)
			{
				firstTutorialObject.SetActive(false);
			}
			if (presentTutorialActive)
			{
				secondTutorialObject.SetActive(false);
				presentTutorialActive = false;
			}
			// When closing a multi-page menu, the page button is hidden at the start.
			// buttonCounter is already 0 from the last finished change, which is what the closing
			// walk expects.
			if (menuDisplayed && multiPaged)
			{
				pageButton.GetComponent<GUITexture>().enabled = false;
				pageButton.GetComponentInChildren<GUIText>().enabled = false;
			}
			else
			{
				// Opening starts its index walk at the first button of the current page.
				buttonCounter = buttonListStartingPoint;
				this.gameObject.GetComponent<GUITexture>().texture = activeTexture;
			}
			changeMenu = true;
		}
    }

    private void RefreshMenuValues(int newPageNumber)
    {
        currentMenuPage = newPageNumber;
        // For example, page 2 with a page length of 7 covers indices 14 to 20.
        buttonListStartingPoint = currentMenuPage * menuPageLength;
        buttonListEndingPoint = buttonListStartingPoint + menuPageLength;
        // The label reads current page over total pages. For example, with 10 buttons and a page
        // length of 7, page 1 shows "2/2" because Ceil(10/7) is 2.
        pageButton.GetComponentInChildren<GUIText>().text = (currentMenuPage + 1) + "/" + Mathf.Ceil((float)buttonList.Count / (float)menuPageLength);
    }

	public void TurnMenuPage()
	{
		CloseMenuImmediately();
		// The page wraps to 0 when the next page would start at or past the end. With 14 buttons
		// on page 1, 2*7 = 14 is not less than 14, so the menu goes back to page 0.
		if ((currentMenuPage + 1) * menuPageLength < buttonList.Count)
		{
			RefreshMenuValues(currentMenuPage + 1);
		}
		else
		{
			RefreshMenuValues(0);
		}
		OpenMenuImmediately();
	}

	public void CloseMenuImmediately()
	{
		if (menuDisplayed)
		{
			// This picks buttons in the same backwards order as the animated close in Update, but
			// hides them all in one call.
			for (int currentButtonNumber = 0; currentButtonNumber < menuPageLength && buttonListStartingPoint + currentButtonNumber < buttonList.Count; currentButtonNumber++)
			{
				AdvancedBuildingBlockButton currentButton;
				if (buttonListEndingPoint <= buttonList.Count)
				{
					currentButton = buttonList[buttonListEndingPoint - 1 - currentButtonNumber];
				}
				else
				{
					currentButton = buttonList[buttonList.Count - 1 - currentButtonNumber];
				}
				//Deactivate components
				GUITexture[] guiTextures = currentButton.gameObject.GetComponentsInChildren<GUITexture>();
				foreach (GUITexture guiTexture in guiTextures)
				{
					guiTexture.enabled = false;
				}
				currentButton.gameObject.GetComponentInChildren<GUIText>().enabled = false;
				if (currentButton.isColorPickerButton)
				{
					currentButton.CloseColorPicker();
				}
			}
			if (multiPaged)
			{
				pageButton.GetComponent<GUITexture>().enabled = false;
				pageButton.GetComponentInChildren<GUIText>().enabled = false;
			}
			this.gameObject.GetComponent<GUITexture>().texture = inactiveTexture;
			menuBackground.GetComponent<GUITexture>().enabled = false;
			// Resetting this position makes the next open start its chain from the menu button
			// again.
			lastPosition = this.gameObject.transform.position;
			menuDisplayed = false;
		}
	}
	
	public void OpenMenuImmediately()
	{
		if (!menuDisplayed)
		{
			// These buttons are shown and chained in forward order, matching the animated open,
			// but all in one call.
			for (int currentButtonNumber = buttonListStartingPoint; currentButtonNumber < buttonListEndingPoint && currentButtonNumber < buttonList.Count; currentButtonNumber++)
			{
				AdvancedBuildingBlockButton currentButton = buttonList[currentButtonNumber];
				GUITexture[] guiTextures = currentButton.gameObject.GetComponentsInChildren<GUITexture>();
				foreach (GUITexture guiTexture in guiTextures)
				{
					guiTexture.enabled = true;
				}
				currentButton.gameObject.GetComponentInChildren<GUIText>().enabled = true;
				//Set position
				Vector3 newPosition = new Vector3(lastPosition.x - menuOffsetX, lastPosition.y - menuOffsetY, lastPosition.z);
				buttonList[currentButtonNumber].gameObject.transform.position = newPosition;
				lastPosition = newPosition;
			}
	        if (multiPaged)
			{
				pageButton.GetComponent<GUITexture>().enabled = true;
				pageButton.GetComponentInChildren<GUIText>().enabled = true;
				// The page button moves only after RefreshMenu(true). Otherwise it stays where it
				// was last placed.
				if (refreshPageButtonPosition)
				{
					Vector3 newPageButtonPosition = new Vector3(lastPosition.x - menuOffsetX, lastPosition.y - menuOffsetY, lastPosition.z);
					pageButton.transform.position = newPageButtonPosition;
					refreshPageButtonPosition = false;
				}
			}
			this.gameObject.GetComponent<GUITexture>().texture = activeTexture;
			// The cursor goes back to this button so a later open lays out the buttons from the
			// start.
			lastPosition = this.gameObject.transform.position;
			menuDisplayed = true;
		}
	}

	public void SortButtons()
	{
		// Orders the buttons by ascending menuPosition. List.Sort is not stable, so buttons with
		// equal positions may swap places.
		buttonList.Sort((AdvancedBuildingBlockButton x, AdvancedBuildingBlockButton y) => { return x.menuPosition.CompareTo(y.menuPosition); });
	}

	public void RefreshMenu(bool refreshPageButton)
	{
		refreshPageButtonPosition = refreshPageButton;
		// The page count and page index are recomputed only when closed. While the menu is open,
		// the current page and multiPaged stay unchanged.
		if (!menuDisplayed) //Refresh menu fields only when the menu is closed
		{
			if (buttonList.Count > menuPageLength) //Check if another page is required
			{
				multiPaged = true;
			}
			else
			{
				multiPaged = false;
			}
			// Every refresh done while closed returns the menu to the first page.
			RefreshMenuValues(0);
		}
		// Sorting happens on every call, including while the menu is open.
		SortButtons();
	}

	public void ActivateBasicTutorial()
	{
		// The tutorial object is shown now. The button activation itself waits until the next
		// animated open finishes in Update.
		firstTutorialObject.SetActive(true);
		useBasicTutorial = true;
	}

	public void DeactivateBasicTutorial()
	{
		// This clears the lock set when the tutorial ran, which lets menu clicks work again.
		useBasicTutorial = false;
		tutorialLock = false;
		firstTutorialObject.SetActive(false);
	}
}

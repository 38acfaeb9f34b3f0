/*
 * Controls the master menu toggle. When neither blocked nor tutorial-locked, a completed click
 * opens or closes the main menu through HandleMasterMenu. Closing records which of the two child
 * menus, block and bonus, were open, then hides them and every object in masterMenuObjectList;
 * opening restores them from those flags. PauseMenuOpened and PauseMenuClosed work as a pair, so a
 * menu hidden for the pause comes back afterwards. ActivateTutorial arms a tutorial step that the
 * next click consumes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterMenuButton: MonoBehaviour {

    private MenuButton menuButton;
    private MenuButton bonusMenuButton;
    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;
    private InGameMenuLogic inGameMenuLogic;
    /// <summary>
    /// True at start and re-armed by ActivateTutorial. The next opening sets the camera zoom target
    /// once and starts the zoom only when tutorialLock is set.
    /// </summary>
    private bool useTutorialAutoZoom = true;
    /// <summary>
    /// Set only when PauseMenuOpened actually closed the menu, so PauseMenuClosed reopens it only
    /// in that case.
    /// </summary>
    private bool menuClosedDuringPause;
    private bool useTutorial;
    /// <summary>
    /// Captured in Start and restored on every mouse release.
    /// </summary>
    private Color unmarkedColor;
    private Color activeColor;

    public Texture2D activeTexture;
    public Texture2D inactiveTexture;
    public GameObject menuButtonGameObject;
    public GameObject bonusMenuButtonGameObject;
    public GameObject infoDisplay;
    public GameObject firstTutorialObject;
    public GameObject secondTutorialObject;
    public List<GameObject> masterMenuObjectList = new List<GameObject>();
    /// <summary>
    /// These record which child menus were open at the last close; OpenMenuImmediately reopens
    /// exactly those.
    /// </summary>
    public bool blockMenuDisplayed;
    public bool bonusMenuDisplayed;
    /// <summary>
    /// True by default: presses are not highlighted and clicks are ignored until this is cleared.
    /// </summary>
    public bool blockMasterButton = true;
    /// <summary>
    /// HandleMasterMenu will not open the menu while this is set, unless ignoreBlockedMenu is
    /// passed.
    /// </summary>
    public bool blockMenu;
    public bool refreshChildMenus;
    public bool tutorialLock;
    /// <summary>
    /// One-shot flag: after the next handled click, the bonus menu is closed and the flag is
    /// cleared.
    /// </summary>
    public bool closeBonusMenu;
    public bool mainMenuDisplayed;

    // Use this for initialization
    void Start () {
        GameObject scriptsGameObject = GameObject.Find("Scripts");
        timerLogic = scriptsGameObject.GetComponent<TimerLogic>();
        objectCreationLogic = scriptsGameObject.GetComponent<ObjectCreationLogic>();
        inGameMenuLogic = scriptsGameObject.GetComponent<InGameMenuLogic>();
        menuButton = menuButtonGameObject.GetComponent<MenuButton>();
        bonusMenuButton = bonusMenuButtonGameObject.GetComponent<MenuButton>();
        unmarkedColor = gameObject.GetComponent<GUITexture>().color;
        activeColor = timerLogic.activeButtonColor;
    }

    void OnMouseDown()
    {
        objectCreationLogic.blockSpawning = true;
        objectCreationLogic.blockDestruction = true;
        if (!blockMasterButton)
        {
            gameObject.GetComponent<GUITexture>().color = activeColor;
        }
    }

    void OnMouseUp()
    {
        // Release always restores the unmarked color, even when the button is blocked.
        gameObject.GetComponent<GUITexture>().color = unmarkedColor;
    }

    void OnMouseUpAsButton()
    {
        if (!blockMasterButton && !tutorialLock)
        {
            // The first click in tutorial mode hides the tutorial prompts, starts the block menu
            // and Photo tutorials, and locks the bonus menu and the Play button, which are found
            // by name. Setting tutorialLock before HandleMasterMenu makes this opening start the
            // zoom coroutine and blocks later clicks until DeactivateTutorial.
            if (useTutorial)
            {
                firstTutorialObject.SetActive(false);
                inGameMenuLogic.chapterHeadlineDisplay.SetActive(false);
                menuButtonGameObject.GetComponent<MenuButton>().ActivateBasicTutorial();
                bonusMenuButtonGameObject.GetComponent<MenuButton>().tutorialLock = true;
                foreach (GameObject masterMenuObject in masterMenuObjectList)
                {
                    if (masterMenuObject.name.Equals("Play Button"))
                    {
                        masterMenuObject.GetComponent<PlayButton>().tutorialLock = true;
                    }
                    else if (masterMenuObject.name.Equals("Photo Button"))
                    {
                        masterMenuObject.GetComponent<PhotoButton>().ActivateBasicTutorial();
                    }
                }
                tutorialLock = true;
                useTutorial = false;
            }
            HandleMasterMenu(false);
            if (closeBonusMenu)
            {
                bonusMenuButton.CloseMenuImmediately();
                closeBonusMenu = false;
            }
        }
    }

    public void CloseMenuImmediately()
    {
        // The open or closed state of each child menu is saved before closing, for
        // OpenMenuImmediately to reuse.
        if (menuButton.menuDisplayed)
        {
            blockMenuDisplayed = true;
            menuButton.CloseMenuImmediately();
        }
        else
        {
            blockMenuDisplayed = false;
        }
        if (bonusMenuButton.menuDisplayed)
        {
            bonusMenuDisplayed = true;
            bonusMenuButton.CloseMenuImmediately();
        }
        else
        {
            bonusMenuDisplayed = false;
        }

        menuButtonGameObject.GetComponent<GUITexture>().enabled = false;
        bonusMenuButtonGameObject.GetComponent<GUITexture>().enabled = false;
        infoDisplay.GetComponentInChildren<GUIText>().enabled = false;
        foreach (GameObject masterMenuObject in masterMenuObjectList)
        {
            // Objects whose tag contains "Tutorial" are UI Image elements with a Text child; all
            // others are hidden through their GUITexture.
            if (masterMenuObject.tag.Contains("Tutorial"))
            {
                masterMenuObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
                masterMenuObject.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().enabled = false;
            }
            else
            {
                masterMenuObject.GetComponent<GUITexture>().enabled = false;
            }
        }
        gameObject.GetComponent<GUITexture>().texture = inactiveTexture;
        mainMenuDisplayed = false;
    }

    public void OpenMenuImmediately()
    {
        menuButtonGameObject.GetComponent<GUITexture>().enabled = true;
        bonusMenuButtonGameObject.GetComponent<GUITexture>().enabled = true;
        infoDisplay.GetComponentInChildren<GUIText>().enabled = true;
        // Once the simulation has started, opening the menu also hides the countdown text.
        if (timerLogic.simulationStarted)
        {
            timerLogic.countdown.GetComponent<GUIText>().enabled = false;
        }

        if (blockMenuDisplayed)
        {
            // refreshChildMenus applies to this one opening only and is cleared at the end.
            if (refreshChildMenus)
            {
                menuButton.RefreshMenu(true);
            }
            menuButton.OpenMenuImmediately();
        }
        if (bonusMenuDisplayed)
        {
            if (refreshChildMenus)
            {
                bonusMenuButton.RefreshMenu(true);
            }
            bonusMenuButton.OpenMenuImmediately();
        }
        foreach (GameObject masterMenuObject in masterMenuObjectList)
        {
            if (masterMenuObject.tag.Contains("Tutorial"))
            {
                masterMenuObject.GetComponent<UnityEngine.UI.Image>().enabled = true;
                masterMenuObject.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().enabled = true;
            }
            else
            {
                masterMenuObject.GetComponent<GUITexture>().enabled = true;
            }
        }
        gameObject.GetComponent<GUITexture>().texture = activeTexture;
        refreshChildMenus = false;
        mainMenuDisplayed = true;
    }

    public void HandleMasterMenu(bool ignoreBlockedMenu)
    {
        // Toggles the menu, but a blocked menu can only be opened, never closed, when
        // ignoreBlockedMenu is passed.
        if (!mainMenuDisplayed)
        {
            if (!blockMenu || ignoreBlockedMenu)
            {
                if (useTutorialAutoZoom)
                {
                    // The zoom target keeps the camera's current z and uses x 1, y 16.
                    timerLogic.cameraAutoZoomEndingPosition = new Vector3(1, 16, Camera.main.transform.position.z);
                    if (tutorialLock)
                    {
                        StartCoroutine(timerLogic.ZoomInToSize(10, 0.015f, true, 0));
                    }
                    useTutorialAutoZoom = false;
                }
                OpenMenuImmediately();
            }
        }
        else
        {
            CloseMenuImmediately();
        }
    }

    public void PauseMenuClosed()
    {
        // Reopens only a menu that PauseMenuOpened closed, so a menu the player closed before
        // pausing stays closed.
        if (menuClosedDuringPause)
        {
            OpenMenuImmediately();
            menuClosedDuringPause = false;
        }
    }

    public void PauseMenuOpened()
    {
        if (mainMenuDisplayed)
        {
            CloseMenuImmediately();
            menuClosedDuringPause = true;
        }
    }

    public void ActivateTutorial()
    {
        firstTutorialObject.SetActive(true);
        useTutorialAutoZoom = true;
        useTutorial = true;
    }

    public void DeactivateTutorial()
    {
        useTutorial = false;
        tutorialLock = false;
        firstTutorialObject.SetActive(false);
    }

    /// <summary>
    /// Opens one child menu directly with RefreshMenu(false), without updating the remembered
    /// displayed flags.
    /// </summary>
    public void OpenChildMenuImmediately(bool bonus)
    {
        if (bonus)
        {
            bonusMenuButton.RefreshMenu(false);
            bonusMenuButton.OpenMenuImmediately();
        }
        else
        {
            menuButton.RefreshMenu(false);
            menuButton.OpenMenuImmediately();
        }
    }
}

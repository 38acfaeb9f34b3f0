/*
 * Drives one block-selection button in the in-game build menu. In Start it registers with
 * ObjectCreationLogic, builds its first look through HandleMenuVisibility(true), and hides itself.
 * A handled click makes it the active button, then either selects blockPrefab or toggles the color
 * picker, and shows or hides the minimal-height border. Each button keeps its own block budget in
 * blocksLeft: BlockPlaced lowers it, and HandleMenuVisibility(true) refills it from blockLimit.
 * Outside callers switch tutorial mode and click handling through
 * ActivateTutorial/DeactivateTutorial and ActivateButton/DeactivateButton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvancedBuildingBlockButton : MonoBehaviour {

    /// <summary>
    /// These three are resolved from the "Scripts" object in Start, and every other method expects
    /// Start to have run first.
    /// </summary>
    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;
    private InGameMenuLogic inGameMenuLogic;
    /// <summary>
    /// Set by ActivateTutorial. While it is true, a click advances the tutorial instead of
    /// resetting the previous active button's color.
    /// </summary>
    private bool useTutorial;
    /// <summary>
    /// The lock, present and deco placeholder textures are copied from TimerLogic in Start.
    /// </summary>
    private Texture2D lockTexture;
    private Texture2D presentTexture;
    private Texture2D decoTexture;
    /// <summary>
    /// Holds the texture assigned in the editor. It is captured before HandleMenuVisibility swaps
    /// in a placeholder and is restored once the button has been used.
    /// </summary>
    private Texture2D activeButtonTexture;
    /// <summary>
    /// Stops HandleMenuVisibility from reassigning the active texture on every call. It is cleared
    /// again whenever a placeholder texture is put back.
    /// </summary>
    private bool activeTextureEnabled;
    /// <summary>
    /// False during the first HandleMenuVisibility call from Start, so that call applies no
    /// tag-based tint.
    /// </summary>
    private bool initialisationPhaseOver;
    /// <summary>
    /// Clicks are ignored while this is false. It is toggled by ActivateButton and
    /// DeactivateButton.
    /// </summary>
    private bool buttonActive = true;

    /// <summary>
    /// A button with this set becomes ObjectCreationLogic.referenceButton in Start. If several
    /// buttons have it, the last one to run Start wins.
    /// </summary>
    public bool standardButton;
    public bool unlocked;
    public bool isColorPickerButton;
    public Transform blockPrefab;
    /// <summary>
    /// Copied into blocksLeft when HandleMenuVisibility runs with resetBlock true. A value of zero
    /// or less keeps the button out of the menu list unless it has unlimitedUse or a "Deco" tag.
    /// </summary>
    public int blockLimit;
    public int maximalBlockLimit;
    public int menuPosition;
    public GameObject menuButtonGameObject;
    public GameObject colorSpace;
    public GameObject colorSpaceBackground;
    public GameObject firstTutorialObject;
    public bool isNeededBlockButton;
    /// <summary>
    /// Set when blocksLeft reaches zero, after which BlockPlaced stops counting.
    /// LimitedBuildingBlock.DeleteBlock clears it again when it refunds a block.
    /// </summary>
    public bool limitReached;
    /// <summary>
    /// True while this button sits in the MenuButton's buttonList, so the button is added or
    /// removed at most once.
    /// </summary>
    public bool inMenu;
    public int blocksLeft;
    public bool unlimitedUse;
    /// <summary>
    /// False until the first handled click. Until then, HandleMenuVisibility shows a placeholder
    /// texture and arrow text instead of the block count.
    /// </summary>
    public bool usedAfterUnlock;
    /// <summary>
    /// Makes BlockPlaced open in-game menu 23 only on the first depletion of the budget.
    /// </summary>
    public bool firstTimeDepletion = true;

    // Use this for initialization
    void Start () {
        // Find returns null if no object is named "Scripts", and the GetComponent calls below
        // would then throw.
        GameObject scriptsGameObject = GameObject.Find("Scripts");
        timerLogic = scriptsGameObject.GetComponent<TimerLogic>();
        objectCreationLogic = scriptsGameObject.GetComponent<ObjectCreationLogic>();
        inGameMenuLogic = scriptsGameObject.GetComponent<InGameMenuLogic>();
        objectCreationLogic.buttonList.Add(this);

        lockTexture = timerLogic.lockTexture;
        presentTexture = timerLogic.presentTexture;
        decoTexture = timerLogic.decoTexture;
        // Read before HandleMenuVisibility replaces the texture; otherwise the editor texture
        // would be lost.
        activeButtonTexture = (Texture2D)gameObject.GetComponent<GUITexture>().texture;
        
        // With resetBlock true, this fills blocksLeft from blockLimit and may add the button to
        // the menu list. initialisationPhaseOver is still false, so the color stays inactiveColor.
        HandleMenuVisibility(true);

        if (standardButton)
        {
            scriptsGameObject.GetComponent<ObjectCreationLogic>().referenceButton = this;
        }

        // The button and all its children end Start hidden, even if the call above has just put
        // the button into the menu list.
        GUITexture[] guiTextureArray = gameObject.GetComponentsInChildren<GUITexture>();
        foreach (GUITexture guiTexture in guiTextureArray)
        {
            guiTexture.enabled = false;
        }
        gameObject.GetComponentInChildren<GUIText>().enabled = false;
        initialisationPhaseOver = true;
        // This runs after the first HandleMenuVisibility call, so that call saw the editor value
        // of unlimitedUse.
        if (gameObject.tag.Contains("Deco"))
        {
            if (IAPHandler.iapHandler != null && IAPHandler.iapHandler.IsIAPUnlocked(2))
            {
                unlimitedUse = true;
            }
        }
    }

    void OnMouseDown() 
    {
        // Both flags are set on every press, even on an inactive button. Nothing in this class
        // clears them.
        objectCreationLogic.blockSpawning = true;
        objectCreationLogic.blockDestruction = true;
    }

    void OnMouseUp()
    {
    }

    void OnMouseUpAsButton()
    {
        // After DeactivateButton, the whole click is ignored.
        if (buttonActive)
        {
            // In tutorial mode, every button in the menu list has its tutorial switched off and
            // the tutorial advances. The previous active button then keeps its color.
            if (useTutorial)
            {
                for (int buttonNumber = 0; buttonNumber < menuButtonGameObject.GetComponent<MenuButton>().buttonList.Count; buttonNumber++)
                {
                    menuButtonGameObject.GetComponent<MenuButton>().buttonList[buttonNumber].DeactivateTutorial();
                }
                timerLogic.ActivateNewTutorialStep();
            }
            else
            {
                if (objectCreationLogic.activeButton != null)
                {
                    objectCreationLogic.activeButton.GetComponent<GUITexture>().color = objectCreationLogic.inactiveColor;
                }
            }
            // This button becomes the active one and gets activeColor, including when it is the
            // color picker button.
            objectCreationLogic.activeButton = this;
            objectCreationLogic.activeButton.GetComponent<GUITexture>().color = objectCreationLogic.activeColor;
            // A needed-block button shows the minimal-height border and any other button hides it.
            // The activeSelf checks avoid repeated calls.
            if (isNeededBlockButton)
            {
                if (!timerLogic.minimalHeightBorder.activeSelf)
                {
                    timerLogic.ActivateMinimalHeightBorder();
                }
            }
            else
            {
                if (timerLogic.minimalHeightBorder.activeSelf)
                {
                    timerLogic.DeactivateMinimalHeightBorder();
                }
            }
            // The color picker button opens or closes the picker on each click and always enters
            // coloring mode. Any other button first closes an open picker through
            // TimerLogic.colorPickerButton, then selects its own prefab.
            if (isColorPickerButton)
            {
                if (!timerLogic.colorPickerActive)
                {
                    OpenColorPicker();
                }
                else
                {
                    CloseColorPicker();
                }
                objectCreationLogic.currentlyColoring = true;
            }
            else
            {
                if (timerLogic.colorPickerActive)
                {
                    timerLogic.colorPickerButton.GetComponent<AdvancedBuildingBlockButton>().CloseColorPicker();
                }
                objectCreationLogic.activeBlockPrefab = blockPrefab;
                objectCreationLogic.currentlyColoring = false;
            }
            // Runs only on the first handled click while usedAfterUnlock is false. It restores the
            // real texture, plays the click sound, shows the picker child, and replaces the arrow
            // text with the count or an infinity sign.
            if (!usedAfterUnlock)
            {
                gameObject.GetComponent<GUITexture>().texture = activeButtonTexture;
                if (timerLogic.soundActive)
                {
                    timerLogic.soundLogic.PlayMenuClickSound();
                }
                if (isNeededBlockButton)
                {
                    // On that first click only, this replaces the activeColor set above for a
                    // needed-block button.
                    gameObject.GetComponent<GUITexture>().color = new Color(0.5f, 0.3125f, 0f);
                }
                if (isColorPickerButton)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                    transform.GetChild(0).gameObject.GetComponent<GUITexture>().enabled = true;
                }
                usedAfterUnlock = true;
                if (unlimitedUse)
                {
                    char infinityCharacter = '∞';
                    gameObject.GetComponentInChildren<GUIText>().text = "" + infinityCharacter;
                }
                else
                {
                    objectCreationLogic.SetButtonText(this);
                }
            }
            // While the ConsistentDataHandler singleton exists, each click on a depleted, limited
            // Deco button opens menu 23 again.
            if (ConsistentDataHandler.consistentDataHandler != null)
            {
                if (!unlimitedUse && limitReached && gameObject.tag.Contains("Deco"))
                {
                    inGameMenuLogic.ToggleInGameMenu(23);
                }
            }
        }
    }

    /// <summary>
    /// Lowers the budget once per call and leaves unlimited or depleted buttons untouched. For
    /// example, blocksLeft 1 drops to 0, which sets limitReached; on a limited Deco button's first
    /// depletion it also opens menu 23.
    /// </summary>
    public void BlockPlaced()
    {
        if (!limitReached && !unlimitedUse)
        {
            blocksLeft--;
            if (blocksLeft <= 0)
            {
                limitReached = true;
                // Clamps the count, so a budget that started at or below zero does not stay
                // negative.
                blocksLeft = 0;
                if (firstTimeDepletion)
                {
                    if (!unlimitedUse && gameObject.tag.Contains("Deco"))
                    {
                        inGameMenuLogic.ToggleInGameMenu(23);
                    }
                    firstTimeDepletion = false;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the button's texture, tint, label and menu-list membership. With resetBlock true it
    /// also refills the budget.
    /// </summary>
    public void HandleMenuVisibility(bool resetBlock)
    {
        // Each call starts from inactiveColor, and an unused button may then receive a tag tint.
        gameObject.GetComponent<GUITexture>().color = objectCreationLogic.inactiveColor;
        // Tag checks use Contains, so any tag containing "Bonus" or "Deco" matches. Untagged
        // unused buttons get the lock texture and the right-pointing arrow.
        if (!usedAfterUnlock)
        {
            if (gameObject.tag.Contains("Bonus"))
            {
                gameObject.GetComponent<GUITexture>().texture = presentTexture;
                gameObject.GetComponentInChildren<GUIText>().text = "<-----";
            }
            else if (gameObject.tag.Contains("Deco"))
            {
                gameObject.GetComponent<GUITexture>().texture = decoTexture;
                gameObject.GetComponentInChildren<GUIText>().text = "<-----";
            }
            else
            {
                gameObject.GetComponent<GUITexture>().texture = lockTexture;
                gameObject.GetComponentInChildren<GUIText>().text = "----->";
            }
            // Tints are chosen in priority order: needed-block, then Bonus, then Deco, then white.
            // None is applied before initialisationPhaseOver is set.
            if (isNeededBlockButton && initialisationPhaseOver)
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.41f, 0f, 0f);
            }
            else if (gameObject.tag.Contains("Bonus") && initialisationPhaseOver)
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.328f, 0.41f, 0f);
            }
            else if (gameObject.tag.Contains("Deco") && initialisationPhaseOver)
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.379f, 0f, 0.453f);
            }
            else if (initialisationPhaseOver)
            {
                gameObject.GetComponent<GUITexture>().color = new Color(1f, 1f, 1f);
            }
            if (isColorPickerButton)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
            activeTextureEnabled = false;
        }
        else
        {
            if (!activeTextureEnabled)
            {
                gameObject.GetComponent<GUITexture>().texture = activeButtonTexture;
                if (isColorPickerButton)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                activeTextureEnabled = true;
            }
        }
        // For example, blockLimit 3 sets blocksLeft to 3 and clears limitReached, whatever was
        // used before.
        if (resetBlock)
        {
            blocksLeft = blockLimit;
            limitReached = false;
        }
        // Used buttons always refresh their label: an infinity sign if unlimited, otherwise
        // SetButtonText.
        if (usedAfterUnlock)
        {
            if (unlimitedUse)
            {
                char infinityCharacter = '∞';
                gameObject.GetComponentInChildren<GUIText>().text = "" + infinityCharacter;
            }
            else
            {
                objectCreationLogic.SetButtonText(this);
            }
        }
        // The button is added only when it is unlocked, has a positive limit, unlimited use or a
        // Deco tag, and is not already listed.
        if (unlocked && (blockLimit > 0 || unlimitedUse || gameObject.tag.Contains("Deco")) && !inMenu)
        {
            menuButtonGameObject.GetComponent<MenuButton>().buttonList.Add(this);
            inMenu = true;
        }
        else if (!unlocked || ((blockLimit <= 0 && !unlimitedUse) && inMenu))
        {
            // An unlocked Deco button with no budget stays in the menu and is only marked as
            // depleted.
            if (unlocked && gameObject.tag.Contains("Deco"))
            {
                limitReached = true;
            }
            else
            {
                // List.Remove just returns false when the button is absent. A locked button is
                // hidden on every call, whether or not it was listed.
                menuButtonGameObject.GetComponent<MenuButton>().buttonList.Remove(this);
                GUITexture[] guiTextureArray = gameObject.GetComponentsInChildren<GUITexture>();
                foreach (GUITexture guiTexture in guiTextureArray)
                {
                    guiTexture.enabled = false;
                }
                gameObject.GetComponentInChildren<GUIText>().enabled = false;
                inMenu = false;
            }
        }
    }

    /// <summary>
    /// Only clears the shared flag and hides both color objects. coloringAllowed, set by
    /// OpenColorPicker, stays true on the blocks.
    /// </summary>
    public void CloseColorPicker()
    {
        timerLogic.colorPickerActive = false;
        colorSpace.SetActive(false);
        colorSpaceBackground.SetActive(false);
    }

    public void OpenColorPicker()
    {
        // Blocks are gathered by tag at the moment of opening, so blocks created later do not get
        // coloringAllowed set here.
        List<GameObject> decorationBlockList = new List<GameObject>();
        decorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block"));
        decorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("Old Decoration Block"));

        GameObject[] existingFixedBuildingBlockList = GameObject.FindGameObjectsWithTag("Fixed Building Block");

        foreach (GameObject decorationBlock in decorationBlockList)
        {
            decorationBlock.GetComponent<DecorationBlock>().coloringAllowed = true;
        }
        foreach (GameObject basicBuildingBlock in existingFixedBuildingBlockList)
        {
            basicBuildingBlock.GetComponent<BasicBuildingBlock>().coloringAllowed = true;
        }

        colorSpace.SetActive(true);
        colorSpaceBackground.SetActive(true);
        timerLogic.colorPickerActive = true;
    }

    /// <summary>
    /// In stages 2 and 3, only the named button shows its own tutorial object. The others show
    /// TimerLogic's shared second tutorial object, moved to a stage-specific position. In every
    /// other stage, each button shows its first tutorial object.
    /// </summary>
    public void ActivateTutorial()
    {
        if (WorldDataHandler.worldDataHandler.currentStage == 2)
        {
            if (gameObject.name.Equals("Medium Pillar Button"))
            {
                firstTutorialObject.SetActive(true);
            }
            else
            {
                timerLogic.secondTutorialObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -301, 0);
                timerLogic.secondTutorialObject.SetActive(true);
            }
        }
        else if (WorldDataHandler.worldDataHandler.currentStage == 3)
        {
            if (gameObject.name.Equals("Big Floating Block Button"))
            {
                firstTutorialObject.SetActive(true);
            }
            else
            {
                timerLogic.secondTutorialObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -374, 0);
                timerLogic.secondTutorialObject.SetActive(true);
            }
        }
        else
        {
            firstTutorialObject.SetActive(true);
        }
        useTutorial = true;
    }

    public void DeactivateTutorial()
    {
        useTutorial = false;
        // useTutorial is always cleared, but the two objects are hidden only when both references
        // are set.
        if (firstTutorialObject != null && timerLogic.secondTutorialObject != null)
        {
            firstTutorialObject.SetActive(false);
            timerLogic.secondTutorialObject.SetActive(false);
        }
    }

    public void ActivateButton(bool highlight)
    {
        // Does nothing if the button is already active, so colors change only on a switch from
        // inactive. The highlight colors take priority over the name-based colors, and other
        // buttons get a half-transparent gray.
        if (!buttonActive)
        {
            buttonActive = true;
            if (highlight)
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.5f, 0.154f, 0f, 1f);
                transform.GetChild(0).GetComponent<GUIText>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
            }
            else if (gameObject.name.Equals("Medium Roof Button"))
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.41f, 0f, 0f, 1f);
                transform.GetChild(0).GetComponent<GUIText>().color = new Color(1f, 0f, 0f, 1f);
            }
            else if (gameObject.name.Equals("Big Floating Block Button"))
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.328f, 0.41f, 0f, 1f);
                transform.GetChild(0).GetComponent<GUIText>().color = new Color(0.797f, 1f, 0f, 1f);
            }
            else
            {
                gameObject.GetComponent<GUITexture>().color = new Color(0.375f, 0.375f, 0.375f, 0.5f);
                transform.GetChild(0).GetComponent<GUIText>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
            }
        }
    }

    public void DeactivateButton()
    {
        // Dims the button and its first child's label and blocks clicks, whether or not the button
        // was active.
        gameObject.GetComponent<GUITexture>().color = new Color(0.125f, 0.125f, 0.125f, 1f);
        transform.GetChild(0).GetComponent<GUIText>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
        buttonActive = false;
    }
}

/*
 * Turns player clicks into placed building and decoration blocks, keeps a ten-slot ring of undo
 * snapshots, and runs timed coroutine effects (shooting stars, acid drops, falling rocks,
 * fireflies) around the blocks that TimerLogic tracks as active. Update detects a short left click
 * that no flag suppresses. In game mode 1 it first advances the undo ring through
 * StartUndoSequenceStep, then stores a serialized snapshot of the blocks and menu buttons from
 * WorldDataHandler, then calls SpawnBlock, which snaps the click to a grid with RoundToPosition.
 * MakeUndoMove walks the ring backward and restores each slot according to its action code. The
 * seven undo arrays share lastActionIndexPosition as their cursor and are created in Start, so
 * Start must run before any undo or placement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ObjectCreationLogic : MonoBehaviour {
	/// <summary>
	/// Its rendered width sets the snapping grid in RoundToPosition and the alignment offsets in
	/// SpawnBlock; ResetActiveButton also makes it the active prefab again.
	/// </summary>
	public Transform referenceBlockPrefab;
	/// <summary>
	/// Prefab instantiated on each placement; substrings of its name (Shifted, AlignLeft,
	/// AlignRight, Free, Wedge, Raised, Lowered) choose the snapping and offset rules.
	/// </summary>
	public Transform activeBlockPrefab;
    public Transform shootingStarPrefab;
    public Transform acidDropPrefab;
    public Transform fallingRockPrefab;
    public Transform fireflyPrefab;
    public GameObject fireflyRay;
    public Color inactiveColor;
	public Color activeColor;
    /// <summary>
    /// When true, a left release in game mode 1 places nothing; Update clears it and
    /// blockDestruction on every left-button release.
    /// </summary>
    public bool blockSpawning;
    public bool blockDestruction;
    public bool pinchZooming;
    public bool currentlyColoring;
    
    private Transform referenceBlockTransform;
    private Vector3 startPosition = new Vector3();
    /// <summary>
    /// Capacity of every undo ring; CalculateActionCodeIndexPosition wraps the cursor from 9 to 0
    /// and from 0 to 9.
    /// </summary>
    private int undoSteps = 10;
    private float shiftedFactor = 0;
    private bool soundActive;

    public AdvancedBuildingBlockButton referenceButton;
    public AdvancedBuildingBlockButton activeButton;

    /// <summary>
    /// Maximum screen-pixel distance between press and release for the release to count as a click
    /// rather than a drag; a 60-pixel drag places nothing.
    /// </summary>
    public float scrollingThreshold = 50;
    public bool snapToFixedPositions = true;

    /// <summary>
    /// Reset to false on each press; if anything sets it before the left release, that release
    /// places no block.
    /// </summary>
    public bool consumeGUIClick = false;
    public bool activeGUI = false;
    public bool photoModeActive = false;
    
    public int lastActionCodeUsed = 0;
    /// <summary>
    /// Per-slot code read by MakeUndoMove: 0 is an empty slot, 1 is the state stored when an undo
    /// sequence began, 2 and 3 are the building or decoration layout from before a placement; the
    /// other codes choose the remaining restore branches.
    /// </summary>
    public int[] lastActionCodes;
	public string[] lastActionBlocks;
    public string[] lastActionDecoBlocks;
    /// <summary>
    /// Cursor into all undo arrays; -1 means nothing has been recorded since the last reset.
    /// </summary>
    public int lastActionIndexPosition = -1;
    public List<AdvancedBuildingBlockButton> buttonList = new List<AdvancedBuildingBlockButton>();

    /// <summary>
    /// Set once MakeUndoMove has stored the present state; the next recorded action then wipes the
    /// whole history in StartUndoSequenceStep.
    /// </summary>
    public bool undoSequenceStarted = false;
    public string[] undoMenuButtonStrings;
    /// <summary>
    /// Parallel to the other rings: the recolored block in a slot and its colors before and after,
    /// used by undo code 8 and by the color-mode branch of code 1.
    /// </summary>
    public GameObject[] lastActionColoredBlocks;
    public Color[] lastActionBlockOldColors;
    public Color[] lastActionBlockNewColors;
    /// <summary>
    /// Every button used since the last reset; its state is serialized into each slot, and after a
    /// restore HandleMenuVisibility is called on every one of them.
    /// </summary>
    public List<AdvancedBuildingBlockButton> undoMenuButtonList = new List<AdvancedBuildingBlockButton>();

    public int gameMode = 1;
    /// <summary>
    /// While true, left releases place nothing in either game mode.
    /// </summary>
    public bool blockSpawningIndefinitely = true;

    /// <summary>
    /// Loop flag for GenerateAcidShower; setting it true ends the shower once its current pause is
    /// over.
    /// </summary>
    public bool stopDropCreation = true;
    public List<GameObject> acidDropList = new List<GameObject>();

    public SoundLogic soundLogic;

    public int waterCollisionsDetected;

    /// <summary>
    /// In undo mode 2 colors are restored rather than block layouts; switching to another mode
    /// wipes the history in StartUndoSequenceStep.
    /// </summary>
    public int currentUndoMode = 1;

    public int coloringMode;

	// Use this for initialization
	void Start () {
        // Every ring gets undoSteps slots filled with zeros or nulls, which MakeUndoMove reads as
        // code 0, an empty slot.
        lastActionCodes = new int[undoSteps];
		lastActionBlocks = new string[undoSteps];
        lastActionDecoBlocks = new string[undoSteps];
        undoMenuButtonStrings = new string[undoSteps];
        lastActionColoredBlocks = new GameObject[undoSteps];
        lastActionBlockOldColors = new Color[undoSteps];
        lastActionBlockNewColors = new Color[undoSteps];

        // soundActive keeps its default false when no ConsistentDataHandler exists.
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
        // A press of either button starts a possible click, but only a left release is evaluated,
        // so a right press only moves the start point.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            startPosition = Input.mousePosition;
            consumeGUIClick = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 endPosition = Input.mousePosition; 

            // Only a short press and release with no zoom, photo mode, open GUI or consumed GUI
            // click counts as a placement click.
            if(Vector3.Distance(startPosition,endPosition) <= scrollingThreshold
                && blockSpawningIndefinitely == false
                && photoModeActive == false
                && pinchZooming == false
                && consumeGUIClick == false
                && activeGUI == false)
            {
                if(gameMode == 1)
                {
                    if(blockSpawning == false)
                    {
                        // A limited decoration button that has reached its limit opens in-game
                        // menu 23 instead of placing; the check below then fails as well, because
                        // limitReached is true.
                        if (activeButton != null && !activeButton.unlimitedUse && !currentlyColoring && activeButton.limitReached && activeButton.tag.Contains("Deco"))
                        {
                            GetComponent<InGameMenuLogic>().ToggleInGameMenu(23);
                        }
                        if (activeButton != null && !currentlyColoring)
                        {
                            if (!activeButton.limitReached || activeButton.unlimitedUse)
                            {
                                // The ring advances before the snapshot, so the slot filled below
                                // holds the layout from before this block exists, and undoing the
                                // slot removes the new block.
                                StartUndoSequenceStep(1);

                                if (!undoMenuButtonList.Contains(activeButton))
                                {
                                    undoMenuButtonList.Add(activeButton);
                                }

                                // Serialized before SpawnBlock calls BlockPlaced, so the slot
                                // holds the button state from before this placement.
                                undoMenuButtonStrings[lastActionIndexPosition] = WorldDataHandler.worldDataHandler.MenuButtonsToString(undoMenuButtonList);

                                if (!activeButton.tag.Contains("Deco"))
                                {
                                    // The list is rebuilt from the scene tag so
                                    // BuildingBlocksToString serializes exactly the blocks present
                                    // now; code 2 makes MakeUndoMove restore only building blocks.
                                    WorldDataHandler.worldDataHandler.completeBuildingBlockList.Clear();
                                    WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block"));
                                    lastActionBlocks[lastActionIndexPosition] = WorldDataHandler.worldDataHandler.BuildingBlocksToString();
                                    lastActionCodes[lastActionIndexPosition] = 2;
                                }
                                else
                                {
                                    // The same snapshot for decorations; code 3 makes MakeUndoMove
                                    // restore only decoration blocks.
                                    WorldDataHandler.worldDataHandler.completeDecorationBlockList.Clear();
                                    WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block"));
                                    lastActionDecoBlocks[lastActionIndexPosition] = WorldDataHandler.worldDataHandler.DecorationBlocksToString();
                                    lastActionCodes[lastActionIndexPosition] = 3;
                                }

                                SpawnBlock(endPosition, true);
                            }
                        }
                    }
                }
                else
                {
                    // Outside game mode 1 a block is placed directly, with no limit check, undo
                    // record, snapping offsets or placement counter.
                    Transform newBlock = (Transform)Instantiate(activeBlockPrefab);
                    endPosition = Camera.main.ScreenToWorldPoint(endPosition);
                    if (snapToFixedPositions)
                    {
                        endPosition.x = RoundToPosition(endPosition.x);
                    }

                    // z is fixed at 0 here, while SpawnBlock takes z from the prefab.
                    newBlock.position = new Vector3(endPosition.x, endPosition.y, 0);
                }
            }

            // Cleared on every left release, click or drag, so each flag suppresses only the
            // release that follows its being set.
            blockSpawning = false;
            blockDestruction = false;
        }
    }

    /// <summary>
    /// Snaps a world x to a quarter-offset slot of the reference-width grid, or to the shifted
    /// variant, and leaves Free and Wedge prefabs not caught by the first branch unchanged. Example
    /// with a reference width of 1.0 (factor 1.005) and input 2.3: 2.3 / 1.005 = 2.2886, floor 2,
    /// fraction 0.2886; a plain block gets (2 + 0.25) * 1.005 = 2.261, a Shifted block (2 + 0.75) *
    /// 1.005 - 0.424 = 2.340.
    /// </summary>
    float RoundToPosition(float positionInput)
    {
        float positionFactor;
        float snappedPosition;
        float fraction;
        float minmaxDifference = 0.005f;

        // The grid unit is the reference block's rendered width plus a 0.005 gap; it must be
        // nonzero for the divisions below.
        positionFactor = referenceBlockPrefab.GetComponent<Renderer>().bounds.max.x
            - referenceBlockPrefab.GetComponent<Renderer>().bounds.min.x
            + minmaxDifference;
        // Floor rather than truncation keeps negative x in the right cell: -0.3 / 1.005 gives cell
        // -1 with a fraction of about 0.70.
        snappedPosition = Mathf.Floor(positionInput/positionFactor);
        fraction = (positionInput / positionFactor - snappedPosition);

        // && binds tighter than ||, so any name containing Shifted takes this branch even if it
        // also contains Free or Wedge, while AlignLeft and AlignRight take it only when neither
        // Free nor Wedge is present.
        if (activeBlockPrefab.name.Contains("Shifted") || (activeBlockPrefab.name.Contains("AlignLeft") || activeBlockPrefab.name.Contains("AlignRight")) && (!activeBlockPrefab.name.Contains("Free") && !activeBlockPrefab.name.Contains("Wedge")))
        {
            // Three bands map the fraction to cell offsets 0.25, 0.75 or 1.25, so a point in the
            // last quarter of a cell moves to the first slot of the next cell.
            if (fraction <= 0.25)
            {
                snappedPosition += 0.25f;
            }
            else if (fraction <= 0.75)
            {
                snappedPosition += 0.75f;
            }
            else
            {
                snappedPosition += 1.25f;
            }
            snappedPosition *= positionFactor;
            snappedPosition -= 0.424f;
        }
        else if (!activeBlockPrefab.name.Contains("Free") && !activeBlockPrefab.name.Contains("Wedge"))
        {
            // Each cell has two slots, at one quarter and three quarters; a fraction of exactly
            // 0.5 still takes the lower one.
            if(fraction > 0.5)
            {
                snappedPosition += 0.75f;
            }
            else
            {
                snappedPosition += 0.25f;
            }
            snappedPosition *= positionFactor;
        }
        else
        {
            snappedPosition = positionInput;
        }

        return snappedPosition;
    }

    /// <summary>
    /// Moves the ring cursor one step and always writes the result to lastActionIndexPosition,
    /// whatever position was passed. With 10 slots, ascending from 9 or from -1 gives 0; descending
    /// from 0 or from -1 gives 9.
    /// </summary>
    void CalculateActionCodeIndexPosition(int currentPosition, bool ascending)
    {
        int newPosition = 0;

        if (ascending && currentPosition+1 > undoSteps-1 )
        {
            newPosition = 0;
        }
        else if (ascending)
        {
            newPosition = currentPosition + 1;
        }
        else if (currentPosition-1 < 0)
        {
            newPosition = undoSteps-1;
        }
        else
        {
            newPosition = currentPosition - 1;
        }

        lastActionIndexPosition = newPosition;
    }

    /// <summary>
    /// Destroys every block carrying the chosen tags before a snapshot is rebuilt. Building blocks
    /// are first dropped from TimerLogic's active list so it keeps no destroyed entries, and
    /// CheckForBlockDeletions runs once after the loop.
    /// </summary>
    void ClearMostRecentBlocks(bool clearBuildingBlocks, bool clearDecoBlocks)
    {
        if (clearBuildingBlocks)
        {
            GameObject[] buildingBlocks = GameObject.FindGameObjectsWithTag("Active Building Block");
            for (int i = 0; i < buildingBlocks.Length; i++)
            {
                if (buildingBlocks[i] != null)
                {
                    GetComponent<TimerLogic>().activeBuildingBlockList.Remove(buildingBlocks[i]);
                    Destroy(buildingBlocks[i]);
                }
            }
            GetComponent<TimerLogic>().CheckForBlockDeletions();
        }

        if (clearDecoBlocks)
        {
            GameObject[] decoBlocks = GameObject.FindGameObjectsWithTag("New Decoration Block");
            for (int i = 0; i < decoBlocks.Length; i++)
            {
                if (decoBlocks[i] != null)
                {
                    Destroy(decoBlocks[i]);
                }
            }
        }
    }

    /// <summary>
    /// Parses serialized button state: entries split on ';' and fields on ',' as name, blockLimit,
    /// blocksLeft, limitReached, unlocked, unlimitedUse, usedAfterUnlock. Entries with one field or
    /// fewer, such as the empty piece after a trailing ';', are skipped; any longer entry must
    /// carry all seven fields. A null string, as left in an empty slot, changes nothing.
    /// </summary>
    void UndoStringToMenuButtons(string input)
    {
        if(input != null)
        {
            var stringArray = input.Split(';');

            foreach (var line in stringArray)
            {
                var delimitedArray = line.Split(',');

                if (delimitedArray.Length > 1)
                {
                    var nameString = delimitedArray[0];
                    // Instance names end in (Clone); stripping it lets GameObject.Find locate the
                    // button by its scene name, and a name with no matching object is skipped.
                    if (nameString.Contains("(Clone)"))
                    {
                        nameString = nameString.Replace("(Clone)", string.Empty);
                    }
                    var blockLimit = Convert.ToInt32(delimitedArray[1]);
                    var blocksLeft = Convert.ToInt32(delimitedArray[2]);
                    // Convert.ToBoolean accepts True and False in any letter case, the form
                    // bool.ToString produces.
                    var limitReached = Convert.ToBoolean(delimitedArray[3]);
                    var unlocked = Convert.ToBoolean(delimitedArray[4]);
                    var unlimited = Convert.ToBoolean(delimitedArray[5]);
                    var usedAfterUnlock = Convert.ToBoolean(delimitedArray[6]);
                    var menuButtonObject = GameObject.Find(nameString);
                    var menuButton = menuButtonObject != null ? menuButtonObject.GetComponent<AdvancedBuildingBlockButton>() : null;

                    if(menuButton != null)
                    {
                        menuButton.blockLimit = blockLimit;
                        menuButton.blocksLeft = blocksLeft;
                        menuButton.limitReached = limitReached;
                        menuButton.unlocked = unlocked;
                        menuButton.unlimitedUse = unlimited;
                        menuButton.usedAfterUnlock = usedAfterUnlock;
                    }
                }
            }

            // Visibility is refreshed for every button used since the reset, after all values have
            // been written.
            foreach (AdvancedBuildingBlockButton button in undoMenuButtonList)
            {
                button.HandleMenuVisibility(false);
            }
        }
    }

    /// <summary>
    /// Empties the history: the cursor goes back to -1, every slot goes to zero or null so every
    /// code reads as empty, and the undo button stays disabled until StartUndoSequenceStep enables
    /// it again.
    /// </summary>
    public void ResetUndoSequence()
    {
        GetComponent<TimerLogic>().undoButton.DeactivateButton();
        lastActionIndexPosition = -1;
        Array.Clear(lastActionCodes, 0, undoSteps);
        Array.Clear(lastActionBlocks, 0, undoSteps);
        Array.Clear(lastActionDecoBlocks, 0, undoSteps);
        Array.Clear(undoMenuButtonStrings, 0, undoSteps);
        Array.Clear(lastActionColoredBlocks, 0, undoSteps);
        Array.Clear(lastActionBlockOldColors, 0, undoSteps);
        Array.Clear(lastActionBlockNewColors, 0, undoSteps);
        undoMenuButtonList.Clear();
        WorldDataHandler.worldDataHandler.blocksToDeleteList.Clear();
        undoSequenceStarted = false;
    }

    /// <summary>
    /// Called before an action is recorded and returns with the cursor on the slot to fill. A mode
    /// change, or a new record after an undo, wipes the history, so the cursor goes from -1 to 0;
    /// otherwise it advances one slot, and after 10 records it overwrites the oldest.
    /// </summary>
    public void StartUndoSequenceStep(int newUndoMode)
    {
        if (newUndoMode != currentUndoMode)
        {
            currentUndoMode = newUndoMode;
            ResetUndoSequence();
        }
        else if (undoSequenceStarted)
        {
            ResetUndoSequence();
        }

        GetComponent<TimerLogic>().undoButton.ActivateButton();
        CalculateActionCodeIndexPosition(lastActionIndexPosition, true);
    }

    /// <summary>
    /// Returns placement to the reference block and button: the previous button gets inactiveColor
    /// and the reference button activeColor; referenceButton must be set.
    /// </summary>
    public void ResetActiveButton()
    {
        activeBlockPrefab = referenceBlockPrefab;

        if (activeButton != null)
        {
            activeButton.GetComponent<GUITexture>().color = inactiveColor;
        }

        activeButton = referenceButton;
        activeButton.GetComponent<GUITexture>().color = activeColor;
        currentlyColoring = false;
    }

    /// <summary>
    /// Shows blocks left as 3/10 when a maximum above 0 exists, otherwise as just 3; unlimited
    /// buttons keep their text, which SpawnBlock sets to ∞.
    /// </summary>
    public void SetButtonText(AdvancedBuildingBlockButton button)
    {
        if(button.unlimitedUse == false)
        {
            if (button.maximalBlockLimit > 0)
            {
                button.GetComponentInChildren<GUIText>().text = button.blocksLeft + "/" + button.maximalBlockLimit;
            }
            else
            {
                button.GetComponentInChildren<GUIText>().text = button.blocksLeft.ToString();
            }
        }
    }

    /// <summary>
    /// Coroutine: with at least one active block it spawns numShootingStars stars waitingTime
    /// apart, each at startingHeight within 5 units of a random active block's x, waits
    /// pauseBeforeDeletion, then destroys them one per waitingTime. With no active blocks it ends
    /// at once.
    /// </summary>
    public IEnumerator GenerateStarShower(int numShootingStars, float waitingTime, float pauseBeforeDeletion, float startingHeight)
    {
        List<GameObject> shootingStarList = new List<GameObject>();
        List<GameObject> activeBuildingBlockList = gameObject.GetComponent<TimerLogic>().activeBuildingBlockList;

        if (activeBuildingBlockList.Count > 0)
        {

            for (int i = 0; i < numShootingStars; i++)
            {
                Transform shootingStarTransform = (Transform)Instantiate(shootingStarPrefab);
                // Random.Range with ints excludes the maximum, so the index stays inside the list.
                float randomActiveBlockXPosition = activeBuildingBlockList[UnityEngine.Random.Range(0, activeBuildingBlockList.Count)].transform.position.x;
                randomActiveBlockXPosition = randomActiveBlockXPosition + UnityEngine.Random.Range(-5f, 5f);
                float randomScale = UnityEngine.Random.Range(0.5f, 1);
                shootingStarTransform.position = new Vector3(randomActiveBlockXPosition, startingHeight, shootingStarPrefab.position.z);
                // Only x and y are scaled, by a factor from 0.5 to 1; z keeps the prefab's scale.
                shootingStarTransform.localScale = new Vector3(shootingStarTransform.localScale.x * randomScale, shootingStarTransform.localScale.y * randomScale, shootingStarPrefab.localScale.z);

                shootingStarList.Add(shootingStarTransform.gameObject);

                yield return new WaitForSeconds(waitingTime);

            }

            yield return new WaitForSeconds(pauseBeforeDeletion);

            for (int i = 0; i < shootingStarList.Count; i++)
            {
                yield return new WaitForSeconds(waitingTime);
                Destroy(shootingStarList[i]);
            }
        }
    }

    /// <summary>
    /// Coroutine that keeps dropping acid near random active blocks until stopDropCreation is set
    /// or the active list is empty. groupSize drops are created in a single frame before each
    /// waitingTime pause; groupSize must be nonzero for the modulo.
    /// </summary>
    public IEnumerator GenerateAcidShower(float waitingTime, float startingHeight, int groupSize)
    {
        List<GameObject> activeBuildingBlockList = gameObject.GetComponent<TimerLogic>().activeBuildingBlockList;
        int groupCounter = 0;
        int randomIndex;
        float randomActiveBlockXPosition = 0;
        float randomActiveBlockYPosition = 0;
        stopDropCreation = false;

        while (!stopDropCreation)
        {

            if (activeBuildingBlockList.Count > 0)
            {
                Transform acidDropTransform = (Transform)Instantiate(acidDropPrefab);
                randomIndex = UnityEngine.Random.Range(0, activeBuildingBlockList.Count);

                // Equals(null) is true for a block Unity has destroyed; the previous drop's x,
                // offset included, is then reused and shifted by up to 10 more units, starting
                // from 0 if no earlier drop set it.
                if (!activeBuildingBlockList[randomIndex].Equals(null))
                {
                    randomActiveBlockXPosition = activeBuildingBlockList[randomIndex].transform.position.x;
                }

                randomActiveBlockXPosition = randomActiveBlockXPosition + UnityEngine.Random.Range(-10f, 10f);
                // Drops start up to 3 units below startingHeight, so a group does not appear on a
                // single line.
                randomActiveBlockYPosition = startingHeight - UnityEngine.Random.Range(0, 3f);
                float randomScale = UnityEngine.Random.Range(0.5f, 1);
                acidDropTransform.position = new Vector3(randomActiveBlockXPosition, randomActiveBlockYPosition, acidDropPrefab.position.z);
                acidDropTransform.localScale = new Vector3(acidDropTransform.localScale.x * randomScale, acidDropTransform.localScale.y * randomScale, acidDropPrefab.localScale.z);

                groupCounter++;

                // With groupSize 3, drops 3, 6, 9 and so on trigger a pause, so drops arrive in
                // bursts of three.
                if (groupCounter % groupSize == 0)
                {
                    yield return new WaitForSeconds(waitingTime);
                }
            }
            else
            {
                stopDropCreation = true;
            }

        }
    }

    /// <summary>
    /// Coroutine that spawns numRocks rocks at a random x from -180 to -135, independent of the
    /// blocks, then destroys all of them together after pauseBeforeDeletion.
    /// </summary>
    public IEnumerator GenerateRockShower(int numRocks, float waitingTime, float pauseBeforeDeletion, float startingHeight)
    {
        List<GameObject> fallingRocksList = new List<GameObject>();
        int waitingOffset = 0;

        for (int i = 0; i < numRocks; i++)
        {
            Transform fallingRockTransform = (Transform)Instantiate(fallingRockPrefab);
            float randomPosition = UnityEngine.Random.Range(-180f, -135f);
            float randomScale = UnityEngine.Random.Range(0.25f, 1);
            // The spawns at indices numRocks-4 and numRocks-3 wait one extra second; with 10 rocks
            // those are indices 6 and 7, and with fewer than 3 rocks neither index exists.
            if (i == numRocks - 4 || i == numRocks - 3)
            {
                waitingOffset = 1;
            }
            else
            {
                waitingOffset = 0;
            }

            // startingHeight is raised to at least 545 before every rock.
            if (startingHeight < 545)
            {
                startingHeight = 545;
            }

            fallingRockTransform.position = new Vector3(randomPosition, startingHeight, fallingRockPrefab.position.z);
            fallingRockTransform.localScale = new Vector3(fallingRockTransform.localScale.x * randomScale, fallingRockTransform.localScale.y * randomScale, fallingRockPrefab.localScale.z);

            fallingRocksList.Add(fallingRockTransform.gameObject);

            yield return new WaitForSeconds(waitingTime + waitingOffset);

        }

        yield return new WaitForSeconds(pauseBeforeDeletion);

        for (int i = 0; i < fallingRocksList.Count; i++)
        {
            Destroy(fallingRocksList[i]);
        }

    }

    /// <summary>
    /// Coroutine that needs at least two active blocks. It picks up to Count-1 target blocks and
    /// freezes them as kinematic under fireflies, adds three fireflies with no target, fades all of
    /// them in one after another, waits, destroys the targets one per waitingTime with a sound,
    /// then fades out and destroys the fireflies.
    /// </summary>
    public IEnumerator GenerateFireflies(int numAggressiveFireflies, float waitingTime, float waitBeforeDeletion, float startingHeight)
    {
        List<GameObject> activeBuildingBlockList = gameObject.GetComponent<TimerLogic>().activeBuildingBlockList;
        List<GameObject> targetBuildingBlockList = new List<GameObject>();
        List<SpriteRenderer> rendererList = new List<SpriteRenderer>();

        if (activeBuildingBlockList.Count > 1)
        {
            // Example: 4 active blocks and 6 requested fireflies give 3 aggressive fireflies.
            if (numAggressiveFireflies > (activeBuildingBlockList.Count - 1))
            {
                numAggressiveFireflies = activeBuildingBlockList.Count - 1;
            }

            for (int i = 0; i < numAggressiveFireflies; i++)
            {
                Transform fireflyTransform = (Transform)Instantiate(fireflyPrefab);
                // With the exclusive int maximum Count-1 the list's last element is never picked;
                // a block can be picked twice only when it was spared as Needed, since chosen
                // targets leave the list.
                GameObject targetBlock = activeBuildingBlockList[UnityEngine.Random.Range(0, activeBuildingBlockList.Count - 1)];
                float randomPositionX = UnityEngine.Random.Range(-199f, -155f);
                float randomPositionY = UnityEngine.Random.Range(startingHeight, startingHeight + 20);

                // Blocks whose name contains Needed are spared: their firefly still spawns, but at
                // a random spot above startingHeight rather than on the block.
                if (!targetBlock.name.Contains("Needed"))
                {
                    targetBuildingBlockList.Add(targetBlock);
                    // Taking the target out of the list keeps the following picks in this loop
                    // from choosing it again.
                    activeBuildingBlockList.Remove(targetBlock);
                    targetBlock.GetComponent<Rigidbody2D>().isKinematic = true;
                    randomPositionX = targetBlock.transform.position.x;
                    randomPositionY = targetBlock.transform.position.y;
                }

                float randomScale = UnityEngine.Random.Range(0.5f, 0.9f);
                fireflyTransform.position = new Vector3(randomPositionX, randomPositionY, fireflyPrefab.position.z);
                fireflyTransform.localScale = new Vector3(fireflyTransform.localScale.x * randomScale, fireflyTransform.localScale.y * randomScale, fireflyPrefab.localScale.z);

                rendererList.Add(fireflyTransform.gameObject.GetComponent<SpriteRenderer>());

            }

            // Three extra fireflies without a target are added in every run that gets this far.
            for (int i = 0; i < 3; i++)
            {
                Transform fireflyTransform = (Transform)Instantiate(fireflyPrefab);
                float randomPositionX = UnityEngine.Random.Range(-199f, -155f);
                float randomPositionY = UnityEngine.Random.Range(startingHeight, startingHeight + 20);
                float randomScale = UnityEngine.Random.Range(0.5f, 0.9f);
                fireflyTransform.position = new Vector3(randomPositionX, randomPositionY, fireflyPrefab.position.z);
                fireflyTransform.localScale = new Vector3(fireflyTransform.localScale.x * randomScale, fireflyTransform.localScale.y * randomScale, fireflyPrefab.localScale.z);

                rendererList.Add(fireflyTransform.gameObject.GetComponent<SpriteRenderer>());

            }

            for (int i = 0; i < rendererList.Count; i++)
            {
                // FadeObject runs as its own coroutine; the wait only staggers the starts of the
                // fades.
                StartCoroutine(FadeObject(rendererList[i], 0.1f, true));
                yield return new WaitForSeconds(waitingTime);
            }

            yield return new WaitForSeconds(waitBeforeDeletion);

            foreach (GameObject targetBlock in targetBuildingBlockList)
            {
                gameObject.GetComponent<TimerLogic>().activeBuildingBlockList.Remove(targetBlock);
                Destroy(targetBlock);
                // soundActive was read once in Start.
                if (soundActive)
                {
                    soundLogic.PlayBlockDestructionSound();
                }
                yield return new WaitForSeconds(waitingTime);

            }

            foreach (SpriteRenderer spriteRenderer in rendererList)
            {
                // A fade with fadeIn false ends by destroying the firefly.
                StartCoroutine(FadeObject(spriteRenderer, 0.1f, false));
                yield return new WaitForSeconds(waitingTime);
            }


        }


    }

    /// <summary>
    /// Steps alpha by 0.1 every fadeSpeed seconds from the renderer's current alpha, then sets it
    /// to exactly 1 or 0, because repeated float steps can end slightly above 1 or below 0. From
    /// alpha 0 with fadeSpeed 0.1, a fade-in takes ten steps, about one second; a fade-out also
    /// destroys the renderer's GameObject.
    /// </summary>
    IEnumerator FadeObject(SpriteRenderer renderer, float fadeSpeed, bool fadeIn)
    {
        Color tempColor = renderer.color;

        if (fadeIn)
        {
            while (tempColor.a < 1f)
            {
                tempColor.a += 0.1f;
                renderer.color = tempColor;
                yield return new WaitForSeconds(fadeSpeed);
            }
            tempColor.a = 1;
            renderer.color = tempColor;
        }
        else
        {
            while (tempColor.a > 0f)
            {
                tempColor.a -= 0.1f;
                renderer.color = tempColor;
                yield return new WaitForSeconds(fadeSpeed);
            }
            tempColor.a = 0;
            renderer.color = tempColor;
            Destroy(renderer.gameObject);
        }
    }



    #region Methods for the Spawning of building blocks with respect to player input

    /// <summary>
    /// Each call undoes one recorded step. The first call of a sequence stores the present layout
    /// and button state as code 1 in the next slot, then steps back to the latest record. The
    /// switch restores the slot under the cursor and moves the cursor back one; empty slots and
    /// code-8 slots whose block is gone are passed over by recursion, and the code-1 slot written
    /// at the start stops that walk when it is reached.
    /// </summary>
    public void MakeUndoMove()
    {
        if (undoSequenceStarted == false)
        {
            CalculateActionCodeIndexPosition(lastActionIndexPosition, true);
            undoMenuButtonStrings[lastActionIndexPosition] = WorldDataHandler.worldDataHandler.MenuButtonsToString(undoMenuButtonList);

            // In undo mode 2 only colors are restored, so no layout is serialized here.
            if (currentUndoMode != 2)
            {
                WorldDataHandler.worldDataHandler.completeBuildingBlockList.Clear();
                WorldDataHandler.worldDataHandler.completeDecorationBlockList.Clear();
                WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block"));
                WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block"));
                lastActionBlocks[lastActionIndexPosition] = WorldDataHandler.worldDataHandler.BuildingBlocksToString();
                lastActionDecoBlocks[lastActionIndexPosition] = WorldDataHandler.worldDataHandler.DecorationBlocksToString();
            }

            lastActionCodes[lastActionIndexPosition] = 1;
            CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
            undoSequenceStarted = true;
        }

        if (lastActionIndexPosition > -1)
        {

            // Codes 2 to 7 clear the scene blocks of the matching kind and rebuild a snapshot
            // through the WorldDataHandler coroutine: 2 and 4 rebuild building blocks, 3 and 6
            // decorations, and 5 and 7 do the same with the last argument true and without
            // restoring button state.
            switch (lastActionCodes[lastActionIndexPosition])
            {
                case 0:
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    MakeUndoMove();
                    break;

                // Code 1 is the state stored when the sequence began, reached after every earlier
                // record has been undone or passed over; restoring it brings the scene back to how
                // it was before the first undo.
                case 1:

                    if (currentUndoMode == 2)
                    {
                        // The cursor advances ten times around the ring: the first nine steps
                        // reapply each recorded new color, oldest first, and the tenth lands back
                        // on this slot.
                        for (int i = 0; i < undoSteps; i++)
                        {
                            CalculateActionCodeIndexPosition(lastActionIndexPosition, true);

                            if (i < undoSteps - 1)
                            {
                                if (lastActionColoredBlocks[lastActionIndexPosition] != null)
                                {
                                    lastActionColoredBlocks[lastActionIndexPosition].GetComponentInChildren<SpriteRenderer>().color = lastActionBlockNewColors[lastActionIndexPosition];

                                    if (lastActionColoredBlocks[lastActionIndexPosition].name.Contains("Lantern"))
                                    {
                                        
                                        // Lantern child 0 gets the color at alpha 0.9375 and child
                                        // 2 the full color; GetChild needs at least three children
                                        // on the block.
                                        Color fadedColor = new Color(lastActionBlockNewColors[lastActionIndexPosition].r, lastActionBlockNewColors[lastActionIndexPosition].g, lastActionBlockNewColors[lastActionIndexPosition].b, 0.9375f);
                                        lastActionColoredBlocks[lastActionIndexPosition].transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = fadedColor;
                                        lastActionColoredBlocks[lastActionIndexPosition].transform.GetChild(2).GetComponentInChildren<SpriteRenderer>().color = lastActionBlockNewColors[lastActionIndexPosition];
                                    }

                                    if (lastActionColoredBlocks[lastActionIndexPosition].name.Contains("Particle"))
                                    {
                                        ParticleSystem lastActionBlockParticleSystem = lastActionColoredBlocks[lastActionIndexPosition].GetComponentInChildren<ParticleSystem>();
                                        // The system is stopped before startColor changes and
                                        // played again, so the particles it emits from then on
                                        // carry the restored color.
                                        lastActionBlockParticleSystem.Stop();
                                        lastActionBlockParticleSystem.startColor = lastActionBlockNewColors[lastActionIndexPosition];
                                        lastActionBlockParticleSystem.Play();
                                    }

                                    if (lastActionColoredBlocks[lastActionIndexPosition].tag.Contains("Building Block"))
                                    {
                                        // Reapplying the new color also locks recoloring of the
                                        // block again.
                                        lastActionColoredBlocks[lastActionIndexPosition].GetComponent<BasicBuildingBlock>().coloringAllowed = false;
                                    }
                                    else if (lastActionColoredBlocks[lastActionIndexPosition].tag.Contains("Decoration Block"))
                                    {
                                        lastActionColoredBlocks[lastActionIndexPosition].GetComponent<DecorationBlock>().coloringAllowed = false;
                                    }

                                }
                            }
                        }

                        GetComponent<TimerLogic>().ContinueGame();
                    }
                    else
                    {
                        // Blocks queued for deletion are destroyed, then the full snapshot with
                        // both block kinds is rebuilt.
                        foreach (GameObject blockToDelete in WorldDataHandler.worldDataHandler.blocksToDeleteList)
                        {
                            Destroy(blockToDelete);
                        }

                        ClearMostRecentBlocks(true, true);

                        StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(lastActionBlocks[lastActionIndexPosition], lastActionDecoBlocks[lastActionIndexPosition], WorldDataHandler.worldDataHandler.currentChapter, false, false));
                    }

                    UndoStringToMenuButtons(undoMenuButtonStrings[lastActionIndexPosition]);
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                case 2:
                    ClearMostRecentBlocks(true, false);

                    StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(lastActionBlocks[lastActionIndexPosition], string.Empty, WorldDataHandler.worldDataHandler.currentChapter, false, false));

                    UndoStringToMenuButtons(undoMenuButtonStrings[lastActionIndexPosition]);
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                case 3:
                    ClearMostRecentBlocks(false, true);

                    StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(string.Empty, lastActionDecoBlocks[lastActionIndexPosition], WorldDataHandler.worldDataHandler.currentChapter, false, false));

                    UndoStringToMenuButtons(undoMenuButtonStrings[lastActionIndexPosition]);
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                case 4:
                    ClearMostRecentBlocks(true, false);

                    StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(lastActionBlocks[lastActionIndexPosition], string.Empty, WorldDataHandler.worldDataHandler.currentChapter, false, false));

                    UndoStringToMenuButtons(undoMenuButtonStrings[lastActionIndexPosition]);
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                case 5:
                    ClearMostRecentBlocks(true, false);

                    StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(lastActionBlocks[lastActionIndexPosition], string.Empty, WorldDataHandler.worldDataHandler.currentChapter, false, true));
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                case 6:
                    ClearMostRecentBlocks(false, true);

                    StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(string.Empty, lastActionDecoBlocks[lastActionIndexPosition], WorldDataHandler.worldDataHandler.currentChapter, false, false));

                    UndoStringToMenuButtons(undoMenuButtonStrings[lastActionIndexPosition]);
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                case 7:
                    ClearMostRecentBlocks(false, true);

                    StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(string.Empty, lastActionDecoBlocks[lastActionIndexPosition], WorldDataHandler.worldDataHandler.currentChapter, false, true));
                    CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                    break;

                // Code 8 undoes one recoloring: it restores the old color, reopens coloring on the
                // block, restores the button state and resumes the game through TimerLogic.
                case 8:
                    // A destroyed block compares equal to null, so its slot is passed over and the
                    // walk moves on to the previous slot.
                    if (lastActionColoredBlocks[lastActionIndexPosition] != null)
                    {
                        if (lastActionColoredBlocks[lastActionIndexPosition].tag.Contains("Building Block"))
                        {
                            lastActionColoredBlocks[lastActionIndexPosition].GetComponent<BasicBuildingBlock>().coloringAllowed = true;
                        }
                        else if (lastActionColoredBlocks[lastActionIndexPosition].tag.Contains("Decoration Block"))
                        {
                            lastActionColoredBlocks[lastActionIndexPosition].GetComponent<DecorationBlock>().coloringAllowed = true;
                        }

                        lastActionColoredBlocks[lastActionIndexPosition].GetComponentInChildren<SpriteRenderer>().color = lastActionBlockOldColors[lastActionIndexPosition];
                        if (lastActionColoredBlocks[lastActionIndexPosition].name.Contains("Lantern"))
                        {
                            Color fadedColor = new Color(lastActionBlockOldColors[lastActionIndexPosition].r, lastActionBlockOldColors[lastActionIndexPosition].g, lastActionBlockOldColors[lastActionIndexPosition].b, 0.9375f);
                            lastActionColoredBlocks[lastActionIndexPosition].transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = fadedColor;
                            lastActionColoredBlocks[lastActionIndexPosition].transform.GetChild(2).GetComponentInChildren<SpriteRenderer>().color = lastActionBlockOldColors[lastActionIndexPosition];
                        }

                        if (lastActionColoredBlocks[lastActionIndexPosition].name.Contains("Particle"))
                        {
                            ParticleSystem lastActionBlockParticleSystem = lastActionColoredBlocks[lastActionIndexPosition].GetComponentInChildren<ParticleSystem>();
                            lastActionBlockParticleSystem.Stop();
                            lastActionBlockParticleSystem.startColor = lastActionBlockOldColors[lastActionIndexPosition];
                            lastActionBlockParticleSystem.Play();
                        }

                        UndoStringToMenuButtons(undoMenuButtonStrings[lastActionIndexPosition]);
                        CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                        GetComponent<TimerLogic>().ContinueGame();
                    }
                    else
                    {
                        CalculateActionCodeIndexPosition(lastActionIndexPosition, false);
                        MakeUndoMove();
                    }
                    break;

                default:
                    break;


            }
        }
    }



	/// <summary>
	/// Places activeBlockPrefab at a click position, counts the placement toward achievements,
	/// applies snapping and name-based offsets, then updates the active button, its label, the
	/// stage's remaining-block count and the tutorial. It uses activeButton and
	/// ConsistentDataHandler without null checks, so both must exist.
	/// </summary>
	public GameObject SpawnBlock(Vector3 spawnPosition, bool useScreenPoints)
	{

		Transform newBlock = (Transform) Instantiate(activeBlockPrefab);

        // Slot 1 counts placed blocks and stops rising at 100001, past the last threshold;
        // achievements 6, 7 and 8 unlock on an exact count of 1000, 10000 and 100000.
        if(ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[1] < 100001)
        {
            ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[1] = ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[1] + 1;

            if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[1] == 1000)
            {
                ConsistentDataHandler.consistentDataHandler.UnlockAchievement(6, false);
            }
            else if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[1] == 10000)
            {
                ConsistentDataHandler.consistentDataHandler.UnlockAchievement(7, false);
            }
            else if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[1] == 100000)
            {
                ConsistentDataHandler.consistentDataHandler.UnlockAchievement(8, false);
            }
        }

		// With useScreenPoints the position is taken as pixels and converted to world units;
		// otherwise it is already in world units.
		if (useScreenPoints)
			spawnPosition = Camera.main.ScreenToWorldPoint(spawnPosition);

        if (snapToFixedPositions)
        {
            spawnPosition.x = RoundToPosition(spawnPosition.x);
        }

        // AlignLeft moves the block right by half the width difference to the reference block,
        // plus a quarter of the reference width unless the name has Shifted. Example: reference
        // width 1 and prefab width 2 give +0.5 + 0.25 = +0.75.
        if (activeBlockPrefab.name.Contains("AlignLeft"))
        {
            spawnPosition.x += (activeBlockPrefab.GetComponent<Renderer>().bounds.size.x) * 0.5f - (referenceBlockPrefab.GetComponent<Renderer>().bounds.size.x) * 0.5f;
            if (!activeBlockPrefab.name.Contains("Shifted"))
            {
                spawnPosition.x += (referenceBlockPrefab.GetComponent<Renderer>().bounds.size.x) * 0.25f;
            }
            
        }
        else if(activeBlockPrefab.name.Contains("AlignRight"))
        {
            // The mirror of AlignLeft, moving left by the same amounts.
            spawnPosition.x -= (activeBlockPrefab.GetComponent<Renderer>().bounds.size.x) * 0.5f - (referenceBlockPrefab.GetComponent<Renderer>().bounds.size.x) * 0.5f;
            if (!activeBlockPrefab.name.Contains("Shifted"))
            {
                spawnPosition.x -= (referenceBlockPrefab.GetComponent<Renderer>().bounds.size.x) * 0.25f;
            }
        }

        // Raised and Lowered move the block up or down by half its height minus 0.2; a height of 2
        // moves it by 0.8.
        if (activeBlockPrefab.name.Contains("Raised"))
        {
            spawnPosition.y += (activeBlockPrefab.GetComponent<Renderer>().bounds.size.y) * 0.5f - 0.2f;
        }
        else if (activeBlockPrefab.name.Contains("Lowered"))
        {
            spawnPosition.y -= (activeBlockPrefab.GetComponent<Renderer>().bounds.size.y) * 0.5f - 0.2f;
        }

        // z comes from the prefab, unlike the direct placement in Update, which uses 0.
        newBlock.position = new Vector3(spawnPosition.x, spawnPosition.y, activeBlockPrefab.position.z);
		
		activeButton.BlockPlaced();

        if (activeButton.tag.Contains("Deco"))
        {
            newBlock.gameObject.GetComponent<DecorationBlock>().MakeInitialAdjustments();
            
        }

        // Unlimited buttons show the infinity sign; limited ones get the count from SetButtonText.
        if (activeButton.unlimitedUse)
        {
            activeButton.GetComponentInChildren<GUIText>().text = char.ToString('∞');
        }
        else
        {
            SetButtonText(activeButton);
        }

        // blocksLeftInStage stops at 0 and never goes negative.
        if (WorldDataHandler.worldDataHandler.blocksLeftInStage > 0)
        {
            WorldDataHandler.worldDataHandler.blocksLeftInStage--;
        }

		if (GetComponent<TimerLogic>().runBasicTutorial) { GetComponent<TimerLogic>().currentTutorialStep++; GetComponent<TimerLogic>().ActivateNewTutorialStep(); } //the tutorial counts spawned blocks
		return newBlock.gameObject;
	}





    #endregion

}

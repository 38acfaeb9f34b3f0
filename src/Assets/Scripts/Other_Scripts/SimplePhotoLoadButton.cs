/*
 * Runs a photo-mode toggle button for one chapter's saved building and decoration blocks. Start
 * caches TimerLogic and ObjectCreationLogic, records a rest height and a raised height, then
 * deactivates the button's own object until other code turns it on. A click works only if neither
 * this button nor masterPhotoLoadButton is blocked, and it toggles on blocksLoaded. SetLoaded
 * rebuilds the chapter through WorldDataHandler.StringToBuildingBlocks, raises the button and
 * tints it. SetUnloaded(true) destroys those objects and lowers the button. SetLocked and
 * SetInactive block the button, and SetUnloaded unblocks it.
 */
using UnityEngine;



public class SimplePhotoLoadButton : MonoBehaviour {

    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;
    /// <summary>
    /// True after SetLoaded or SetInactive; SetUnloaded moves the button back to rest height only
    /// when this is set.
    /// </summary>
    private bool raised = false;
    /// <summary>
    /// Set by LoadChapterBlocks and cleared by UnloadChapterBlocks; it decides the click's
    /// direction.
    /// </summary>
    private bool blocksLoaded = false;
    public MasterPhotoLoadButton masterPhotoLoadButton;
    /// <summary>
    /// Values 1 to 6 pick that chapter's string and lists; any other value falls back to chapter 1.
    /// </summary>
    public int linkedChapter;
    private float initialYPosition;
    private float raisedYPosition;
    public Color lockedColor;
    public Color loadedColor;
    public Color unloadedColor;
    /// <summary>
    /// Set by SetLocked and cleared only by SetUnloaded; while set, clicks do nothing and the
    /// button's color does not react to presses.
    /// </summary>
    public bool blockButton = false;
    private Color unmarkedColor;
    private Color activeColor;



    void Start()
    {
        GameObject scripts = GameObject.Find("Scripts");
        timerLogic = scripts.GetComponent<TimerLogic>();
        objectCreationLogic = scripts.GetComponent<ObjectCreationLogic>();
        // The rest height is taken from the parent's y. For example, a parent at y 0.5 gives a
        // raised height of 0.525.
        initialYPosition = this.transform.parent.transform.position.y;
        raisedYPosition = initialYPosition + 0.025f;
        unmarkedColor = this.gameObject.GetComponent<GUITexture>().color;
        activeColor = timerLogic.activeButtonColor;
        // Start runs once, so the button hides itself only the first time; after other code
        // activates it, it stays visible.
        this.gameObject.SetActive(false);
    }



    private void OnMouseDown()
    {
        // Spawning and destruction are blocked on every press, even when the button itself is
        // blocked.
        objectCreationLogic.blockSpawning = true;
        objectCreationLogic.blockDestruction = true;

        if (blockButton == false)
        {
            this.gameObject.GetComponent<GUITexture>().color = activeColor;
        }
    }

    private void OnMouseUp()
    {
        if (blockButton == false)
        {
            this.gameObject.GetComponent<GUITexture>().color = unmarkedColor;
        }
    }

    private void OnMouseUpAsButton()
    {
        if (blockButton == false && masterPhotoLoadButton.blockButton == false)
        {
            // Unloading passes true, so the blocks are destroyed even though they are loaded.
            if (blocksLoaded == true)
            {
                SetUnloaded(true);
            }
            else
            {
                SetLoaded();
            }
        }
    }



    private void LoadChapterBlocks()
    {
        // Cleared before the chapter's rebuild coroutine starts.
        WorldDataHandler.worldDataHandler.constructionDelayed = false;

        // Storage slot 3 acts as a one-time flag: the first load in photo mode sets it to 1 and
        // unlocks achievement 13.
        if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[3] == 0)
        {
            ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[3] = 1;
            ConsistentDataHandler.consistentDataHandler.UnlockAchievement(13, false);
        }
        
        if (linkedChapter == 1)
        {
            // The chapter's lists are cleared before rebuilding, so afterwards they hold only the
            // objects from this load. The chapter number is passed along with true and false.
            WorldDataHandler.worldDataHandler.chapter1BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter1DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter1BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter1DecorationBlocksString, 1, true, false));
        }
        else if (linkedChapter == 2)
        {
            WorldDataHandler.worldDataHandler.chapter2BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter2DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter2BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter2DecorationBlocksString, 2, true, false));
        }
        else if (linkedChapter == 3)
        {
            WorldDataHandler.worldDataHandler.chapter3BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter3DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter3BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter3DecorationBlocksString, 3, true, false));
        }
        else if (linkedChapter == 4)
        {
            WorldDataHandler.worldDataHandler.chapter4BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter4DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter4BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter4DecorationBlocksString, 4, true, false));
        }
        else if (linkedChapter == 5)
        {
            WorldDataHandler.worldDataHandler.chapter5BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter5DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter5BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter5DecorationBlocksString, 5, true, false));
        }
        else if (linkedChapter == 6)
        {
            WorldDataHandler.worldDataHandler.chapter6BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter6DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter6BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter6DecorationBlocksString, 6, true, false));
        }
        else
        {
            // Fallback for any linkedChapter outside 1 to 6, such as 0 or 7: it loads chapter 1.
            WorldDataHandler.worldDataHandler.chapter1BuildingBlockList.Clear();
            WorldDataHandler.worldDataHandler.chapter1DecorationBlockList.Clear();
            StartCoroutine(WorldDataHandler.worldDataHandler.StringToBuildingBlocks(WorldDataHandler.worldDataHandler.chapter1BuildingBlocksString, WorldDataHandler.worldDataHandler.chapter1DecorationBlocksString, 1, true, false));
        }

        // Set as soon as the coroutine has started, not when it finishes building.
        blocksLoaded = true;
    }

    /// <summary>
    /// Destroys the objects in the chapter's two lists but leaves the lists filled; the next
    /// LoadChapterBlocks clears them before rebuilding.
    /// </summary>
    private void UnloadChapterBlocks()
    {
        if (linkedChapter == 1)
        {
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter1BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter1DecorationBlockList)
            {
                Destroy(g);
            }
        }
        else if (linkedChapter == 2)
        {
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter2BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter2DecorationBlockList)
            {
                Destroy(g);
            }
        }
        else if (linkedChapter == 3)
        {
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter3BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter3DecorationBlockList)
            {
                Destroy(g);
            }
        }
        else if (linkedChapter == 4)
        {
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter4BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter4DecorationBlockList)
            {
                Destroy(g);
            }
        }
        else if (linkedChapter == 5)
        {
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter5BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter5DecorationBlockList)
            {
                Destroy(g);
            }
        }
        else if (linkedChapter == 6)
        {
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter6BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter6DecorationBlockList)
            {
                Destroy(g);
            }
        }
        else
        {
            // Same fallback to chapter 1 as in LoadChapterBlocks, so loading and unloading use the
            // same lists.
            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter1BuildingBlockList)
            {
                Destroy(g);
            }

            foreach (GameObject g in WorldDataHandler.worldDataHandler.chapter1DecorationBlockList)
            {
                Destroy(g);
            }
        }
        blocksLoaded = false;
    }



    /// <summary>
    /// Raises the button without loading anything, then locks it, so it shows as raised and gray
    /// and stays blocked until SetUnloaded.
    /// </summary>
    public void SetInactive()
    {
        Vector3 updatedPosition = this.transform.position;
        updatedPosition.y = raisedYPosition;
        this.transform.position = updatedPosition;

        SetLocked();

        raised = true;
    }

    /// <summary>
    /// Only tints the button and blocks it; its position and blocks are unchanged.
    /// </summary>
    public void SetLocked()
    {
        this.gameObject.GetComponent<GUITexture>().color = lockedColor;
        blockButton = true;
    }

    /// <summary>
    /// Loads first, then raises and tints the button. The analytics event is logged only if an
    /// AnalyticsHandler exists and has analytics on.
    /// </summary>
    public void SetLoaded()
    {
        LoadChapterBlocks();
        Vector3 updatedPosition = this.transform.position;
        updatedPosition.y = raisedYPosition;
        this.transform.position = updatedPosition;

        this.gameObject.GetComponent<GUITexture>().color = loadedColor;

        raised = true;
        
        if (AnalyticsHandler.analyticsHandler != null)
        {
            if (AnalyticsHandler.analyticsHandler.useAnalytics == true)
            {
                AnalyticsHandler.analyticsHandler.analyticsService.LogEvent("Chapter loaded in photo mode");
            }
        }
    }

    /// <summary>
    /// With clearBlocks true, the button is lowered if raised, its blocks are destroyed if loaded,
    /// and it is tinted as unloaded. With clearBlocks false, the same happens only when nothing is
    /// loaded; if blocks are loaded, they and the button's look stay as they are.
    /// </summary>
    public void SetUnloaded(bool clearBlocks)
    {
        if (blocksLoaded == false || clearBlocks == true)
        {
            if (raised == true)
            {
                Vector3 updatedPosition = this.transform.position;
                updatedPosition.y = initialYPosition;
                this.transform.position = updatedPosition;
            }
            
            if (blocksLoaded == true)
            {
                UnloadChapterBlocks();
            }
            
            this.gameObject.GetComponent<GUITexture>().color = unloadedColor;
        }

        // Runs in every case, so any call unblocks the button and undoes SetLocked.
        blockButton = false;
    }


}

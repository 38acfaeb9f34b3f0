using System.Collections.Generic;
using UnityEngine;

public class BasicBuildingBlock : MonoBehaviour
{
    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;
    private bool colorFieldActive;
    public bool coloringAllowed;
    private Vector3 startPosition = new Vector3(); //position of mouse pointer on mouse down
    private Color warningColor = Color.red;
    public Color originalColor;
    public float scrollingThreshold = 50f;


    private void Awake()
    {
        gameObject.tag = "Active Building Block"; //tag is changed from OnEditor to ActiveBuildingBlock to prevent immediate destruction, when clicking
    }

    //when the object spawns
    private void Start()
    {
        // saves all objects needed for the logic of the program in variables
        GameObject mainScript = GameObject.Find("Scripts");
        timerLogic = mainScript.GetComponent<TimerLogic>();
        objectCreationLogic = mainScript.GetComponent<ObjectCreationLogic>();
        originalColor = gameObject.GetComponentInChildren<SpriteRenderer>().color;
    }

    //if the left mouse button is on the object
    private void OnMouseDown()
    {
        colorFieldActive = timerLogic.colorFieldActive;

        if (objectCreationLogic.currentlyColoring && !colorFieldActive && !objectCreationLogic.blockSpawning && !objectCreationLogic.activeGUI) //if no block should be spawned instead, main menu is not opened and the logo is not zoomed
        {
            if (gameObject.tag.Equals("Fixed Building Block"))
            {
                timerLogic.blockCameraScrolling = true; //doesn't let camera scroll, if camera is blocked for coloring a fixed block to prevent null references
                if (objectCreationLogic.activeButton != null && !objectCreationLogic.activeButton.unlimitedUse && objectCreationLogic.activeButton.tag.Contains("Deco") && objectCreationLogic.activeButton.limitReached) //if the active color is a decoration button and it has reached its limit
                {
                    objectCreationLogic.gameObject.GetComponent<InGameMenuLogic>().ToggleInGameMenu(23); //shows warning menu, so player can't paint on the wrong object
                }
            }
            else
            {
                SpriteRenderer otherRenderer = gameObject.GetComponentInChildren<SpriteRenderer>(); //if it should be colored and not a match block, go on
                originalColor = otherRenderer.color; //saves current color, so it can be reset or applied after coloring
                otherRenderer.color = warningColor; //gives a red warning color, so the players know a fixed building block can't be destroyed, but can be colored
            }
        }

        if (!objectCreationLogic.currentlyColoring) //if no color is chosen right now
        {
            if (!objectCreationLogic.activeBlockPrefab.name.Contains("Deco")) //if the active block is a building block, the old scrolling system is used
            {
                //in match building block mode, a building block can turn red, too
                if (objectCreationLogic.gameMode == 1 && gameObject.tag.Equals("Fixed Building Block") && gameObject.name.Contains("Needed") && !objectCreationLogic.blockSpawning && !objectCreationLogic.activeGUI)
                {
                    //if no block should be spawned instead, main menu is not opened and the logo is not zoomed
                    SpriteRenderer rend = gameObject.GetComponentInChildren<SpriteRenderer>(); //if it should be colored and not a match block, go on
                    originalColor = rend.color; //saves current color, so it can be reset or applied after coloring
                    rend.color = warningColor; //gives a red warning color, so the players know a fixed building block can't be destroyed, but can be colored
                }

                startPosition = Input.mousePosition; //saves mouse position
                objectCreationLogic.blockSpawning = true; //no new block should be spawned to active tile position
            }
        }
        else //if a color is selected
        {
            startPosition = Input.mousePosition; //saves mouse position
            objectCreationLogic.blockSpawning = true; //no new block should be spawned to active tile position

            //color style change is done in mouse over
        }
    }

    //while object is hover
    private void OnMouseOver()
    {
        //if the object can be colored and it is hovered by mouse (whole collider, unlike mouse down or mouse up), camera is not blocked and object doesn't get deleted
        if (coloringAllowed && timerLogic.blockCameraScrolling && !objectCreationLogic.blockDestruction && !objectCreationLogic.blockSpawningIndefinitely && !objectCreationLogic.photoModeActive && Input.touchCount <= 1)
        {
            if (!objectCreationLogic.activeButton.limitReached) //if block limit isn't reached
            {
                if (objectCreationLogic.coloringMode == 0) //if first building block is found
                {
                    objectCreationLogic.coloringMode = 1; //lock building block coloring mode in
                }

                if (objectCreationLogic.coloringMode == 1) //if coloring mode is block coloring
                {
                    objectCreationLogic.StartUndoSequenceStep(2); //replaces replacable actions, starts next action entry

                    if (!objectCreationLogic.undoMenuButtonList.Contains(objectCreationLogic.activeButton))
                    {
                        objectCreationLogic.undoMenuButtonList.Add(objectCreationLogic.activeButton); //change could cause unlock at this button
                    }

                    objectCreationLogic.undoMenuButtonStrings[objectCreationLogic.lastActionIndexPosition] = WorldDataHandler.worldDataHandler.MenuButtonsToString(objectCreationLogic.undoMenuButtonList);

                    //records colored block change
                    objectCreationLogic.lastActionColoredBlocks[objectCreationLogic.lastActionIndexPosition] = gameObject;
                    objectCreationLogic.lastActionBlockOldColors[objectCreationLogic.lastActionIndexPosition] = gameObject.GetComponentInChildren<SpriteRenderer>().color;
                    objectCreationLogic.lastActionBlockNewColors[objectCreationLogic.lastActionIndexPosition] = timerLogic.chosenColor;
                    objectCreationLogic.lastActionCodes[objectCreationLogic.lastActionIndexPosition] = 8; //action is block color change

                    //colors block
                    gameObject.GetComponentInChildren<SpriteRenderer>().color = timerLogic.chosenColor; //option 1 - recolor block
                    originalColor = gameObject.GetComponentInChildren<SpriteRenderer>().color; //saves color that will be restored at mouse up, but only in building mode
                    //each object has to be colored to fit the new color, as prefabs don't recolor

                    if (gameObject.name.Contains("Lantern")) //if lantern is colored, lantern glow and glow effect are recolored to the same color with different alpha values
                    {
                        Color backGlowColor = new Color(timerLogic.chosenColor.r, timerLogic.chosenColor.g, timerLogic.chosenColor.b, 0.9375f);
                        transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = backGlowColor; //glow effect background
                        transform.GetChild(2).GetComponentInChildren<SpriteRenderer>().color = timerLogic.chosenColor; //lantern glow
                    }

                    objectCreationLogic.activeButton.BlockPlaced(); //button lowers its block count
                    objectCreationLogic.SetButtonText(objectCreationLogic.activeButton); //updates button text

                    if (ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[2] == 0)
                    {
                        ConsistentDataHandler.consistentDataHandler.globalMultiPurposeStorage[2] = 1;
                        ConsistentDataHandler.consistentDataHandler.UnlockAchievement(9, false); //colorful achievement is unlocked for the first time
                    }
                }
            }

            if (objectCreationLogic.coloringMode == 1) //if coloring mode is block coloring
            {
                coloringAllowed = false; //no performance heavy repeats
            }
        }
    }

    //when the object is left-clicked on mouse button release (while still being over the object)
    private void OnMouseUp()
    {
        Vector3 endPosition = Input.mousePosition;
        timerLogic.blockCameraScrolling = false; //lets camera scroll again
        objectCreationLogic.coloringMode = 0; //doesn't block coloring mode

        if (objectCreationLogic.currentlyColoring && !gameObject.tag.Equals("Fixed Building Block")) //if it should be colored and not a match block, go on
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().color = originalColor; //restores previous color
        }

        if (!objectCreationLogic.currentlyColoring) //if no color is chosen right now
        {
            if (!objectCreationLogic.activeBlockPrefab.name.Contains("Deco")) //if the active block is a building block, the old scrolling system is used
            {
                //in match building block mode, a building block can turn red, too
                if (objectCreationLogic.gameMode == 1 && gameObject.tag.Equals("Fixed Building Block") && gameObject.name.Contains("Needed"))
                {
                    gameObject.GetComponentInChildren<SpriteRenderer>().color = originalColor; //restores normal color from warning color
                }

                //deletion on building block destruction
                if (Vector3.Distance(startPosition, endPosition) <= scrollingThreshold && !objectCreationLogic.blockDestruction && !objectCreationLogic.blockSpawningIndefinitely && !objectCreationLogic.photoModeActive && !objectCreationLogic.consumeGUIClick && !objectCreationLogic.pinchZooming)
                {
                    if (objectCreationLogic.gameMode != 1 || !gameObject.tag.Equals("Fixed Building Block") || !gameObject.name.Contains("Needed")) //if not in match mode or it is, but the block is not fixed and a match block
                    {
                        objectCreationLogic.StartUndoSequenceStep(1); //stores building block information for undo action

                        WorldDataHandler.worldDataHandler.completeBuildingBlockList.Clear();
                        WorldDataHandler.worldDataHandler.completeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block")); //new tile information, adds all building block variants but the fixed ones to the deleted block
                        if (gameObject.tag.Equals("Active Building Block"))
                        {
                            objectCreationLogic.lastActionCodes[objectCreationLogic.lastActionIndexPosition] = 4; //block was deleted as building part block
                        }
                        else if (gameObject.tag.Equals("Fixed Building Block"))
                        {
                            WorldDataHandler.worldDataHandler.completeBuildingBlockList.Add(gameObject); //adds fixed block back
                            objectCreationLogic.lastActionCodes[objectCreationLogic.lastActionIndexPosition] = 5; //block was deleted as fixed block
                        }

                        objectCreationLogic.lastActionBlocks[objectCreationLogic.lastActionIndexPosition] = WorldDataHandler.worldDataHandler.BuildingBlocksToString();

                        //during playing, it is always false
                        if (gameObject.tag.Equals("Active Building Block")) //if block that is deleted is a active building block
                        {
                            timerLogic.CheckForBlockDeletions(); //update for deleted active blocks

                            foreach (AdvancedBuildingBlockButton button in objectCreationLogic.buttonList)
                            {
                                if (!button.unlimitedUse && !button.isColorPickerButton && gameObject.name.StartsWith(button.blockPrefab.name)) //color picker button doesn't report this
                                {
                                    if (!objectCreationLogic.undoMenuButtonList.Contains(button))
                                    {
                                        objectCreationLogic.undoMenuButtonList.Add(button); //the button is added to the list of to be reverted buttons at undo, if not already contained (sometimes not reported, like when eraser is still active)
                                    }

                                    objectCreationLogic.undoMenuButtonStrings[objectCreationLogic.lastActionIndexPosition] = WorldDataHandler.worldDataHandler.MenuButtonsToString(objectCreationLogic.undoMenuButtonList);
                                    button.limitReached = false;
                                    button.blocksLeft++; //enables block spawning by button usage and activates update mode for button
                                    if (!button.unlimitedUse)
                                    {
                                        objectCreationLogic.SetButtonText(button); //updates the button text, if the block limit isn't reached (is used to undo actions)
                                    }

                                    break; //stops loop, as fitting block was found
                                }
                            }
                        }

                        if (timerLogic.soundActive) //if sound is activated
                        {
                            timerLogic.soundLogic.PlayBlockDestructionSound(); //plays a dissolving stone sound
                        }

                        Destroy(gameObject); //destroys clicked building block
                        if (timerLogic.runBasicTutorial) { timerLogic.currentTutorialStep++; timerLogic.ActivateNewTutorialStep(); } //the tutorial counts deleted blocks
                    }
                }
            }
        }
        else //if a color is selected
        {
            if (objectCreationLogic.gameMode == 1 && gameObject.tag.Equals("Fixed Building Block") && gameObject.name.Contains("Needed"))
            {
                gameObject.GetComponentInChildren<SpriteRenderer>().color = originalColor; //restores normal color from warning color
            }

            //color cancel is ignored
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

public class DecorationBlock : MonoBehaviour
{
    private int currentPhase; //tells the current upside-down transformation phase
    public int blockType; //tells which style of the decoration block transformation is true, if any

    private bool colorFieldActive;
    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;
    public bool coloringAllowed;
    private Vector3 startPosition = new Vector3(); //position of mouse pointer on mouse down
    public float scrollingThreshold = 50f;


    //when the object spawns
    private void Start()
    {
        //saves all objects needed for the logic of the program in variables
        GameObject mainScript = GameObject.Find("Scripts");
        timerLogic = mainScript.GetComponent<TimerLogic>();
        objectCreationLogic = mainScript.GetComponent<ObjectCreationLogic>();
    }

    //if the left mouse button is on the object
    private void OnMouseDown()
    {
        colorFieldActive = timerLogic.colorFieldActive;

        if (objectCreationLogic.currentlyColoring && !colorFieldActive) //if no block should be spawned instead, main menu is not opened and the logo is not zoomed
        {
            timerLogic.blockCameraScrolling = true; //doesn't let camera scroll, if camera is blocked for coloring a decoration block
            if (objectCreationLogic.activeButton != null && !objectCreationLogic.activeButton.unlimitedUse && objectCreationLogic.activeButton.tag.Contains("Deco") && objectCreationLogic.activeButton.limitReached) //if the active color is a decoration button and it has reached its limit
            {
                objectCreationLogic.gameObject.GetComponent<InGameMenuLogic>().ToggleInGameMenu(23); //shows warning menu, so player can't paint on the wrong object
            }
        }

        //for deletion
        startPosition = Input.mousePosition; //saves mouse position
        objectCreationLogic.blockSpawning = true; //no new block should be spawned to active tile position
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
                    objectCreationLogic.coloringMode = 2; //lock building block coloring mode in
                }

                if (objectCreationLogic.coloringMode == 2) //if coloring mode is block coloring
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
                    //each object has to be colored to fit the new color, as prefabs don't recolor

                    if (gameObject.name.Contains("Particle")) //if particle system is colored, particle system must be stopped, the color changed and then started again
                    {
                        ParticleSystem particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
                        particleSystem.Stop();
                        particleSystem.startColor = timerLogic.chosenColor;
                        particleSystem.Play();
                    }

                    if (gameObject.name.Contains("Clock")) //if clock is colored, clock case, clock surface and clock pointer are recolored to the same color
                    {
                        transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = timerLogic.chosenColor; //clock case
                        transform.GetChild(1).GetComponentInChildren<SpriteRenderer>().color = timerLogic.chosenColor; //clock surface
                        transform.GetChild(2).GetComponentInChildren<SpriteRenderer>().color = timerLogic.chosenColor; //clock pointer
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

            if (objectCreationLogic.coloringMode == 2) //if coloring mode is block coloring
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

        //deletion on decoration block destruction
        if (Vector3.Distance(startPosition, endPosition) <= scrollingThreshold && !objectCreationLogic.blockDestruction && !objectCreationLogic.blockSpawningIndefinitely && !objectCreationLogic.photoModeActive && !objectCreationLogic.consumeGUIClick && !objectCreationLogic.pinchZooming && !objectCreationLogic.currentlyColoring)
        {
            bool transformationOwnDestruction = false;

            //for one special transformation of decoration blocks, deletion is replaced by transformation chain in here
            if (blockType > 0) //if block has a special type of transformation on click
            {
                switch (blockType)
                {
                    case 2: //big upside down pole lamp
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 180f, 0f); //first rotation phase
                            transform.position = new Vector3(transform.position.x + 2.7f, transform.position.y, transform.position.z);
                            currentPhase++; //next phase will be second part
                        }
                        else //if the second phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 3: //small upside down pole lamp
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 335f); //first rotation phase
                            currentPhase++; //next phase will be second part
                        }
                        else if (currentPhase == 1) //if second upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 25f); //second rotation phase
                            currentPhase++; //next phase will be third part
                        }
                        else //if the third phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 4: //lantern hanging
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 180f, 0f); //first rotation phase
                            transform.GetChild(1).position = new Vector3(transform.GetChild(1).position.x, transform.GetChild(1).position.y, -transform.GetChild(1).position.z); //child offset has to be reversed for rotation to keep the light glow effect in the centre of the lantern
                            currentPhase++; //next phase will be second part
                        }
                        else //if the second phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 8: //vegetation type 1
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.localScale = new Vector3(0.5f, 0.5f, 1f); //make bushes a bit smaller
                            currentPhase++; //next phase will be second part
                        }
                        else if (currentPhase == 1) //if second upside-down transformation should be done
                        {
                            transform.localScale = new Vector3(0.66f, 0.66f, 1f); //make return to initial state
                            currentPhase++; //next phase will be third part
                        }
                        else //if the third phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 9: //vegetation type 2
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 15f); //first rotation phase
                            currentPhase++; //next phase will be second part
                        }
                        else if (currentPhase == 1) //if second upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 345f); //second rotation phase
                            currentPhase++; //next phase will be third part
                        }
                        else //if the third phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 10: //vegetation type 3 & pinetree
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 30f); //first rotation phase
                            currentPhase++; //next phase will be second part
                        }
                        else if (currentPhase == 1) //if second upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 330f); //second rotation phase
                            currentPhase++; //next phase will be third part
                        }
                        else //if the third phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 11: //long grass
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 270f); //first rotation phase
                            transform.position = new Vector3(transform.position.x - 0.64f, Camera.main.gameObject.GetComponent<TouchReadyCamera>().initialPosition.y, transform.position.z); //place on the ground
                            currentPhase++; //next phase will be second part
                        }
                        else if (currentPhase == 1) //if second upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 90f); //second rotation phase
                            transform.position = new Vector3(transform.position.x + 1.28f, transform.position.y, transform.position.z); //place on the ground
                            currentPhase++; //next phase will be third part
                        }
                        else //if the third phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 12: //grass
                        if (currentPhase == 0) //if first upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 345f); //first rotation phase
                            transform.position = new Vector3(transform.position.x + 0.43f, transform.position.y, transform.position.z); //place on the ground
                            currentPhase++; //next phase will be second part
                        }
                        else if (currentPhase == 1) //if second upside-down transformation should be done
                        {
                            transform.rotation = Quaternion.Euler(0f, 0f, 15f); //second rotation phase
                            transform.position = new Vector3(transform.position.x - 0.86f, transform.position.y, transform.position.z); //place on the ground
                            currentPhase++; //next phase will be third part
                        }
                        else //if the third phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    case 13: //statue
                        if (currentPhase == 0) //if first change should be done
                        {
                            Vector3 statueScale = transform.localScale;
                            statueScale.x = -statueScale.x;
                            transform.localScale = statueScale; //change direction
                            currentPhase++; //next phase will be second part
                        }
                        else //if the second phase is done, this decoration block should be destroyed on click
                        {
                            transformationOwnDestruction = true; //now decoration block will detect its destruction
                        }
                        break;
                    default:
                        transformationOwnDestruction = true; //default case, just destroying block immediately on click
                        break;
                }
            }
            else //if block has no special type of transformation on click
            {
                transformationOwnDestruction = true; //default case, just destroying block immediately on click
            }

            if (transformationOwnDestruction) //if this block should be destroyed
            {
                objectCreationLogic.StartUndoSequenceStep(1); //stores building block information for undo action

                WorldDataHandler.worldDataHandler.completeDecorationBlockList.Clear();
                WorldDataHandler.worldDataHandler.completeDecorationBlockList.AddRange(GameObject.FindGameObjectsWithTag("New Decoration Block")); //new tile information
                if (gameObject.tag.Equals("New Decoration Block"))
                {
                    objectCreationLogic.lastActionCodes[objectCreationLogic.lastActionIndexPosition] = 6; //block was deleted as new decoration block
                }
                else if (gameObject.tag.Equals("Old Decoration Block"))
                {
                    WorldDataHandler.worldDataHandler.completeDecorationBlockList.Add(gameObject); //adds old clicked block back
                    objectCreationLogic.lastActionCodes[objectCreationLogic.lastActionIndexPosition] = 7; //block was deleted as old decoration block
                }

                objectCreationLogic.lastActionDecoBlocks[objectCreationLogic.lastActionIndexPosition] = WorldDataHandler.worldDataHandler.DecorationBlocksToString();

                //during playing, it is always false
                if (objectCreationLogic.gameMode == 1 && gameObject.tag.Equals("New Decoration Block")) //if the block can have the match style and block is a decoration block
                {
                    foreach (AdvancedBuildingBlockButton button in objectCreationLogic.buttonList)
                    {
                        if (!button.isColorPickerButton && gameObject.name.StartsWith(button.blockPrefab.name) && button.inMenu && !button.unlimitedUse) //color picker button doesn't report this, only remove blocks from inmenu buttons
                        {
                            if (!objectCreationLogic.undoMenuButtonList.Contains(button))
                            {
                                objectCreationLogic.undoMenuButtonList.Add(button); //the button is added to the list of to be reverted buttons at undo, if not already contained (sometimes not reported, like when eraser is still active)
                            }

                            objectCreationLogic.undoMenuButtonStrings[objectCreationLogic.lastActionIndexPosition] = WorldDataHandler.worldDataHandler.MenuButtonsToString(objectCreationLogic.undoMenuButtonList);
                            button.limitReached = false;
                            button.blocksLeft++; //enables block spawning by button usage and activates update mode for button
                            objectCreationLogic.SetButtonText(button); //updates the button text (is used to undo actions)
                            break; //stops loop, as fitting block was found
                        }
                    }
                }

                if (timerLogic.soundActive) //if sound is activated
                {
                    timerLogic.soundLogic.PlayBlockDestructionSound(); //plays a dissolving stone sound
                }

                Destroy(gameObject); //destroys clicked decoration block
            }
        }
    }

    public void MakeInitialAdjustments()
    {
        //gives the grass blocks a random initial look
        if (blockType == 5) //random style bushes
        {
            int bushSize = Random.Range(0, 2); //two bush sizes
            float newScale = Random.Range(0.3f, 0.5f); //0.35f standard, 0.5f max for three big bushes (size hard limit, hill collision)
            float newRotation = Random.Range(-20f, 20f);

            if (bushSize == 1) //small bushes
            {
                transform.localScale = new Vector3(-newScale, newScale, 0); //x axis is reversed
            }
            else //middle bushes
            {
                transform.localScale = new Vector3(newScale, newScale, 0); //random bush size
            }

            transform.rotation = Quaternion.Euler(0.0f, 0.0f, newRotation); //rotates the bush
        }
        else if (blockType == 6) //random style grass
        {
            int grassStyle = Random.Range(0, 2); //two bush styles
            float newXScale = Random.Range(0.5f, 0.66f); //0.75f standard
            float newYScale = Random.Range(0.4f, 0.7f); //0.35f standard, 0.7f max for height (size hard limit)
            float newRotation = Random.Range(-5f, 5f);

            if (grassStyle == 1) //reversed grass
            {
                transform.localScale = new Vector3(-newXScale, newYScale, 0); //x axis is reversed
            }
            else //standard grass
            {
                transform.localScale = new Vector3(newXScale, newYScale, 0); //random bush size
            }

            transform.rotation = Quaternion.Euler(0.0f, 0.0f, newRotation); //rotates the bush
        }
        else if (blockType == 7) //random style palm branches
        {
            int palmStyle = Random.Range(0, 2); //two palm styles
            float newScale = Random.Range(0.45f, 0.6f); //0.45f standard
            float newRotation = Random.Range(-60f, 60f); //turns the palm branches in a random angle

            if (palmStyle == 1) //small palm branches
            {
                transform.localScale = new Vector3(-newScale, newScale, 0); //x axis is reversed
            }
            else //big palm branches
            {
                transform.localScale = new Vector3(newScale, newScale, 0); //random bush size
            }

            transform.rotation = Quaternion.Euler(0.0f, 0.0f, newRotation); //rotates the palm branches
        }
        else if (blockType == 14) //random style fruits
        {
            int fruitStyle = Random.Range(0, 2); //two fruit sizes
            float newScale = Random.Range(0.45f, 0.6f); //0.45f standard
            float newRotation = Random.Range(0f, 360f); //turns the fruits in a random angle

            if (fruitStyle == 1) //small fruits
            {
                transform.localScale = new Vector3(-newScale, newScale, 0); //x axis is reversed
            }
            else //big fruits
            {
                transform.localScale = new Vector3(newScale, newScale, 0); //random bush size
            }

            transform.rotation = Quaternion.Euler(0.0f, 0.0f, newRotation); //rotates the fruits
        }
        else if (blockType == 15) //random style pinetree
        {
            int pinetreeStyle = Random.Range(0, 2); //two pinetree sizes
            float newScale = Random.Range(0.45f, 0.6f); //0.45f standard
            float newRotation = Random.Range(-60f, 60f); //turns the pinetree in a random angle

            if (pinetreeStyle == 1) //small pinetree
            {
                transform.localScale = new Vector3(-newScale, newScale, 0); //x axis is reversed
            }
            else //big pinetree
            {
                transform.localScale = new Vector3(newScale, newScale, 0); //random bush size
            }

            transform.rotation = Quaternion.Euler(0.0f, 0.0f, newRotation); //rotates the pinetree
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

//This class loads saved states of the game from resource files. When the user selects which state he wants to start with, this files are loaded and the
//game switches its state to these files.
public class IntroDataHandler : MonoBehaviour {

    public string decorationBlocksString = string.Empty;
    public string buildingBlocksString = string.Empty;
    private PersistentData gameData;
    public static IntroDataHandler introDataHandler;
    public List<GameObject> completeBuildingBlockList = new List<GameObject>();
    public List<GameObject> completeDecorationBlockList = new List<GameObject>();
    public List<GameObject> blocksToDeleteList = new List<GameObject>();
    public GameObject introPlayButton;
    public bool constructionDelayed;
    public float constructionTime = 5.0f;

	void Awake () {
        //keep only one instance of this object
        if (introDataHandler == null)
        {
            introDataHandler = this;
        }
        else
        {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// Entries are split on ';', fields on ',' and components on '|'. An entry with one field, such
    /// as the empty one after a trailing ';', is skipped. Any other entry needs at least six fields
    /// or the indexing throws.
    /// </summary>
    private void StringToDecorationBlocks(string input)
    {
        //finish constructing the blocks
        string[] decorationBlockEntries = input.Split(';');

        foreach (string decorationBlockEntry in decorationBlockEntries)
        {
            string[] entryParts = decorationBlockEntry.Split(',');

            if (entryParts.Length > 1)
            {
                //parts of string
                string blockName = entryParts[0];
                // Field 1 (the tag) is not used for decoration blocks.
                string[] positionPart = entryParts[2].Split('|');
                string[] rotationPart = entryParts[3].Split('|');
                string[] scalePart = entryParts[4].Split('|');
                string[] colorPart = entryParts[5].Split('|');

                //parameters to use to construct the block from the parts of the string
                Vector3 position = new Vector3((Single.Parse(positionPart[0], CultureInfo.InvariantCulture)), Single.Parse(positionPart[1], CultureInfo.InvariantCulture), Single.Parse(positionPart[2], CultureInfo.InvariantCulture));
                Quaternion rotation = new Quaternion(Single.Parse(rotationPart[0], CultureInfo.InvariantCulture), Single.Parse(rotationPart[1], CultureInfo.InvariantCulture), Single.Parse(rotationPart[2], CultureInfo.InvariantCulture), Single.Parse(rotationPart[3], CultureInfo.InvariantCulture));
                Vector3 scale = new Vector3(Single.Parse(scalePart[0], CultureInfo.InvariantCulture), Single.Parse(scalePart[1], CultureInfo.InvariantCulture), Single.Parse(scalePart[2], CultureInfo.InvariantCulture));
                Color blockColor = new Color(Single.Parse(colorPart[0], CultureInfo.InvariantCulture), Single.Parse(colorPart[1], CultureInfo.InvariantCulture), Single.Parse(colorPart[2], CultureInfo.InvariantCulture), Single.Parse(colorPart[3], CultureInfo.InvariantCulture));

                // Saved names come from spawned objects, which Unity suffixes with "(Clone)".
                // Stripping it gives the prefab name that Resources.Load expects.
                if (blockName.Contains("(Clone)"))
                {
                    blockName = blockName.Replace("(Clone)", string.Empty);
                }
                // make the block
                GameObject decorationBlock = Instantiate(Resources.Load("Prefabs/Blocks/Decoration/" + blockName), position, rotation) as GameObject;
                // Destroy takes effect at the end of the frame, so the component still exists for
                // the rest of this call.
                Destroy(decorationBlock.GetComponent<DecorationBlock>());

                //restore the state of the block
                decorationBlock.transform.localScale = scale;
                decorationBlock.GetComponentInChildren<SpriteRenderer>().color = blockColor;
            }
        }

        //reset button position - this is probably not the most convinient place to put this
        introPlayButton.GetComponent<IntroPlayButton>().ResetButtonPosition();
        //inform logic script that building, drawing, copying is allowed - this is not the most convinient place either
        gameObject.GetComponent<IntroLogic>().OnBuildFinished();
    }

    /*
     * Destroys all interactive blocks in scene
     */
    private void ClearScene()
    {
        //delete all active blocks in the level - active block list is not populated yet
        string[] tagsToDelete = { "Active Building Block", "Fixed Building Block", "Bonus Item", "New Decoration Block", "Old Decoration Block" };
        // Every tag listed must be defined in the project, or FindGameObjectsWithTag throws.
        for (int j = 0; j < tagsToDelete.Length; j++)
        {
            GameObject[] blocksToDelete = GameObject.FindGameObjectsWithTag(tagsToDelete[j]);
            for (int i = 0; i < blocksToDelete.Length; i++)
            {
                if (blocksToDelete[i] != null) {
                    Destroy(blocksToDelete[i]);
                }
            }
        }
    } 

    /// <summary>
    /// Coroutine that builds all building blocks first and then the decorations. The decoration
    /// step also resets the play button and calls OnBuildFinished, so these run only after every
    /// block exists.
    /// </summary>
    public IEnumerator StringToBuildingBlocks(string input, string decorationBlocksString)
    {
        // Waiting one frame lets the Destroy calls from ClearScene complete, so old and new blocks
        // never exist together.
        yield return 0;
        int iterationsCount = 1;
        int blocksPerIteration = 1;

        completeBuildingBlockList.Clear();
        string[] singleBuildingBlockEntries = input.Split(';');

        //calculate waiting time of the function to visualize the construction process.
        float waitingTime = constructionTime / singleBuildingBlockEntries.Length;
        if (waitingTime > 0.05f)
        {
            waitingTime = 0.05f;
        }
        else if (waitingTime < 0.01f)
        {
            waitingTime = 0.01f;
            blocksPerIteration = Mathf.CeilToInt(singleBuildingBlockEntries.Length / (constructionTime / waitingTime));
        }

        foreach (string buildingBlockEntry in singleBuildingBlockEntries)
        {
            //construction visualisation
            if (constructionDelayed)
            {
                if (blocksPerIteration > 1)
                {
                    // The counter starts at 1, so with 2 blocks per iteration the wait happens
                    // before entries 2, 4, 6 and so on.
                    if (iterationsCount % blocksPerIteration == 0)
                    {
                        yield return new WaitForSeconds(waitingTime);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(waitingTime);
                }
                iterationsCount = iterationsCount + 1;
            }

            //get parts of the string
            string[] entryParts = buildingBlockEntry.Split(',');

            if (entryParts.Length > 1)
            {
                string blockName = entryParts[0];
                string blockTag = entryParts[1];
                string[] positionPart = entryParts[2].Split('|');
                string[] rotationPart = entryParts[3].Split('|');
                // Accepts "true" or "false" in any case; any other text throws FormatException.
                bool freezeRotation = Convert.ToBoolean(entryParts[4]);
                string[] colorPart = entryParts[5].Split('|');

                //parameters to use to construct the block from the parts of the string
                Vector3 position = new Vector3((Single.Parse(positionPart[0], CultureInfo.InvariantCulture)), Single.Parse(positionPart[1], CultureInfo.InvariantCulture), Single.Parse(positionPart[2], CultureInfo.InvariantCulture));
                Quaternion rotation = new Quaternion(Single.Parse(rotationPart[0], CultureInfo.InvariantCulture), Single.Parse(rotationPart[1], CultureInfo.InvariantCulture), Single.Parse(rotationPart[2], CultureInfo.InvariantCulture), Single.Parse(rotationPart[3], CultureInfo.InvariantCulture));
                Color blockColor = new Color(Single.Parse(colorPart[0], CultureInfo.InvariantCulture), Single.Parse(colorPart[1], CultureInfo.InvariantCulture), Single.Parse(colorPart[2], CultureInfo.InvariantCulture), Single.Parse(colorPart[3], CultureInfo.InvariantCulture));

                if (blockName.Contains("(Clone)"))
                {
                    blockName = blockName.Replace("(Clone)", string.Empty);
                }
                //construct the building block
                GameObject buildingBlock = Instantiate(Resources.Load("Prefabs/Blocks/" + blockName), position, rotation) as GameObject;
                //destroy the scripts that somehow keep a record of what we just created. These scripts are used when the user is player constrcts(legacy issue).
                //destroying them here is just for postponing full rework.
                Destroy(buildingBlock.GetComponent<BasicBuildingBlock>());

                // The spawned name still carries the prefab name, so "Limited" prefabs are matched
                // here.
                if (buildingBlock.name.Contains("Limited"))
                {
                    if (buildingBlock.GetComponent<LimitedBuildingBlock>() != null)
                        Destroy(buildingBlock.GetComponent<LimitedBuildingBlock>());
                }
                //dynamic building blocks are not in the fixed building block category
                if (blockTag.Equals("Fixed Building Block"))
                {
                    // Other saved tags are ignored and the prefab's own tag is kept.
                    buildingBlock.tag = "Fixed Building Block";
                }

                //restore the state of the building block
                buildingBlock.GetComponentInChildren<SpriteRenderer>().color = blockColor;
                buildingBlock.GetComponent<Rigidbody2D>().freezeRotation = freezeRotation;
                
                // Every block stays kinematic while the structure is assembled, so physics cannot
                // move blocks whose neighbours do not exist yet.
                buildingBlock.GetComponent<Rigidbody2D>().isKinematic = true;
                completeBuildingBlockList.Add(buildingBlock);
            }
        }

        foreach (GameObject buildingBlock in completeBuildingBlockList) {
            // Only untagged-as-fixed active blocks get physics back. A block whose name contains
            // "Fixed" stays kinematic even when tagged active.
            if (buildingBlock != null && buildingBlock.tag.Equals("Active Building Block") && !buildingBlock.name.Contains("Fixed")) {
                buildingBlock.GetComponent<Rigidbody2D>().isKinematic = false;
            }
        }

        StringToDecorationBlocks(decorationBlocksString);
    }

    public void LoadDataFromFile(int fileToLoad, bool clearScene)
    {
        if (clearScene)
        {
            ClearScene();
        }

        BinaryFormatter bf = new BinaryFormatter();
        // The resource must be a TextAsset named "introData" plus the number. If it is missing,
        // data is null and the next line throws.
        TextAsset data = Resources.Load("introData" + fileToLoad) as TextAsset;
        Stream s = new MemoryStream(data.bytes);
        gameData = (PersistentData)bf.Deserialize(s);
        s.Close();
       
        // Only the chapter 1 strings are used, whichever file was loaded.
        buildingBlocksString = gameData.chapter1BuildingBlocksString;
        decorationBlocksString = gameData.chapter1DecorationBlocksString;
        // Returns before construction ends, because the blocks appear over the following frames.
        StartCoroutine(StringToBuildingBlocks(buildingBlocksString, decorationBlocksString));

    }

}

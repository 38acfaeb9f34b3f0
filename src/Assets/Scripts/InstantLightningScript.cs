/*
 * On a completed click, turns every object tagged "Active Building Block" into a fixed block. Each
 * one becomes kinematic, non-lantern blocks are painted black and record black as originalColor,
 * and each is retagged "Fixed Building Block".
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantLightningScript : MonoBehaviour {

    private GameObject scriptsGameObject;
    List<GameObject> activeBuildingBlockList = new List<GameObject>();

    // Use this for initialization
    void Start () {
        scriptsGameObject = GameObject.Find("Scripts");
    }

    void OnMouseDown()
    {
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
    }

    void OnMouseUp()
    {
    }

    void OnMouseUpAsButton()
    {
        // The list is refilled from the current tags on each click and cleared afterwards.
        // Retagged blocks no longer match, so the next click skips them.
        activeBuildingBlockList.AddRange(GameObject.FindGameObjectsWithTag("Active Building Block"));
        for (int listCounter = 0; listCounter < activeBuildingBlockList.Count; listCounter++)
        {
            activeBuildingBlockList[listCounter].GetComponent<Rigidbody2D>().isKinematic = true;
            if (!activeBuildingBlockList[listCounter].name.Contains("Lantern"))
            {
                activeBuildingBlockList[listCounter].GetComponentInChildren<SpriteRenderer>().color = Color.black;
                activeBuildingBlockList[listCounter].GetComponent<BasicBuildingBlock>().originalColor = Color.black;
            }
            activeBuildingBlockList[listCounter].tag = "Fixed Building Block";
        }
        activeBuildingBlockList.Clear();
    }
}

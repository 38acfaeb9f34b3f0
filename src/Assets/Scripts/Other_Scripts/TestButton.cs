/*
 * Freezes the active building blocks on a click: pressing blocks spawning and destruction, then
 * each object tagged "Active Building Block" becomes kinematic and is retagged "Fixed Building
 * Block".
 */
using UnityEngine;



public class TestButton : MonoBehaviour {

    private GameObject scriptsGameObject;
    
    // Use this for initialization
	void Start () {
        scriptsGameObject = GameObject.Find("Scripts");
    }



    private void OnMouseDown()
    {
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
    }



    private void OnMouseUpAsButton()
    {
        GameObject[] activeBuildingBlocks;
        activeBuildingBlocks = GameObject.FindGameObjectsWithTag("Active Building Block");

        foreach (GameObject g in activeBuildingBlocks)
        {
            g.GetComponent<Rigidbody2D>().isKinematic = true;
            // After the retag, searches for the active tag no longer find these blocks.
            g.tag = "Fixed Building Block";
        }
    }


}

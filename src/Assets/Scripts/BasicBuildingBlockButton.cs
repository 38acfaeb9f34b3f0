/*
 * A plain block button with no limits, textures or tutorial. A press sets ObjectCreationLogic's
 * spawning and destruction flags, and a completed click makes blockPrefab the prefab to spawn.
 */
using UnityEngine;

public class BasicBuildingBlockButton : MonoBehaviour {

    private GameObject scriptsGameObject;

    public Transform blockPrefab;

    // Use this for initialization
    void Start () {
        scriptsGameObject = GameObject.Find("Scripts");
    }

    void OnMouseDown()
    {
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockSpawning = true;
        scriptsGameObject.GetComponent<ObjectCreationLogic>().blockDestruction = true;
    }

    void OnMouseUpAsButton()
    {
        scriptsGameObject.GetComponent<ObjectCreationLogic>().activeBlockPrefab = blockPrefab;
    }
}

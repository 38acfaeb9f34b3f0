/*
 * Deletes a placed block once it is non-kinematic and below minimalHeight, refunding it to the
 * button whose object is named matchingButtonName.
 */
using System.Collections.Generic;
using UnityEngine;

public class LimitedBuildingBlock : MonoBehaviour {

    private GameObject scriptsGameObject;
    private AdvancedBuildingBlockButton matchingButton;

    public float minimalHeight;
    public string matchingButtonName;

    // Use this for initialization
    void Start () {
        scriptsGameObject = GameObject.Find("Scripts");
        matchingButton = GameObject.Find(matchingButtonName).GetComponent<AdvancedBuildingBlockButton>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!GetComponent<Rigidbody2D>().isKinematic)
        {
            // The test point lies size.y/2.5 below the center. For example, y 5 with sprite height
            // 5 gives 5 - 2 = 3, which is deleted when minimalHeight is 4.
            if (transform.position.y - gameObject.GetComponentInChildren<SpriteRenderer>().bounds.size.y/2.5f < minimalHeight)
            {
                DeleteBlock();
            }
        }
    }

    /// <summary>
    /// Unless the button is unlimited, returns one block to it, clears limitReached and refreshes
    /// its label. It then notifies TimerLogic and leaves its active list before being destroyed.
    /// </summary>
    public void DeleteBlock()
    {
        if (!matchingButton.unlimitedUse)
        {
            matchingButton.limitReached = false;
            matchingButton.blocksLeft++;
            scriptsGameObject.GetComponent<ObjectCreationLogic>().SetButtonText(matchingButton);
        }
        scriptsGameObject.GetComponent<TimerLogic>().CheckForBlockDeletions();
        scriptsGameObject.GetComponent<TimerLogic>().activeBuildingBlockList.Remove(gameObject);
        Destroy(gameObject);
    }
}

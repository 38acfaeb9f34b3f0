using System.Collections.Generic;
using UnityEngine;

//This script handles the block count for the stage barriers
public class StageBorder : MonoBehaviour
{

    private TimerLogic timerLogic;
    private List<Collider2D> colliderList = new List<Collider2D>();
	private bool useTutorial;

    //TriggerCounter is the count of how many blocks are in the barrier
    public int triggerCounter; 

    
    void Start ()
    {
        GameObject sceneController = GameObject.Find("Scripts");
        timerLogic = sceneController.GetComponent<TimerLogic>();
    }

    //When a block enters the barrier, add the collider to the list keeping track of which coliders are in and increment the trigger counter
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!timerLogic.ignoreTriggerEvents)
        {
            colliderList.Add(other);
            triggerCounter++;
        }
    }

    //When a block exits the barrier, remove it from the list if it is in the list and decrement the trigger counter
    void OnTriggerExit2D(Collider2D other)
    {

        if (colliderList.Contains(other))
        {
            if (other != null)
            {
                colliderList.Remove(other);
            }
            triggerCounter--;
        }
    }

    public void CheckForBlockDeletions()
    {
        List<Collider2D> colliderPlaceholder = new List<Collider2D>();

        //refresh the trigger counter: check if the blocks in the list were destroyed and if so add to the placeholder list. Decrement for every deleted block
        for (int count = 0; count < colliderList.Count; count++)
        {
            if (colliderList[count] == null)
            {
                colliderPlaceholder.Add(colliderList[count]);
                triggerCounter--;
            }
        }

        //Now that we are done iterating through the first list (colliderList), remove all null blocks from the list using the placeholder list that was created
        for (int count = 0; count < colliderPlaceholder.Count; count++)
        {
            colliderList.Remove(colliderPlaceholder[count]);
        }

    }

    //The reset function will clear the collider list and set trigger counter to 0
    public void ResetTrigger()
    {
        colliderList.Clear();
        triggerCounter = 0;
    }

	//Set the useTutorial variable to true for the tutorial
	public void ActivateTutorial()
	{
		useTutorial = true;
	}

	//Set the useTutorial variable to false
	public void DeactivateTutorial()
	{
		useTutorial = false;
	}
}

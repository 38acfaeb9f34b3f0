/*
 * Removes building blocks that enter this trigger zone. Blocks whose name contains "Limited" are
 * passed to their own LimitedBuildingBlock; other blocks are refunded if enabled, taken off the
 * timer's active list and destroyed. In world 1 chapter 1, a water zone also counts blocks and
 * unlocks achievement 14 on the hundredth.
 */
using UnityEngine;

public class ForbiddenZone : MonoBehaviour 
{
	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;

	public bool restoreDeletedBlocks;
	public bool isWaterZone;

	void Start () 
	{
		GameObject scriptHolder = GameObject.Find("Scripts");
		timerLogic = scriptHolder.GetComponent<TimerLogic>();
		objectCreationLogic = scriptHolder.GetComponent<ObjectCreationLogic>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject != null)
		{
			if (other.gameObject.tag.Contains("Block"))
			{
				if (other.gameObject.name.Contains("Limited"))
				{
					other.gameObject.GetComponent<LimitedBuildingBlock>().DeleteBlock();
				}
				else
				{
					// The refund goes to whichever button is active in objectCreationLogic at that
					// moment. Unlimited buttons have no count to restore.
					if (restoreDeletedBlocks && objectCreationLogic.activeButton.unlimitedUse == false)
					{
						objectCreationLogic.activeButton.limitReached = false;
						objectCreationLogic.activeButton.blocksLeft++;
						objectCreationLogic.SetButtonText(objectCreationLogic.activeButton);
					}

					timerLogic.activeBuildingBlockList.Remove(other.gameObject);
					Destroy(other.gameObject);
				}
				
				//check if falling in water
				if (isWaterZone == true &&
				    objectCreationLogic.waterCollisionsDetected < 101 && 
				    WorldDataHandler.worldDataHandler.currentWorld == 1 &&
				    WorldDataHandler.worldDataHandler.currentChapter == 1)
				{
					// The < 101 guard stops the counter at 101, so the unlock fires once: 99
					// becomes 100 and unlocks, and 100 becomes 101 and does not.
					objectCreationLogic.waterCollisionsDetected++;
					
					if (objectCreationLogic.waterCollisionsDetected == 100)
					{
						ConsistentDataHandler.consistentDataHandler.UnlockAchievement(14, false);
					}
				}
			}		
		}
	}
}

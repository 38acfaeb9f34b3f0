using System.Collections.Generic;
using UnityEngine;

public class AcidDrop : MonoBehaviour
{
    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;

    private void Start()
    {
        GameObject mainScript = GameObject.Find("Scripts");
        timerLogic = mainScript.GetComponent<TimerLogic>();
        objectCreationLogic = mainScript.GetComponent<ObjectCreationLogic>();
        objectCreationLogic.acidDropList.Add(gameObject); //to facilitate destroying these on scene unload
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Active Building Block"))
        {
            if (!other.gameObject.name.Contains("Limited"))
            {
                timerLogic.activeBuildingBlockList.Remove(other.gameObject);
                Destroy(other.gameObject);
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false); //limited building blocks can't be destroyed by any means, guaranteed to be respawned
            }
        }
        else if (!other.gameObject.tag.Contains("Decoration Block") && !other.gameObject.name.Contains("Acid") && !other.gameObject.name.Contains("Item") && !other.gameObject.name.Contains("Border"))
        {
            gameObject.SetActive(false); //acid drops are removed on fixed blocks, but not on decoration blocks
        }
    }
}

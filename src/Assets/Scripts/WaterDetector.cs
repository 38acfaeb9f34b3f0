using UnityEngine;

/// <summary>
/// This is the trigger for the splash that will show on exiting water (if the exit velocity of the water basin takes an object out of the water)
/// </summary>
public class WaterDetector : MonoBehaviour {

    private TimerLogic timerLogic;

	// Use this for initialization
	void Start () 
    {
        GameObject sceneController = GameObject.Find("Scripts");
        timerLogic = sceneController.GetComponent<TimerLogic>();
	}

    //When particles touch the water, play the splash
    void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.GetComponent<Rigidbody2D>() != null)
        {
            if(timerLogic.soundActive)
            {
                timerLogic.soundLogic.PlaySplashSound();
            }
            transform.parent.GetComponent<ReactiveWater>().TriggerSplash(transform.position.x, collider.GetComponent<Rigidbody2D>().velocity.y * collider.GetComponent<Rigidbody2D>().mass / 40); //unknown how big mass is, larger mass makes a splash bigger but we're testing if a big child can make smaller splash
        }
    }


}

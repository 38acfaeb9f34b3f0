using UnityEngine;


//This script controls the trigger and the speed of the trigger for the sorcerer animation
public class Sorcerer : MonoBehaviour {

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Rise(float animationDuration)
    {
        float speedUp = 5 / animationDuration;          //originally the duration is about 5.5, so I divide by animationDuration to determine how much to speed it up
        if (speedUp > 2)                                //putting an upper limit on how fast it can speed up, since when it is really fast it would look odd
        {
            speedUp = 2;
        }
        animator.speed = speedUp;                       //set the speed of the animation to speedUp
        animator.SetTrigger("Rise");                    //set the trigger to play the animation
    }

}

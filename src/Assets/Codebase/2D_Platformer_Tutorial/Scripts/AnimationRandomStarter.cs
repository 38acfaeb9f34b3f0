using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationRandomStarter : MonoBehaviour
{
    private Animator animator; //the animator of the object
    public bool randomizeSpeed = true; //tells if the speed should be randomized for the animation

    //when the object spawns
    private void Start()
    {
        animator = gameObject.GetComponent<Animator>(); //gets the animator
        StartCoroutine(RandomizeAnimationStart()); //starts the coroutine, that randomizes the start point of the animation
    }

    //randomizes the start point of the animation
    private IEnumerator RandomizeAnimationStart()
    {
        animator.speed = Random.Range(0.0f, 1000.0f); //randomize the speed, so that each frame is the current frame
        yield return new WaitForSeconds(0.1f); //waits a short moment, so animator can process the change

        if (randomizeSpeed) //if speed should be randomized
        {
            animator.speed = Random.Range(0.9f, 1.1f); //return to default speed
        }
        else
        {
            animator.speed = 1.0f; //return to default speed
        }
    }
}

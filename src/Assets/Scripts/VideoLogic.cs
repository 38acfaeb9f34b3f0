/*
 * Starts a timed sequence on scene start: after a delay it freezes the sorcerer's Animator, then
 * zooms the main orthographic camera out to a target size while sliding it toward the world
 * origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
public class VideoLogic : MonoBehaviour {

    public GameObject sorcerer;

    // Use this for initialization
    void Start () {
        // zoomSpeed is the wait in seconds between zoom steps.
        StartCoroutine(ZoomOutToSize(5.12f, 0.015f));
    }

    public IEnumerator ZoomOutToSize(float newCameraSize, float zoomSpeed) {

        yield return new WaitForSeconds(6.0f);
        //turn off sorcerer animations and make him still standing
        sorcerer.GetComponent<Animator>().enabled = false;

        yield return new WaitForSeconds(1.0f);

        //store cameras current size and position before zoooming changes it
        float oldCameraSize = Camera.main.orthographicSize;
        // Keeps the current z so the camera holds its depth while x and y go to zero.
        Vector3 cameraZoomEndingPosition = new Vector3(0, 0, Camera.main.transform.position.z);
        Vector3 cameraStartingPosition = Camera.main.transform.position;

        // A target equal to or smaller than the current size leaves the camera untouched.
        if (oldCameraSize < newCameraSize) {
            float cameraDistance = (newCameraSize - oldCameraSize);
            int numberOfEvents = Mathf.CeilToInt(cameraDistance / 0.01625f);
            for (int i = 0; i < numberOfEvents; i++) {
                Camera.main.orthographicSize += 0.0625f;
                // Lerp clamps t at 1. From size 5 to 5.12 there are 8 events, and 8/4 = 2, so the
                // camera reaches the origin in two steps.
                Camera.main.transform.position = Vector3.Lerp(cameraStartingPosition, cameraZoomEndingPosition, (i+1)*(1.0f/(numberOfEvents/4)));
                // The second step gives 5.125, so the size is clamped to 5.12 and the loop ends.
                if (Camera.main.orthographicSize > newCameraSize) {
                    Camera.main.orthographicSize = newCameraSize;
                    break;
                }
                yield return new WaitForSeconds(zoomSpeed);
            }
        }

    }
}

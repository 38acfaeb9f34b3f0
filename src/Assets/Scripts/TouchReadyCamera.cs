using System.Collections.Generic;
using UnityEngine;

//This script controls the camera pinch-to-zoom, panning, and zooming
public class TouchReadyCamera : MonoBehaviour
{
    public Vector3 initialPosition = new Vector3(0f,0f,0f);
    private Vector3 lastPosition = new Vector3();
    private int maxZoom = 200;
    private float pinchedSize;
    private bool pinchZooming;
    private TimerLogic timerLogic;
    private ObjectCreationLogic objectCreationLogic;
    private bool singleMouseButtonDownRegistered;

    private bool finalBackgroundLimitCrossed = false;

    //The size of the camera on screen at the start of startup
    public float startingSize = 80;

    //This is the maximum value by which the camera is allowed to zoom outward
    public float maxZoomPercentage = 1;

    //This is the camera focus, which is set to be inside the building area.  
    public float leftCameraBorder;

    //This is the camera focus, which is set to be inside the building area.  
    public float rightCameraBorder;

    //This is the minimum value by which the camera is allowed to zoom inward
    public float minZoom = 1;
    public bool useCameraHeightLimit = true;
    public float finalBackgroundLimit = 1250;

    //This is the parallax background according to which the camera should move to create a parallax effect
    public ParallaxBackground parallaxBackground;
    public ParallaxBackground parallaxForeground;
    public bool useParallaxBackground = true;

    public List<GameObject> finalBackgroundElements = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        GameObject sceneController = GameObject.Find("Scripts");
        timerLogic = sceneController.GetComponent<TimerLogic>();
        objectCreationLogic = sceneController.GetComponent<ObjectCreationLogic>();
        Camera.main.orthographicSize = startingSize;
        pinchedSize = startingSize;

        //Set the last position to the initial position so the parallax background transform knows through which
        //deltas to go
        if (WorldDataHandler.worldDataHandler.currentWorld == 2)
        {
            // The first LateUpdate moves the parallax layers by the gap between this value and the
            // camera's actual position, so a mismatch shifts them on the first frame.
            lastPosition = new Vector3(-236f, 37f, -10f);
        }
        else
        {
            lastPosition = new Vector3(-2f, 37f, -10f);
        }
        //This is the max zoom outward
        float xCenter = (leftCameraBorder + rightCameraBorder) / 2;
        // Grows maxZoom from 200 while a view of that half-height still fits between the borders,
        // stopping at 401. The decrement steps back to the last fitting size. With borders -500
        // and 500 and aspect 1.5, the loop stops at 334 and the result is 333, which is then
        // scaled by maxZoomPercentage and truncated. If 200 already fails to fit, the result is
        // 199.
        while (maxZoom < 401 && xCenter - maxZoom * GetComponent<Camera>().aspect > leftCameraBorder && xCenter + maxZoom * GetComponent<Camera>().aspect < rightCameraBorder)//supposed to be 402, but to save value of 402 avoid crossing the boundaries
        {
            maxZoom++;
        }
        maxZoom--;
        maxZoom = (int)(maxZoom * maxZoomPercentage);
    }

    // Update is called once per frame
    void Update()
    {
        if (!timerLogic.blockCameraInput && !timerLogic.colorFieldActive)
        {

            if (Input.touchCount <= 1)
            { //Mouse Controls 
                if (Input.GetMouseButtonDown(0))
                {
                    pinchZooming = false;
                    objectCreationLogic.pinchZooming = false;
                    initialPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                    // This point is stored in world space. Panning moves the camera by the gap
                    // between it and the world point now under the cursor, so the grabbed point
                    // stays under the cursor.
                    initialPosition = GetComponent<Camera>().ScreenToWorldPoint(initialPosition);
					// Panning only follows a press registered in this branch. The flag is cleared
					// on release.
					singleMouseButtonDownRegistered = true;
                }
                        
                // pinchZooming stays true after a pinch until the next press, so panning and wheel
                // zoom wait for a fresh press.
                if (!pinchZooming)
                {
                    if(!timerLogic.blockCameraScrolling && Input.GetMouseButton(0) && singleMouseButtonDownRegistered)
                    {
                        //We save the last fixed point
                        //Then we move our camera by the difference
                        Vector3 currentPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                        currentPos = GetComponent<Camera>().ScreenToWorldPoint(currentPos);
                        Vector3 delta = initialPosition - currentPos;
                        transform.position = transform.position + delta;
                        CheckFinalBackgroundElements();
                    }

                    if (!timerLogic.blockCameraZooming)
                    {
                        // Each frame with wheel input changes the size by exactly 1, whatever the
                        // wheel amount.
                        if (Input.GetAxis("Mouse ScrollWheel") < 0 && Camera.main.orthographicSize < maxZoom)
                        {
                            if (useCameraHeightLimit)
                            {
                                // Keeps the view height, twice the size, within the floored border
                                // span. With borders 300 and 0, the next step from 150 would give
                                // 302 > 300, so the size is set to 150 instead.
                                if ((Camera.main.orthographicSize + 1) * 2 > Mathf.FloorToInt(timerLogic.currentTopCameraBorder - timerLogic.currentBottomCameraBorder))
                                {
                                    Camera.main.orthographicSize = Mathf.FloorToInt((timerLogic.currentTopCameraBorder - timerLogic.currentBottomCameraBorder) / 2);
                                }
                                else
                                {
                                    Camera.main.orthographicSize += 1;
                                }
                            }
                            else
                            {
                                Camera.main.orthographicSize += 1;
                            }
                            timerLogic.OnZoom(Camera.main.orthographicSize);
                        }
                        if (Input.GetAxis("Mouse ScrollWheel") > 0 && Camera.main.orthographicSize > minZoom) //forward
                        {
                            Camera.main.orthographicSize -= 1;
                            timerLogic.OnZoom(Camera.main.orthographicSize);
                        }
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    singleMouseButtonDownRegistered = false;
                }
            }
            //Touch Controls 
            else if (Input.touchCount == 2)
            {
                if (!timerLogic.blockCameraZooming)
                {
                    //Store both touches.
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    //Get the old size of the camera
                    float oldCameraSize = Camera.main.orthographicSize;

                    // Seed pinchedSize from the current size at the start of a pinch, so the pinch
                    // starts from any size the wheel set.
                    if (!pinchZooming)
                    {
                        pinchZooming = true;
                        objectCreationLogic.pinchZooming = true;
                        pinchedSize = Camera.main.orthographicSize;
                    }

                    //Find the current position of each touch.
                    Vector3 touchZeroPos = touchZero.position;
                    Vector3 touchOnePos = touchOne.position;

                    //Find the difference in two touches
                    Vector3 touchDelta = touchZeroPos - touchOnePos;
                    Vector3 prevTouchDelta = (touchZero.position - touchZero.deltaPosition) - (touchOne.position - touchOne.deltaPosition);

                    float pinchDivider;
                    // A bigger divider slows the pinch when zoomed in. Fingers spreading by 20
                    // pixels lower the size by 2 at divider 10 but by 10 at divider 2.
                    if (Camera.main.orthographicSize <= timerLogic.cameraZoomValue)
                    {
                        pinchDivider = 10f;
                    }
                    else if (Camera.main.orthographicSize <= timerLogic.photoEndFadeSize + 10)
                    {
                        pinchDivider = 7f;
                    }
                    else
                    {
                        pinchDivider = 2f;
                    }
                    float deltaMagnitudeDifference = (touchDelta.magnitude - prevTouchDelta.magnitude) / pinchDivider;

                    // Spreading the fingers lowers the size, which zooms in.
                    pinchedSize -= deltaMagnitudeDifference;

                    //Clamp the pinchedSize value between max and min zoom levels
                    if (pinchedSize < minZoom)
                    {
                        pinchedSize = minZoom;
                    }
                    else if (pinchedSize > maxZoom)
                    {
                        pinchedSize = maxZoom;
                    }
                    else if (useCameraHeightLimit)
                    {
                        if (pinchedSize * 2 > timerLogic.currentTopCameraBorder - timerLogic.currentBottomCameraBorder)
                        {
                            pinchedSize = (timerLogic.currentTopCameraBorder - timerLogic.currentBottomCameraBorder) / 2;
                        }
                    }

                    //The camera zooming function
                    float zoomValue = pinchedSize - oldCameraSize;

                    //Check to see if the zoom is larger than the threshold (if it is, zoom step by step)
                    if (Mathf.Abs(zoomValue) > 4f)
                    {
                        if (zoomValue < 0)
                        {
                            zoomValue = Mathf.Floor(Mathf.Abs(zoomValue));
                            for (int zoomCount = 0; zoomCount < zoomValue; zoomCount++)
                            {
                                Camera.main.orthographicSize-=1;
                                timerLogic.OnZoom(Camera.main.orthographicSize);
                            }
                        }
                        else
                        {
                            zoomValue = Mathf.Floor(Mathf.Abs(zoomValue));
                            for (int zoomCount = 0; zoomCount < zoomValue; zoomCount++)
                            {
                                Camera.main.orthographicSize+=1;
                                timerLogic.OnZoom(Camera.main.orthographicSize);
                            }
                        }
                    }

                    Camera.main.orthographicSize = pinchedSize;
                    timerLogic.OnZoom(Camera.main.orthographicSize);
                }
            }
        }
    }

    //This function controls the camera border limits according to the camera border limits specified
    //in the timer logic
    void LateUpdate()
    {
        if (!timerLogic.blockCameraScrolling && !timerLogic.colorFieldActive)
        {
            Vector3 cameraPos = transform.position;

            //This is the border check for the stage. If the camera is outside the left border, push it back in.
            //If it is outside the right border, push it back in
            if (transform.position.x - GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect < leftCameraBorder)
            {
                cameraPos.x = leftCameraBorder + GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect;
            }
            else if (transform.position.x + GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect > rightCameraBorder)
            {
                cameraPos.x = rightCameraBorder - GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect;
            }

            //This border check pushes the camera downward if it is too far upward or pushes it upward if it is too far downward
            if (useCameraHeightLimit && transform.position.y + GetComponent<Camera>().orthographicSize > timerLogic.currentTopCameraBorder)
            {
                cameraPos.y = timerLogic.currentTopCameraBorder - GetComponent<Camera>().orthographicSize;
            }
            else if (transform.position.y - GetComponent<Camera>().orthographicSize < timerLogic.currentBottomCameraBorder)
            {
                cameraPos.y = timerLogic.currentBottomCameraBorder + GetComponent<Camera>().orthographicSize;
            }

            //move the camera
            transform.position = cameraPos;

            //the following part handles the parallax effect
            if(useParallaxBackground)
            {
                // The layers move opposite to the camera. While scrolling is blocked this method
                // skips everything, so movement made in that time arrives as one delta afterwards.
                if(lastPosition.x != transform.position.x || lastPosition.y != transform.position.y)
                {
                    float deltaX = lastPosition.x - transform.position.x;
                    float deltaY = lastPosition.y - transform.position.y;

                    parallaxBackground.Move(deltaX, deltaY);
                    parallaxForeground.Move(deltaX, deltaY);

                    lastPosition = transform.position;
                }
            }
        }
    }

    public void CheckFinalBackgroundElements()
    {
        // The flag makes each round of SetActive calls happen once per crossing rather than every
        // frame.
        if(transform.position.y >= finalBackgroundLimit && !finalBackgroundLimitCrossed)
        {
            foreach(GameObject backgroundElement in finalBackgroundElements)
            {
                backgroundElement.SetActive(true);
            }
            finalBackgroundLimitCrossed = true;
        }
        else if(transform.position.y < finalBackgroundLimit && finalBackgroundLimitCrossed)
        {
            foreach(GameObject backgroundElement in finalBackgroundElements)
            {
                backgroundElement.SetActive(false);
            }
            finalBackgroundLimitCrossed = false;
        }   
    }
}

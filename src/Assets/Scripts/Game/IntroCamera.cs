using UnityEngine;
using UnityEngine.UI;

//Camera script for the intro. Moves with mouse, zooms with scroll wheel or pinch, stays within the camera borders and moves the parallax layers.

public class IntroCamera : MonoBehaviour
{
    public float startingSize = 80.0f;
    public float minZoom = 1.0f;
    public float maxZoom = 80.0f;
    public float leftCameraBorder = 0f;
    public float rightCameraBorder = 0f;
    public float topCameraBorder = 0f;
    public float bottomCameraBorder = 0f;
    public ParallaxBackground parallaxBackground;
    public ParallaxBackground parallaxForeground;
    private Vector3 lastPosition = new Vector3();
    public bool useParallaxBackground = true;
    public Vector3 initialPosition = new Vector3(0, 0, 0);
    public IntroLogic introLogic;
    public bool movementAllowed;
    public bool zoomingAllowed;
    private float pinchedSize;
    private bool pinchZooming = false;
    private bool singleMouseButtonDownRegistered = false;
    void Start()
    {
        // Zoom goes through Camera.main while LateUpdate reads this object's Camera, so both are
        // expected to be the same camera.
        Camera.main.orthographicSize = startingSize;
        pinchedSize = startingSize;
        // The first LateUpdate shifts the parallax layers by the gap between this point and the
        // clamped camera position.
        lastPosition = new Vector3(-2, 37, -10);
    }

    void Update()
    {
        if (!introLogic.menuActive) {
            // We make camera movable with mouse only when the game is not in the pinch zoomming/resizing state
            // *Let the interactive user change the camera view on mobile platforms before the game is started.
            if (Input.touchCount <= 1)
            {
                // On touch devices the first touch also reports as mouse button 0.
                if (Input.GetMouseButtonDown(0))
                {
                    // A fresh single press ends any pinch state.
                    pinchZooming = false;
                    initialPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                    initialPosition = GetComponent<Camera>().ScreenToWorldPoint(initialPosition);
                    // Dragging requires a press seen on this path, so lifting one finger after a
                    // pinch does not start a jump.
                    singleMouseButtonDownRegistered = true;
                }
                if (!pinchZooming) // We add parameter here to prevent camera mixed/quaked when user interignals touch and pinch the screen.
                {
                    if (Input.GetMouseButton(0) && singleMouseButtonDownRegistered && movementAllowed)
                    {
                        Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                        pos = GetComponent<Camera>().ScreenToWorldPoint(pos);
                        // Moving by the press point minus the current point keeps the pressed
                        // world point under the cursor. For example, pressed at x = 10 and now
                        // mapping to 8, the camera moves +2.
                        Vector3 shift = initialPosition - pos;
                        transform.position += shift;
                    }
                    if(!introLogic.simulationStarted && zoomingAllowed) {
                        // Scrolling down grows the size (zoom out) by one unit per frame.
                        if (Input.GetAxis("Mouse ScrollWheel") < 0.0 && Camera.main.orthographicSize < maxZoom)
                        {
                            Camera.main.orthographicSize += 1.0f;
                        }
                        if (Input.GetAxis("Mouse ScrollWheel") > 0.0 && Camera.main.orthographicSize > minZoom)
                        {
                            Camera.main.orthographicSize -= 1.0f;
                        }
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    singleMouseButtonDownRegistered = false;
                }
            }
            else if (Input.touchCount == 2 && !introLogic.simulationStarted && zoomingAllowed)
            {
                // Zooming Out and In on mobile platforms.

                //  At least two touches are required. Let's check touches to capture
                //  If there is any. And record the number of touches.
                Touch t0 = Input.GetTouch(0);
                Touch t1 = Input.GetTouch(1);
                //  We get the size before change.
                float oldCameraSize = Camera.main.orthographicSize;
                // if player is not currently pinch zooming (resizing camera) we record and save the camera size
                if(!pinchZooming) {
                    // The size is recorded once per pinch, and pinchedSize then accumulates
                    // fractional changes across frames.
                    pinchZooming = true;
                    pinchedSize = Camera.main.orthographicSize;
                }
                //  Let's calculate the change.
                Vector3 tp0 = t0.position;
                Vector3 tp1 = t1.position;

                Vector3 dp0 = t0.position - t0.deltaPosition;
                Vector3 dp1 = t1.position - t1.deltaPosition;

                float currentDis = (tp0 - tp1).magnitude;
                float prevDis = (dp0 - dp1).magnitude;

                // Half the change in finger distance, in pixels, is applied as world size.
                // Spreading from 100 to 120 px lowers the size by 10.
                float change = (currentDis - prevDis) / 2f;

                // We apply the change where necessary and lock our scale in range.
                pinchedSize -= change;
                if (pinchedSize < minZoom)
                {
                    pinchedSize = minZoom;
                }
                else if (pinchedSize > maxZoom)
                {
                    pinchedSize = maxZoom;
                }

                float delta = pinchedSize - oldCameraSize;
                if(Mathf.Abs(delta) > 4) {
                    if(delta < 0) {
                        // Zooming in.
                        delta = Mathf.Floor(Mathf.Abs(delta));
                        for(int i = 0; i < delta; i++) {
                            Camera.main.orthographicSize -= 1.0f;
                        }
                    }
                    else {
                        // Zooming out.
                        delta = Mathf.Floor(Mathf.Abs(delta));
                        for(int i = 0; i < delta; i++) {
                            Camera.main.orthographicSize += 1.0f;
                        }
                    }
                }
            
                //  Lastly, we update the camera's orthographicSize.
                Camera.main.orthographicSize = pinchedSize;

            }
        }
    }

    // LateUpdate is called immediately after Update
    void LateUpdate()
    {
        // Following block prevents camera from moving out of the camera borders.
        Vector3 pos = transform.position;
        // Half the view width is size × aspect; size 10 at aspect 1.6 keeps x at least 16 from the
        // left border. When the view is wider than the borders, the left border wins over the
        // right, and the top wins over the bottom.
        if (transform.position.x - GetComponent<Camera>().orthographicSize * (GetComponent<Camera>().aspect) < leftCameraBorder)
        {
            pos.x = leftCameraBorder + (GetComponent<Camera>().orthographicSize * (GetComponent<Camera>().aspect));
        }
        else if (transform.position.x + GetComponent<Camera>().orthographicSize * (GetComponent<Camera>().aspect) > rightCameraBorder)
        {
            pos.x = rightCameraBorder - (GetComponent<Camera>().orthographicSize * (GetComponent<Camera>().aspect));
        }
        if (transform.position.y + GetComponent<Camera>().orthographicSize > topCameraBorder)
        {
            pos.y = topCameraBorder - GetComponent<Camera>().orthographicSize;
        }
        else if (transform.position.y - GetComponent<Camera>().orthographicSize < bottomCameraBorder)
        {
            pos.y = bottomCameraBorder + GetComponent<Camera>().orthographicSize;
        }
        transform.position = pos;

        //Move the background according to movement of camera.
        if (useParallaxBackground)
        {
            if (lastPosition.x != transform.position.x || lastPosition.y != transform.position.y)
            {
                // The layers move opposite to the camera, by the previous position minus the
                // current one.
                float moveX = lastPosition.x - transform.position.x;
                float moveY = lastPosition.y - transform.position.y;
                parallaxBackground.Move(moveX, moveY);
                parallaxForeground.Move(moveX, moveY);
                lastPosition = transform.position;
            }
        }
    }
}

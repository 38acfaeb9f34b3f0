/*
 * Sets the object's scale once on wake, stretching its height by the screen's width-to-height
 * ratio.
 */
using UnityEngine;

public class ResizableGUIObject : MonoBehaviour
{
    private Transform objectTransform;
    public Vector2 desiredAspectRatio = new Vector2(.1f, .1f);


	void Awake()
	{
        objectTransform = transform;
        SetObjectScale();
    }
	
	void SetObjectScale()
	{
        // The float cast avoids integer division; 1920 by 1080 gives about 1.78, so the default y
        // scale becomes 0.178.
        float aspectRatio = (float) Screen.width / Screen.height;
        //calculate the object scale
        objectTransform.localScale = new Vector3(desiredAspectRatio.x, aspectRatio * desiredAspectRatio.y, 1f);
    }
}

/*
 * Shifts the transform against a movement delta scaled per axis, and, when zoom is set, rescales x
 * and y from the scale saved at Start, so repeated calls never compound.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour
{
    public float parallaxFactorX;
    public float parallaxFactorY;

    public bool zoom;

    private Vector3 initialScale;

    // Start is called before the first frame update
    void Start()
    {
        initialScale = transform.localScale;
    }

    public void Move(float deltaX, float deltaY)
    {
        Vector3 newPos = transform.localPosition;
        // Subtracting moves against the delta: deltaX 2 with factor 0.5 moves the layer 1 unit
        // left.
        newPos.x -= deltaX * parallaxFactorX;
        newPos.y -= deltaY * parallaxFactorY;

        transform.localPosition = newPos;
    }

    public void Zoom(float scaleFactor)
    {
        if(zoom)
        {
            Vector3 newScale = initialScale;
            newScale.x = initialScale.x * scaleFactor;
            newScale.y = initialScale.y * scaleFactor;
            transform.localScale = newScale;
        }
    }
}

/*
 * Collects the ParallaxLayer components on direct children at Start and passes each Move and Zoom
 * call on to every collected layer, so one caller drives all layers together. Calls made before
 * Start reach no layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxBackground : MonoBehaviour
{
    private List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();
    // Start is called before the first frame update
    void Start()
    {
        SetLayers();
    }

    private void SetLayers()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            ParallaxLayer parallaxLayer = transform.GetChild(i).GetComponent<ParallaxLayer>();
            
            if(parallaxLayer != null)
            {
                // Renames the layer's GameObject by its child index. For example, the third child
                // becomes "Layer2", and children without a layer still use up an index.
                parallaxLayer.name = "Layer" + i;
                parallaxLayers.Add(parallaxLayer);
            }
        }
    }

    public void Move(float deltaX, float deltaY)
    {

        foreach(ParallaxLayer parallaxLayer in parallaxLayers)
        {
            parallaxLayer.Move(deltaX, deltaY);
        }
    }

    public void Zoom(float scaleFactor)
    {
        foreach(ParallaxLayer parallaxLayer in parallaxLayers)
        {
            parallaxLayer.Zoom(scaleFactor);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutomatedMovement : MonoBehaviour
{
    public Vector2 speed = new Vector2(1, 0); //how fast the gameobject moves
    public Vector2 direction = new Vector2(1, 0); //a vector containing the automatic scrolling direction
    public bool isLooping = true; //if the image should be looping
    public int rightResetBorder = 15; //where the row/cloud should reset at
    public bool useCustomXStart = false; //if a custom x start value should be used
    public float customXStart; //the start position when resetting
    private List<Transform> layerParts; //all layer parts, that should be looping forever

    //when the object spawns
    private void Start()
    {
        if (isLooping) //if the movement should be looping
        {
            layerParts = new List<Transform>(); //initialize the list

            //adds all children to the list
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform part = transform.GetChild(i);

                if (part.GetComponent<Renderer>() != null) //if the part has a renderer
                {
                    layerParts.Add(part); //part has a renderer
                }
            }

            layerParts = layerParts.OrderByDescending(t => t.position.x).ToList();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //the direction vector shows in which quarter of the two axis the object moves
        //the speed vector gives how many unity units, the object moves every second
        Vector3 movement = new Vector3(speed.x * direction.x, speed.y * direction.y, 0);

        movement *= Time.deltaTime; //when time stops (pausing the game), the units of movement are 0, as well
        transform.Translate(movement); //moves the object

        if (isLooping) //if the movement should be looping
        {
            Transform firstLayerPart = layerParts.FirstOrDefault(); //gets the first layer part, which is the rightmost cloud group

            if (firstLayerPart != null) //if first layer part exists, should always be true, just to be sure no null references are accessed
            //the first part has the largest x position (after sorting the list of parts)
            {
                if (firstLayerPart.position.x > rightResetBorder) //if the hill row has left the camera or the cloud group is too far right
                {
                    Transform lastLayerPart = layerParts.LastOrDefault(); //gets the last layer part, which is the leftmost cloud group
                    Vector3 lastPartPosition = lastLayerPart.transform.position;
                    Vector2 lastBoundsMin = lastLayerPart.GetComponent<Renderer>().bounds.min;
                    Vector2 lastBoundsMax = lastLayerPart.GetComponent<Renderer>().bounds.max;
                    Vector3 lastPartScale = lastBoundsMax - lastBoundsMin; //gets the bounds of the part

                    if (useCustomXStart)
                    {
                        firstLayerPart.position = new Vector3(customXStart, firstLayerPart.position.y, firstLayerPart.position.z); //the height of the part itself isn't changed and the looping part is put at the custom start position
                    }
                    else
                    {
                        firstLayerPart.position = new Vector3(lastPartPosition.x - lastPartScale.x, firstLayerPart.position.y, firstLayerPart.position.z); //the height of the part itself isn't changed and the looping part is put right behind the last part
                    }

                    layerParts.Remove(firstLayerPart); //removes the part from the first position
                    layerParts.Add(firstLayerPart); //puts it at the end
                }
            }
        }
    }
}

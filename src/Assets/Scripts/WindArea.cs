using System.Collections.Generic;
using UnityEngine;

//This is used to control the wind functionality
public class WindArea : MonoBehaviour {
    public Vector2 windForce = new Vector2(.5f, 0);
    public bool useWindArea;
    List<Collider2D> affectedObjects = new List<Collider2D>();

	//This function applies the wind force to the dynamic game pieces in the wind list
	private void FixedUpdate()
	{
		if(useWindArea)
		{
			for(int count = 0; count < affectedObjects.Count; count++)
			{
				if(affectedObjects[count] == null || affectedObjects[count].tag.Equals("Fixed Building Block"))
				{
					// Destroyed colliders compare equal to null. count-- keeps the loop from
					// skipping the entry shifted into this slot.
					affectedObjects.RemoveAt(count--);
				}
				else
				{
					Rigidbody2D rigidBody = affectedObjects[count].attachedRigidbody;
					rigidBody.AddForce(windForce);
				}
			}
		}	
	}

	//Add the dynamic objects that enter the wind area to the wind list
    void OnTriggerEnter2D(Collider2D other)
    {	
		affectedObjects.Add(other);
    }

	//Remove the dynamic objects that exit the wind area from the wind list
    void OnTriggerExit2D(Collider2D other)
    {
    	// Remove drops only the first matching entry.
    	affectedObjects.Remove(other);
    }

	//Sets the alpha of the visual representation based on the value passed in
	public void SetAlpha(float alphaValue)
	{
		// Values above 0.25 leave the colour unchanged.
		if(alphaValue <= 0.25f)
		{
			SpriteRenderer renderer = GetComponentInChildren<SpriteRenderer>();
			Color newColor = renderer.color;
			newColor.a = alphaValue;
			renderer.color = newColor;
		}
	}
}

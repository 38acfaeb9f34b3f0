/*
 * Shows a chapter's number and title on this object's first two child Text elements, then fades
 * them out. ShowChapterHeadlines sets both texts to full opacity, picks the strings from the
 * current world and the given chapter, and starts FadeOutHeadlines. That coroutine waits, lowers
 * the alpha of both texts in equal steps and finally deactivates the object. The object needs at
 * least two children with a Text each, in that order: chapter number first, title second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HeadlineDisplay : MonoBehaviour 
{
	void Start () 
	{
	}
	
	/// <summary>
	/// Each of numSteps steps subtracts 1/numSteps from both alphas and waits fadingSpeed seconds,
	/// so text starting at alpha 1 reaches about 0 after the last step. With the values used below
	/// (0.015, 60, 1.0), that is a 1 s hold, then 60 steps of about 0.0167 each taking at least 0.9
	/// s.
	/// </summary>
	public IEnumerator FadeOutHeadlines(float fadingSpeed, int numSteps, float waitingPeriod)
	{
		if (gameObject.activeSelf == true)
		{
			Color tempColor = new Color();
			float alphaValue = 1.0f / numSteps;
			
			yield return new WaitForSeconds(waitingPeriod);
			
			for (int i = 0; i < numSteps; i++)
			{
				tempColor = transform.GetChild(0).gameObject.GetComponent<Text>().color;
				tempColor.a = transform.GetChild(0).gameObject.GetComponent<Text>().color.a - alphaValue;
				transform.GetChild(0).gameObject.GetComponent<Text>().color = tempColor;

				tempColor = transform.GetChild(1).gameObject.GetComponent<Text>().color;
				tempColor.a = transform.GetChild(1).gameObject.GetComponent<Text>().color.a - alphaValue;
				transform.GetChild(1).gameObject.GetComponent<Text>().color = tempColor;

				yield return new WaitForSeconds(fadingSpeed);
			}
			
			// Deactivating hides the headline. ShowChapterHeadlines does not reactivate the
			// object, so it must be active again before the next call or the fade body is skipped.
			gameObject.SetActive(false);
		}
		
	}

	public void ShowChapterHeadlines(int chapter)
	{
		// Alpha is reset to 1 first because a finished fade leaves it near 0.
		Color tempColor = transform.GetChild(0).gameObject.GetComponent<Text>().color;
		tempColor.a = 1.0f;
		transform.GetChild(0).gameObject.GetComponent<Text>().color = tempColor;

		tempColor = transform.GetChild(1).gameObject.GetComponent<Text>().color;
		tempColor.a = 1.0f;
		transform.GetChild(1).gameObject.GetComponent<Text>().color = tempColor;

		// Only worlds 1 and 2 have titles. For any other world both texts keep their previous
		// strings, but the alpha reset and the fade still happen.
		if (WorldDataHandler.worldDataHandler.currentWorld == 1)
		{
			switch(chapter)
			{
			case 1:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter One";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "First Steps";
				break;
			case 2:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Two";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Windy Heights";
				break;
			case 3:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Three";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Reaching for the Stars";
				break;
			case 4:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Four";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "The Dark Night Rises";
				break;
			case 5:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Five";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Outer Space";
				break;
			case 6:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Six";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Epilogue";
				break;
			// Chapter numbers outside 1 to 6 fall back to chapter one's headline.
			default:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter One";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "First Steps";
				break;
			}
		}
		else if (WorldDataHandler.worldDataHandler.currentWorld == 2)
		{
			switch(chapter)
			{
			case 1:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter One";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Entering the Desert";
				break;
			case 2:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Two";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Sand and Rocks";
				break;
			case 3:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Three";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Sandstorm";
				break;
			case 4:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Four";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Friendly Fireflies";
				break;
			case 5:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Five";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Small Enemies";
				break;
			case 6:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter Six";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Epilogue";
				break;
			default:
				transform.GetChild(0).gameObject.GetComponent<Text>().text = "Chapter One";
				transform.GetChild(1).gameObject.GetComponent<Text>().text = "Entering the Desert";
				break;
			}
		}

		StartCoroutine(FadeOutHeadlines(0.015f, 60, 1.0f));
	}
}

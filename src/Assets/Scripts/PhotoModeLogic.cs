using UnityEngine;
using System.Collections.Generic;

// Fades the photo-mode objects in while the camera zooms out from TimerLogic.photoStartFadeSize to the end size
public class PhotoModeLogic : MonoBehaviour
{
	public List<GameObject> photoModeObjects = new List<GameObject>();

	public void FadeObjects(float cameraSize, float photoEndFadeSize)
	{
		float photoStartFadeSize = gameObject.GetComponent<TimerLogic>().photoStartFadeSize;
		SetAlphaValues((cameraSize - photoStartFadeSize) / (photoEndFadeSize - photoStartFadeSize));
	}

	public void SetAlphaValues(float alpha)
	{
		foreach (GameObject photoModeObject in photoModeObjects)
		{
			foreach (SpriteRenderer spriteRenderer in photoModeObject.GetComponentsInChildren<SpriteRenderer>())
			{
				Color color = spriteRenderer.color;
				color.a = alpha;
				spriteRenderer.color = color;
			}
		}
	}
}

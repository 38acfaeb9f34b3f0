using UnityEngine;

// The icon of the stage's hazard, shown by TimerLogic
public class DangerDisplay : MonoBehaviour
{
	public Texture2D[] dangerTextures = new Texture2D[5];	// one per hazard code 1..5

	public void SetNewTexture(int levelDangerCode)
	{
		gameObject.GetComponent<GUITexture>().texture = dangerTextures[levelDangerCode - 1];
	}
}

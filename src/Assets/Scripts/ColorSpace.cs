/*
 * Lets the player pick a color by hovering over a color-space GUITexture. While the cursor is over
 * it, each GUI event samples the texel under the mouse into TimerLogic.chosenColor and shows a
 * half-strength copy on a display texture. TimerLogic.colorFieldActive records whether the cursor
 * is on the field, and a click closes the picker. Start must compute the screen-to-texel mapping
 * before OnGUI samples.
 */
using UnityEngine;

public class ColorSpace : MonoBehaviour 
{
	private Color tempColor;
	private GUITexture colorSpaceGUITexture;
	private GUITexture colorDisplayGUITexture;
	private Texture2D colorSpace2DTexture;
	private Vector3 textureLowerLeftCornerVector;
	/// <summary>
	/// Texels per screen pixel: a 256-texel texture drawn 128 pixels wide gives 2, so a cursor 10
	/// pixels in reads texel 20.
	/// </summary>
	private Vector3 textureShrinkFactorsVector;        // used to adjust the position of the mouse cursor on the selector panel   
	private AdvancedBuildingBlockButton colorPickerButton;
	private TimerLogic timerLogic;
	
	public GameObject colorPickerButtonPrefab;
	public GameObject colorDisplay;
	
	void Start () 
	{
		GameObject scriptHolder = GameObject.Find("Scripts");
		timerLogic = scriptHolder.GetComponent<TimerLogic>();

		colorPickerButton = colorPickerButtonPrefab.GetComponent<AdvancedBuildingBlockButton>();

		colorSpaceGUITexture = gameObject.GetComponent<GUITexture>();
		colorSpace2DTexture = colorSpaceGUITexture.texture as Texture2D;
		
		colorDisplayGUITexture = colorDisplay.GetComponent<GUITexture>();

		Vector3 screenCenter = Camera.main.ViewportToScreenPoint(transform.position);

		textureShrinkFactorsVector = new Vector3(colorSpace2DTexture.width / colorSpaceGUITexture.GetScreenRect().width, colorSpace2DTexture.height / colorSpaceGUITexture.GetScreenRect().height, 0f);
		// Assumes the transform position is the texture's center, and the on-screen size stays as
		// it was at Start.
		textureLowerLeftCornerVector = new Vector3(screenCenter.x - colorSpaceGUITexture.GetScreenRect().width / 2, screenCenter.y - colorSpaceGUITexture.GetScreenRect().height / 2, 0f);
	}

	public void OnGUI()
	{
		Event e = Event.current;

		Rect colorSpaceRect = colorSpaceGUITexture.GetScreenRect();
		
		// GUI mouse y grows downward, so it is flipped to the bottom-up screen space GetScreenRect
		// uses.
		if (colorSpaceRect.Contains(new Vector2(e.mousePosition.x, Screen.height - e.mousePosition.y)))
		{
			Vector3 textureRelativePos = Input.mousePosition - textureLowerLeftCornerVector;
			Vector3 texturePos = Vector3.Scale(textureRelativePos, textureShrinkFactorsVector);

			Color colorPixel = colorSpace2DTexture.GetPixel((int)texturePos.x, (int)texturePos.y);

			//use color for the current color selection of this color field
			timerLogic.chosenColor = colorPixel;
			// Every channel is halved, alpha included.
			colorDisplayGUITexture.color = new Color(colorPixel.r / 2, colorPixel.g / 2, colorPixel.b / 2, colorPixel.a / 2);

			if (timerLogic.colorFieldActive == false)
			{
				timerLogic.colorFieldActive = true;
			}
		}
		else if (timerLogic.colorFieldActive == true)
		{
			// Cleared only on leaving the field, so the flag is not rewritten on every event.
			timerLogic.colorFieldActive = false;
		}
	}

	void OnMouseUpAsButton()
	{
		colorPickerButton.CloseColorPicker();
		timerLogic.colorFieldActive = false;
	}
}

/*
 * A GUI texture button that tints itself while pressed and blocks object spawning and destruction
 * in ObjectCreationLogic on press. On a completed click it asks the MenuButton on menuButton to
 * turn the menu page.
 */
using UnityEngine;

public class PageButton : MonoBehaviour {

	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;

	private Color unmarkedColor;
	private Color activeColor;
	
	public GameObject menuButton;
	
	void Start(){
		GameObject scriptsGameObject = GameObject.Find("Scripts");
		timerLogic = scriptsGameObject.GetComponent<TimerLogic>();
		objectCreationLogic = scriptsGameObject.GetComponent<ObjectCreationLogic>();
		unmarkedColor = this.gameObject.GetComponent<GUITexture>().color;
		activeColor = timerLogic.activeButtonColor;
	}

	void OnMouseDown(){
		objectCreationLogic.blockSpawning = true;
		objectCreationLogic.blockDestruction = true;
		this.gameObject.GetComponent<GUITexture>().color = activeColor;
	}

	void OnMouseUp(){
		this.gameObject.GetComponent<GUITexture>().color = unmarkedColor;
	}

	/// <summary>
	/// Unity calls this only when the release happens over the same collider that was pressed.
	/// menuButton must carry a MenuButton component.
	/// </summary>
	void OnMouseUpAsButton(){
		menuButton.GetComponent<MenuButton>().TurnMenuPage();
	}
}

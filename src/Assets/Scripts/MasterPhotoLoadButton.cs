/*
 * A toggle button that opens and closes a row of per-chapter photo load buttons, which are its
 * children. A press blocks object spawning and destruction in ObjectCreationLogic, and tints the
 * button unless blockButton is set. A click swaps the button's texture, sets each child's state
 * from the current and reached chapters in WorldDataHandler, and shows or hides the children.
 * photoLoadMenuOpen records which of the two states the button is in. The public Activate and
 * Deactivate methods show or hide the whole button from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class MasterPhotoLoadButton : MonoBehaviour {

	private TimerLogic timerLogic;
	private ObjectCreationLogic objectCreationLogic;
	private InGameMenuLogic inGameMenuLogic;
	/// <summary>
	/// Children are walked by index up to this count, so the first six children must each carry a
	/// SimplePhotoLoadButton.
	/// </summary>
	private static int numChapters = 6;

	private Color unmarkedColor;
	private Color activeColor;
	public Texture2D activeTexture;
	public Texture2D inactiveTexture;
	public Color highlightColor;
	public bool photoLoadMenuOpen = false;
	public bool blockButton = false;

	private bool firstActivation = true;

	/// <summary>
	/// Caches the logic components found on the object named Scripts, plus the starting tint that
	/// OnMouseUp puts back.
	/// </summary>
	void Start(){

		GameObject scriptsGameObject = GameObject.Find("Scripts");
		timerLogic = scriptsGameObject.GetComponent<TimerLogic>();
		objectCreationLogic = scriptsGameObject.GetComponent<ObjectCreationLogic>();
		inGameMenuLogic = scriptsGameObject.GetComponent<InGameMenuLogic>();
		unmarkedColor = this.gameObject.GetComponent<GUITexture>().color;
		activeColor = timerLogic.activeButtonColor;
	}

	void OnMouseDown(){
		objectCreationLogic.blockSpawning = true;
		objectCreationLogic.blockDestruction = true;
		if(!blockButton)
			this.gameObject.GetComponent<GUITexture>().color = activeColor;
	}

	void OnMouseUp(){
		this.gameObject.GetComponent<GUITexture>().color = unmarkedColor;
	}

	void OnMouseUpAsButton(){
		if(!blockButton){
			// Only the very first click calls ToggleInGameMenu, and it does so before the open or
			// close handling.
			if(firstActivation){
				firstActivation = false;
				inGameMenuLogic.ToggleInGameMenu(21);
			}
			if(photoLoadMenuOpen){
				this.gameObject.GetComponent<GUITexture>().texture = inactiveTexture;
				ResetChildButtons(false);
				DeactivateChildren();
				photoLoadMenuOpen = false;
			} else {
				this.gameObject.GetComponent<GUITexture>().texture = activeTexture;
				PrepareChildButtons(WorldDataHandler.worldDataHandler.currentChapter);
				ActivateChildren();
				photoLoadMenuOpen = true;
			}
		}
	}

	/// <summary>
	/// Children are counted from 0 and chapters from 1. With chapter 3 and reachedChapter 4, child
	/// 2 is inactive, children 0, 1 and 3 are unlocked, and children 4 and 5 are locked.
	/// </summary>
	private void PrepareChildButtons(int chapter){
		for(int i = 0; i < numChapters; i++){
			if(i == (chapter-1)){
				//Inactive button (currently played chapter)
				this.transform.GetChild(i).gameObject.GetComponent<SimplePhotoLoadButton>().SetInactive();
			} else if(i < WorldDataHandler.worldDataHandler.reachedChapter){
				//Unlocked button
				this.transform.GetChild(i).gameObject.GetComponent<SimplePhotoLoadButton>().SetUnloaded(false);
			} else {
				//Locked button
				this.transform.GetChild(i).gameObject.GetComponent<SimplePhotoLoadButton>().SetLocked();
			}
		}
	}

	private void ResetChildButtons(bool clearBlocks){
		for(int i = 0; i < numChapters; i++){
			this.transform.GetChild(i).gameObject.GetComponent<SimplePhotoLoadButton>().SetUnloaded(clearBlocks);
		}
	}

	public void ActivateButtonAndPrepareChildren(){
		this.gameObject.SetActive(true);
		PrepareChildButtons(WorldDataHandler.worldDataHandler.currentChapter);
	}

	/// <summary>
	/// Passes true so the children clear their blocks; closing the row by a click passes false
	/// instead.
	/// </summary>
	public void DeactivateButtonAndResetChildren(){
		ResetChildButtons(true);
		this.gameObject.SetActive(false);
	}

	public void ActivateChildren(){
		foreach (Transform child in this.transform) {
			child.gameObject.SetActive(true);
		}
	}

	public void DeactivateChildren(){
		foreach (Transform child in this.transform) {
			child.gameObject.SetActive(false);
		}
	}
}

using UnityEngine;

// The undo button: takes back the last placement, deletion or colouring while undo steps are left
public class UndoButton : MonoBehaviour
{
	private ObjectCreationLogic objectCreationLogic;
	private Color activeColor;
	private int undoStepsLeft;

	public Color availableColor = new Color(0.375f, 0.375f, 0.375f, 0.5f);
	public Color unavailableColor = new Color(0.125f, 0.125f, 0.125f, 1f);
	public int maxUndoSteps = 9;	// ObjectCreationLogic keeps 10 states; the first undo stores the current one
	public GameObject tutorialObject;
	public bool tutorialActive = false;

	void Start()
	{
		GameObject scriptsGameObject = GameObject.Find("Scripts");
		objectCreationLogic = scriptsGameObject.GetComponent<ObjectCreationLogic>();
		activeColor = scriptsGameObject.GetComponent<TimerLogic>().activeButtonColor;
	}

	void OnMouseDown()
	{
		objectCreationLogic.blockSpawning = true;
		objectCreationLogic.blockDestruction = true;
		if (undoStepsLeft > 0)
		{
			gameObject.GetComponent<GUITexture>().color = activeColor;
		}
	}

	void OnMouseUp()
	{
		ShowState();
	}

	void OnMouseUpAsButton()
	{
		if (undoStepsLeft > 0)
		{
			if (tutorialActive)
			{
				tutorialObject.SetActive(false);
				tutorialActive = false;
			}
			undoStepsLeft--;
			objectCreationLogic.MakeUndoMove();
			ShowState();
		}
	}

	// A new undo step was recorded
	public void ActivateButton()
	{
		if (undoStepsLeft < maxUndoSteps)
		{
			undoStepsLeft++;
		}
		ShowState();
	}

	// The undo history was cleared
	public void DeactivateButton()
	{
		undoStepsLeft = 0;
		ShowState();
	}

	public void ActivateTutorial()
	{
		tutorialObject.SetActive(true);
		tutorialActive = true;
	}

	// Greyed out while nothing is left to undo
	void ShowState()
	{
		if (undoStepsLeft > 0)
		{
			gameObject.GetComponent<GUITexture>().color = availableColor;
		}
		else
		{
			gameObject.GetComponent<GUITexture>().color = unavailableColor;
		}
	}
}

/*
 * Shows and toggles ConsistentDataHandler.soundActive with a matching sprite and label on its
 * first child. It only changes the flag and the visuals, and plays or stops nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

    public Sprite soundOffTexture;
    public Sprite soundOnTexture;

    // Use this for initialization
    void Start () {
        if (ConsistentDataHandler.consistentDataHandler.soundActive)
        {
            gameObject.GetComponent<Image>().sprite = soundOnTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Sound: ON";
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = soundOffTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Sound: OFF";
        }
    }
	
	public void SoundButtonClicked()
    {
        // Each click flips the stored flag and sets the sprite and label to the new value.
        if (ConsistentDataHandler.consistentDataHandler.soundActive)
        {
            ConsistentDataHandler.consistentDataHandler.soundActive = false;
            gameObject.GetComponent<Image>().sprite = soundOffTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Sound: OFF";
        }
        else
        {
            ConsistentDataHandler.consistentDataHandler.soundActive = true;
            gameObject.GetComponent<Image>().sprite = soundOnTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Sound: ON";
        }
    }
}

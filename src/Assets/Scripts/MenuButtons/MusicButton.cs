/*
 * Shows and toggles the persistent music setting. It updates the sprite and its first child's
 * label and pauses or plays the AudioSource on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour {

    private AudioSource musicSource;

    public Sprite musicOffTexture;
    public Sprite musicOnTexture;

    // Use this for initialization
    void Start ()
    {
        // Cached once in Start; the click handler needs the main camera to carry an AudioSource.
        musicSource = Camera.main.gameObject.GetComponent<AudioSource>();
        // Only the label and sprite are set here; playback is not started or paused in Start.
        if (ConsistentDataHandler.consistentDataHandler.musicActive)
        {
            gameObject.GetComponent<Image>().sprite = musicOnTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Music: ON";
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = musicOffTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Music: OFF";
        }
    }

    public void MusicButtonClicked()
    {
        // The stored flag and the audio source change together, so the saved setting and what is
        // heard stay matched.
        if (ConsistentDataHandler.consistentDataHandler.musicActive)
        {
            ConsistentDataHandler.consistentDataHandler.musicActive = false;
            gameObject.GetComponent<Image>().sprite = musicOffTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Music: OFF";
            musicSource.Pause();
        }
        else
        {
            ConsistentDataHandler.consistentDataHandler.musicActive = true;
            gameObject.GetComponent<Image>().sprite = musicOnTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Music: ON";
            musicSource.Play();
        }
    }
}

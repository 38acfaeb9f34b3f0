/*
 * Shows and toggles the persistent graphics level between 2 (HIGH) and 1 (LOW). It keeps the
 * button sprite and its first child's label in step with ConsistentDataHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsButton : MonoBehaviour {

    public Sprite graphicsLowTexture;
    public Sprite graphicsHighTexture;

    // Use this for initialization
    void Start ()
    {
        // Any level other than 2 is displayed as LOW.
        if (ConsistentDataHandler.consistentDataHandler.graphicsLevel == 2)
        {
            gameObject.GetComponent<Image>().sprite = graphicsHighTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Graphics: HIGH";
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = graphicsLowTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Graphics: LOW";
        }
    }

    public void GraphicsButtonClicked()
    {
        // A click from any value other than 2 sets 2, so an unexpected level becomes HIGH on the
        // first click.
        if (ConsistentDataHandler.consistentDataHandler.graphicsLevel == 2)
        {
            ConsistentDataHandler.consistentDataHandler.graphicsLevel = 1;
            gameObject.GetComponent<Image>().sprite = graphicsLowTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Graphics: LOW";
        }
        else
        {
            ConsistentDataHandler.consistentDataHandler.graphicsLevel = 2;
            gameObject.GetComponent<Image>().sprite = graphicsHighTexture;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = "Graphics: HIGH";
        }
    }
}

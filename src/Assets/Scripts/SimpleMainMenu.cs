using UnityEngine;
using UnityEngine.SceneManagement;

//This script controls the start button
public class SimpleMainMenu : MonoBehaviour 
{

	public void StartGame()
	{
        SceneManager.LoadScene(1, LoadSceneMode.Single);
    }
	
}

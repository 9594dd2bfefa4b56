/*
 * Menu button handlers that either load the configured level scene, skipped when its name is
 * empty, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private string _nameOfLevelScene = "";

    public void StartGame()
    {
        if(_nameOfLevelScene != "")
        {
            SceneManager.LoadScene(_nameOfLevelScene);
        }
    }

    public void ExitGame() 
    {
        Application.Quit();
    }
}

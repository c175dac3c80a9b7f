using UnityEngine;

using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Scene name must match a scene in the build settings.
    /// </summary>
    public string newGameScene;
    //This will hold the name of the first scene that will be loaded when we select play.
    public void sceneSelect()
    {
        SceneManager.LoadScene(newGameScene);
    }//this will be done when we click the play button.
    public void quitGame()
    {
        // Has no effect in the editor.
        Application.Quit();
    }

}

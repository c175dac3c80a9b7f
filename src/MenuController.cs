/*
 * Handles pausing with Escape and the game-over screen; both show the same pause menu and freeze
 * play by setting Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public string mainMenuScene;
	public GameObject pauseMenu;
	public bool isPaused;
	private bool game_over;

    void Start()
    {
        game_over = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			if (isPaused)
			{
				ResumeGame();
			}
			else
			{
				isPaused = true;
				pauseMenu.SetActive(true);
				Time.timeScale = 0f;
			
			}
        }
    }
    public void ResumeGame()
    {
		// After game over, the menu's resume action goes to the main menu instead; timeScale is
		// reset because it is global and stays at 0 across scene loads.
		if(game_over){
			SceneManager.LoadScene(mainMenuScene);
			Time.timeScale = 1f;
		}
		else{
			isPaused = false;
			pauseMenu.SetActive(false);
			Time.timeScale = 1f;
		}

    }

    public void ReturnToMain()
    {
		SceneManager.LoadScene(mainMenuScene);
		Time.timeScale = 1f;

    }

	public void GameOver()
	{
		game_over = true;
		pauseMenu.SetActive(true);
		Time.timeScale = 0f;
	}
}

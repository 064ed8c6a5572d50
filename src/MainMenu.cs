using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu: starts the game, quits, and shows the saved high score.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public Text HighscoreText;
    private SaveSystem saveSystem;

    public void PlayGame()
    {
        //Loads the next scene in Build Settings in the queue 
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {
        //Exit Application
        Application.Quit();
    }
    void Start()
    {
        // Needs a GameObject named exactly "SaveSystem" in the menu scene.
        saveSystem = GameObject.Find("SaveSystem").GetComponent<SaveSystem>();
        HighscoreText.text = "Highest score: " + saveSystem.LoadHighScore();    
    }
    
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Toggles pause from Escape or a UI button, freezes time and locks every other CanvasGroup.
/// </summary>
public class PauseManager : MonoBehaviour
{
    public GameObject pausePanel;
    public string gameOverSceneName = "Main Menu";

    private bool isPaused = false;
    // Start is called before the first frame update
    void Start()
    {
        pausePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Check for pause/resume inputbuttons
        if (Input.GetKeyDown(KeyCode.Escape)){
            if (!isPaused){
                PauseGame();
            }
            else{
                ResumeGame();
            }
        }
    }

        /// <summary>
        /// Same toggle as Escape, for a pause button.
        /// </summary>
        public void openPausePanel(){
            if (isPaused){
                ResumeGame();
            }
            else{
                PauseGame();
            }
        }

        public void MainMenu()
        {
            // timeScale is global and outlives the scene, so it must be reset before leaving or
            // the next scene starts frozen.
            Time.timeScale = 1f;
            isPaused = false;
            SceneManager.LoadScene(gameOverSceneName);
        }

    // Method to pause the game
    public void PauseGame()
    {
        // Stops deltaTime-driven movement and WaitForSeconds timers; Update and key input keep
        // running.
        Time.timeScale = 0f; // Set timeScale to 0 to pause the game
        isPaused = true;
        pausePanel.SetActive(true); // Enable the pause UI panel
        DisableAllUIInteractions(true);
    }

    // Method to resume the game
    public void ResumeGame()
    {
        Time.timeScale = 1f; // Set timeScale to 1 to resume the game
        isPaused = false;
        pausePanel.SetActive(false); // Disable the pause UI panel
        DisableAllUIInteractions(false);
    }
    /// <summary>
    /// Passing true locks every CanvasGroup except the one on pausePanel itself; false unlocks
    /// them.
    /// </summary>
    public void DisableAllUIInteractions(bool state){
        
        // Find all UI elements with CanvasGroup components
        CanvasGroup[] allUIElements = FindObjectsOfType<CanvasGroup>();

        // The match is by object, so CanvasGroups on children of pausePanel are locked too.
        foreach (CanvasGroup ui in allUIElements)
        {
            // Skip disabling interactions for the panel you want to keep active
            if (ui.gameObject != pausePanel)
            {
                // Disable interactivity and raycast blocking for other UI elements
                ui.interactable = !state;
                ui.blocksRaycasts = !state;
            }
        }
    }
}

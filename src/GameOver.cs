using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Watches the player's Health and switches to the Game Over scene a moment after death.
/// </summary>
public class GameOver : MonoBehaviour
{
    public string gameOverSceneName = "Main Menu";
    public PlayerHealthHeart hearts;
    public Health playerHealth; // Reference to the player's health script

    private Coroutine gameOverRoutine;

    // Start is called before the first frame update
    void Start(){

        GameObject playerGameObject = GameObject.FindWithTag("Player");

        // Both components come from the Player-tagged object, which must exist when Start runs.
        playerHealth = playerGameObject.GetComponent<Health>();
        hearts = playerGameObject.GetComponent<PlayerHealthHeart>();

        if (playerHealth == null)
        {
            Debug.LogError("Player health reference is not assigned in GameManager!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Check if the player is dead
        if (playerHealth.isDead()){
            // Clears the first heart directly, since the heart UI may not have drawn the final
            // loss.
            hearts.hearts[0].sprite = hearts.emptyHeart;
            // Runs on every frame while dead; GameIsOver starts the delayed load only once.
            GameIsOver();
        }
    }

    private void GameIsOver(){
        // Load the game over scene
        if (gameOverRoutine == null){
            gameOverRoutine = StartCoroutine(LoadGameOverSceneWithDelay());
        }
    }

    private IEnumerator LoadGameOverSceneWithDelay()
    {
        // Wait briefly
        yield return new WaitForSeconds(0.4f);

        // Load the game over scene
        SceneManager.LoadScene("Game Over");
    }
}

using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Tracks this run's score and saves it as the high score when the player dies.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public Text scoreText;
    private int score = 0;

    private GameObject player;  // Reference to the player GameObject

    private bool playerIsDead;

    private SaveSystem saveSystem;

    // Start is called before the first frame update
    void Start()
    {
        // Find the player GameObject by tag
        player = GameObject.FindWithTag("Player");
        saveSystem = GameObject.Find("SaveSystem").GetComponent<SaveSystem>();
        playerIsDead = false;
    }

    // Method to increase the score, can be called from another class
    public void AddScore(){
        score += 1;
    }

    public int GetScore(){
        return score;
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = "Score: " + score;

        // Check if the player is dead (i.e., the player GameObject is destroyed)
        if (player == null && !playerIsDead){
            // Deduct 1 point if the player is dead
            if (score < 0){
                score = 0;
            }
            else{
                score -= 1;
            }

            // With >=, a tie also rewrites the saved score.
            if(score >= saveSystem.LoadHighScore()){
                saveSystem.SaveHighScore(score);
            }
        
            playerIsDead = true;
        }
    }
}

/*
 * Stores one high score in PlayerPrefs under the Highscore key; loading returns 0 when none is
 * saved.
 */
using UnityEngine;

public class SaveSystem : MonoBehaviour
{
    private ScoreManager scoreManager;
    // Start is called before the first frame update
    void Start()
    {
        scoreManager = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();    
    }

    public void SaveHighScore(int score){
        PlayerPrefs.SetInt("Highscore", score);
    }

    public int LoadHighScore(){
        return PlayerPrefs.GetInt("Highscore");
    }
    public void DeleteHighScore(){
        // Clears every PlayerPrefs key, not only the high score.
        PlayerPrefs.DeleteAll();
    }
}

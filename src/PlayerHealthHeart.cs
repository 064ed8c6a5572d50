using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws hearts from the player's health, with one Image per possible heart.
/// </summary>
public class PlayerHealthHeart : MonoBehaviour
{
    public int health = 5;
    public int numOfHearts = 5;

    public Image[] hearts;
    public Sprite fullHeart;
    public Sprite emptyHeart;

    private GameObject player;
    private Health playerHealth;

    // Start is called before the first frame update
    void Start(){
        

        // Find the player GameObject by tag
        player = GameObject.FindGameObjectWithTag("Player");
        

        // Check if the player GameObject is found
        if (player != null){
            // Get the Health component from the player GameObject
            playerHealth = player.GetComponent<Health>();
            // Read once at start so the hearts are right on the first frame.
            health = playerHealth.publicHealth;

        }
        else
        {
            Debug.LogError("Player not found. Make sure the player has the 'Player' tag assigned.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Update the player's health
        if (playerHealth != null)
        {
            health = playerHealth.publicHealth;

            // Clamping keeps extra health from lighting slots past numOfHearts.
            if(health > numOfHearts){
                health = numOfHearts;
            }

            for(int i = 0; i < hearts.Length; i++){
                
                // The slot at health drops to empty, so health 3 shows three full then empty.
                if(i < health){
                    hearts[i].sprite = fullHeart;
                }
                else{
                    hearts[i].sprite = emptyHeart;
                }

                // Slots past numOfHearts are hidden rather than shown as empty.
                if(i < numOfHearts){
                    hearts[i].enabled = true;
                }
                else{
                    hearts[i].enabled = false;
                }
            }
        }
    }
}

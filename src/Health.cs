using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit points for the player and enemies; on reaching zero it adds a point and destroys its object.
/// </summary>
public class Health : MonoBehaviour
{
    [SerializeField]
    private int health = 5;

    private int MAX_HEALTH = 5;
    
    private bool Dead;
    public int publicHealth;

    public ScoreManager scoreManager;

    // Start is called before the first frame update
    void Start()
    {
        publicHealth = health;
        scoreManager = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Mirrored every frame for readers such as the heart UI.
        publicHealth = health;
    }

    //Change the MAX_HEALTH
    public void SetHealth(int maxhealth, int health){
        this.MAX_HEALTH = maxhealth;
        this.health = health;
    }

    IEnumerator VisualIndicator(Color color){
        GetComponent<SpriteRenderer>().color = color;

        yield return new WaitForSeconds(.2f);

        GetComponent<SpriteRenderer>().color = Color.white;
    }



    public void Damage(int amount){

        // Negative amounts are rejected, so Damage can never heal.
        if(amount < 0){
            throw new System.ArgumentOutOfRangeException("Damage tidak bisa negatif");
        }
        
        health -= amount;
        StartCoroutine(VisualIndicator(Color.red));

        // Every death adds a point, including the player's own, which ScoreManager later takes
        // back; a hit on an object that is already dead adds none.
        if(health <= 0 && !Dead){
            Die();
            // Destroy is deferred to frame end, so this call still runs on the live object.
            scoreManager.AddScore();
        }
    }

    public void Heal(int amount){
        if(amount < 0){
            throw new System.ArgumentOutOfRangeException("tidak bisa heal negatif");
        }

        if (health + amount > MAX_HEALTH){
            health = MAX_HEALTH;
            return;
        }

        health += amount;
    }

    private void Die(){
        Debug.Log("Dead");
        Dead = true;
        // The object is gone after this frame, so isDead can only be read in the same frame.
        Destroy(this.gameObject);
    }

    public bool isDead(){
        if(Dead)
            return true;
        return false;
    }
}

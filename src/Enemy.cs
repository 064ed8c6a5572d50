/*
 * Moves the enemy straight at the Player-tagged object each frame and turns its sprite to follow
 * its horizontal motion. At Start it copies stats from an EnemyData asset, which overrides the
 * serialized damage and speed and fills Health to its maximum. Touching the player starts one
 * coroutine that deals damage at once and then every 2 seconds. Leaving the player stops that
 * coroutine, and isDamaging keeps a second contact from starting a parallel loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour {

    [SerializeField]
    private int damage = 1;

    [SerializeField]
    private float speed = 0.5f;

    [SerializeField]
    private EnemyData enemydata;

    private GameObject player;

    private bool isDamaging;

    private Coroutine damageRoutine;

    private Vector3 previousPosition;

    // Start is called before the first frame update
    void Start() {
        player = GameObject.FindGameObjectWithTag("Player");

        previousPosition = transform.position;

        SetEnemyValues();
    }

    // Update is called once per frame
    void Update() {
        Swarm();

        CheckForFlipping();
    }

    private void Swarm() {
        // The player is destroyed on death, and then there is nothing left to chase.
        if (player == null) {
            return;
        }

        transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);   
    }

    private void SetEnemyValues() {
        // Sets both max and current health to hp, so each enemy starts at full health; this needs
        // a Health component and an assigned enemydata.
        GetComponent<Health>().SetHealth(enemydata.hp, enemydata.hp);
        damage = enemydata.damage;
        speed = enemydata.speed;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player") && collision.GetComponent<Health>() != null && !isDamaging) {
            damageRoutine = StartCoroutine(DamageOverTime(collision.GetComponent<Health>()));
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Player") && isDamaging) {
            // Stops the running loop, so that a new contact starts the only one.
            StopCoroutine(damageRoutine);
            isDamaging = false;
        }
    }

    private IEnumerator DamageOverTime(Health playerHealth) {
        isDamaging = true;

        // With damage 1 and a contact lasting 5 seconds, hits land at 0, 2 and 4 seconds, for 3
        // damage.
        while (isDamaging) {
            playerHealth.Damage(damage);
            
            yield return new WaitForSeconds(2);
        }

    }

    private void CheckForFlipping() {
        Vector3 currentPosition = transform.position;

        if (currentPosition.x < previousPosition.x) {
            // Moving left gives a positive x scale of 0.76 and moving right a negative one; an
            // unchanged x keeps the last facing.
            transform.localScale = new Vector3(0.76f, transform.localScale.y, transform.localScale.z);
        }
        else if (currentPosition.x > previousPosition.x) {
            transform.localScale = new Vector3(-0.76f, transform.localScale.y, transform.localScale.z);
        }

        previousPosition = currentPosition;
    }
}

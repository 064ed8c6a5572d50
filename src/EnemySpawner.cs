using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns enemyPrefab at a random point in the square from -3 to 3 on x and y, faster over time.
/// </summary>
public class EnemySpawner : MonoBehaviour {

    [SerializeField]
    private GameObject enemyPrefab;

    [SerializeField]
    private float initialEnemyInterval = 2f;  // Initial time between spawns

    [SerializeField]
    private float increaseInterval = 60f;     // 60 seconds = 1 minute

    [SerializeField]
    private float increaseAmount = 0.2f;      // Decrease spawn interval by 0.2 seconds

    private float enemyInterval;


    void Start() {
        // Assigned before the spawn loop starts so the first wait uses the initial interval.
        enemyInterval = initialEnemyInterval;
        StartCoroutine(SpawnEnemies());
    }

    // Coroutine to spawn enemies at regular intervals
    private IEnumerator SpawnEnemies() {
        while (true) {
            // The interval is read on every pass, so changes from IncreaseSpawnRate apply to the
            // next wait.
            yield return new WaitForSeconds(enemyInterval);
            SpawnEnemy();
        }
    }

    private void SpawnEnemy() {
        // The parameter after enemyPrefab choose the orientation of the enemy if we want to use 2D assets sprite
        Instantiate(enemyPrefab, new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0), Quaternion.identity);
    }

    private IEnumerator IncreaseSpawnRate() {
        while (true) {
            yield return new WaitForSeconds(increaseInterval);
            // With the defaults, 2s drops by 0.2s a minute and hits the 0.2s floor after 9
            // minutes.
            enemyInterval -= increaseAmount;

            // Ensure the spawn interval doesn't go below a certain threshold
            if (enemyInterval < 0.2f) {
                enemyInterval = 0.2f;
            }
        }
    }

    /// <summary>
    /// OnEnable runs before Start, so this ramp begins before the spawn loop does.
    /// </summary>
    private void OnEnable() {
        StartCoroutine(IncreaseSpawnRate());
    }

    private void OnDisable() {
        // Stops the spawn loop as well, and Start will not run again to restart it on re-enable.
        StopAllCoroutines();
    }
}

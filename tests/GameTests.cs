using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the program afresh, with its saved values in a temporary file, and plays it
/// with the commands that a player types.
/// </summary>
public class GameTests {
    public GameTests() {
        PlayerPrefs.path = Path.GetTempFileName();
        Host.Start();
    }

    static void Do(params string[] commands) {
        foreach (string command in commands) {
            Assert.True(Host.Do(command), command);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static int PlayerHealth() => Find("Player").GetComponent<Health>().publicHealth;

    /// <summary>
    /// The first enemy, in the frame it spawns, before it can touch anything; the spawner is
    /// stopped so that no other comes.
    /// </summary>
    static GameObject OneEnemy() {
        Do("click Play");
        while (Find("Enemy(Clone)") == null) {
            Engine.Frame();
        }
        Find("EnemySpawner").SetActive(false);
        return Find("Enemy(Clone)");
    }

    [Fact]
    public void EnemyHurtsOnEachContactAndEveryTwoSecondsOfContactOnce() {
        OneEnemy().transform.position = new Vector3(0, 0);
        Do("wait 0.05");
        Assert.Equal(4, PlayerHealth());
        Do("hold D 0.5");
        Assert.Equal(4, PlayerHealth());
        Do("hold A 0.5");
        Assert.Equal(3, PlayerHealth());
        Do("wait 1.3");
        Assert.Equal(3, PlayerHealth());
        Do("wait 0.5");
        Assert.Equal(2, PlayerHealth());
        Do("wait 2");
        Assert.Equal(1, PlayerHealth());
    }
}

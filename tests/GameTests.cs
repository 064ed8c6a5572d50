/*
 * Drives the whole game through the Host the way a player would, with typed commands such as
 * "click Play", "press J", "hold W D 1" and "wait 2", and then checks scenes, named objects, their
 * components and saved PlayerPrefs. The constructor gives each test its own empty preferences file
 * and a fresh start. The helpers read the on-screen sum and its three option labels so that a test
 * can pick the right or a wrong answer without knowing the random numbers. Private fields are read
 * by reflection through Field and written through Scenes.SetField. Timings are in game seconds, so
 * the checks allow a margin for frame steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, with its saved values in a temporary file, and plays it
/// with the commands that a player types.
/// </summary>
public class GameTests {
    public GameTests() {
        // The path is set before Host.Start so that the program reads and writes this test's new
        // empty file rather than one left by an earlier test.
        PlayerPrefs.path = Path.GetTempFileName();
        Host.Start();
    }

    static void Do(params string[] commands) {
        foreach (string command in commands) {
            // Host.Do returns false for a command it cannot carry out, and the command text
            // becomes the failure message, so a misspelt button or key names itself.
            Assert.True(Host.Do(command), command);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    static string Scene() => SceneManager.GetActiveScene().name;

    static int PlayerHealth() => Find("Player").GetComponent<Health>().publicHealth;

    /// <summary>
    /// Labels "Option1 label" to "Option3 label" are parsed as ints in that order, matching the
    /// keys J, K and L that Press indexes.
    /// </summary>
    static int[] Options() => Enumerable.Range(1, 3).Select(i => int.Parse(Text($"Option{i} label"))).ToArray();

    static int Answer() {
        // The question reads like "7 - 9 = ?", so the parts are operand, operator, operand; any
        // operator other than + or - is taken as multiplication, and "7 - 9 = ?" gives -2.
        string[] sum = Text("Question").Split(' ');
        int x = int.Parse(sum[0]), y = int.Parse(sum[2]);
        return sum[1] == "+" ? x + y : sum[1] == "-" ? x - y : x * y;
    }

    /// <summary>
    /// The key of a right or a wrong option of the sum shown.
    /// </summary>
    static string Press(bool right) => "press " + "JKL"[Array.FindIndex(Options(), o => (o == Answer()) == right)];

    /// <summary>
    /// The first enemy, in the frame it spawns, before it can touch anything; the spawner is
    /// stopped so that no other comes.
    /// </summary>
    static GameObject OneEnemy(float x) {
        Do("click Play");
        // Stepping one frame at a time catches the clone in the very frame it appears.
        while (Find("Enemy(Clone)") == null) {
            Engine.Frame();
        }
        Find("EnemySpawner").SetActive(false);
        GameObject enemy = Find("Enemy(Clone)");
        // The player starts at the origin, so x is the enemy's distance from the player along the
        // x axis.
        enemy.transform.position = new Vector3(x, 0);
        return enemy;
    }

    static object Field(object target, string name) {
        // GetField gives null for a name that does not exist, so a misspelt field name fails here
        // with a NullReferenceException.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void MainMenuShowsTheSavedHighScore() {
        PlayerPrefs.SetInt("Highscore", 7);
        // Starting again after saving makes the menu read the stored 7.
        Host.Start();
        Assert.Equal("Highest score: 7", Text("Highscore"));
    }

    [Fact]
    public void PlayOpensTheHouse() {
        Do("click Play");
        Assert.Equal("Player's House", Scene());
        Assert.Equal(new Vector3(0, 0), Find("Player").transform.position);
    }

    [Fact]
    public void QuitEndsTheGame() {
        Do("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ResetDeletesTheSavedHighScore() {
        PlayerPrefs.SetInt("Highscore", 7);
        // The trip into the game and back rebuilds the menu, so its label is read from the store
        // again after Reset.
        Do("click Reset", "click Play", "press Escape", "click Main Menu");
        Assert.Equal("Highest score: 0", Text("Highscore"));
    }

    [Fact]
    public void PlayerWalksAtSpeedTwoInAnyDirectionAndFacesTheWayWalked() {
        Do("click Play", "hold D 1");
        Transform player = Find("Player").transform;
        Assert.InRange(player.position.x, 1.9f, 2.01f);
        // Walking right gives a scale x of +0.76 and walking left gives -0.76.
        Assert.Equal(0.76f, player.localScale.x);
        Do("hold LeftArrow 0.5");
        Assert.InRange(player.position.x, 0.9f, 1.1f);
        Assert.Equal(-0.76f, player.localScale.x);
        // With W and D held together the distance walked is still about 2, not 2.83, so the
        // diagonal is not faster; x equal to y means 45 degrees.
        Do("hold W D 1");
        // The start point is (1, 0) because 2 minus 0.5 s at speed 2 leaves x at 1.
        Vector2 walked = (Vector2)player.position - new Vector2(1, 0);
        Assert.InRange(walked.magnitude, 1.9f, 2.01f);
        Assert.Equal(walked.x, walked.y, 0.01f);
    }

    [Fact]
    public void EnemiesSpawnEveryTwoSecondsInsideTheSquare() {
        Do("click Play", "wait 1.9");
        Assert.Null(Find("Enemy(Clone)"));
        Do("wait 0.2");
        Vector3 at = Find("Enemy(Clone)").transform.position;
        Assert.InRange(at.x, -3.1f, 3.1f);
        Assert.InRange(at.y, -3.1f, 3.1f);
        // At 4.1 s the second enemy has come.
        Do("wait 2");
        Assert.Equal(2, Engine.Active().Count(o => o.name == "Enemy(Clone)"));
    }

    [Fact]
    public void SpawnIntervalShrinksByAFifthOfASecondAMinuteAndStopsAtAFifth() {
        Do("click Play");
        GameObject spawnerObject = Find("EnemySpawner");
        EnemySpawner spawner = spawnerObject.GetComponent<EnemySpawner>();
        // Switching it off and on restarts only the ramp, so no enemy ends the game meanwhile.
        spawnerObject.SetActive(false);
        spawnerObject.SetActive(true);
        // After 59.9 s the interval is still 2, and after 60.1 s it is 1.8, one step of 0.2.
        Do("wait 59.9");
        Assert.Equal(2f, (float)Field(spawner, "enemyInterval"), 0.001f);
        Do("wait 0.2");
        Assert.Equal(1.8f, (float)Field(spawner, "enemyInterval"), 0.001f);
        // With the period cut to one second, ten steps of 0.2 would pass zero whether the ramp
        // starts from 2 or from 1.8, so a result of 0.2 shows the floor.
        Scenes.SetField(spawner, "increaseInterval", 1f);
        spawnerObject.SetActive(false);
        spawnerObject.SetActive(true);
        Do("wait 10");
        Assert.Equal(0.2f, (float)Field(spawner, "enemyInterval"), 0.001f);
    }

    [Fact]
    public void EnemyChasesThePlayerFacingItsWayAndHurtsOnContact() {
        GameObject enemy = OneEnemy(-2);
        Do("wait 1");
        // Moving from -2 to about -1.5 in one second gives a chase speed near 0.5.
        Assert.InRange(enemy.transform.position.x, -1.6f, -1.4f);
        // Moving toward +x gives the enemy -0.76, the opposite sign to the player walking the same
        // way.
        Assert.Equal(-0.76f, enemy.transform.localScale.x);
        Assert.Equal(5, PlayerHealth());
        Do("wait 2");
        Assert.Equal(4, PlayerHealth());
    }

    [Fact]
    public void EnemyHurtsOnEachContactAndEveryTwoSecondsOfContactOnce() {
        OneEnemy(0);
        // The enemy spawns on top of the player, so the first contact hurts at once.
        Do("wait 0.05");
        Assert.Equal(4, PlayerHealth());
        Do("hold D 0.5");
        Assert.Equal(4, PlayerHealth());
        Do("hold A 0.5");
        // Walking back into the enemy is a new contact and hurts at once.
        Assert.Equal(3, PlayerHealth());
        Do("wait 1.3");
        Assert.Equal(3, PlayerHealth());
        // After 1.8 s more, two seconds of unbroken contact have passed since the last hit, so
        // health drops again.
        Do("wait 0.5");
        Assert.Equal(2, PlayerHealth());
        Do("wait 2");
        Assert.Equal(1, PlayerHealth());
    }

    [Fact]
    public void ASumWithOneRightOptionAndTwoNearOnesIsAnsweredByJKLOrAClick() {
        Do("click Play");
        // The sums are random, so thirty rounds cover a spread of operators and options.
        for (int i = 0; i < 30; i++) {
            Assert.Matches(@"^[1-9] [-+*] [1-9] = \?$", Text("Question"));
            int[] options = Options();
            Assert.Single(options, Answer());
            Assert.All(options, o => Assert.InRange(o, Answer() - 5, Answer() + 5));
            string key = Press(true);
            // Even rounds press the key; odd rounds click the matching button, where the last
            // letter of "press J" gives index 0 and so Option1.
            Do(i % 2 == 0 ? key : "click Option" + ("JKL".IndexOf(key[^1]) + 1));
            Assert.NotNull(Find("AttackRange"));
            Do("wait 0.3");
        }
    }

    [Fact]
    public void RightAnswerKillsTheEnemiesInReachAndScores() {
        // -2.5 is out of reach, so the first right answer must leave the enemy alive; x = 1 is in
        // reach.
        GameObject enemy = OneEnemy(-2.5f);
        Do(Press(true), "wait 0.3");
        Assert.NotNull(Find("Enemy(Clone)"));
        enemy.transform.position = new Vector3(1, 0);
        Do(Press(true), "wait 0.05");
        Assert.Null(Find("Enemy(Clone)"));
        Assert.Equal("Score: 1", Text("Score"));
    }

    [Fact]
    public void WrongAnswerFlashesWrongAndCostsOneHealth() {
        Do("click Play");
        // Press(false) picks the first option that differs from the answer.
        Do(Press(false), "wait 0.05");
        Assert.Equal("Wrong!", Text("Wrong"));
        Assert.Equal(4, PlayerHealth());
        Do("wait 3");
        Assert.Null(Find("Wrong"));
    }

    [Fact]
    public void HeartsShowThePlayersHealth() {
        Do("click Play");
        Do(Press(false));
        // Two wrong answers take 5 health to 3, so hearts 4 and 5 show the empty sprite.
        Do(Press(false), "wait 0.05");
        string[] hearts = Enumerable.Range(1, 5).Select(i => Find("Heart" + i).GetComponent<Image>().sprite.name).ToArray();
        Assert.Equal(new[] { "full", "full", "full", "empty", "empty" }, hearts);
    }

    [Fact]
    public void DeathSavesTheScoreWithoutThePlayersOwnPointAndLoadsGameOverAfterAMoment() {
        OneEnemy(1);
        // The enemy at x = 1 is in reach, so this right answer scores 1 before five wrong answers
        // take all 5 health.
        Do(Press(true), "wait 0.3");
        for (int i = 0; i < 5; i++) {
            Do(Press(false));
        }
        // At 0.35 s after death the score is already saved but the scene has not changed; by 0.45
        // s Game Over is loaded.
        Do("wait 0.35");
        Assert.Equal("Player's House", Scene());
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        Do("wait 0.1");
        Assert.Equal("Game Over", Scene());
    }

    [Fact]
    public void DeathWithALowerScoreKeepsTheSavedOne() {
        // A run that ends with score 0 must not replace a saved 3.
        PlayerPrefs.SetInt("Highscore", 3);
        Do("click Play");
        for (int i = 0; i < 5; i++) {
            Do(Press(false));
        }
        Do("wait 0.5");
        Assert.Equal(3, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void GameOverRetriesTheHouseOrReturnsToTheMenu() {
        SceneManager.LoadScene("Game Over");
        // A short wait runs before the button is clicked.
        Do("wait 0.05", "click Retry");
        Assert.Equal("Player's House", Scene());
        SceneManager.LoadScene("Game Over");
        Do("wait 0.05", "click Main Menu");
        Assert.Equal("Main Menu", Scene());
    }

    [Fact]
    public void EscapeOrPausePausesAndResumesAndMainMenuLeavesWithTimeRunning() {
        Do("click Play", "press Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        Do("press Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PausePanel"));
        Do("click Pause");
        Assert.NotNull(Find("PausePanel"));
        // Main Menu is clicked from the pause panel, where time is stopped.
        Do("click Resume", "click Pause", "click Main Menu");
        Assert.Equal("Main Menu", Scene());
        float clock = Time.time;
        Do("wait 1");
        // Time advancing by more than 0.9 in one second shows that the time scale is back to 1
        // after leaving.
        Assert.True(Time.time > clock + 0.9f);
    }

    [Fact]
    public void WhilePausedKeysTheHudAndEnemiesStayStill() {
        GameObject enemy = OneEnemy(-2);
        string sum = Text("Question");
        Do("press Escape");
        Vector3 at = enemy.transform.position;
        // Clicking Pause while paused leaves the panel open, unlike Escape, which toggles it.
        Do("press J", "press K", "press L", "click Option1", "click Option2", "click Option3", "click Pause", "wait 3");
        Assert.Equal(sum, Text("Question"));
        Assert.Equal(at, enemy.transform.position);
        Assert.NotNull(Find("PausePanel"));
    }

    [Fact]
    public void RoofFadesToHalfWhileThePlayerIsUnderIt() {
        Do("click Play", "hold D 1");
        // At x near 2 the player is under the roof, and its alpha is between 0.5 and 0.6.
        Assert.InRange(Find("Roof").GetComponent<SpriteRenderer>().color.a, 0.5f, 0.6f);
        Do("hold A 1");
        // Back near the origin the player has left the roof, and its alpha is between 0.9 and 1.
        Assert.InRange(Find("Roof").GetComponent<SpriteRenderer>().color.a, 0.9f, 1f);
    }

    [Fact]
    public void DamageAndHealRefuseNegativeAmountsAndHealStopsAtTheMaximum() {
        Do("click Play");
        Health health = Find("Player").GetComponent<Health>();
        Assert.Throws<ArgumentOutOfRangeException>(() => health.Damage(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => health.Heal(-1));
        // 5 - 3 + 1 leaves 3, and a heal of 10 stops at the maximum of 5.
        health.Damage(3);
        health.Heal(1);
        // publicHealth is read only after a short wait, so the test does not depend on it changing
        // during the call itself.
        Do("wait 0.05");
        Assert.Equal(3, PlayerHealth());
        health.Heal(10);
        Do("wait 0.05");
        Assert.Equal(5, PlayerHealth());
    }
}

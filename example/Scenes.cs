/*
 * Builds each of the game's scenes in code. Every builder creates GameObjects, adds the game's
 * scripts and UI components, and wires the fields and button listeners that a scene file would
 * otherwise hold. The buildSettings table pairs each scene name with its builder, and the host
 * hands that table to the engine and loads entry 0, the main menu. Small helpers make named
 * children, text labels, buttons and circle-collider sprites. SetField reaches private serialized
 * fields by reflection.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code as the scene files would hold them, and the Build
/// Settings that list them.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Each entry's index is that scene's build index. LoadScene by number picks the entry at that
    /// index, and LoadScene by name takes the first entry whose name matches exactly.
    /// </summary>
    public static readonly (string name, Action build)[] buildSettings = {
        ("Main Menu", MainMenu),
        ("Player's House", PlayersHouse),
        ("Game Over", GameOver),
    };

    public static void MainMenu() {
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.HighscoreText = Label("Highscore", null, "");
        SaveSystem saveSystem = new GameObject("SaveSystem").AddComponent<SaveSystem>();
        MakeButton("Play", null, menu.PlayGame);
        MakeButton("Quit", null, menu.QuitGame);
        MakeButton("Reset", null, saveSystem.DeleteHighScore);
    }

    public static void PlayersHouse() {
        GameObject player = Drawn("Player", null, 0, 0, 0.3f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Health>();
        player.AddComponent<Player_Controller>();
        // One attack lasts 0.25 s, so this turns the attack range once around.
        player.AddComponent<PlayerAttack>().rotationSpeed = 1440;
        PlayerHealthHeart hearts = player.AddComponent<PlayerHealthHeart>();
        // As a child, AttackRange stores its position as an offset, so it follows the player. With
        // radius 1.2 against an enemy's 0.3, an overlap begins once the two centres are less than
        // 1.5 apart.
        Drawn("AttackRange", player.transform, 0, 0, 1.2f).AddComponent<AttackRange>();

        ScoreManager scoreManager = new GameObject("ScoreManager").AddComponent<ScoreManager>();
        new GameObject("SaveSystem").AddComponent<SaveSystem>();
        GameObject wrongIndicator = new GameObject("WrongIndicator") { tag = "WrongIndicator" };
        wrongIndicator.AddComponent<WrongIndicator>().textComponent = Label("Wrong", wrongIndicator.transform, "Wrong!");

        // Resume and Main Menu are children of this panel. While the panel's CanvasGroup is not
        // interactable, Button.IsInteractable reports false for them and a host click does
        // nothing.
        GameObject pausePanel = new GameObject("PausePanel");
        pausePanel.AddComponent<CanvasGroup>();
        pausePanel.AddComponent<Text>().text = "Paused";
        PauseManager pauseManager = new GameObject("PauseManager").AddComponent<PauseManager>();
        pauseManager.pausePanel = pausePanel;
        MakeButton("Resume", pausePanel.transform, pauseManager.openPausePanel);
        MakeButton("Main Menu", pausePanel.transform, pauseManager.MainMenu);
        new GameObject("GameOver").AddComponent<GameOver>();

        GameObject hud = new GameObject("HUD");
        hud.AddComponent<CanvasGroup>();
        QuestionManager questionManager = new GameObject("QuestionManager").AddComponent<QuestionManager>();
        questionManager.questionText = Label("Question", hud.transform, "");
        // QuestionManager holds a reference to the same panel object as PauseManager.
        questionManager.pauseUI = pausePanel;
        UnityAction[] answers = { questionManager.Button1Clicked, questionManager.Button2Clicked, questionManager.Button3Clicked };
        questionManager.optionButtons = new Button[answers.Length];
        // Buttons and answers pair by index: Option1 calls Button1Clicked and is stored at
        // optionButtons[0].
        for (int i = 0; i < answers.Length; i++) {
            // The label is a child, where QuestionManager looks for it.
            Button option = MakeButton("Option" + (i + 1), hud.transform, answers[i], false);
            Label("Option" + (i + 1) + " label", option.transform, "");
            questionManager.optionButtons[i] = option;
        }
        scoreManager.scoreText = Label("Score", hud.transform, "");
        // The host prints an Image by its sprite's name, so these blank sprites are given names.
        // Every heart starts on the full sprite.
        hearts.fullHeart = new Sprite { name = "full" };
        hearts.emptyHeart = new Sprite { name = "empty" };
        hearts.hearts = new Image[5];
        for (int i = 0; i < hearts.hearts.Length; i++) {
            hearts.hearts[i] = Child("Heart" + (i + 1), hud.transform).AddComponent<Image>();
            hearts.hearts[i].sprite = hearts.fullHeart;
        }
        MakeButton("Pause", hud.transform, pauseManager.openPausePanel);

        // The prefab waits under an inactive holder, so it takes no part until it is cloned.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject enemy = Drawn("Enemy", prefabs.transform, 0, 0, 0.3f);
        enemy.AddComponent<Health>();
        EnemyData enemyData = ScriptableObject.CreateInstance<EnemyData>();
        enemyData.hp = 1;
        enemyData.damage = 1;
        enemyData.speed = 0.5f;
        // The enemy's data and the spawner's prefab are private fields, written by reflection
        // under these exact names.
        SetField(enemy.AddComponent<Enemy>(), "enemydata", enemyData);
        SetField(new GameObject("EnemySpawner").AddComponent<EnemySpawner>(), "enemyPrefab", enemy);

        // The roof sits 2 units right of the player's start. With radii 0.5 and 0.3, the two
        // overlap once the player is within 0.8 of it.
        Drawn("Roof", null, 2, 0, 0.5f).AddComponent<Opacity_script>();
    }

    public static void GameOver() {
        Label("Game Over", null, "Game Over");
        Buttons buttons = new GameObject("Buttons").AddComponent<Buttons>();
        MakeButton("Retry", buttons.transform, buttons.Retry);
        MakeButton("Main Menu", buttons.transform, buttons.MainMenu);
    }

    /// <summary>
    /// A sprite with a circle collider; facing scale 0.76, as the scripts flip it.
    /// </summary>
    static GameObject Drawn(string name, Transform parent, float x, float y, float radius) {
        GameObject drawn = Child(name, parent);
        drawn.transform.position = new Vector3(x, y);
        drawn.transform.localScale = new Vector3(0.76f, 0.76f, 1);
        drawn.AddComponent<SpriteRenderer>();
        drawn.AddComponent<CircleCollider2D>().radius = radius;
        return drawn;
    }

    /// <summary>
    /// A null parent leaves the object at the root. The initializer runs after the constructor has
    /// already registered the object with the engine.
    /// </summary>
    static GameObject Child(string name, Transform parent) => new GameObject(name) { transform = { parent = parent } };

    static Text Label(string name, Transform parent, string text) {
        Text label = Child(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick, bool labelled = true) {
        // A labelled button carries its own Text, which the host prints as "Play: Play". The
        // host's click command finds the button by this object name.
        Button button = labelled ? Label(name, parent, name).gameObject.AddComponent<Button>()
            : Child(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the inspector does.
    /// </summary>
    public static void SetField(object target, string field, object value) {
        // Only non-public instance fields are searched. If none has that name, GetField returns
        // null and the SetValue call throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

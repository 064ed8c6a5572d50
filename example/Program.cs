using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Host.Start();
Console.WriteLine(Host.Screen());
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) {
    if (Host.Do(line) && !Engine.quit) {
        Console.WriteLine(Host.Screen());
    }
}

/// <summary>
/// The host's part: hands the engine the Build Settings, turns typed commands into keys, clicks
/// and frames, and prints the screen as text.
/// </summary>
public static class Host {
    public static void Start() {
        Engine.buildSettings = Scenes.buildSettings;
        Engine.quit = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
        Run(1);
    }

    /// <summary>
    /// Runs one command: press KEY, hold KEY [KEY...] SECONDS, wait SECONDS or click NAME.
    /// Returns false, having changed nothing, when it is not understood.
    /// </summary>
    public static bool Do(string command) {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault(), name = string.Join(" ", words.Skip(1));
        float seconds = 0;
        bool timed = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        if (verb == null) {
            return false;
        }
        if (verb == "click" && name != "") {
            Button button = Engine.Active().Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == name);
            if (button == null) {
                Console.WriteLine($"No button named {name}");
                return false;
            }
            if (button.IsInteractable()) {
                button.onClick.Invoke();
            }
            Run(1);
            return true;
        }
        if (verb == "wait" && timed && words.Length == 2) {
            Run(seconds / Engine.frameTime);
            return true;
        }
        string[] keyNames = verb == "press" && words.Length == 2 ? words[1..] : verb == "hold" && timed && words.Length > 2 ? words[1..^1] : null;
        if (keyNames == null) {
            Console.WriteLine($"Unknown command: {command}");
            return false;
        }
        string unknown = keyNames.FirstOrDefault(k => !Enum.GetNames<KeyCode>().Contains(k, StringComparer.OrdinalIgnoreCase));
        if (unknown != null) {
            Console.WriteLine($"Unknown key: {unknown}");
            return false;
        }
        KeyCode[] keys = keyNames.Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
        if (verb == "press") {
            // The key's frame, then one more, so that what it changed is all on the screen.
            Input.Press(keys[0]);
            Run(2);
            return true;
        }
        Array.ForEach(keys, Input.Hold);
        Run(seconds / Engine.frameTime);
        Array.ForEach(keys, Input.Release);
        return true;
    }

    /// <summary>
    /// Runs frames, then, after a scene load, the frame that starts the new scene.
    /// </summary>
    static void Run(float frames) {
        for (int i = 0; i < Math.Round(frames) && !Engine.quit; i++) {
            Engine.Frame();
        }
        while (Engine.fresh && !Engine.quit) {
            Engine.Frame();
        }
    }

    /// <summary>
    /// The scene and its clock, then what each active object shows.
    /// </summary>
    public static string Screen() {
        List<string> lines = new List<string> { $"== {SceneManager.GetActiveScene().name}, {Time.time:F2} s" };
        foreach (GameObject o in Engine.Active()) {
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            if (sprite != null) {
                Vector3 at = o.transform.position;
                lines.Add($"{o.name} at ({at.x:F2}, {at.y:F2}), scale {o.transform.localScale.x:F2}, alpha {sprite.color.a:F2}");
            }
            if (text != null && text.enabled) {
                lines.Add($"{o.name}: {text.text}");
            }
            if (image != null && image.enabled) {
                lines.Add($"{o.name}: {image.sprite?.name}");
            }
        }
        return string.Join(Environment.NewLine, lines);
    }
}

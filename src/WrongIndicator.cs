using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes the wrong-answer text: fade to half opacity, hold, fade out, then hide.
/// </summary>
public class WrongIndicator : MonoBehaviour
{
    public Text textComponent;   // Reference to the Text component.
    public float transitionDuration = 1.0f; // Duration of the transition.

    private Color originalColor;     // Original color of the Text component.
    private Coroutine transitionCoroutine; // Reference to the running coroutine.

    void Start()
    {
        if (textComponent == null)
        {
            Debug.LogError("Text component reference is missing!");
            // Disabling here does not stop StartTransition from being called by other scripts.
            enabled = false; // Disable the script if the Text component reference is missing.
            return;
        }

        // Captured once, so every flash starts from this colour whatever was shown last.
        originalColor = textComponent.color; // Store the original color.

        // Initially, hide the text.
        textComponent.gameObject.SetActive(false);
    }

    // Method to start the transition when invoked from another class.
    public void StartTransition()
    {
        // Stop the previous transition coroutine (if running).
        if (transitionCoroutine != null)
        {
            // A quick second wrong answer restarts the flash instead of letting two fades fight
            // over the colour.
            StopCoroutine(transitionCoroutine);
        }

        // Start a new transition coroutine.
        transitionCoroutine = StartCoroutine(TransitionRoutine());
    }

    private IEnumerator TransitionRoutine()
    {
        // Show the text and fade it to half opacity.
        textComponent.gameObject.SetActive(true);
        // Nesting the coroutine makes this routine wait until the fade is done.
        yield return ChangeOpacity(originalColor, new Color(originalColor.r, originalColor.g, originalColor.b, 0.5f));

        // Wait while the text is visible.
        yield return new WaitForSeconds(0.5f);

        // Fade the text out (opacity 0).
        yield return ChangeOpacity(textComponent.color, new Color(originalColor.r, originalColor.g, originalColor.b, 0f));

        // The reference is cleared only after the text is hidden, so a new flash starting during
        // this wait stops this routine first.
        yield return new WaitForSeconds(0.5f);
        textComponent.gameObject.SetActive(false);

        // Mark the transition as complete.
        transitionCoroutine = null;
    }

    /// <summary>
    /// Lerps from start to end colour over transitionDuration seconds of scaled time.
    /// </summary>
    private IEnumerator ChangeOpacity(Color startColor, Color endColor)
    {
        float elapsedTime = 0.0f;

        // With a zero duration the loop never runs and the end colour is set at once.
        while (elapsedTime < transitionDuration)
        {
            float t = elapsedTime / transitionDuration;
            textComponent.color = Color.Lerp(startColor, endColor, t);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Ensure the final color is set exactly.
        textComponent.color = endColor;
    }
}

/*
 * Waits a set delay on the ending screen, then shows a prompt and returns to the main menu on the
 * next key press. Input is ignored until the delay has passed, and the prompt text stays blank
 * until then.
 */
using TMPro;
using UnityEngine;

public class EndingExitPrompt : MonoBehaviour
{
    [SerializeField] private float delaySeconds = 5f;
    [SerializeField] private string message = "Press any key to return to menu";
    [SerializeField] private SceneLoader sceneLoader;
    [SerializeField] private TMP_Text promptText;

    private float timer;
    private bool ready;

    private void Start()
    {
        timer = 0f;
        ready = false;
        UpdatePrompt(false);
    }

    private void Update()
    {
        if (!ready)
        {
            // Counts scaled frame time: with the default 5 s delay the prompt appears after five
            // seconds of game time.
            timer += Time.deltaTime;
            if (timer >= delaySeconds)
            {
                ready = true;
                UpdatePrompt(true);
            }

            return;
        }

        // anyKeyDown is true only on the frame a key or mouse button goes down, so a key held
        // through the delay does not trigger it.
        if (Input.anyKeyDown)
        {
            sceneLoader?.LoadMainMenu();
        }
    }

    private void UpdatePrompt(bool show)
    {
        if (promptText != null)
        {
            promptText.text = show ? message : string.Empty;
        }
    }
}

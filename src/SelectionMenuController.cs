/*
 * In-game pause menu toggled by a key. Opening shows the menu root, sets the time scale to zero
 * and sets InputBlocker.IsBlocked, which stops mask dragging; closing reverses all three.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SelectionMenuController : MonoBehaviour
{
    [SerializeField] private GameObject menuRoot;
    [SerializeField] private SceneLoader sceneLoader;
    [SerializeField] private KeyCode toggleKey = KeyCode.Escape;

    private bool isOpen;

    private void Start()
    {
        // Ensures play starts closed, at normal speed and with input unblocked.
        SetOpen(false);
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
        if (CheckToggleKey())
        {
            // When a menu root exists, its active state decides the toggle, so a menu closed by
            // other code reopens on the next press.
            bool target = menuRoot != null ? !menuRoot.activeSelf : !isOpen;
            SetOpen(target);
        }
    }

    private bool CheckToggleKey()
    {
        // Escape is read from the Input System keyboard when one is present; any other key, or no
        // keyboard device, falls back to the legacy Input API.
        if (Keyboard.current != null && toggleKey == KeyCode.Escape)
        {
            return Keyboard.current.escapeKey.wasPressedThisFrame;
        }

        return Input.GetKeyDown(toggleKey);
    }

    public void BackToGame()
    {
        SetOpen(false);
    }

    public void QuitToMenu()
    {
        if (sceneLoader != null)
        {
            sceneLoader.LoadMainMenu();
        }
    }

    private void SetOpen(bool open)
    {
        isOpen = open;

        if (menuRoot != null)
        {
            menuRoot.SetActive(open);
        }

        // A time scale of zero pauses time-scaled updates while the menu is open.
        Time.timeScale = open ? 0f : 1f;

        InputBlocker.IsBlocked = open;
    }
}

using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game as a person at the keyboard would: each command acts on the screen and lets
/// frames pass, and the screen is printed after it.
/// </summary>
public class Player
{
    /// <summary>
    /// Starts a play session in the named scene, as opening that scene and pressing Play would.
    /// </summary>
    public Player(string scene)
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one command; an unknown command or name is reported and changes nothing.
    /// </summary>
    public void Do(string command)
    {
        string error = Act(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (error != null)
        {
            Console.WriteLine(error);
        }

        Console.Write(Engine.Render());
    }

    private static string Act(string[] words)
    {
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "click" when words.Length == 2:
                var button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button == null)
                {
                    return $"No active button {words[1]}";
                }

                button.onClick.Invoke();
                break;

            case "key" when words.Length == 2:
                if (!Enum.TryParse(words[1], true, out KeyCode key) || !Enum.IsDefined(key))
                {
                    return $"No key {words[1]}";
                }

                Engine.PressKey(key);
                break;

            case "drag" when words.Length == 4 && TryNumber(words[2], out float x) && TryNumber(words[3], out float y):
                var target = GameObject.Find(words[1]);
                if (target == null)
                {
                    return $"No active object {words[1]}";
                }

                Engine.Drag(target, new Vector2(x, y));
                break;

            case "select" when words.Length == 3 && int.TryParse(words[2], out int value):
                var dropdown = GameObject.Find(words[1])?.GetComponent<TMP_Dropdown>();
                if (dropdown == null)
                {
                    return $"No active dropdown {words[1]}";
                }

                dropdown.value = value;
                break;

            case "wait" when words.Length == 2 && TryNumber(words[1], out float seconds) && seconds >= 0f:
                // The frame after the switch is the last of them.
                for (int i = 1; i < Math.Ceiling(seconds / Engine.FrameTime); i++)
                {
                    Engine.Frame();
                }

                break;

            default:
                return $"Unknown command: {string.Join(' ', words)} (commands: click NAME, key NAME, drag NAME X Y, select NAME N, wait S)";
        }

        Engine.Frame();
        return null;
    }

    private static bool TryNumber(string word, out float number)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }
}

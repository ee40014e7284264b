using System;
using UnityEngine;

/// <summary>
/// Holds the player's stress and social values; every change raises StateChanged, so listeners
/// such as the ambience follow them.
/// </summary>
public class StateManager : MonoBehaviour
{
    public float Stress { get; private set; }
    public float Social { get; private set; }

    public event Action StateChanged;

    public void ModifyStress(float delta)
    {
        Stress += delta;
        StateChanged?.Invoke();
    }

    public void ModifySocial(float delta)
    {
        Social += delta;
        StateChanged?.Invoke();
    }

    /// <summary>
    /// Sets both values back to zero for a new game.
    /// </summary>
    public void Reset()
    {
        Stress = 0f;
        Social = 0f;
        StateChanged?.Invoke();
    }
}

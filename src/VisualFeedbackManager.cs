/*
 * Both setters take a value t and have empty bodies, so calling them has no effect.
 */
using UnityEngine;

public class VisualFeedbackManager : MonoBehaviour
{
    public void SetStressVisual(float t)
    {
    }

    public void SetSocialVisual(float t)
    {
    }
}

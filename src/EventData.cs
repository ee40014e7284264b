/*
 * Asset for one event: its text, the character shown with it, and a table of how each mask shifts
 * the stress and social values. TryGetOutcome scans that table for the chosen mask and returns its
 * two deltas.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "GGJ-Mask/Event Data", fileName = "EventData")]
public class EventData : ScriptableObject
{
    [Header("Text")]
    [TextArea(1, 2)]
    [SerializeField] private string title;

    [TextArea(2, 4)]
    [SerializeField] private string description;

    [Header("Character")]
    [SerializeField] private CharacterData character;

    [Header("Mask Outcomes (per mask)")]
    [SerializeField] private EventMaskOutcome[] maskOutcomes;

    public string Title => title;
    public string Description => description;
    public CharacterData Character => character;

    [Serializable]
    public class EventMaskOutcome
    {
        [SerializeField] private MaskData mask;
        [SerializeField] private float stressDelta;
        [SerializeField] private float socialDelta;

        public MaskData Mask => mask;
        public float StressDelta => stressDelta;
        public float SocialDelta => socialDelta;
    }

    public bool TryGetOutcome(MaskData maskData, out float stressDelta, out float socialDelta)
    {
        if (maskData != null && maskOutcomes != null)
        {
            // The scan returns the first entry whose mask matches by reference, so a later
            // duplicate entry is never used; with no match, a null mask or no table, both deltas
            // are 0 and the result is false.
            for (int i = 0; i < maskOutcomes.Length; i++)
            {
                var outcome = maskOutcomes[i];
                if (outcome != null && outcome.Mask == maskData)
                {
                    stressDelta = outcome.StressDelta;
                    socialDelta = outcome.SocialDelta;
                    return true;
                }
            }
        }

        stressDelta = 0f;
        socialDelta = 0f;
        return false;
    }
}

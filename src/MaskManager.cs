/*
 * Applies a chosen mask: raises MaskSelected, then asks the current event for the stress and
 * social deltas tied to the mask's data and passes them to the state manager.
 */
using System;
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    [SerializeField] private StateManager stateManager;

    public event Action<MaskItem> MaskSelected;

    public void ApplyMask(MaskItem mask, EventData currentEvent)
    {
        if (mask == null) return;

        MaskSelected?.Invoke(mask);

        // Without a state manager, only the selection event fires.
        if (stateManager != null)
        {
            float stressDelta;
            float socialDelta;
            if (currentEvent != null)
            {
                // The bool result is ignored; whatever deltas TryGetOutcome writes are applied.
                currentEvent.TryGetOutcome(mask.Data, out stressDelta, out socialDelta);
            }
            else
            {
                stressDelta = 0f;
                socialDelta = 0f;
            }

            stateManager.ModifyStress(stressDelta);
            stateManager.ModifySocial(socialDelta);
        }
    }
}

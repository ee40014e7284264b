/*
 * Steps through an ordered pool of events, either wrapping around or stopping after the last one,
 * and shows each event through its presenter. NextEvent checks HasRemainingEvents first and fires
 * AllEventsCompleted when none remain; otherwise it fires EventStarted, advances the index and
 * displays the event.
 */
using System;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    [SerializeField] private EventData[] eventPool;
    [SerializeField] private EventPresenter presenter;

    /// <summary>
    /// -1 means no event has been shown yet, so the first advance lands on index 0.
    /// </summary>
    [SerializeField] private int currentIndex = -1;
    [SerializeField] private bool loopEvents = true;

    public event Action EventStarted;
    public event Action EventEnded;
    public event Action AllEventsCompleted;

    public EventData CurrentEvent { get; private set; }
    public EventPresenter Presenter => presenter;

    public bool HasRemainingEvents
    {
        get
        {
            if (eventPool == null || eventPool.Length == 0)
            {
                return false;
            }

            // When looping, any non-empty pool always has events remaining.
            return loopEvents || currentIndex < eventPool.Length - 1;
        }
    }

    public void Begin()
    {
        NextEvent();
    }

    public void NextEvent()
    {
        if (!HasRemainingEvents)
        {
            AllEventsCompleted?.Invoke();
            return;
        }

        EventStarted?.Invoke();
        CurrentEvent = GetNextEvent();
        presenter?.Show(CurrentEvent);
    }

    public void ResolveCurrentEvent()
    {
        EventEnded?.Invoke();
        NextEvent();
    }

    private EventData GetNextEvent()
    {
        if (eventPool == null || eventPool.Length == 0)
        {
            return null;
        }

        // Example with 3 events: looping gives 0, 1, 2, 0 and so on; without looping
        // HasRemainingEvents turns false once the index reaches 2, so NextEvent stops there.
        currentIndex = loopEvents ? (currentIndex + 1) % eventPool.Length : currentIndex + 1;
        if (!loopEvents && currentIndex >= eventPool.Length)
        {
            return null;
        }

        return eventPool[currentIndex];
    }
}

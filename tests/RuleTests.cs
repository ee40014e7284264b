/*
 * Checks four rules of a round by building the game's components on new GameObjects, without
 * loading a scene. It covers how EventData matches an outcome to a mask, how EventManager walks
 * its pool, how MaskManager moves StateManager's values, and that AudioManager caps stress before
 * it reaches FMOD. Each Set call names a member and a value, and returns the object so the calls
 * chain. Smile and Frown are shared MaskData instances that serve only as identities for matching
 * outcomes.
 */
using FMODUnity;
using UnityEngine;
using Xunit;

// The engine stand-in, like Unity, has one world: tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules that a round rests on, through the game's classes on the engine stand-in.
/// </summary>
public class RuleTests
{
    private static readonly MaskData Smile = ScriptableObject.CreateInstance<MaskData>();
    private static readonly MaskData Frown = ScriptableObject.CreateInstance<MaskData>();

    /// <summary>
    /// With no arguments, params yields an empty outcome array rather than null.
    /// </summary>
    private static EventData Event(params EventData.EventMaskOutcome[] outcomes)
    {
        return ScriptableObject.CreateInstance<EventData>().Set("maskOutcomes", outcomes);
    }

    private static EventData.EventMaskOutcome Outcome(MaskData mask, float stress, float social)
    {
        return new EventData.EventMaskOutcome().Set("mask", mask).Set("stressDelta", stress).Set("socialDelta", social);
    }

    [Fact]
    public void EventDataGivesTheFirstOutcomeForAMaskAndZeroWithoutOne()
    {
        // Two outcomes name Smile, and the first one, (4, 1), must win over the later (9, 9).
        var data = Event(Outcome(Smile, 4f, 1f), Outcome(Smile, 9f, 9f));

        Assert.True(data.TryGetOutcome(Smile, out float stress, out float social));
        Assert.Equal((4f, 1f), (stress, social));
        // A miss, whether for an unlisted mask or for null, reports false and zeroes both outputs,
        // so the (4, 1) from the call before can't leak through.
        Assert.False(data.TryGetOutcome(Frown, out stress, out social));
        Assert.Equal((0f, 0f), (stress, social));
        Assert.False(data.TryGetOutcome(null, out stress, out social));
        Assert.Equal((0f, 0f), (stress, social));
    }

    [Fact]
    public void EventManagerWalksItsPoolWrapsWhenLoopingAndElseCompletesOnce()
    {
        // Both managers share these two events, so Assert.Same checks identity rather than
        // contents.
        var pool = new[] { Event(), Event() };
        var looping = new GameObject("Looping").AddComponent<EventManager>().Set("eventPool", pool);
        looping.Begin();
        Assert.Same(pool[0], looping.CurrentEvent);
        looping.NextEvent();
        Assert.Same(pool[1], looping.CurrentEvent);
        // With loopEvents left unset, a step past the last event wraps back to the first.
        looping.NextEvent();
        Assert.Same(pool[0], looping.CurrentEvent);

        // With loopEvents false, resolving the first event only advances. Resolving the last
        // raises AllEventsCompleted once and leaves nothing remaining.
        var once = new GameObject("Once").AddComponent<EventManager>().Set("eventPool", pool).Set("loopEvents", false);
        int completed = 0;
        once.AllEventsCompleted += () => completed++;
        once.Begin();
        once.ResolveCurrentEvent();
        Assert.Same(pool[1], once.CurrentEvent);
        Assert.Equal(0, completed);
        once.ResolveCurrentEvent();
        Assert.Equal(1, completed);
        Assert.False(once.HasRemainingEvents);
    }

    [Fact]
    public void ApplyMaskMovesStateByTheEventsOutcomeAndRaisesStateChanged()
    {
        var state = new GameObject("StateManager").AddComponent<StateManager>();
        int changes = 0;
        state.StateChanged += () => changes++;
        var mask = new GameObject("Smile").AddComponent<MaskItem>().Set("maskData", Smile);
        var masks = new GameObject("MaskManager").AddComponent<MaskManager>().Set("stateManager", state);

        // Only the Smile outcome counts, wherever it sits in the array. Each call adds (4, 1),
        // giving (8, 2) after two calls, and four changes means StateChanged fires twice per call.
        masks.ApplyMask(mask, Event(Outcome(Frown, 1f, 4f), Outcome(Smile, 4f, 1f)));
        masks.ApplyMask(mask, Event(Outcome(Smile, 4f, 1f)));

        Assert.Equal((8f, 2f), (state.Stress, state.Social));
        Assert.Equal(4, changes);
    }

    [Fact]
    public void AudioManagerClampsWhatReachesFmod()
    {
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>().Set("ambienceEvent", new EventReference { Path = "event:/Ambience" });

        // A stress of 12.5 reaches FMOD's frequencyVar as 10, so the value sent is capped there.
        string printed = SceneTests.Capture(() => audio.SetStress(12.5f));

        Assert.Contains("FMOD event:/Ambience: frequencyVar = 10\n", printed);
    }
}

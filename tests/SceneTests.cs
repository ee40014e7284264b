/*
 * Drives whole scenes as host/ composes them through Player, feeding it text commands (click,
 * drag, key, select, wait) and checking what the screens and FMOD calls printed. Open starts a
 * fresh Player on a scene and discards that first output. Play runs commands in order and returns
 * only what they printed, so each assertion sees just their effect. Game state is read back by
 * finding the StateManager object by name. Tests run one at a time, as the assembly attribute in
 * RuleTests sets, because Console.Out and the world are shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The scenes as host/ composes them, driven with the player's commands; each call of Play gives
/// back what those commands printed, the screens included.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// Each Open replaces this, and Play always drives the most recent one.
    /// </summary>
    private Player player;

    /// <summary>
    /// Swaps Console.Out for a buffer while the action runs. The finally restores the old writer
    /// even if the action throws, so later output isn't swallowed. RuleTests uses this too.
    /// </summary>
    internal static string Capture(Action action)
    {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }

        return printed.ToString();
    }

    private void Open(string scene)
    {
        // The opening screen's output is thrown away so the next Play returns only what its
        // commands printed.
        Capture(() => player = new Player(scene));
    }

    private string Play(params string[] commands)
    {
        // One Play returns the combined output of all its commands, run in order through
        // player.Do.
        return Capture(() => Array.ForEach(commands, player.Do));
    }

    private static StateManager State => GameObject.Find("StateManager").GetComponent<StateManager>();

    [Fact]
    public void MenuStartLoadsIntroAndQuitQuitsUnlessDisallowed()
    {
        Open("Menu");
        Assert.Contains("[Intro]", Play("click Start"));

        Open("Menu");
        Play("click Quit");
        Assert.True(Engine.QuitRequested);

        // The False check below holds only if this fresh Open leaves QuitRequested clear, since
        // the Quit above set it.
        Open("Menu");
        GameObject.Find("MainMenuController").GetComponent<MainMenuController>().Set("allowQuit", false);
        Assert.Contains("[Menu]", Play("click Quit"));
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void IntroContinueResetsTheAmbienceAndLoadsGame()
    {
        Open("Menu");
        Play("click Start");

        string printed = Play("click Continue");

        // Continue first zeroes both ambience parameters, frequencyVar then noiseVar, before the
        // Game scene is printed.
        Assert.StartsWith("FMOD event:/Ambience: frequencyVar = 0\nFMOD event:/Ambience: noiseVar = 0\n", printed);
        Assert.Contains("[Game]", printed);
    }

    [Fact]
    public void ARoundShowsTheMaskAppliesItsOutcomeAndMovesOn()
    {
        Open("Menu");
        Play("click Start", "click Continue");

        // (0, 0) lands on the face, so the face takes the Smile sprite and Continue appears.
        string attached = Play("drag Smile 0 0");
        Assert.Contains("Face: sprite SmileFace", attached);
        Assert.Contains("Continue: button", attached);

        // The first Space applies Smile's outcome for the opening event, (4, 1), and frequencyVar
        // and noiseVar echo stress and social.
        string applied = Play("key Space");
        Assert.Contains("FMOD event:/Ambience: frequencyVar = 4\n", applied);
        Assert.Contains("FMOD event:/Ambience: noiseVar = 1\n", applied);
        Assert.Equal((4f, 1f), (State.Stress, State.Social));

        // The second Space moves to the next event, with the mask back home at (-3, -3) and the
        // face bare again.
        string next = Play("key Space");
        Assert.Contains("Title: \"Team Meeting\"", next);
        Assert.Contains("Smile: sprite SmileIcon, at (-3, -3)", next);
        Assert.Contains("Face: sprite Face,", next);
    }

    [Fact]
    public void ARoundRunsWithTheTextFieldsLeftUnassigned()
    {
        Open("Game");
        // Both text fields are nulled, so the round must apply and advance without them.
        GameObject.Find("EventPresenter").GetComponent<EventPresenter>().Set("titleText", null).Set("descriptionText", null);

        Play("drag Smile 0 0", "key Space");
        Assert.Equal((4f, 1f), (State.Stress, State.Social));
        Assert.DoesNotContain("Exception", Play("key Space"));
    }

    [Fact]
    public void EachRuleReachesItsEnding()
    {
        // Each tuple gives the mask used every round, the round on which the ending appears, and
        // that ending's title.
        foreach (var (mask, rounds, ending) in new[] { ("Smile", 3, "Burnt Out"), ("Frown", 3, "Lost in the Crowd"), ("Blank", 4, "Still Standing") })
        {
            Open("Game");
            // Every round is a drag onto the face, Space to apply and Space to move on. Each round
            // before the last must stay in Game.
            for (int i = 1; i < rounds; i++)
            {
                Assert.Contains("[Game]", Play($"drag {mask} 0 0", "key Space", "key Space"));
            }

            string last = Play($"drag {mask} 0 0", "key Space", "key Space");
            Assert.Contains($"[Ending]\n  Title: \"{ending}\"", last);
        }
    }

    [Fact]
    public void EndingWaitsFiveSecondsBeforeAKeyReturnsToMenu()
    {
        Open("Ending");
        // Four seconds in, a key neither leaves nor brings a prompt. One more second makes five
        // and shows the prompt.
        Play("wait 4");
        string early = Play("key Space");
        Assert.Contains("[Ending]", early);
        Assert.DoesNotContain("Prompt:", early);

        Assert.Contains("Prompt: \"Press any key to return to menu\"", Play("wait 1"));
        Assert.Contains("[Menu]", Play("key Space"));
    }

    [Fact]
    public void PauseMenuHoldsTimeAndBlocksPlayUntilClosed()
    {
        Open("Game");
        // Back belongs to the pause menu, so it is inactive before Escape.
        Assert.Contains("No active button Back", Play("click Back"));

        Assert.Contains("PauseMenu:", Play("key Escape"));
        Assert.Equal(0f, Time.timeScale);
        // While paused, time scale is 0 and a drag leaves the mask at home.
        Assert.Contains("Smile: sprite SmileIcon, at (-3, -3)", Play("drag Smile 0 0"));

        Assert.DoesNotContain("PauseMenu:", Play("click Back"));
        // The mask goes on and then play is paused, so Space must not apply it and stress stays 0.
        Play("drag Smile 0 0", "key Escape", "key Space");
        Assert.Equal(0f, State.Stress);

        // Back closes the menu and Escape reopens it, so QuitToMenu is reachable.
        Play("click Back", "key Escape");
        Assert.Contains("[Menu]", Play("click QuitToMenu"));
    }

    [Fact]
    public void DropdownSampleShowsBothChoicesOrTheError()
    {
        Open("DropdownSample");
        Assert.Contains("Result: \"Error: Please make a selection\"", Play("click Submit"));
        // With no choice, Submit shows the error. With values 1 and 2, it lists them joined by " -
        // ".
        Assert.Contains("Result: \"Selected values:\n1 - 2\"", Play("select WithoutPlaceholder 1", "select WithPlaceholder 2", "click Submit"));
    }

    [Fact]
    public void AMaskDroppedAwayFromTheFaceGoesHome()
    {
        Open("Game");
        // (2, 2) misses the face, so the mask returns home and no Continue is offered.
        string screen = Play("drag Smile 2 2");
        Assert.Contains("Smile: sprite SmileIcon, at (-3, -3)", screen);
        Assert.DoesNotContain("Continue: button", screen);
    }

    [Fact]
    public void TakingTheMaskOffDuringConfirmationReturnsToMaskSelection()
    {
        Open("Game");
        Play("drag Smile 0 0");
        // Moving the attached mask off to (5, 5) withdraws Continue, and another mask on the face
        // restores it.
        Assert.DoesNotContain("Continue: button", Play("drag Smile 5 5"));

        Assert.Contains("Continue: button", Play("drag Frown 0 0"));
    }

    [Fact]
    public void ASecondMaskOnTheFaceReplacesTheFirst()
    {
        Open("Game");
        Play("drag Smile 0 0");
        // Frown takes the face and sends Smile home, so Space then applies Frown's (1, 4) instead
        // of Smile's (4, 1).
        string screen = Play("drag Frown 0 0");
        Assert.Contains("Face: sprite FrownFace", screen);
        Assert.Contains("Smile: sprite SmileIcon, at (-3, -3)", screen);

        Play("key Space");
        Assert.Equal((1f, 4f), (State.Stress, State.Social));
    }
}

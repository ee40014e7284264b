using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, composed from its scripts as Unity's scene files would hold them, with the
/// data that its asset files would hold. Sprites are named blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("Ending", Ending);
        Engine.RegisterScene("DropdownSample", DropdownSample);
    }

    private static void Menu()
    {
        // Made only while none persists from an earlier visit of the menu.
        var audio = PersistentAudio();
        if (audio == null)
        {
            audio = Add<AudioManager>("AudioManager").Set("ambienceEvent", new EventReference { Path = "event:/Ambience" });
        }

        Add<MainMenuMusicPlayer>("MainMenuMusicPlayer").Set("audioManager", audio);
        Text("Title", "Masks");
        var loading = Text("Loading", "Loading...").gameObject;
        loading.SetActive(false);
        var menu = Add<MainMenuController>("MainMenuController").Set("sceneLoader", Loader()).Set("loadingIndicator", loading);
        Button("Start", menu.StartGame);
        Button("Quit", menu.QuitGame);
    }

    private static void Intro()
    {
        Text("IntroText", "Every day asks for a face. Drag a mask onto yours, then press Space to wear it.");
        var intro = Add<IntroController>("IntroController").Set("sceneLoader", Loader()).Set("audioManager", PersistentAudio());
        Button("Continue", intro.ContinueToGame);
    }

    private static void Game()
    {
        Add<Camera>("Main Camera").transform.position = new Vector3(0f, 0f, -10f);

        var face = Place("Face", 0f, 0f, new Sprite("Face"), 1f).AddComponent<FaceReceiver>();
        var smile = Mask("Smile");
        var frown = Mask("Frown");
        var blank = Mask("Blank");
        MaskItem(smile, -3f);
        MaskItem(frown, 0f);
        MaskItem(blank, 3f);

        var neighbour = Asset<CharacterData>("Neighbour", ("displayName", "Neighbour"), ("portrait", new Sprite("NeighbourPortrait")));
        var boss = Asset<CharacterData>("Boss", ("displayName", "Boss"), ("portrait", new Sprite("BossPortrait")));
        var caller = Asset<CharacterData>("Caller", ("displayName", "Unknown caller"));
        var events = new[]
        {
            Event("Morning Bus", "Your neighbour sits down beside you and starts to talk.", neighbour, Outcome(smile, 4f, 1f), Outcome(frown, 1f, 4f)),
            Event("Team Meeting", "Your boss asks for your opinion in front of everyone.", boss, Outcome(smile, 4f, 1f), Outcome(frown, 1f, 4f), Outcome(blank, 1f, 1f)),
            Event("Phone Call", "An unknown number calls for the third time today.", caller, Outcome(smile, 4f, 1f), Outcome(frown, 1f, 4f), Outcome(blank, 1f, 1f)),
            Event("Stairwell", "Your neighbour invites you to a party tonight.", neighbour, Outcome(smile, 4f, 1f), Outcome(frown, 1f, 4f), Outcome(blank, 1f, 1f)),
        };

        var presenter = Add<EventPresenter>("EventPresenter").Set("titleText", Text("Title")).Set("descriptionText", Text("Description")).Set("portraitImage", Add<Image>("Portrait"));
        var eventManager = Add<EventManager>("EventManager").Set("eventPool", events).Set("presenter", presenter).Set("loopEvents", false);
        var stateManager = Add<StateManager>("StateManager");
        var maskManager = Add<MaskManager>("MaskManager").Set("stateManager", stateManager);
        var sceneLoader = Loader();
        Add<GameManager>("GameManager")
            .Set("faceReceiver", face).Set("eventManager", eventManager).Set("maskManager", maskManager)
            .Set("stateManager", stateManager).Set("audioManager", PersistentAudio()).Set("sceneLoader", sceneLoader)
            .Set("continueButton", Button("Continue", null));

        var pauseMenu = Text("PauseMenu", "Paused").gameObject;
        var selectionMenu = Add<SelectionMenuController>("SelectionMenuController").Set("menuRoot", pauseMenu).Set("sceneLoader", sceneLoader);
        Button("Back", selectionMenu.BackToGame).transform.SetParent(pauseMenu.transform);
        Button("QuitToMenu", selectionMenu.QuitToMenu).transform.SetParent(pauseMenu.transform);
        pauseMenu.SetActive(false);
    }

    private static void Ending()
    {
        var presenter = Add<EndingPresenter>("EndingPresenter").Set("titleText", Text("Title")).Set("descriptionText", Text("Description")).Set("portraitImage", Add<Image>("Portrait"));
        Add<EndingManager>("EndingManager").Set("presenter", presenter)
            .Set("stressEnding", EndingData(EndingType.Stress, "Burnt Out", "The smile cracked under the weight of every day."))
            .Set("socialEnding", EndingData(EndingType.Social, "Lost in the Crowd", "You became whoever the room wanted you to be."))
            .Set("allEventsEnding", EndingData(EndingType.AllEvents, "Still Standing", "The week is over, and your own face is still there."));
        Add<EndingController>("EndingController").Set("audioManager", PersistentAudio());
        Add<EndingExitPrompt>("EndingExitPrompt").Set("sceneLoader", Loader()).Set("promptText", Text("Prompt"));
    }

    private static void DropdownSample()
    {
        var result = Text("Result");
        var withoutPlaceholder = Add<TMP_Dropdown>("WithoutPlaceholder");
        var withPlaceholder = Add<TMP_Dropdown>("WithPlaceholder");
        // -1 is the placeholder: nothing chosen yet.
        withPlaceholder.value = -1;
        var sample = Add<DropdownSample>("DropdownSample").Set("text", result)
            .Set("dropdownWithoutPlaceholder", withoutPlaceholder).Set("dropdownWithPlaceholder", withPlaceholder);
        Button("Submit", sample.OnButtonClick);
    }

    /// <summary>
    /// The AudioManager that persists from the menu, or null where the game was opened elsewhere.
    /// </summary>
    private static AudioManager PersistentAudio()
    {
        return AudioManager.Instance != null ? AudioManager.Instance : null;
    }

    private static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    private static TextMeshProUGUI Text(string name, string text = "")
    {
        var component = Add<TextMeshProUGUI>(name);
        component.text = text;
        return component;
    }

    private static Button Button(string name, UnityAction onClick)
    {
        var button = Add<Button>(name);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }

        return button;
    }

    private static SceneLoader Loader()
    {
        return Add<SceneLoader>("SceneLoader");
    }

    /// <summary>
    /// An object in the world with a sprite and a round collider.
    /// </summary>
    private static GameObject Place(string name, float x, float y, Sprite sprite, float radius)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y);
        gameObject.AddComponent<SpriteRenderer>().sprite = sprite;
        gameObject.AddComponent<CircleCollider2D>().radius = radius;
        return gameObject;
    }

    private static void MaskItem(MaskData data, float x)
    {
        Place(data.name, x, -3f, data.Icon, 0.5f).AddComponent<MaskItem>().Set("maskData", data);
    }

    private static MaskData Mask(string name)
    {
        return Asset<MaskData>(name, ("displayName", name), ("icon", new Sprite(name + "Icon")), ("facePortrait", new Sprite(name + "Face")));
    }

    private static EventData Event(string title, string description, CharacterData character, params EventData.EventMaskOutcome[] outcomes)
    {
        return Asset<EventData>(title, ("title", title), ("description", description), ("character", character), ("maskOutcomes", outcomes));
    }

    private static EventData.EventMaskOutcome Outcome(MaskData mask, float stress, float social)
    {
        return new EventData.EventMaskOutcome().Set("mask", mask).Set("stressDelta", stress).Set("socialDelta", social);
    }

    private static EndingData EndingData(EndingType type, string title, string description)
    {
        return Asset<EndingData>(title, ("endingType", type), ("title", title), ("description", description), ("portrait", new Sprite(type + "Ending")));
    }

    private static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        foreach (var (field, value) in fields)
        {
            asset.Set(field, value);
        }

        return asset;
    }
}

/*
 * Runs the game as a state machine. Each round clears the face, shows the next event, waits for a
 * mask to be attached, asks for confirmation, passes the mask and event to MaskManager, and shows
 * the result before checking for an ending. Control moves through EnterState, which can nest
 * (Event enters MaskSelect directly), and through AdvanceFromClick, which acts on whichever state
 * is waiting for the continue key or button. Stress and social values are sent to audio on each
 * StateManager change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Flow")]
    [SerializeField] private bool autoStart = true;
    [SerializeField] private bool clickToContinue = true;
    [SerializeField] private bool skipIntro = true;
    [SerializeField] private KeyCode continueKey = KeyCode.Space;

    [Header("Ending Thresholds")]
    [SerializeField] private float stressEndThreshold = 10f;
    [SerializeField] private float socialEndThreshold = 10f;

    [SerializeField] private FaceReceiver faceReceiver;
    [SerializeField] private EventManager eventManager;
    [SerializeField] private MaskManager maskManager;
    [SerializeField] private StateManager stateManager;
    [SerializeField] private AudioManager audioManager;
    [SerializeField] private VisualFeedbackManager visualFeedbackManager;
    [SerializeField] private SceneLoader sceneLoader;
    [SerializeField] private Button continueButton;

    public event Action GameStarted;
    public event Action GameEnded;
    public event Action<GameState> StateEntered;

    public enum GameState
    {
        MainMenu,
        Intro,
        Event,
        MaskSelect,
        Confirm,
        Result,
        Ending
    }

    private GameState state = GameState.MainMenu;
    private bool waitingForClick;
    private MaskItem pendingMask;
    private EventPresenter CurrentEventPresenter => eventManager?.Presenter;

    private void Awake()
    {
    }

    private void Start()
    {
        if (autoStart)
        {
            StartGame();
        }
    }

    private void OnEnable()
    {
        if (faceReceiver != null)
        {
            faceReceiver.MaskAttached += OnMaskAttached;
        }

        if (stateManager != null)
        {
            stateManager.StateChanged += OnStateChanged;
        }

        if (continueButton != null)
        {
            continueButton.onClick.AddListener(OnContinueRequested);
        }
    }

    private void OnDisable()
    {
        if (faceReceiver != null)
        {
            faceReceiver.MaskAttached -= OnMaskAttached;
        }

        if (stateManager != null)
        {
            stateManager.StateChanged -= OnStateChanged;
        }

        if (continueButton != null)
        {
            continueButton.onClick.RemoveListener(OnContinueRequested);
        }
    }

    private void OnStateChanged()
    {
        // Uses the assigned AudioManager if there is one and otherwise the persistent instance, so
        // audio follows state changes even when no reference is set.
        AudioManager audio = audioManager != null ? audioManager : AudioManager.Instance;
        if (audio == null || stateManager == null)
        {
            return;
        }

        audio.SetStress(stateManager.Stress);
        audio.SetSocial(stateManager.Social);
    }

    private void Update()
    {
        if (InputBlocker.IsBlocked)
        {
            return;
        }

        // In Confirm the player may take the mask back off; with no mask on the face, confirmation
        // is cancelled and mask selection resumes.
        if (state == GameState.Confirm)
        {
            MaskItem attached = faceReceiver != null ? faceReceiver.CurrentMask : null;
            if (attached == null)
            {
                waitingForClick = false;
                UpdateContinueButtonVisibility();
                EnterState(GameState.MaskSelect);
                return;
            }

            // If the pending mask has left the face, whichever mask is attached now becomes the
            // one to confirm.
            if (pendingMask == null || pendingMask.CurrentFace == null)
            {
                pendingMask = attached;
            }
        }

        if (!clickToContinue || !waitingForClick)
        {
            return;
        }

        if (Input.GetKeyDown(continueKey))
        {
            OnContinueRequested();
        }
    }

    public void StartGame()
    {
        GameStarted?.Invoke();
        stateManager?.Reset();
        audioManager?.ResetParameters();

        if (skipIntro)
        {
            EnterState(GameState.Event);
            return;
        }

        EnterState(GameState.Intro);
    }

    /// <summary>
    /// This public version only enters Ending and raises GameEnded; unlike the private overload it
    /// records no ending type and loads no scene.
    /// </summary>
    public void EndGame()
    {
        EnterState(GameState.Ending);
        GameEnded?.Invoke();
    }

    private void EndGame(EndingType type)
    {
        EnterState(GameState.Ending);
        // Stored statically so that EndingManager in the ending scene can read it.
        EndingContext.CurrentEndingType = type;
        GameEnded?.Invoke();

        if (sceneLoader != null)
        {
            sceneLoader.LoadEnding();
        }
    }

    private void EnterState(GameState newState)
    {
        state = newState;
        StateEntered?.Invoke(state);
        UpdateContinueButtonVisibility();

        switch (state)
        {
            case GameState.Intro:
                WaitForClick();
                break;

            case GameState.Event:
                pendingMask = null;
                faceReceiver?.ClearMask();
                // The face is cleared and the pending mask dropped before the next event, so each
                // round starts with the mask sent home.
                if (eventManager != null && eventManager.HasRemainingEvents)
                {
                    eventManager.NextEvent();
                    EnterState(GameState.MaskSelect);
                }
                else
                {
                    EndGame(EndingType.AllEvents);
                }
                break;

            case GameState.MaskSelect:
                break;

            case GameState.Confirm:
                WaitForClick();
                break;

            case GameState.Result:
                WaitForClick();
                break;

            case GameState.Ending:
                break;
        }
    }

    private void WaitForClick()
    {
        // With clickToContinue off, waiting states advance at once, so Confirm applies the
        // attached mask and Result moves on in the same call.
        if (clickToContinue)
        {
            waitingForClick = true;
            UpdateContinueButtonVisibility();
            return;
        }

        AdvanceFromClick();
    }

    private void OnContinueRequested()
    {
        // Presses are ignored when nothing is awaited; the flag is cleared before advancing
        // because the next state may set it again through WaitForClick.
        if (!waitingForClick)
        {
            return;
        }

        waitingForClick = false;
        UpdateContinueButtonVisibility();
        AdvanceFromClick();
    }

    private void UpdateContinueButtonVisibility()
    {
        if (continueButton == null)
        {
            return;
        }

        continueButton.gameObject.SetActive(waitingForClick);
    }

    private void AdvanceFromClick()
    {
        switch (state)
        {
            case GameState.Intro:
                EnterState(GameState.Event);
                break;

            case GameState.Confirm:
                // A mask removed between attaching and confirming sends the player back to
                // MaskSelect, and nothing is applied.
                if (pendingMask == null || pendingMask.CurrentFace == null)
                {
                    EnterState(GameState.MaskSelect);
                    break;
                }

                var presenter = CurrentEventPresenter;
                // The event fades out while MaskManager receives the mask; the fade is not waited
                // for before entering Result.
                presenter?.FadePortraitOut(presenter.PortraitFadeDuration);

                maskManager?.ApplyMask(pendingMask, eventManager != null ? eventManager.CurrentEvent : null);
                pendingMask = null;
                EnterState(GameState.Result);
                break;

            case GameState.Result:
                if (CheckEnding())
                {
                    EndGame(GetEndingType());
                    break;
                }

                EnterState(GameState.Event);
                break;
        }
    }

    private void OnMaskAttached(MaskItem mask)
    {
        // Masks attached in other states are ignored here, so only the first drop in a round leads
        // to Confirm; a swap during Confirm is picked up in Update.
        if (state != GameState.MaskSelect)
        {
            return;
        }

        pendingMask = mask;
        EnterState(GameState.Confirm);
    }

    private bool CheckEnding()
    {
        if (stateManager == null)
        {
            return false;
        }

        if (stateManager.Stress >= stressEndThreshold)
        {
            return true;
        }

        if (stateManager.Social >= socialEndThreshold)
        {
            return true;
        }

        // With looping events a non-empty pool never runs out, so only the thresholds can end the
        // game.
        if (eventManager != null && !eventManager.HasRemainingEvents)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Example with both thresholds at 10: stress 10 and social 12 give Stress because stress is
    /// checked first, while stress 4 and social 3 with no events left give AllEvents.
    /// </summary>
    private EndingType GetEndingType()
    {
        if (stateManager != null)
        {
            if (stateManager.Stress >= stressEndThreshold)
            {
                return EndingType.Stress;
            }

            if (stateManager.Social >= socialEndThreshold)
            {
                return EndingType.Social;
            }
        }

        return EndingType.AllEvents;
    }
}

/*
 * Keeps one persistent AudioManager that owns a single FMOD ambience event and drives two of its
 * parameters from game values. The event instance is created and started lazily by the first
 * SetStress, SetSocial or PlayMenuMusic call. From then on the ambienceStarted flag lets
 * ResetParameters and OnDestroy touch the instance. Values are clamped to 0–10 before they reach
 * FMOD.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [Header("FMOD")]
    [SerializeField] private FMODUnity.EventReference ambienceEvent;

    [SerializeField] private string stressParameter = "frequencyVar";
    [SerializeField] private string socialParameter = "noiseVar";

    private FMOD.Studio.EventInstance ambienceInstance;
    private bool ambienceStarted;
    private static AudioManager instance;

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject, so
        // only one ambience instance plays.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static AudioManager Instance => instance;

    public void SetBreathingIntensity(float t) { }
    public void SetAmbienceIntensity(float t) { }

    public void SetStress(float value)
    {
        EnsureAmbienceStarted();
        // Example: 12.5 is sent as 10 and -1 as 0, while the log line prints the value before
        // clamping.
        ambienceInstance.setParameterByName(stressParameter, Mathf.Clamp(value, 0f, 10f));
        Debug.Log($"AudioManager → {stressParameter}: {value:F2}");
    }

    public void SetSocial(float value)
    {
        EnsureAmbienceStarted();
        ambienceInstance.setParameterByName(socialParameter, Mathf.Clamp(value, 0f, 10f));
        Debug.Log($"AudioManager → {socialParameter}: {value:F2}");
    }

    public void ResetParameters()
    {
        // Before the first start there is no instance to reset, so this is a no-op.
        if (!ambienceStarted)
        {
            return;
        }

        ambienceInstance.setParameterByName(stressParameter, 0f);
        ambienceInstance.setParameterByName(socialParameter, 0f);
    }

    public void PlayMenuMusic()
    {
        EnsureAmbienceStarted();
        ResetParameters();
    }

    private void EnsureAmbienceStarted()
    {
        if (ambienceStarted)
        {
            return;
        }

        // With no event assigned nothing is created and the flag stays false, so each later call
        // tries again.
        if (ambienceEvent.IsNull)
        {
            return;
        }

        ambienceInstance = FMODUnity.RuntimeManager.CreateInstance(ambienceEvent);
        ambienceInstance.start();
        ambienceStarted = true;
    }

    private void OnDestroy()
    {
        if (!ambienceStarted || !ambienceInstance.isValid())
        {
            return;
        }

        // ALLOWFADEOUT lets the event's own fade finish, and release frees the instance once it
        // has stopped.
        ambienceInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        ambienceInstance.release();
        ambienceStarted = false;
    }

}

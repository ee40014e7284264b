/*
 * Plays menu music once when this object starts.
 */
using UnityEngine;

public class MainMenuMusicPlayer : MonoBehaviour
{
    [SerializeField] private AudioManager audioManager;

    private void Start()
    {
        audioManager?.PlayMenuMusic();
    }

    private void OnDestroy()
    {
    }
}

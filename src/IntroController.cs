/*
 * Starts menu music when the intro begins, and on continue resets audio parameters before loading
 * the game scene.
 */
using UnityEngine;

public class IntroController : MonoBehaviour
{
    [SerializeField] private SceneLoader sceneLoader;
    [SerializeField] private AudioManager audioManager;

    private void Start()
    {
        audioManager?.PlayMenuMusic();
    }

    public void ContinueToGame()
    {
        audioManager?.ResetParameters();
        sceneLoader?.LoadGame();
    }
}

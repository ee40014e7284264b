/*
 * On start, asks the assigned AudioManager to start ambience and zero its parameters.
 */
using UnityEngine;

public class EndingController : MonoBehaviour
{
    [SerializeField] private AudioManager audioManager;

    private void Start()
    {
        audioManager?.PlayMenuMusic();
    }
}

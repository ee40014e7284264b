/*
 * Main menu buttons: start shows a loading indicator and asks the scene loader for the intro
 * scene, while quit either exits the application or just logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [SerializeField] private SceneLoader sceneLoader;
    [SerializeField] private GameObject loadingIndicator;
    [SerializeField] private bool allowQuit = true;

    public void StartGame()
    {
        // The indicator is turned on before the load call, and this class never turns it off
        // again.
        SetLoading(true);
        sceneLoader?.LoadIntro();
    }

    public void QuitGame()
    {
        // With allowQuit off, quitting only logs and keeps the menu open.
        if (!allowQuit)
        {
            Debug.Log("Quit disabled from Main Menu during development. Returning to menu.");
            return;
        }

        Debug.Log("MainMenuController: quit requested");
        Application.Quit();
    }

    private void SetLoading(bool active)
    {
        if (loadingIndicator != null)
            loadingIndicator.SetActive(active);
    }
}

/*
 * Central scene switching: each public method loads one scene whose name is set in the inspector,
 * and QuitGame closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// These names are passed straight to SceneManager.LoadScene, so each must match a scene
    /// included in the build.
    /// </summary>
    [SerializeField] private string mainMenuSceneName = "Menu";
    [SerializeField] private string introSceneName = "Intro";
    [SerializeField] private string gameSceneName = "Game";
    [SerializeField] private string endingSceneName = "Ending";

    public void LoadMainMenu()
    {
        LoadScene(mainMenuSceneName);
    }

    public void LoadGame()
    {
        LoadScene(gameSceneName);
    }

    public void LoadIntro()
    {
        LoadScene(introSceneName);
    }

    public void LoadEnding()
    {
        LoadScene(endingSceneName);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    private void LoadScene(string sceneName)
    {
        // A blank name in the inspector turns that load into a silent no-op.
        if (string.IsNullOrEmpty(sceneName))
        {
            return;
        }

        SceneManager.LoadScene(sceneName);
    }
}

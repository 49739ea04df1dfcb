/*
 * Wraps Unity scene loading (by name, build index or next index) and quitting in one shared
 * instance that is created eagerly. It is a plain class, not a component, so it needs no scene
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager
{
    private static readonly LevelManager instance = new LevelManager();

    public static LevelManager Instance
    {
        get { return instance; }
    }

    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void LoadLevel(int levelIndex)
    {
        SceneManager.LoadScene(levelIndex);
    }

    public void QuitRequest()
    {
        Application.Quit();
    }

    public void LoadNextLevel()
    {
        // Loads the scene after the active one in build order. For example, active index 2 loads
        // index 3.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}

/*
 * Loads a scene in the background while filling a UI slider. It loads either a named scene, which
 * it also records in AppState, or the last recorded one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AsyncLoader : MonoBehaviour
{
    public Slider progressBar;

    public void LoadAsynchronously(string levelName)
    {
        StartCoroutine(AsynchronousLoad(levelName));
        AppState.Instance.sceneToLoad = levelName;
        progressBar.gameObject.SetActive(true);
        progressBar.value = 0;
    }

    public void LoadLastSceneAsynchronously()
    {
        StartCoroutine(AsynchronousLoad(AppState.Instance.sceneToLoad));
        progressBar.gameObject.SetActive(true);
        progressBar.value = 0;
    }

    IEnumerator AsynchronousLoad(string levelName)
    {
        // Waits one frame, so the caller finishes showing and resetting the slider before loading
        // starts.
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(levelName);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress / .9f);
            // Unity holds progress at 0.9 while activation is blocked, so dividing by 0.9 maps it
            // onto 0..1; for example, 0.45 shows as 0.5.
            progressBar.value = progress;

            // Loading completed
            if (ao.progress == .9f)
            {
                // Activation is allowed only once loading reaches 0.9. After that isDone turns
                // true and the loop ends.
                ao.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}

/*
 * Keeps one canvas of menu background sketches alive across scene loads. The first instance
 * becomes Instance, and later ones destroy their own game object. After each scene load, the
 * canvas's world camera is pointed at a camera found in the new scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuBackgroundSketches : MonoBehaviour
{
    public static MenuBackgroundSketches Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnNewSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnNewSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnNewSceneLoaded;
    }

    void OnNewSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Canvas myCanvas = GetComponent<Canvas>();
        myCanvas.worldCamera = Camera.FindObjectOfType<Camera>();
    }
}

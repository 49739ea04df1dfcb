/*
 * Keeps one manager alive across scene loads and exposes calls for fetching a name, sharing and
 * logging out. OnNameFetchResult reports a fetched name to listeners, and fbname holds the name.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Our custom FB manager
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance;

    /// <summary>
    /// Listeners receive whether the fetch succeeded, along with the name.
    /// </summary>
    public delegate void NameFetchResult(bool nameFetchSuccessful, string name);
    public event NameFetchResult OnNameFetchResult;

    public string fbname = string.Empty;

    /// <summary>
    /// The first instance to wake becomes Instance; a later one destroys its own GameObject.
    /// </summary>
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

        // Init
        Initialize();
    }


    public void Initialize()
    {
    }

    #region FacebookMethods

    private void InitCallback()
    {
    }

    IEnumerator ReCheckLoggedInState()
    {
        // Waits one second before finishing.
        yield return new WaitForSeconds(1);
    }

    public void FetchName()
    {

        if (Debug.isDebugBuild)
        {
            Debug.Log("FB - FetchName triggered. Checking if FB.IsInitialized");
        }
    }

    private void OnLogIn()
    {
    }

    private void ReadNameCallback()
    {
    }

    public void Share(string _title, string _body, string _redirectURL, string _photoURL)
    {
    }


    private void OnShare()
    {
    }

    public void LogOut()
    {
    }

    #endregion
}

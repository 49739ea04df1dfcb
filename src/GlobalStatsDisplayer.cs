/*
 * Keeps one persistent instance that downloads global stats every ten minutes and extrapolates
 * them each second in between. On every scene change or finished download, it restarts a loop that
 * feeds random stat messages into the scene's feed slots. Later instances destroy themselves in
 * Awake. CheckToShowGlobalNews starts the update loop once and only starts showing once verified
 * data and at least one slot exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalStatsDisplayer : MonoBehaviour
{
    public static GlobalStatsDisplayer Instance;

    private List<GlobalStatsFeedSlot> _feedSlots;
    private GlobalStatsData _currentStatsData;
    private IEnumerator _currentShowCoroutine;
    private IEnumerator _currentUpdateCoroutine;
    /// <summary>
    /// With -610, the update loop's first tick at about one second finds 1 - (-610) = 611 seconds
    /// elapsed, which is over the 600 limit.
    /// </summary>
    private float _lastStatsDownloadTime = -610;

	// Use this for initialization
	void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
	}

    private void Init()
    {
        DontDestroyOnLoad(gameObject);
        // Only the kept instance subscribes, so each scene change triggers one check.
        SceneManager.activeSceneChanged += OnSceneChanged;
        _feedSlots = new List<GlobalStatsFeedSlot>();
    }

    private void DownloadStatsData()
    {
        StartCoroutine(CoR_DownloadStatsData());
    }

    private IEnumerator CoR_DownloadStatsData()
    {
        if (Debug.isDebugBuild) Debug.Log("GLOBAL STATS DISPLAYER: Downloading data from server... ");
        // Stamped before the request, so a slow or failed download is not retried on the next
        // one-second tick but only after another ten minutes.
        _lastStatsDownloadTime = Time.time;

        using (UnityWebRequest request = UnityWebRequest.Get(AppModel.GlobalStatsGETUri))
        {
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                if (Debug.isDebugBuild) Debug.Log("GLOBAL STATS DISPLAYER: error while downloading data: " + request.error);
            }
            else
            {
                if (Debug.isDebugBuild) Debug.Log("Received data from server: " + request.downloadHandler.text);

                // The first data object is kept only if it parsed fully; otherwise the next
                // download builds a new one. Later downloads update the same object in place.
                if (_currentStatsData == null)
                {
                    GlobalStatsData data = new GlobalStatsData(request.downloadHandler.text);
                    if (data.DataVerified)
                    {
                        _currentStatsData = data;
                    }
                }
                else
                {
                    _currentStatsData.UpdateDataServer(request.downloadHandler.text);
                }
            }

            // Runs after success or failure alike, restarting the show loop with a fresh shuffle.
            CheckToShowGlobalNews();
        }

    }

    void OnSceneChanged(Scene previousScene, Scene newScene)
    {
        if (Debug.isDebugBuild) Debug.Log("GLOBAL STATS DISPLAYER: Scene changed received");
        CheckToShowGlobalNews();
    }

    void CheckToShowGlobalNews()
    {
        if (_currentShowCoroutine != null)
        {
            StopCoroutine(_currentShowCoroutine);
        }

        // The update loop drives the downloads: the first at its first tick, then every 10
        // minutes.
        if (_currentUpdateCoroutine == null)
        {
            _currentUpdateCoroutine = CoR_UpdateStatsData();
            StartCoroutine(_currentUpdateCoroutine);
        }

        if (_currentStatsData == null)
        {
            if (Debug.isDebugBuild) Debug.Log("CurrentStatsData is null");
            return;
        }

        if (!_currentStatsData.DataVerified)
        {
            if(Debug.isDebugBuild) Debug.Log("Data is not verified");
            return;
        }

        _feedSlots.Clear();
        // Slots are looked up again on each check, since this object outlives the scene whose
        // slots it found before.
        _feedSlots = FindObjectsOfType<GlobalStatsFeedSlot>().ToList();
        if (_feedSlots.Count <= 0)
        {
            if (Debug.isDebugBuild) Debug.Log("Feed slots count to small");
            return;
        }

        _currentShowCoroutine = CoR_ShowGlobalNews();
        StartCoroutine(_currentShowCoroutine);
    }

    /// <summary>
    /// Every one to two seconds, visits the next slot of the shuffled list in turn. An idle slot
    /// gets a stat of the current type with three random durations, and the type then advances
    /// through 0 to 4. A busy slot is skipped without advancing the type, so the due type goes to
    /// the next free slot.
    /// </summary>
    IEnumerator CoR_ShowGlobalNews()
    {
        if (Debug.isDebugBuild) Debug.Log("Starting to show global data feeds");
        MyTools.ShuffleInPlace(_feedSlots);

        int currentSlotIndex = 0;
        int currentType = 0;

        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));

            if (currentSlotIndex >= _feedSlots.Count)
            {
                currentSlotIndex = 0;
            }
            if (currentType > 4)
            {
                currentType = 0;
            }

            if (!_feedSlots[currentSlotIndex].IsShowingText)
            {
                _feedSlots[currentSlotIndex].ShowStatFeed(new GlobalStatsFeedShowConfig(currentType, _currentStatsData, UnityEngine.Random.Range(1f, 2f),UnityEngine.Random.Range(2f,5f), UnityEngine.Random.Range(3f,5f)) );
                currentType++;
            }

            currentSlotIndex++;
        }
    }

    IEnumerator CoR_UpdateStatsData()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (_currentStatsData != null)
            {
                // Adds one second's share of each daily delta per tick, keeping the shown numbers
                // moving between downloads.
                _currentStatsData.UpdateDataLocal(1f);
            }

            if (Time.time - _lastStatsDownloadTime > 60f * 10f) //every 10 minutes
            {
                DownloadStatsData();
            }
        }
    }
}

/*
 * Parses a dash-separated string of eight numbers: a value and a daily-change pair for each of the
 * casualties, saved, exploded and defused counts. It extrapolates those values over time between
 * server refreshes. The public counts floor the running floats. DataVerified tells callers whether
 * a full parse has succeeded, and local updates do nothing until one has.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class GlobalStatsData
{
    /// <summary>
    /// -1 means not yet computed; the first local update sets it to 1 / 86400, the fraction of a
    /// day per second.
    /// </summary>
    private float _deltaConstantMultiplier = -1;

    public GlobalStatsData(string dataAsText)
    {
        string[] dataArray = dataAsText.Split(new[] { '-' });
        if (dataArray.Length <= 0)
        {
            DataVerified = false;
            if (Debug.isDebugBuild) Debug.LogWarning("Could not load global stats data - incorect data string");
            return;
        }

        // Fields come in a fixed order, value then daily delta for each stat. Fewer than eight
        // parts, or a non-numeric part, throws an exception that is caught below and leaves
        // DataVerified false. Extra parts are ignored.
        try
        {
            _casulties = float.Parse(dataArray[0]);
            _casultiesDailyDelta = float.Parse(dataArray[1]);
            _saved = float.Parse(dataArray[2]);
            _savedDailyDelta = float.Parse(dataArray[3]);
            _exploded = float.Parse(dataArray[4]);
            _explodedDailyDelta = float.Parse(dataArray[5]);
            _defused = float.Parse(dataArray[6]);
            _defusedDailyDelta = float.Parse(dataArray[7]);
            DataVerified = true;
        }
        catch (Exception e)
        {
            DataVerified = false;
            if (Debug.isDebugBuild) Debug.LogWarning("Could not load global stats data - " + e.Message);
        }
    }

    public bool DataVerified { get; private set; }

    public int Casulties
    {
        get
        {
            // Flooring hides the fractional growth from local updates until a whole unit has built
            // up.
            return Mathf.FloorToInt(_casulties);
        }
    }

    private float _casulties { get; set; }
    private float _casultiesDailyDelta { get; set; }

    public int Saved
    {
        get
        {
            return Mathf.FloorToInt(_saved);
        }
    }

    private float _saved { get; set; }
    private float _savedDailyDelta { get; set; }

    public int Exploded
    {
        get
        {
            return Mathf.FloorToInt(_exploded);
        }
    }

    private float _exploded { get; set; }
    private float _explodedDailyDelta { get; set; }

    public int Defused
    {
        get
        {
            return Mathf.FloorToInt(_defused);
        }
    }
    private float _defused { get; set; }
    private float _defusedDailyDelta { get; set; }

    public void UpdateDataLocal(float timeDelta)
    {
        if (!DataVerified)
        {
            if(Debug.isDebugBuild) Debug.Log("Trying to update invalid data. Aborting");
            return;
        }
        if (_deltaConstantMultiplier == -1)
        {
            _deltaConstantMultiplier = 1f / (60f * 60f * 24f);//60 seconds ina minute, 60 minute in an hour, 24 hours in a day
        }
        // Each stat grows by dailyDelta / 86400 per second of timeDelta. A daily delta of 8640
        // adds 0.1 per one-second call, so ten calls raise the floored count by one.
        _casulties += (_casultiesDailyDelta * _deltaConstantMultiplier) * timeDelta;
        _saved += (_savedDailyDelta * _deltaConstantMultiplier) * timeDelta;
        _exploded += (_explodedDailyDelta * _deltaConstantMultiplier) * timeDelta;
        _defused += (_defusedDailyDelta * _deltaConstantMultiplier) * timeDelta;

    }

    public void UpdateDataServer(string serverData)
    {
        string[] dataArray = serverData.Split(new[] { '-' });
        if (dataArray.Length <= 0)
        {
            if(Debug.isDebugBuild) Debug.LogWarning("Update data incorect");
            return;
        }

        // A successful parse marks the data verified; a failed one leaves DataVerified as it was.
        try
        {
            _casulties = float.Parse(dataArray[0]);
            _casultiesDailyDelta = float.Parse(dataArray[1]);
            _saved = float.Parse(dataArray[2]);
            _savedDailyDelta = float.Parse(dataArray[3]);
            _exploded = float.Parse(dataArray[4]);
            _explodedDailyDelta = float.Parse(dataArray[5]);
            _defused = float.Parse(dataArray[6]);
            _defusedDailyDelta = float.Parse(dataArray[7]);
            DataVerified = true;
        }
        catch (Exception e)
        {
            if (Debug.isDebugBuild) Debug.LogWarning("Could not load global stats data - " + e.Message);
        }
    }
}

/*
 * Measures the defuse time as seconds since level load between StartTimer and
 * StopTimerAndRecordScore, and stores the difference in AppState.lastDefuseTime.
 */
using UnityEngine;

public class DefuseTimer : MonoBehaviour
{
    float coverRemoveTime;

    public void StartTimer()
    {
        coverRemoveTime = Time.timeSinceLevelLoad;

		if(Debug.isDebugBuild)
			Debug.Log("Level Timer started. Cover removed at: "+coverRemoveTime.ToString());
    }

    public void StopTimerAndRecordScore()
    {
        // If StartTimer never ran, coverRemoveTime is 0, so the recorded time is the whole time
        // since level load.
        AppState.Instance.lastDefuseTime = Time.timeSinceLevelLoad - coverRemoveTime;

		if (Debug.isDebugBuild)
			Debug.Log("Level Timer Stoped at: " + Time.timeSinceLevelLoad.ToString () + " defuse time: " + AppState.Instance.lastDefuseTime.ToString ());
    }
}

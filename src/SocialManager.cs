/*
 * Keeps a single persistent SocialManager in Instance across scene loads. Its callbacks log, in
 * debug builds only, whether user authentication and score reporting succeeded.
 */
using UnityEngine;

/// <summary>
/// This class is not used at the moment. 
/// There are plans to include principles of social media integration in the next versions.
/// </summary>
public class SocialManager : MonoBehaviour
{
	void Start () {
		
	}
       
    public static SocialManager Instance = null;

    /// <summary>
    /// The first instance to wake claims Instance. A later copy destroys its own GameObject, so
    /// loading a scene that holds another copy keeps the original.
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
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Social: user authenticated");
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Social: failed to authenticate user");
            }
        }
    }


    public void ReportNewScore(string leaderBoardID, int newScore)
    {
    }

    public void ReportNewTime(string leaderBoardID,float time)
    {
    } 

    void ReportNewScoreCallback(bool success)
    {
        if (success)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Social: new score reported successfully");
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Social: new score faild to report");
            }
        }
    }

    public void ShowHighScores(string leaderboardID)
    {
    }   
}

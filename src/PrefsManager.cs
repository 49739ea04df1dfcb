/*
 * Stores the game's saved progress through PersistentData under fixed string keys. These cover an
 * unlock marker, saved and lost civilian totals, a best defuse time per difficulty, games won and
 * started, and the games-won count at the last review prompt. Setters reject out-of-range values
 * and only log, leaving the stored value unchanged. Getters return a default while nothing is
 * stored. Existing saves live under these key strings, so changing one means earlier values are no
 * longer found.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// Global manager for player prefs. Uses persistenData class
/// </summary>
public class PrefsManager : MonoBehaviour
{
    private const string FULL_UNLOCKED_KEY = "fullUnlocked";    
    private const string TOTAL_SAVED_KEY = "totalSaved";
    private const string TOTAL_LOST_KEY = "totalLost";

    private const string BEST_NORMAL_DEFUSE_TIME_KEY = "normalTime";
    private const string BEST_CHALLANGE_DEFUSE_TIME_KEY = "challangeTime";
    private const string BEST_EXPERT_DEFUSE_TIME_KEY = "expertTime";

    private const string TOTAL_GAMES_WON_KEY = "gamesWon";
    private const string LAST_REVIEW_GAMES_WON_KEY = "gamesWonOnLastReview";

    private const string TOTAL_GAMES_STARTED_KEY = "gamesStarted";

    public static void ResetAllPlayerPrefs()
    {
        PersistentData.DeleteAll();
    }

    /// <summary>
    /// Unlocking stores the password hashed with the device identifier, so the saved value only
    /// matches on this device with this password. Locking stores a fixed marker instead.
    /// </summary>
    public static void SetFullUnlocked(bool isUnlocked, string password)
    {
        if (isUnlocked)
        {
            PersistentData.SetString(FULL_UNLOCKED_KEY, MyTools.HashFromUDID(password));
        }
        else if (!isUnlocked)
        {
            PersistentData.SetString(FULL_UNLOCKED_KEY, "notUlocked");          
        }
    }

    public static bool GetFullUnlocked(string password)
    {
        string resolvedKey = PersistentData.GetString(FULL_UNLOCKED_KEY, "notUnlocked");

        // Recomputes the hash and compares ordinally. A stored marker or the default string never
        // matches, because a hash is 64 hex digits.
        if (string.Equals(resolvedKey, MyTools.HashFromUDID(password)))
        {
            return true;
        }
        else
        {
            return false;
        }       
    }

    /// <summary>
    /// Sets the total of saved civilians
    /// </summary>
    /// <param name="newSavedCiviliansCount"></param>
    public static void SetTotalSavedCivilians(int newSavedCiviliansCount)
    {
        // Zero is stored. A negative count is logged in debug builds only and leaves the saved
        // total as it was. The value replaces the total, so the caller adds to the old count
        // itself.
        if (newSavedCiviliansCount >= 0)
        {
            PersistentData.SetInt(TOTAL_SAVED_KEY, newSavedCiviliansCount);
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Trying to set negative value of saved civilians (can only be >= 0)");
            }
        }
    }

    public static int GetTotalSavedCivilians()
    {
        return PersistentData.GetInt(TOTAL_SAVED_KEY, 0);
    }

    /// <summary>
    /// Sets the total of lost civilians
    /// </summary>
    /// <param name="newLostCiviliansCount"></param>
    public static void SetTotalLostCivilians(int newLostCiviliansCount)
    {
        // Same rules as the saved-civilians setter.
        if (newLostCiviliansCount >= 0)
        {
            PersistentData.SetInt(TOTAL_LOST_KEY, newLostCiviliansCount);
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Trying to set negative value of lost civilians (can only be >= 0)");
            }
        }
    }

    public static int GetTotalLostCivilians()
    {
        return PersistentData.GetInt(TOTAL_LOST_KEY, 0);
    }



    public static void SetBestTime(TimeDifficulty difficulty, float time)
    {
        // The time is written without comparing it to the stored best, so the caller decides
        // whether it is better. Rejecting 0 and below lets a 0 from GetBestTime mean no time yet.
        if (time > 0f)
        {
            switch (difficulty)
            {
                // Beginner is stored under the normalTime key and Normal under challangeTime. A
                // difficulty outside these three cases writes nothing.
                case TimeDifficulty.Beginner:
                    PersistentData.SetFloat(BEST_NORMAL_DEFUSE_TIME_KEY, time);
                    break;
                case TimeDifficulty.Normal:
                    PersistentData.SetFloat(BEST_CHALLANGE_DEFUSE_TIME_KEY, time);
                    break;
                case TimeDifficulty.Expert:
                    PersistentData.SetFloat(BEST_EXPERT_DEFUSE_TIME_KEY, time);
                    break;
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Defuse time value cannot be negative or 0");
            }
        }
    }

    public static float GetBestTime(TimeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case TimeDifficulty.Beginner:
                return PersistentData.GetFloat(BEST_NORMAL_DEFUSE_TIME_KEY, 0f);
            case TimeDifficulty.Normal:
                return PersistentData.GetFloat(BEST_CHALLANGE_DEFUSE_TIME_KEY, 0f);
            case TimeDifficulty.Expert:
                return PersistentData.GetFloat(BEST_EXPERT_DEFUSE_TIME_KEY, 0f);
            default:
                // An unmatched difficulty reads as 0, the same as no recorded time.
                return 0f;
        }       
    }




    public static void SetTotalGamesWonCount(int newGameWonCount)
    {
        if(newGameWonCount >= 0)
        {
            PersistentData.SetInt(TOTAL_GAMES_WON_KEY, newGameWonCount);
        }
        else
        {
            // Unlike the civilian setters, these counters report a negative value with
            // LogException in every build, not only in debug builds.
            Debug.LogException(new System.Exception("Trying to set negative value of games won count (can only be >= 0)"));
        }
    }

    public static int GetTotalGamesWonCount()
    {
        return PersistentData.GetInt(TOTAL_GAMES_WON_KEY, 0);
    }



    public static void SetLastReviewAskWonCount(int newCount)
    {
        if(newCount >= 0)
        {
            PersistentData.SetInt(LAST_REVIEW_GAMES_WON_KEY, newCount);
        }
        else
        {
            Debug.LogException(new System.Exception("Trying to set negative value of last review ask count (can only be >= 0)"));
        }
    }

    public static int GetLastReviewAskWonCount()
    {
        // Defaults to -1, a value the setter never stores. This lets callers tell "no prompt
        // recorded" from a prompt recorded at 0 wins.
        return PersistentData.GetInt(LAST_REVIEW_GAMES_WON_KEY, -1);
    }



    public static void SetTotalGamesStartedCount(int newGamesStartedCount)
    {
        if(newGamesStartedCount >= 0)
        {
            PersistentData.SetInt(TOTAL_GAMES_STARTED_KEY, newGamesStartedCount);
        }
        else
        {
            Debug.LogException(new System.Exception("Trying to set negative value of games started (can only be >= 0)"));
        }
    }

    public static int GetTotalGamesStartedCount()
    {
        return PersistentData.GetInt(TOTAL_GAMES_STARTED_KEY, 0);
    }

}

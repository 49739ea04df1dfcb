using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks winners for a store rating on mobile and tvOS, at most once per win count.
/// </summary>
public class WinRateUsController : MonoBehaviour
{
    public RatingPopup rateForRewardPopup;

    // Start is called before the first frame update
    void Start()
    {
        if (!ReviewSystemAvailable())
        {
            return;
        }

        if (!ReviewShouldPopUp())
        {
            return;
        }

        // good enough place to send this event
        GameStats.SendCustomEvent("ratingPopupAutoOpened");
        // The win count is stored before the popup opens, so reopening the scene at the same count
        // does not ask again.
        PrefsManager.SetLastReviewAskWonCount(PrefsManager.GetTotalGamesWonCount());
        OpenCorrectPopup();
    }

    bool ReviewSystemAvailable()
    {
        // Nothing is shown once the player has reviewed or before the first win.
        if (PersistentData.GetBool("wasReviewed", false) || PrefsManager.GetTotalGamesWonCount() < 1)
        {
            return false;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.tvOS)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    bool ReviewShouldPopUp()
    {
        int totalGamesWonCount = PrefsManager.GetTotalGamesWonCount();
        int lastReviewAskWonCount = PrefsManager.GetLastReviewAskWonCount();

        if (totalGamesWonCount == 0)
        {
            return false;
        }

        // Fully unlocked games never get the popup.
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            return false;
        }

        // we have done 1, 5, 9, 13 ... wins in total
        // AND 
        // we have not asked at this win count yet
        if ((totalGamesWonCount - 1) % 4 == 0 && totalGamesWonCount != lastReviewAskWonCount
            || (totalGamesWonCount > lastReviewAskWonCount && totalGamesWonCount < 4)) //we show the first prompt after the first win
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returning to the app after the review flag is set closes the open popup.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            if (PersistentData.GetBool("wasReviewed", false))
            {
                AppState.Instance.reviewJustAskedFor = true;
                StartCoroutine(CoR_BackFromReview());
            }
        }
    }
    IEnumerator CoR_BackFromReview()
    {
        // Waiting one frame lets the popup finish its own focus handling before it is closed.
        yield return new WaitForEndOfFrame();
        if (rateForRewardPopup.isVisible)
        {
            rateForRewardPopup.ClosePopup(false);
        }
    }
    /// <summary>
    /// Only FreeNoReview shows the reward popup; other unlock states show nothing.
    /// </summary>
    void OpenCorrectPopup()
    {
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FreeNoReview)
        {
            rateForRewardPopup.ShowPopup();
        }
        else
        {
            return;
        }
    }
}

/*
 * Sets the persistent review flag, sends an analytics event, then opens the review URL from
 * AppModel.
 */
using UnityEngine;

public class GiveReviewButton : MonoBehaviour {

	void ActionTriggered () {
		UnlockReward();
		GameStats.SendCustomEvent("reviewGiven");
		OpenReviewPage();
    }

	void OpenReviewPage() {
		Application.OpenURL(AppModel.Instance.ReviewURL());
	}

	void UnlockReward() {
		PersistentData.SetBool("wasReviewed", true);
	}
}

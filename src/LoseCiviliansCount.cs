/*
 * On start, adds this round's savedOrKilledCivilians count to the persisted total of lost
 * civilians.
 */
using UnityEngine;

public class LoseCiviliansCount : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		int currentCount = PrefsManager.GetTotalLostCivilians();
		
		PrefsManager.SetTotalLostCivilians(AppState.Instance.savedOrKilledCivilians + currentCount);
	}
}

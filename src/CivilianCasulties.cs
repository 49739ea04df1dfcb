/*
 * Shows a falling civilian count for a venue by putting the number into a localized text at its
 * #NUMBER# marker. CivilianSetup picks random start and end counts. While isStartingStoryVisible
 * is true, Update drains the count smoothly each frame. After that, UpdateEvacRate runs once per
 * second when the venue allows evacuation, picks a new rate and subtracts whole steps until the
 * final count is reached.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class CivilianCasulties : MonoBehaviour {

	public TextMeshProUGUI killCountText;
	private string rawText = string.Empty;
	public bool isStartingStoryVisible;
	public float remainingCivilians;
	public float startingCivilians;
	public float currentEvacRate;
	public LocalizedString _civlianCountTerm;

	private int finalCivCasulties;

	private Venue currentVenue;

	public void CivilianSetup (Venue _currentVenue) {
		currentVenue = _currentVenue;
		remainingCivilians = Random.Range(currentVenue.MinStartCivilians, currentVenue.MaxStartCivilians);
		startingCivilians = remainingCivilians;
        
        rawText = _civlianCountTerm;
        
		DisplayKillCountText();
		// The floor is drawn around the venue minimum; for MinEndCivilians 100 this is the integer
		// Random.Range(50, 150), which returns 50 to 149.
		finalCivCasulties = Random.Range((int)(currentVenue.MinEndCivilians * 0.5f), (int)(currentVenue.MinEndCivilians * 1.5f));

		if (currentVenue.EvacuationAllowed) {
			InvokeRepeating("UpdateEvacRate", 3, 1.0f);
		}
		isStartingStoryVisible = true;
	}

	private void UpdateEvacRate () {
		currentEvacRate = Random.Range((int)(currentVenue.AverageEvacuationRate * 0.5f), (int)(currentVenue.AverageEvacuationRate * 1.5f));

		if (!isStartingStoryVisible) {
			
			remainingCivilians = ((int)remainingCivilians - currentEvacRate);
			
			if(remainingCivilians <= finalCivCasulties){
				CancelInvoke();
				remainingCivilians = finalCivCasulties;
			}
			DisplayKillCountText();
			
		} 
	}

	private void DisplayKillCountText () {
		int rounded = (int)remainingCivilians;
		killCountText.text = rawText.Replace(@"#NUMBER#", rounded.ToString());
	}

	private void Update () {
		if (isStartingStoryVisible) {
			// currentEvacRate stays 0 until the first UpdateEvacRate call three seconds in, so the
			// count holds still until then.
			remainingCivilians -= currentEvacRate * Time.deltaTime;
			remainingCivilians = Mathf.Clamp(remainingCivilians, finalCivCasulties, 1000000);
			DisplayKillCountText();
		}
	}
}

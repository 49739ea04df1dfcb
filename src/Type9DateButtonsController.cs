/*
 * Checks the date digits against the target date and disarms the module when they match; it also
 * fades the digits in and out.
 */
using System.Collections;
using System.Collections.Generic;
using Rnd = UnityEngine.Random;
using UnityEngine;

public class Type9DateButtonsController : MonoBehaviour {

	public Module myModule;
	public T09_DatePicker[] datePickers;
	public SpriteRenderer[] dateDigits;
	public Type9MainDoor mainDoor;

	int[] correctDate;
	#region Correct Date Controller
	public void SetUpCorrectDate( int[] _correctDate ) {
		correctDate = _correctDate;
	}

	public void CheckCorrectDateSet() {
		// This needs to be called first to make sure the value is updated
		if( CorrectDateSet() ) {
			StartCoroutine(DisarmModule());
		}
	}

	/// <summary>
	/// Waits a second and checks again, so a date passed through briefly while stepping does not
	/// disarm.
	/// </summary>
	IEnumerator DisarmModule() {
		yield return new WaitForSeconds(1);
		// Just incase
		if( CorrectDateSet() ) {
			myModule.ResolveDisarm(true);
			// With fewer than five input sources, the digits fade out and the door closes after
			// the delays below.
			if( AppModel.Instance.NoOfInputSources() < 5 ) {
				StartCoroutine( CloseDoor() );
			}
		}
	}

	// Click to close
	IEnumerator CloseDoor() {
		yield return new WaitForSeconds(0.4f);
		TurnOffAllDigits();
		yield return new WaitForSeconds(2f);
		mainDoor.Close();
	}

	bool CorrectDateSet() {
		for( int i = 0; i < datePickers.Length; i++ ) {
			// correctDate needs an entry for every picker.
			if( datePickers[i].currentDigitIndex != correctDate[i] ) {
				return false;
			}
		}
		return true;
	}
	#endregion

	#region digits Control
	public void SetDigitsActive( bool isActive ) {
		if( isActive ) {
			TurnOnAllDigits();
			// If finger input, needs a check for empty date
			CheckCorrectDateSet();
		}
		else {
			TurnOffAllDigits();
		}
	}

	void TurnOnAllDigits() {
		int[] randomIndexOrder = MyTools.InitializeIntArrayAndShuffle(4);
		float baseDelay = 0.9f;
		for( int i = 0; i < datePickers.Length; i++ ) {
			// Assumes four pickers, lit in random order; the i-th delay is 0.9 s plus i times 0.2
			// to 0.4 s, e.g. 1.5 s for i = 2 at 0.3.
			datePickers[randomIndexOrder[i]].TurnOnDigit( baseDelay + i * Rnd.Range(0.2f, 0.4f) );
		}
	}

	void TurnOffAllDigits() {
		foreach( T09_DatePicker digit in datePickers ) {
			digit.TurnOffDigit();
		}
	}
	#endregion
}

using System.Collections;
using TMPro;
using UnityEngine;

// The timer in helper's pocket that informs how much time Save will give him till he gets the information about explosion
public class HelperTimer : MonoBehaviour {

    public TextMeshProUGUI frontDigits;//the forst two digits 
    public TextMeshProUGUI backDigits;//the last second digits

    Animator anim;//transitions between displaing values

	void Start () {
        // The serialized references are overwritten by children 1 and 2, so child order must
        // match.
        frontDigits = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        backDigits = transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        anim = GetComponent<Animator>();
	}

    public void DisplayHelperTime(int frontValue, int backValue)//update numbers, display numebrs
    {
        frontDigits.text = ToDisplay(frontValue);
        backDigits.text = ToDisplay(backValue);
    }

    /// <summary>
    /// Only a leading zero is added; negatives and values over 99 are printed unchanged, e.g. 7
    /// gives "07".
    /// </summary>
    string ToDisplay(int value)//convert numbers into string, add 0 as first character if number has one digit and is singular e.g. s to 02
    {
        string s = string.Empty;

        if(value < 10)
        {
            s = "0" + value.ToString();
        }
        else
        {
            s = value.ToString();
        }

        return s;
    }

    public void Enable(float delay)//custom switching on
    {
        StartCoroutine(EnableDelayed(delay));
    }

    IEnumerator EnableDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Clearing the opposing triggers stops a queued disable or blink from firing right after
        // enable.
        anim.SetTrigger("enable");
        anim.ResetTrigger("disable");
        anim.ResetTrigger("blink");
    }

    public void Disable()//custom switching off
    {
        // Stopping coroutines cancels a pending delayed enable so it cannot override this disable.
        StopAllCoroutines();
        anim.SetTrigger("disable");
        anim.ResetTrigger("enable");
    }

    public void Blink() // called on every second difference when counting down to explosion
    {
        anim.SetTrigger("blink");
    }

    public void SetDigitsEnalrged(bool setEnlarged)//called on module disarmed (enlarge = true) and after robo speech (enlarge = false)
    {
        anim.ResetTrigger("blink");

        if (setEnlarged)
        {
            anim.SetBool("largeDigits", true);
        }
        else if (!setEnlarged)
        {
            anim.SetBool("largeDigits", false);
        }
    }
}

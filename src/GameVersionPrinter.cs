/*
 * Writes the application version, in bold, into this object's TextMeshPro text at start, if that
 * component exists.
 */
using TMPro;
using UnityEngine;

public class GameVersionPrinter : MonoBehaviour {

    // Use this for initialization
	void Start ()
	{
	    var myText = this.GetComponent<TextMeshProUGUI>();
	    if (myText != null)
	    {
	        myText.text = "Game version:<b>" + Application.version;
	    }

    }
}

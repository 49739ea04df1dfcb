using UnityEngine;
using UnityEngine.EventSystems;

public class CustomGameOptionArrow : MonoBehaviour {

	public GameObject myPicker;
	public ArrowDirection myDirection;

	void ActionTriggered()
	{
		if (myDirection == ArrowDirection.North)
		{
			// SendMessage passes no argument, so the picker's handlers receive a null clicked
			// value; only North and South have an effect.
			myPicker.SendMessage("OptionUp");
		} else if (myDirection == ArrowDirection.South)
		{
			myPicker.SendMessage("OptionDown");
		}
	}
}

using UnityEngine;
using UnityEngine.EventSystems;
using FenteTor.UI;

public class CustomGameOptionArrow : MonoBehaviour {

	public GameObject myPicker;
	public ArrowDirection myDirection;

	void ActionTriggered()
	{
		if (myDirection == ArrowDirection.North)
		{
			// The picker's handlers take the clicked arrow, which they do not use; SendMessage
			// reaches them only with a value, so one of the picker's own arrows is passed. Only
			// North and South have an effect.
			myPicker.SendMessage("OptionUp", myPicker.GetComponentInChildren<S2D_Clickable>());
		} else if (myDirection == ArrowDirection.South)
		{
			myPicker.SendMessage("OptionDown", myPicker.GetComponentInChildren<S2D_Clickable>());
		}
	}
}

/*
 * Returns the linked FocusableBombElement, looking it up on the same object while the serialized
 * reference is null.
 */
using UnityEngine;

public class ClickableElement : MonoBehaviour {

	[SerializeField] private FocusableBombElement _myFocusableScript;

	public FocusableBombElement MyFocusableScript {
		get {
			if (_myFocusableScript == null) {
				_myFocusableScript = GetComponent<FocusableBombElement>();
			}

			return _myFocusableScript;
		}
	}
}

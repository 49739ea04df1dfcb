/*
 * In Awake it removes its label, then hides and destroys its own object. ActionTriggered sets the
 * enabled or disabled image to match the current software-cursor mode and stores that mode under
 * "softwareCursor".
 */
using UnityEngine;
using UnityEngine.UI;

public class SoftwareCursorToggle : MonoBehaviour
{
	[SerializeField] private GameObject _myLabel;
	[SerializeField] private Image _enabledImage;
	[SerializeField] private Image _disabledImage;

	void Awake()
	{
		Destroy(_myLabel);
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	private void ActionTriggered()
	{
		if (SoftwareCursor.IsSoftwareCursor)
		{
			_disabledImage.enabled = false;
			_enabledImage.enabled = true;

			SoftwareCursor.SetIsSoftware(true);
			PersistentData.SetBool("softwareCursor", true);
		}
		else
		{
			_disabledImage.enabled = true;
			_enabledImage.enabled = false;

			SoftwareCursor.SetIsSoftware(false);
			PersistentData.SetBool("softwareCursor", false);

			// When switching off, gives visibility back to the system cursor if a custom pointer
			// exists.
			if (CustomPointer.Instance != null)
			{
				CustomPointer.Instance.SetPointerVisible(false);
				UnityEngine.Cursor.visible = true;
				Debug.Log("Software Cursor disabled");
			}
		}
	}
}

/*
 * Fits manual content to ExpertManualScene.CurrentManualVersion when AdjustNow is called. One
 * subclass shows or hides its GameObject for each version, and the other swaps an Image's sprite.
 * Every version other than MultiTouch gets the standard setting.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ManualVersionAdjust : MonoBehaviour {

	public abstract void AdjustNow();
}

public class ManualVersionAdjust_GamoObject : ManualVersionAdjust {
	[SerializeField] private bool _availableInStandard;
	[SerializeField] private bool _availableInMultitouch;
	public override void AdjustNow() {
		if (ExpertManualScene.CurrentManualVersion == ManualVersion.MultiTouch) {
			gameObject.SetActive(_availableInMultitouch);

		} else {
			gameObject.SetActive(_availableInStandard);
		}
	}
}

public class ManualVersionAdjust_Image : ManualVersionAdjust {

	[SerializeField] private Image _targetImage;

	[SerializeField] private Sprite _standardSprite;
	[SerializeField] private Sprite _multitouchSprite;

	public override void AdjustNow() {
		if (ExpertManualScene.CurrentManualVersion == ManualVersion.MultiTouch) {
			_targetImage.sprite = _multitouchSprite;

		} else {
			_targetImage.sprite = _standardSprite;
		}
	}
}

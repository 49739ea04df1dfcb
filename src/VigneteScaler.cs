/*
 * Keeps this RectTransform as wide as the current resolution's PixelWidth and leaves its height
 * unchanged. It applies the current value in OnEnable, then each change ScreenResolutonChecker
 * reports, until OnDisable unsubscribes.
 */
using UnityEngine;

public class VigneteScaler : MonoBehaviour
{
	private RectTransform _mainContainerRect;

	void OnEnable()
	{
		ScreenResolutonChecker.Instance.E_ResolutionChanged += AdjustCanvasMode;

		AdjustCanvasMode(ScreenResolutonChecker.Instance.CurrentResolution);
	}

	void OnDisable()
	{
		ScreenResolutonChecker.Instance.E_ResolutionChanged -= AdjustCanvasMode;
	}

	public void AdjustCanvasMode(CameraResolution resolution)
	{
		// Looked up once, then cached.
		if(_mainContainerRect == null)
			_mainContainerRect = this.GetComponent<RectTransform>(); ;

		if (_mainContainerRect == null)
		{
			if(Debug.isDebugBuild)
				Debug.LogError("Cannot find scaling container");

			return;
		}
		
		_mainContainerRect.sizeDelta = new Vector2(resolution.PixelWidth, _mainContainerRect.sizeDelta.y);
	}
}

/*
 * Stretches this RectTransform to fill its parent and insets it by margins chosen by screen type:
 * one set for the iPhoneX type and another for every other type. The margins are applied once on
 * enable and again on each ScreenResolutonChecker resolution event while the component is enabled.
 */
using UnityEngine;


public class iPhoneX_CanvasScaler : MonoBehaviour
{
	[Space(20)]
	[SerializeField]
	private float					_iPhoneXLeftValue = 124; 
	[SerializeField]
	private float					_iPhoneXRightValue = 124;
	[SerializeField]
	private float					_normalLeftValue = 0; 
	[SerializeField]
	private float					_normalRightValue = 0;
	[SerializeField]
	private float					_normalTopValue = 0;
	[SerializeField]
	private float					_normalBottomValue = 0;
	[SerializeField]
	private float					_iPhoneXTopValue = 0;
	[SerializeField]
	private float					_iPhoneXBottomValue = 0;    

    private bool                    _wasDestroyed;

    private RectTransform			_mainContainerRect;

	private void OnEnable()
	{
		ScreenResolutonChecker.Instance.E_ResolutionChanged += AdjustCanvasMode;
        // Cleared before the first adjust; until OnDisable sets it, resolution events are
        // applied.
        _wasDestroyed = false;
		AdjustCanvasMode(ScreenResolutonChecker.Instance.CurrentResolution);
	}

	private void OnDisable()
	{
        _wasDestroyed = true;
		ScreenResolutonChecker.Instance.E_ResolutionChanged -= AdjustCanvasMode;
	}

	public void AdjustCanvasMode(CameraResolution resolution)
	{
        if (_wasDestroyed)
        {
            return;
        }
        if (_mainContainerRect == null) {
			_mainContainerRect = GetComponent<RectTransform>();
		}
		if (_mainContainerRect != null) {
			_mainContainerRect.anchorMin = Vector2.zero;
			_mainContainerRect.anchorMax = Vector2.one;
		} else {
			if (Debug.isDebugBuild) Debug.LogError("Cannot find scaling container");
			return;
		}
		if (resolution.ScreenType != ScreenType.iPhoneX) {
			// offsetMax is measured from the top-right anchor, so the right and top margins are
			// negated; a right value of 124 puts the right edge 124 units inside the parent.
			_mainContainerRect.offsetMin = new Vector2 (_normalLeftValue, _normalBottomValue);
			_mainContainerRect.offsetMax = new Vector2 (-_normalRightValue, -_normalTopValue);
		} else if (resolution.ScreenType == ScreenType.iPhoneX) {
			_mainContainerRect.offsetMin = new Vector2 (_iPhoneXLeftValue, _iPhoneXBottomValue);
			_mainContainerRect.offsetMax = new Vector2 (-_iPhoneXRightValue, -_iPhoneXTopValue);
		}
	}
}

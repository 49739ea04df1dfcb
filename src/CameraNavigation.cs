/*
 * Moves the main orthographic camera between its starting view and a chosen target with DOTween,
 * tweening position and orthographic size together after a 0.3 second delay. ZoomInTo and ZoomOut
 * set InMovement and start the tweens. The move tween's completion callback clears InMovement,
 * copies the size to the GUI camera and switches nav buttons, clickability and the focus pointer.
 * CurrentlyHoveredOver holds the zoomed target from ZoomInTo until the zoom out finishes, and both
 * callbacks read it. Start must run before any zoom, because it records the position and size that
 * ZoomOut returns to.
 */
using DG.Tweening;
using FenteTor.UI;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraNavigation : MonoBehaviour {

	[SerializeField] private Camera _guiCamera;

	private Camera _mainCam;
	private OverlayBehaviour _overlay;
	
	private NavButton[] _navButtons;
	
	private Vector3 _startingPosition;
	private Vector3 _targetPosition;
	private Transform _camTransform;

	[SerializeField] private float _moveTime = 1f;

	[SerializeField] private Ease _zoomInMovementEase = DG.Tweening.Ease.OutBack;
	[SerializeField] private Ease _zoomOutMovementEase = DG.Tweening.Ease.OutBack;
	[SerializeField] private Ease _zoomInEase = DG.Tweening.Ease.InOutBack;
	[SerializeField] private Ease _zoomOutEase = DG.Tweening.Ease.InOutBack;

	private float _startingOrtho;
	private float _targetOrtho;

	public bool InMovement { get; private set; }
	
	public GameObject CurrentlyHoveredOver;
	
	// Use this for initialization
	void Start () {
		_mainCam = GetComponent<Camera>();
		_overlay = FindObjectOfType<OverlayBehaviour>();
		_navButtons = FindObjectsOfType<NavButton>();
		_camTransform = GetComponent<Transform>();
		_startingPosition = transform.position;
		_startingOrtho = _mainCam.orthographicSize;

		DisableAllInternalClickability();
	}
	
	public void ZoomInTo (GameObject target, float targetOrthoValue, bool enableHelperTimer){
		CurrentlyHoveredOver = target;
		// Only the target's x and y are taken; the camera keeps its own z, so it stays at the same
		// depth in front of the scene.
		_targetPosition = new Vector3((target.transform.position.x),target.transform.position.y,_camTransform.position.z);
		_targetOrtho = targetOrthoValue;
		InMovement = true;

		// Only the move tween has a completion callback; the size tween uses the same time and
		// delay, so both finish together.
		_camTransform.DOMove(_targetPosition, _moveTime).SetDelay(0.3f).SetEase(_zoomInMovementEase).OnComplete(CameraTargetPositionReached);
		_mainCam.DOOrthoSize(_targetOrtho, _moveTime).SetDelay(0.3f).SetEase(_zoomInEase);

		FocusPointer.I.HidePointer(0f);
		DisableAllNavButtons(false);
		_overlay.ZoomIn(enableHelperTimer);
	}

	private void CameraTargetPositionReached () {
		InMovement = false;
		// The GUI camera is matched only once the move ends, so it keeps the old size while the
		// tween runs.
		_guiCamera.orthographicSize = _mainCam.orthographicSize;
		EnableInternalClickability();
		FocusNavigationManager.I.ResetFocusSituation(0.2f, true);

		// The target must carry a NavButton; the pointer comes back only when that button asks for
		// it on zoom in.
		if (CurrentlyHoveredOver != null && CurrentlyHoveredOver.GetComponent<NavButton>().FocusPointerVisibleOnZoomIn) {
			FocusPointer.I.ShowPointer(0.3f);
		}
	}

	public void ZoomOut () {
		
		_targetPosition = _startingPosition;
		_targetOrtho = _startingOrtho;
		DisableAllInternalClickability();
		InMovement = true;

		_camTransform.DOMove(_targetPosition, _moveTime).SetDelay(0.3f).SetEase(_zoomOutMovementEase).OnComplete(CameraStartingPositionReached);
		_mainCam.DOOrthoSize(_targetOrtho, _moveTime).SetDelay(0.3f).SetEase(_zoomOutEase);

		FocusPointer.I.HidePointer(0f);
	}

	private void CameraStartingPositionReached () {
		InMovement = false;
		_guiCamera.orthographicSize = _mainCam.orthographicSize;
		EnableAllNavButtons();

		if (CurrentlyHoveredOver != null && MenuNavigation.I.CurrentMode == NavigationMode.FocusBased) {
			// In focus-based navigation the virtual pointer is put back on the module just left,
			// which must carry a FocusableBombElement.
			VirtualPointer.I.MoveTo(CurrentlyHoveredOver.GetComponent<FocusableBombElement>().MyTransform.position);
		}
		CurrentlyHoveredOver = null;

		FocusNavigationManager.I.ResetFocusSituation(0.1f, false);
		FocusPointer.I.ShowPointer(0.12f);
	}

	private void EnableInternalClickability () {
		if(CurrentlyHoveredOver != null) {
			CurrentlyHoveredOver.GetComponent<NavButton>().EnableInternalClickabilityForControlledModule();
		}
	}

	private void DisableAllInternalClickability () {
		foreach (NavButton button in _navButtons) {
			button.DisableInternalClickabilityForControlledModule();
		}
	}
	
	public void EnableAllNavButtons () {
		for (int i = 0; i < _navButtons.Length ; i++) {
			_navButtons[i].EnableNavButton();
		}
	}

	public void DisableAllNavButtons (bool iconsDisappearAtOnce) {
		for (int i = 0; i < _navButtons.Length; i++) {
			_navButtons[i].DisableNavButton(iconsDisappearAtOnce);
		}
	}

}

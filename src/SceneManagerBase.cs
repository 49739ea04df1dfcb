/*
 * Base for menu scenes. Start resets focus and wires going back to both the optional back button
 * and the cancel game button. LoadBackScene then loads the scene named in _backSceneName.
 * Subclasses override Start and must still call base.Start to get this wiring.
 */
using UnityEngine;
using FenteTor.UI;
using FenteTor.GameInput;

public class SceneManagerBase : MonoBehaviour, IGameButtonsListener
{
	[Header("Base Setup")]
	[SerializeField] protected string _backSceneName;
	[SerializeField] protected S2D_Button _backButton;
	[SerializeField] protected bool _backActionAvailable = true;

	protected virtual void Start()
	{
		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation();
		if (_backButton != null && _backActionAvailable)
		{
			_backButton.E_ActionTriggered += LoadBackScene;
		}
		if (_backActionAvailable)
		{
			S2D_GameButtonTriggerer triggerer = gameObject.AddComponent<S2D_GameButtonTriggerer>();
			triggerer.ControlledByPlayer = PlayerNo.Any;
			triggerer.GameButton = GameButton.CancelAndZoomOut;
			triggerer.RelayButtonState = ButtonState.Down;
		}
	}

	/// <summary>
	/// Receives null when reached through the cancel game button, so overrides must not rely on
	/// clickable.
	/// </summary>
	protected virtual void LoadBackScene(S2D_Clickable clickable)
	{
		LevelManager.Instance.LoadLevel(_backSceneName);
	}


	public virtual void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
	{
		if (clicked == GameButton.CancelAndZoomOut && _backActionAvailable)
		{
			LoadBackScene(null);
		}
	}

	public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
	{
	}

	public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
	{
	}
}

/*
 * Relays button states for one configured GameButton to every IGameButtonsListener component on
 * the same GameObject. Init runs only in play mode, collects those components and subscribes to
 * S2D_GlobalInputListener only when at least one exists. RequestedKeyFired filters by
 * RelayButtonState, initializes lazily, then calls the matching callback on each listener.
 */
using UnityEngine;

namespace FenteTor.GameInput {
	public interface IGameButtonsListener {
		void OnGameButtonDown(GameButton gameButton, S2D_GameButtonTriggerer triggerer);
		void OnGameButtonHeld(GameButton gameButton, S2D_GameButtonTriggerer triggerer);
		void OnGameButtonUp(GameButton gameButton, S2D_GameButtonTriggerer triggerer);
	}

	public class S2D_GameButtonTriggerer : S2D_Triggerer {

		[Tooltip("GameButton (deffined in S2D_Settings) this triggerer is triggering on all IButtonListeners on this gameObject")]
		public GameButton GameButton;
		private IGameButtonsListener[] _buttonListeners;

		[Tooltip("Calls IGameButtonListeners on this gameObject only if this ButtonState is received. Set to any, if you want to to relay all button states")]
		public ButtonState RelayButtonState = ButtonState.Up;
		
		#region PROTECTED
		protected override void Init() {
			if (!Application.isPlaying) { return; }
			_buttonListeners = GetComponents<IGameButtonsListener>();
			if (_buttonListeners != null && _buttonListeners.Length > 0) {
				S2D_GlobalInputListener.I.SubscribeTriggerer(this);
			} else if (Debug.isDebugBuild) {
				Debug.LogWarning("Therer are no button listeners on this gameObject: " + gameObject.name, this);
			}
			base.Init();
		}

		public override void Reset() {
			_buttonListeners = null;
			Init();
		}
		#endregion
		#region PUBLIC

		public virtual void RequestedKeyFired(ButtonState btnState) {
			// Example: with RelayButtonState Up, a Down state returns here, while RelayButtonState
			// Any lets every state through. A btnState other than Down, Held or Up reaches no
			// callback.
			if (RelayButtonState != ButtonState.Any && RelayButtonState != btnState) {
				return;
			}
			
			if (!_wasInitialized) {
				Init();
			}
			
			if (_buttonListeners != null && _buttonListeners.Length > 0) {
				foreach (IGameButtonsListener loopListener in _buttonListeners) {
					if (btnState == ButtonState.Down) {
						loopListener.OnGameButtonDown(GameButton, this);
					}
					else if (btnState == ButtonState.Held) {
						loopListener.OnGameButtonHeld(GameButton, this);
					}
					else if (btnState == ButtonState.Up) {
						loopListener.OnGameButtonUp(GameButton, this);
					}
				}
			}
		}
		#endregion
	}
}

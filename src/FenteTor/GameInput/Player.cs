/*
 * Holds one player slot's current input controller and the gamepad behind it. AssignGamePad,
 * AssignKeyboardController and UnassignController each replace Controller, set or clear
 * GamePadDevice, and then raise E_ControlStatusChanged. HasControl, IsUsingGamePad and
 * IsUsingKeyboard are all read from that pair. Vibration goes to the gamepad only, and timed stops
 * are handed to CoroutineRuner.
 */
using InControl;
using UnityEngine;

namespace FenteTor.GameInput {

	public class Player {

		public delegate void PlayerControlStatusChanged(Player player);
		public event PlayerControlStatusChanged E_ControlStatusChanged;

		public PlayerNo PlayerNo { get; private set; }
		public InputController Controller { get; private set; }
		public InputDevice GamePadDevice { get; private set; }

		public Player(PlayerNo playerNo) {
			this.PlayerNo = playerNo;
			this.Controller = new EmptyInputController();
		}
		
		public void AssignGamePad(InputDevice gamePad) {
			if (gamePad == null) {
				throw new System.ArgumentNullException("gamePad", "Assigned GamePad cannot be null. Instead use UnassignController()");
			}
			this.Controller = new GamePadControl(gamePad);
			GamePadDevice = gamePad;
			if (Debug.isDebugBuild) {
				Debug.LogFormat("Assigned controller {0} to player {1}", gamePad.Name, PlayerNo);
			}
			if (E_ControlStatusChanged != null) {
				E_ControlStatusChanged(this);
			}
		}

		public void AssignKeyboardController() {
			GamePadDevice = null;
			Controller = new KeyboardControl(PlayerNo);
			if (Debug.isDebugBuild) {
				Debug.LogFormat("Player {0} is now using keyboard", PlayerNo);
			}
			if (E_ControlStatusChanged != null) {
				E_ControlStatusChanged(this);
			}
		}

		public void UnassignController() {
			GamePadDevice = null;
			Controller = new EmptyInputController();
			if (Debug.isDebugBuild) {
				Debug.LogFormat("Player {0} input control removed", PlayerNo);
			}
			if (E_ControlStatusChanged != null) {
				E_ControlStatusChanged(this);
			}
		}

		public bool HasControl {
			// Any controller other than EmptyInputController counts, so a keyboard player also has
			// control.
			get { return this.Controller is EmptyInputController == false; }
		}

		public bool IsUsingGamePad {
			get { return GamePadDevice != null && this.Controller is GamePadControl; }
		}

		public bool IsUsingKeyboard {
			get { return GamePadDevice == null && this.Controller is KeyboardControl; }
		}

		public bool IsVibrating { get; private set; }

		/// <summary>
		/// Coroutines held for this player are stopped first, so a stop queued by an earlier timed
		/// call cannot cut this vibration short; StopVibrate is then handed over with the duration.
		/// Without a gamepad nothing happens and IsVibrating keeps its value.
		/// </summary>
		public void Vibrate(float strenght, float duration) {
			if (GamePadDevice == null) { return; }
			GamePadDevice.Vibrate(strenght);
			IsVibrating = true;

			if (CoroutineRuner.I.HasAnyCoroutineRunning(this)) {
				CoroutineRuner.I.StopAllMyCoroutines(this);
			}
			CoroutineRuner.I.RunDelayCoroutine(this, duration, StopVibrate);
		}

		/// <summary>
		/// Cancels any pending timed stop, so the vibration lasts until StopVibrate is called.
		/// </summary>
		public void Vibrate(float strenght) {
			if (GamePadDevice == null) { return; }
			GamePadDevice.Vibrate(strenght);
			IsVibrating = true;
			
			if (CoroutineRuner.I.HasAnyCoroutineRunning(this)) {
				CoroutineRuner.I.StopAllMyCoroutines(this);
			}
		}

		public void StopVibrate() {
			IsVibrating = false;
			if (GamePadDevice == null) { return; }
			GamePadDevice.StopVibration();
		}
	}
}

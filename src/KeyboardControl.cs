/*
 * Answers the same queries as GamePadControl from Unity's global keyboard state, using the default
 * KeyBinding list. A button check passes when the primary key or any alternative passes, through
 * GetKey, GetKeyDown and GetKeyUp. Movement is built from arrow keys and WASD, and the right stick
 * always reads zero. Because Input is global, every player holding a KeyboardControl reads the
 * same keys.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTor.GameInput;
using UnityEngine;
using S = S2D_Settings;

public class KeyboardControl : InputController {

	private readonly List<KeyBinding> _bindings;

	public KeyboardControl(PlayerNo playerNo) {
		_bindings = GameButtonBindings.GetDefaultKeyboardBindings(playerNo);
	}

	public override bool GetButtonHeld(GameButton gameButton) {
		KeyBinding currentBind = _bindings.FirstOrDefault(b => b.GameButton == gameButton);
		if (currentBind == null) { return false; }
		if (!currentBind.HasAlternatives) {
			return Input.GetKey(currentBind.Primary);
		}
		if (Input.GetKey(currentBind.Primary)) { return true; }
		for (int i = 0; i < currentBind.Alternatives.Length; i++) {
			if (Input.GetKey(currentBind.Alternatives[i])) {
				return true;
			}
		}
		return false;
	}

	public override bool GetButtonDown(GameButton gameButton) {
		KeyBinding currentBind = _bindings.FirstOrDefault(b => b.GameButton == gameButton);
		if (currentBind == null) { return false; }
		if (!currentBind.HasAlternatives) {
			return Input.GetKeyDown(currentBind.Primary);
		}
		if (Input.GetKeyDown(currentBind.Primary)) { return true; }
		for (int i = 0; i < currentBind.Alternatives.Length; i++) {
			if (Input.GetKeyDown(currentBind.Alternatives[i])) {
				return true;
			}
		}
		return false;
	}

	public override bool GetButtonUp(GameButton gameButton) {
		KeyBinding currentBind = _bindings.FirstOrDefault(b => b.GameButton == gameButton);
		if (currentBind == null) { return false; }
		if (!currentBind.HasAlternatives) {
			return Input.GetKeyUp(currentBind.Primary);
		}
		if (Input.GetKeyUp(currentBind.Primary)) { return true; }
		for (int i = 0; i < currentBind.Alternatives.Length; i++) {
			if (Input.GetKeyUp(currentBind.Alternatives[i])) {
				return true;
			}
		}
		return false;
	}

	public override Vector2 GetMovement(bool fromRightStick = false) {
		if (fromRightStick) return Vector2.zero;

		return new Vector2(GetXFromKeyboard(), GetYFromKeyboard());
	}

	public override bool AnyButtonDown() {
		// True for any key press, not only bound keys.
		return Input.anyKeyDown;
	}

	/// <summary>
	/// An arrow key and its letter key are OR'ed rather than added: the -0.5 test passes only when
	/// LeftArrow is up, so A is read only then. LeftArrow plus A gives -1, not -2, and LeftArrow
	/// plus D cancels to 0, so each axis stays at -1, 0 or 1.
	/// </summary>
	private float GetXFromKeyboard() {
		float leftAxis = Input.GetKey(KeyCode.LeftArrow) ? -1f : 0f;
		if (leftAxis > (-0.5f)) {
			leftAxis = Input.GetKey(KeyCode.A) ? -1f : 0f;
		}

		float rightAxis = Input.GetKey(KeyCode.RightArrow) ? 1f : 0f;
		if (rightAxis < (0.5f)) {
			rightAxis = Input.GetKey(KeyCode.D) ? 1f : 0f;
		}

		return leftAxis + rightAxis;
	}

	/// <summary>
	/// Mirrors GetXFromKeyboard with Up/W as +1 and Down/S as -1. The vector is not normalized, so
	/// a diagonal has a length of about 1.41.
	/// </summary>
	private float GetYFromKeyboard() {
		float upAxis = Input.GetKey(KeyCode.UpArrow) ? 1f : 0f;
		if (upAxis < (0.5f)) {
			upAxis = Input.GetKey(KeyCode.W) ? 1f : 0f;
		}

		float downAxis = Input.GetKey(KeyCode.DownArrow) ? -1f : 0f;
		if (downAxis > -(0.5f)) {
			downAxis = Input.GetKey(KeyCode.S) ? -1f : 0f;
		}
		return upAxis + downAxis;
	}
}

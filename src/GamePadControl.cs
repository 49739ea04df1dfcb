/*
 * Answers button and movement queries from one InControl device, looking up each game button in
 * that device's default binding list. A button reports on when its primary control or any
 * alternative does, using IsPressed for held, WasPressed for down and WasReleased for up. With a
 * null device the list is empty and every query returns false or zero.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using FenteTor.GameInput;
using UnityEngine;
using S = S2D_Settings;


public class GamePadControl : InputController {

	private readonly List<ControllerBinding> _bindings;
	private InputDevice _device;
	
	public GamePadControl(InputDevice inputDevice) {
		_device = inputDevice;
		// The bindings hold controls taken from this device, so each GamePadControl is tied to the
		// pad it was built with.
		_bindings = inputDevice == null ? new List<ControllerBinding>() : GameButtonBindings.GetDefaultGamePadBindings(inputDevice);
	}

	public override bool GetButtonHeld(GameButton gameButton) {
		if (_device == null) {
			return false;
		}

		// FirstOrDefault returns the first binding for the button; a button with no binding
		// returns false.
		ControllerBinding currentBind = _bindings.FirstOrDefault(b => b.GameButton == gameButton);
		if (currentBind == null) { return false; }

		if (!currentBind.HasAlternatives) {
            return currentBind.Primary.IsPressed;
		}
		if (currentBind.Primary.IsPressed) { return true; }
		for (int i = 0; i < currentBind.Alternatives.Length; i++) {
			if (currentBind.Alternatives[i].IsPressed) {
				return true;
			}
		}
		return false;
	}

	public override bool GetButtonDown(GameButton gameButton) {
		if (_device == null) {
			return false;
		}

		ControllerBinding currentBind = _bindings.FirstOrDefault(b => b.GameButton == gameButton);
		if (currentBind == null) { return false; }

		if (!currentBind.HasAlternatives) {
			return currentBind.Primary.WasPressed;
		}

		if (currentBind.Primary.WasPressed) { return true; }
		for (int i = 0; i < currentBind.Alternatives.Length; i++) {
			if (currentBind.Alternatives[i].WasPressed) {
				return true;
			}
		}
		return false;
	}

	public override bool GetButtonUp(GameButton gameButton) {
		if (_device == null) {
			return false;
		}

		ControllerBinding currentBind = _bindings.FirstOrDefault(b => b.GameButton == gameButton);
		if (currentBind == null) { return false; }

		if (!currentBind.HasAlternatives) {
            return currentBind.Primary.WasReleased;
		}

		if (currentBind.Primary.WasReleased) { return true; }
		for (int i = 0; i < currentBind.Alternatives.Length; i++) {
			if (currentBind.Alternatives[i].WasReleased) {
				return true;
			}
		}
		return false;
	}

	public override Vector2 GetMovement(bool fromRightStick = false) {
		if (_device != null) {
			// Left movement comes from the device's Direction control and right movement from the
			// right stick axes, both passed through unscaled.
			if (!fromRightStick) {
				return new Vector2(_device.Direction.X, _device.Direction.Y);
			}
			return new Vector2(_device.RightStickX, _device.RightStickY);
		}

		return Vector2.zero;
	}

	public override bool AnyButtonDown() {
		if (_device == null) {
			return false;
		}
		return _device.AnyButtonWasPressed;
	}

	public bool AnyButtonReleased {
		get { return _device != null && _device.AnyButtonWasReleased; }
	}
}

/*
 * Input controller that reports nothing: every button query is false and movement is zero. Player
 * uses it as the no-control state, since HasControl tests for this type.
 */
using FenteTor.GameInput;
using UnityEngine;
using S = S2D_Settings;

public class EmptyInputController : InputController {
	
	public override bool GetButtonHeld(GameButton gameButton) {
		return false;
	}
	
	public override bool GetButtonDown(GameButton gameButton) {
		return false;
	}
	
	public override bool GetButtonUp(GameButton gameButton) {
		return false;
	}
	
	public override Vector2 GetMovement(bool fromRightStick = false) {
		return Vector2.zero;
	}

	public override bool AnyButtonDown() {
		return false;
	}
}

using UnityEngine;

public static class S2D_Settings {

	/// <summary>
	/// This value is in seconds, so 0.25 gives four repeated movement steps per second while a
	/// direction is held.
	/// </summary>
	public static readonly float ControllerRepeatMovementInterval = 0.25f;

	/// <summary>
	/// If set to TRUE, first player (with index 0) will automatically get a keyboard control on start-up.
	/// If your game will support GamePads, also set AssignKeyboardControllToPlayerWhenGamePadDetached = FALSE.
	/// </summary>
	public static readonly bool AssignKeyboardControllToPlayersAtStart = true;

	/// <summary>
	/// If TRUE, player intstance will automatically be assigned Keyboard control if his gamepad gets detached.
	/// If this setting is false, player will have no control.
	/// </summary>
	public static readonly bool AssignKeyboardControllToPlayerWhenGamePadDetached = true;
}

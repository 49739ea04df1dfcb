/*
 * Builds the default mappings from physical inputs to game buttons: a KeyBinding list for
 * keyboards and a ControllerBinding list for one InControl device. Both controllers search their
 * list with FirstOrDefault, so only the first entry for a game button counts. A new game button
 * needs an entry here before it responds.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using S = S2D_Settings;

/// <summary>
/// Defines bindinds from user's input (keyboard, gamepad, etc.) to game actions.
/// </summary>
public static class GameButtonBindings {

	/// <summary>
	/// playerNo is not read, so every player slot gets the same list.
	/// </summary>
	public static List<KeyBinding> GetDefaultKeyboardBindings(PlayerNo playerNo) {
		// PlayerNo is to be used if different bindings are necessary for different player slots.
		
		var bindings = new List<KeyBinding>();
		
		// Add new bindings here.		
		bindings.Add(new KeyBinding(GameButton.Activate, KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space));
		// Escape is also listed under MenuOptions, so pressing it reports both game buttons.
		bindings.Add(new KeyBinding(GameButton.CancelAndZoomOut, KeyCode.Escape, KeyCode.Backspace));
		bindings.Add(new KeyBinding(GameButton.ReduceStress, KeyCode.Q));
		bindings.Add(new KeyBinding(GameButton.FixFlashlight, KeyCode.E));
		bindings.Add(new KeyBinding(GameButton.MenuOptions, KeyCode.Escape));
		bindings.Add(new KeyBinding(GameButton.FontSizeDown, KeyCode.Minus, KeyCode.KeypadMinus));
		bindings.Add(new KeyBinding(GameButton.FontSizeUp, KeyCode.Equals, KeyCode.KeypadPlus, KeyCode.Plus));
		bindings.Add(new KeyBinding(GameButton.PreviousInHistory, KeyCode.Home));
		bindings.Add(new KeyBinding(GameButton.NextInHistory, KeyCode.End));

		return bindings;
	}


	/// <summary>
	/// Each binding gets only a primary control, so HasAlternatives is false and one control is
	/// checked per button. The controls are read from the given device.
	/// </summary>
	public static List<ControllerBinding> GetDefaultGamePadBindings(InputDevice inputDevice) {
		
		var bindings = new List<ControllerBinding>();
		
		// Add new bindings here.
		bindings.Add(new ControllerBinding(GameButton.Activate, inputDevice.Action1));
		bindings.Add(new ControllerBinding(GameButton.CancelAndZoomOut, inputDevice.Action2));
		// LeftBumper and RightBumper also serve PreviousInHistory and NextInHistory, so each
		// bumper press reports two game buttons.
		bindings.Add(new ControllerBinding(GameButton.ReduceStress, inputDevice.LeftBumper));
		bindings.Add(new ControllerBinding(GameButton.FixFlashlight, inputDevice.RightBumper));
		bindings.Add(new ControllerBinding(GameButton.MenuOptions, inputDevice.Command));
		bindings.Add(new ControllerBinding(GameButton.FontSizeDown, inputDevice.Action3));
		bindings.Add(new ControllerBinding(GameButton.FontSizeUp, inputDevice.Action4));
		bindings.Add(new ControllerBinding(GameButton.PreviousInHistory, inputDevice.LeftBumper));
		bindings.Add(new ControllerBinding(GameButton.NextInHistory, inputDevice.RightBumper));

		return bindings;
	}
}

/*
 * Hands InControl gamepads to players as devices attach and takes them back as they detach, and
 * reports whether players use gamepads. Init is guarded by _wasInitialized; it fetches the player
 * list from PlayersManager and subscribes to both device events, and every query runs Init first
 * if needed. An attached pad goes to the first free player unless some player already holds that
 * same device. A detached pad is matched by GUID, and its player falls back to keyboard or to no
 * control.
 */
using System.Collections.Generic;
using InControl;
using FenteTor.GameInput;
using UnityEngine;
using S = S2D_Settings;

/// <summary>
/// This manager reacts when an InControl device is attached or detached and reports on how the
/// players' controllers are assigned.
/// </summary>
public class DevicesManager : SelfSpawnSingletonGO<DevicesManager> {
	
	private List<Player> _players;
	
	protected override void Init() {
		if (_wasInitialized) {
			return;
		}

		// This is the list PlayersManager itself keeps, not a copy, so controller changes made
		// through each Player show up here.
		_players = PlayersManager.I.GetAllPlayers();
		InputManager.OnDeviceDetached += OnDeviceDetached;
		InputManager.OnDeviceAttached += OnDeviceAttached;
		if (Debug.isDebugBuild) {
			Debug.Log("Device manager initalized");
		}
		base.Init();
	}

	#region PUBLIC_METHODS
	#region SUBSCRIBED_METHODS
	#endregion
	#region FUNCTIONS
	/// <summary>
	/// On an empty player list this returns true, while AnyPlayerHasGamePad returns false.
	/// </summary>
	public bool AllPlayersHaveGamePads() {
		if (!_wasInitialized) { Init(); }
		
		foreach (Player p in _players) {
			if (!p.IsUsingGamePad) {
				return false;
			}
		}
		return true;
	}

	public bool AnyPlayerHasGamePad() {
		if (!_wasInitialized) { Init(); }
		
		foreach (Player p in _players) {
			if (p.IsUsingGamePad) {
				return true;
			}
		}
		return false;
	}
	#endregion
	#endregion

	#region PRIVATE_METHODS
	private bool AllPlayersHaveControll() {
		if (!_wasInitialized) { Init(); }
		
		foreach (Player p in _players) {
			if (!p.HasControl) {
				return false;
			}
		}
		return true;
	}

	private bool GamePadAlreadyInUse(InputDevice gamePad) {
		if (!_wasInitialized) { Init(); }

		foreach (Player p in _players) {
			if (p.GamePadDevice == gamePad) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Players with no controller are tried first, and only then does a keyboard player lose that
	/// control to the pad. Example: P1 on keyboard and P2 empty gives P2 the pad; both on keyboard
	/// gives P1 the pad. If every player already has a gamepad, the device stays unassigned.
	/// </summary>
	private void AssignGamePadToFirstAvailablePlayer(InputDevice gamePadToAssign) {
		if (!_wasInitialized) { Init(); }
	
		foreach (Player p in _players) {
			if (!p.HasControl) {
				p.AssignGamePad(gamePadToAssign);
				return;
			}
		}
		
		foreach (Player p in _players) {
			if (!p.IsUsingGamePad) {
				p.AssignGamePad(gamePadToAssign);
				return;
			}
		}
	}
	#endregion
	#region LISTENERS
	private void OnDeviceAttached(InputDevice attachedGamePad) {
		if (!GamePadAlreadyInUse(attachedGamePad)) {
			AssignGamePadToFirstAvailablePlayer(attachedGamePad);
		}
	}

	private void OnDeviceDetached(InputDevice detachedGamePad) {
		if (Debug.isDebugBuild) {
			Debug.LogFormat("GamePad: {0} detached. GUID: {1}", detachedGamePad.Name, detachedGamePad.GUID);
		}
		
		foreach (Player p in _players) {
			if (p.GamePadDevice != null && p.GamePadDevice.GUID == detachedGamePad.GUID) {
				if (Platform.IsStandalone && S.AssignKeyboardControllToPlayerWhenGamePadDetached) {
					p.AssignKeyboardController();
				} 
				else {
					p.UnassignController();
				}
			}
		}
	}
	#endregion
}

using System;
using System.Collections.Generic;
using S = S2D_Settings;
using UnityEngine;

namespace FenteTor.GameInput {
	
	/// <summary>
	/// This is an eagerly created singleton. All players are built once, on first access.
	/// </summary>
	public class PlayersManager {

		private static readonly PlayersManager _instance = new PlayersManager();
		public static PlayersManager I {
			get {
				return _instance;
			}
		}

		private List<Player> _players;

		private PlayersManager() {
			InitializePlayers();
		}

		private void InitializePlayers() {
			PlayerNo[] values = (PlayerNo[]) Enum.GetValues(typeof(PlayerNo));
			// The capacity is one less than the enum count because PlayerNo.Any is skipped.
			_players = new List<Player>(values.Length - 1);
			
			foreach (PlayerNo p in values) {
				if (p == PlayerNo.Any) {
					continue;
				}
				
				// In the editor, players always start on the keyboard, whatever the settings say.
				if ((Platform.IsStandalone && S.AssignKeyboardControllToPlayersAtStart) || Platform.IsEditor) {
					Player player = new Player(p);
					player.AssignKeyboardController();
					_players.Add(player);
				} 
				else { // for mobile version - user must assign a GamePad
					_players.Add(new Player(p));
				}
			}
			if (Debug.isDebugBuild) {
				Debug.Log("Players initialized. No of players: " + _players.Count);
			}
		}

		public Player GetPlayer(PlayerNo playerNo) {
			foreach (Player p in _players) {
				if (p.PlayerNo == playerNo) {
					return p;
				}
			}

			// An unknown playerNo, including Any, falls back to the first player. If the list is
			// empty this throws.
			return _players[0];
		}

		public List<Player> GetAllPlayers() {
			return _players;
		}
	}
}

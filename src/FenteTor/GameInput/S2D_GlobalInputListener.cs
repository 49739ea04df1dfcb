/*
 * Polls every player's controller each frame and pushes the results into registered triggerers.
 * Triggerers add themselves through the SubscribeTriggerer overloads during their Init; each of
 * the three lists holds a triggerer once and drops destroyed entries before use. Update dispatches
 * button states, movement not meant for FixedUpdate, and repeated movement. FixedUpdate dispatches
 * only movement triggerers flagged for it. While any triggerer is solo, only solo triggerers
 * receive input; IsSolo setters keep that flag current by calling CheckSoloSituation.
 */
using System.Collections.Generic;
using UnityEngine;


namespace FenteTor.GameInput
{
	public class S2D_GlobalInputListener : MonoBehaviour
	{
		static S2D_GlobalInputListener _instance = null;
		/// <summary>
		/// Spawning adds the component to an active GameObject, so its Awake runs Init during
		/// AddComponent and _instance is already set when the getter returns.
		/// </summary>
		public static S2D_GlobalInputListener I
		{
			get
			{
				if(_instance == null)
				{
					SpawnInputListener();
				}



				return _instance;
			}

		}

		static void SpawnInputListener()
		{
			GameObject go = new GameObject("S2D_InputListener");
			go.AddComponent<S2D_GlobalInputListener>();		

			if(Debug.isDebugBuild)
			{
				Debug.Log("[GlobalInputListener] Input Listener spawned");
			}
		}

		/// <summary>
		/// Keeps the first listener as the instance that survives scene loads and destroys the
		/// GameObject of any later one, such as a second listener placed in a scene.
		/// </summary>
		void Init()
		{
			if(_instance == null)
			{
				_instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}

		}



		/// <summary>
		/// Cached answer of AnyTriggererIsSolo. It is refreshed only by CheckSoloSituation and
		/// cleared by ResetSoloStatuses, not recomputed every frame.
		/// </summary>
		[SerializeField, ReadOnly]
		bool _soloModeOn = false;

		[SerializeField, ReadOnly]
		List<S2D_GameButtonTriggerer> _btnTriggerers = new List<S2D_GameButtonTriggerer>();

		[SerializeField, ReadOnly]
		List<S2D_MovementTriggerer> _moveTriggerers = new List<S2D_MovementTriggerer>();

		[SerializeField, ReadOnly]
		List<S2D_RepeatedMovementTriggerer> _repMoveTriggerers = new List<S2D_RepeatedMovementTriggerer>();





		void Awake()
		{
			Init();
		}


		/// <summary>
		/// The Contains check stops double dispatch when a triggerer runs Init again, for example
		/// through Reset or through RelayMovement before initialization.
		/// </summary>
		public void SubscribeTriggerer(S2D_GameButtonTriggerer triggerer)
		{
			if(!_btnTriggerers.Contains(triggerer))
			{
				_btnTriggerers.Add(triggerer);
			}
		}

		public void SubscribeTriggerer(S2D_MovementTriggerer triggerer)
		{
			if(!_moveTriggerers.Contains(triggerer))
			{
				_moveTriggerers.Add(triggerer);
			}
		}

		public void SubscribeTriggerer(S2D_RepeatedMovementTriggerer triggerer)
		{
			if(!_repMoveTriggerers.Contains(triggerer))
			{
				_repMoveTriggerers.Add(triggerer);
			}
		}

		public bool SoloModeOn
		{
			get{ return _soloModeOn; }
			private set{ _soloModeOn = value; }
		}

		public void CheckSoloSituation()
		{
			SoloModeOn = AnyTriggererIsSolo();
		}

		/// <summary>
		/// Prunes destroyed triggerers first, then returns true at the first solo one across the
		/// three lists. It returns false when the lists are empty.
		/// </summary>
		bool AnyTriggererIsSolo()
		{
			RemoveNullTriggerers();

			foreach(var bt in _btnTriggerers)
			{
				if(bt.IsSolo) 
				{ 
					return true; 
				}
			}

			foreach(var mt in _moveTriggerers)
			{
				if(mt.IsSolo)
				{ 
					return true; 
				}
			}

			foreach(var rmt in _repMoveTriggerers)
			{
				if( rmt.IsSolo )
				{ 
					return true; 
				}
			}

			return false;
		}

		/// <summary>
		/// Each setter that changes a value already calls CheckSoloSituation. The final assignment
		/// also clears the flag when the solo triggerer was destroyed and pruned, so no setter ran.
		/// </summary>
		public void ResetSoloStatuses()
		{
			RemoveNullTriggerers();

			foreach(var bt in _btnTriggerers)
			{
				bt.IsSolo = false;
			}

			foreach(var mt in _moveTriggerers)
			{
				mt.IsSolo = false;
			}

			foreach(var rmt in _repMoveTriggerers)
			{
				rmt.IsSolo = false;
			}

			SoloModeOn = false;
		}


		/// <summary>
		/// Walks each list backwards so RemoveAt never shifts an index still to be visited. The
		/// null test uses Unity's equality, which treats destroyed components as null.
		/// </summary>
		void RemoveNullTriggerers()
		{
			for(int i = _btnTriggerers.Count - 1; i >= 0; i--)
			{
				if(_btnTriggerers[i] == null)
				{
					_btnTriggerers.RemoveAt(i);
				}
			}

			for(int i = _moveTriggerers.Count - 1; i >= 0; i--)
			{
				if(_moveTriggerers[i] == null)
				{
					_moveTriggerers.RemoveAt(i);
				}
			}

			for(int i = _repMoveTriggerers.Count - 1; i >= 0; i--)
			{
				if(_repMoveTriggerers[i] == null)
				{
					_repMoveTriggerers.RemoveAt(i);
				}
			}
		}




		void Update()
		{
			RemoveNullTriggerers();


			//game button events - all triggerers
			for(int i = _btnTriggerers.Count - 1; i >= 0; i--)
			{
				if(_btnTriggerers[i].IsDisabled) { continue; }

				if(SoloModeOn && !_btnTriggerers[i].IsSolo) { continue; }


				// With PlayerNo.Any every player's controller is polled, so two players pressing
				// the same button in one frame produce two Down calls.
				if(_btnTriggerers[i].ControlledByPlayer == PlayerNo.Any)
				{
					foreach(var p in PlayersManager.I.GetAllPlayers())
					{
						if(p.Controller.GetButtonDown(_btnTriggerers[i].GameButton))
						{
							_btnTriggerers[i].RequestedKeyFired(ButtonState.Down);
						}
						if(p.Controller.GetButtonUp(_btnTriggerers[i].GameButton))
						{
							_btnTriggerers[i].RequestedKeyFired(ButtonState.Up);
						}
						if(p.Controller.GetButtonHeld(_btnTriggerers[i].GameButton))
						{
							_btnTriggerers[i].RequestedKeyFired(ButtonState.Held);
						}							
					}							
				}
				else
				{
					// Down, Up and Held are tested independently, so one frame can raise more than
					// one state for the same button.
					var p = PlayersManager.I.GetPlayer(_btnTriggerers[i].ControlledByPlayer);

					if(p.Controller.GetButtonDown(_btnTriggerers[i].GameButton))
					{
						_btnTriggerers[i].RequestedKeyFired(ButtonState.Down);
					}
					if(p.Controller.GetButtonUp(_btnTriggerers[i].GameButton))
					{
						_btnTriggerers[i].RequestedKeyFired(ButtonState.Up);
					}
					if(p.Controller.GetButtonHeld(_btnTriggerers[i].GameButton))
					{
						_btnTriggerers[i].RequestedKeyFired(ButtonState.Held);
					}							
				}					
			}




			//movement events - triggerers that you want to receive movement in Update call (not via FixedUpdate)
			for(int i = _moveTriggerers.Count - 1; i >= 0; i--)
			{
				if(_moveTriggerers[i].IsDisabled) { continue; }


				// Triggerers flagged UseFixedUpdate are skipped here and served in FixedUpdate, so
				// each movement triggerer is fed by exactly one of the two loops.
				if(_moveTriggerers[i].UseFixedUpdate) { continue; }

				if(SoloModeOn && !_moveTriggerers[i].IsSolo) { continue; }
			

				if(_moveTriggerers[i].ControlledByPlayer == PlayerNo.Any)
				{
					// Makes one RelayMovement call per player, including players with zero
					// vectors, which RelayMovement drops unless RelayVectorZero is set.
					foreach(var p in PlayersManager.I.GetAllPlayers())
					{
						_moveTriggerers[i].RelayMovement( p.Controller.GetMovement(_moveTriggerers[i].UseRightStick) );
					}
				}
				else
				{
					_moveTriggerers[i].RelayMovement( PlayersManager.I.GetPlayer(_moveTriggerers[i].ControlledByPlayer).Controller.GetMovement(_moveTriggerers[i].UseRightStick) );
				}
			}




			//repeated movement events - triggerers that you want to receive repeated / timed movement in Update call (not via FixedUpdate)
			for(int i = _repMoveTriggerers.Count - 1; i >= 0; i--)
			{
				// Repeated movement has no FixedUpdate path, so every enabled repeated triggerer
				// is polled only here.
				if(_repMoveTriggerers[i].IsDisabled) { continue; }

				if(SoloModeOn && !_repMoveTriggerers[i].IsSolo) { continue; }


				if(_repMoveTriggerers[i].ControlledByPlayer == PlayerNo.Any)
				{
					// Each player's vector goes through CheckRepeatedMovement in turn, so all
					// players share one repeat timer on the triggerer.
					foreach(var p in PlayersManager.I.GetAllPlayers())
					{
						_repMoveTriggerers[i].CheckRepeatedMovement( p.Controller.GetMovement( _repMoveTriggerers[i].UseRightStick) );
					}
				}
				else
				{
					_repMoveTriggerers[i].CheckRepeatedMovement( 
						PlayersManager.I.GetPlayer(_repMoveTriggerers[i].ControlledByPlayer).Controller.GetMovement( _repMoveTriggerers[i].UseRightStick) );
				}
			}
		}




		/// <summary>
		/// Does not call RemoveNullTriggerers. It prunes destroyed entries inline from the movement
		/// list, the only list it reads.
		/// </summary>
		void FixedUpdate()
		{
			//movement events - triggerers that you want to receive movement in FixedUpdate call (not in Update)
			for(int i = _moveTriggerers.Count - 1; i >= 0; i--)
			{
				if(_moveTriggerers[i] == null)
				{
					_moveTriggerers.RemoveAt(i);
					continue;
				}



				if(_moveTriggerers[i].IsDisabled) { continue; }


				if(!_moveTriggerers[i].UseFixedUpdate) { continue; }


				if(SoloModeOn && !_moveTriggerers[i].IsSolo) { continue; }
			

				if(_moveTriggerers[i].ControlledByPlayer == PlayerNo.Any)
				{
					foreach(var p in PlayersManager.I.GetAllPlayers())
					{
						_moveTriggerers[i].RelayMovement( p.Controller.GetMovement(_moveTriggerers[i].UseRightStick) );
					}
				}
				else
				{
					_moveTriggerers[i].RelayMovement( PlayersManager.I.GetPlayer(_moveTriggerers[i].ControlledByPlayer).Controller.GetMovement(_moveTriggerers[i].UseRightStick) );
				}
			}
		}

	}
}

/*
 * Throttles stick or D-pad input. The global listener passes each frame's movement into
 * CheckRepeatedMovement, which forwards a non-zero vector to the IRepeatedMovementListener
 * components on this GameObject at most once per interval. The interval is either the shared
 * setting or CustomRepeatInterval and is re-read on every call.
 */
using UnityEngine;


namespace FenteTor.GameInput
{
    public interface IRepeatedMovementListener
    {
		void OnRepeatedMovement(Vector2 repeatedMovement, S2D_RepeatedMovementTriggerer triggerer);
    }

    public class S2D_RepeatedMovementTriggerer : S2D_Triggerer 
    {
		[Tooltip("Set this to true if this triggerer should listen to input from right stick (not supported on keyboards)")]

        public bool UseRightStick = false;
		[HideWhenFalse("UseCustomRepeatInterval")]

		public float CustomRepeatInterval = 0.2f;
		[Tooltip("Unless set to true OnRepeatedMovement calls will be invoked on IRepeatedMovementListeners every standard interval (set in S2D_Settings)")]

		public bool UseCustomRepeatInterval = false;

		/// <summary>
		/// Only a starting value, because CheckRepeatedMovement overwrites it before each use.
		/// </summary>
		float _interval = S2D_Settings.ControllerRepeatMovementInterval;

		[SerializeField] bool _logEnabled = false;






		IRepeatedMovementListener[] _listeners;

		/// <summary>
		/// Real-time stamp of the last relay. Zero lets the next non-zero input fire at once.
		/// </summary>
		float _lastRepeatFiredTime;





		/// <summary>
		/// Editor clamp to the 0.01–2 s range. While the custom interval is off, the value resets
		/// to 0.2 s.
		/// </summary>
		void OnValidate()
		{
			if(CustomRepeatInterval < 0.01f) { CustomRepeatInterval = 0.01f; } 
			else if(CustomRepeatInterval > 2f) { CustomRepeatInterval = 2f; }

			if(!UseCustomRepeatInterval)
			{
				CustomRepeatInterval = 0.2f;
			}
		}



		/// <summary>
		/// Returns outside play mode so an editor Reset does not spawn the global listener. It
		/// subscribes only when at least one listener component exists.
		/// </summary>
		protected override void Init()
		{
			if(!Application.isPlaying) { return; }

			_listeners = GetComponents<IRepeatedMovementListener>();

			if(_listeners != null && _listeners.Length > 0)
			{
				S2D_GlobalInputListener.I.SubscribeTriggerer(this);
			}
			else if(Debug.isDebugBuild)
			{
				Debug.LogWarning("Therer are no repeated movement listeners on this gameObject: " + gameObject.name, this);
			}



			base.Init();
		}




		public override void Reset()
		{
			_listeners = null;

			Init();
		}




		public void CheckRepeatedMovement(Vector2 movement)
		{
			if(!_wasInitialized)
			{
				Init();
			}

			if(IsDisabled) 
			{ 
				return; 
			}


			if(UseCustomRepeatInterval)
			{
				_interval = CustomRepeatInterval;
			}
			else
			{
				_interval = S2D_Settings.ControllerRepeatMovementInterval;
			}


			//repeated movement logic

			//if there is any movement on the stick or the D Pad
			if( movement != Vector2.zero &&
				_lastRepeatFiredTime + _interval < Time.unscaledTime)
			{
				// With a 0.2 s interval and a held stick, a relay stamped at 10.0 allows the next
				// one once unscaledTime passes 10.2.
				_lastRepeatFiredTime = Time.unscaledTime;
				RelayRepeatedMovement(movement);
			}
			else if( movement == Vector2.zero &&
				ControlledByPlayer != PlayerNo.Any )
			{
				// Releasing the stick clears the timer so the next push fires immediately. For
				// PlayerNo.Any the reset is skipped, so an idle player's zero vector in the same
				// frame never clears a held player's timer.
				_lastRepeatFiredTime = 0f;
			}
		}



		/// <summary>
		/// Uses the listeners cached at Init; components added later are not reached until Init
		/// runs again.
		/// </summary>
		void RelayRepeatedMovement(Vector2 repeatedMovement)
		{
			if(_listeners != null && _listeners.Length > 0)
			{
				foreach(var irml in _listeners)
				{
					irml.OnRepeatedMovement(repeatedMovement, this);
				}
			}
		}







    }
}

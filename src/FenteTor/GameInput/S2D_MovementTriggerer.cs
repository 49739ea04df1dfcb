using UnityEngine;

namespace FenteTor.GameInput
{
	public interface IMovementListener
	{
		void OnMovement(Vector2 movement, S2D_MovementTriggerer triggerer);
	}

	/// <summary>
	/// Forwards stick or D-pad vectors to every IMovementListener on the same GameObject.
	/// </summary>
	public class S2D_MovementTriggerer : S2D_Triggerer 
	{
		[Tooltip("Set this to true if you want the listeners to recive OnMovement calls every frame, even when movement == Vector2.zero. When false (default) Vector2.zero will no by relayed")]
		public bool RelayVectorZero = false;

		[Tooltip("Set this to true if this triggerer should listen to input from right stick (not supported on keyboards)")]
		public bool UseRightStick = false;

		[Tooltip("If your game uses physics, it is sometimes its better to apply movement in FixedUpdate. Set this to true, if you would like to receive OnMovement calles from FixedUpdate")]
		public bool UseFixedUpdate = false;







		/// <summary>
		/// Stores IMovementListeners attached to the same gameObject as this Triggerer. 
		/// Movement is relayed to these listeners.
		/// </summary>
		IMovementListener[] _listeners;






		/// <summary>
		/// Initializes the triggerer.
		/// </summary>
		protected override void Init()
		{
			// Skips editor-time calls (for example, from Reset) so that no input listener is
			// spawned outside play mode.
			if(!Application.isPlaying) { return; }

			// Subscribes only when listeners exist, so a triggerer with no listeners never
			// receives input.
			_listeners = GetComponents<IMovementListener>();

			if(_listeners != null && _listeners.Length > 0)
			{
				S2D_GlobalInputListener.I.SubscribeTriggerer(this);
			}
			else if(Debug.isDebugBuild)
			{
				Debug.LogWarning("Therer are no movement listeners on this gameObject: " + gameObject.name, gameObject);
			}

			base.Init();
		}






		/// <summary>
		/// This method is invoked when user resets a component in editor.
		/// </summary>
		public override void Reset()
		{
			_listeners = null;

			Init();
		}









		/// <summary>
		/// Relays movement to all attached listeners.
		/// This method is automatically invoked.
		/// </summary>
		/// <param name="movement">Movement to relay.</param>
		public virtual void RelayMovement(Vector2 movement)
		{
			// Covers calls that arrive before this component initialised itself.
			if(!_wasInitialized)
			{
				Init();
			}


			// By default, idle sticks produce no OnMovement calls at all.
			if(!RelayVectorZero && movement == Vector2.zero)
			{ 
				return; 
			}


			if(_listeners != null && _listeners.Length > 0)
			{
				foreach(var il in _listeners)
				{
					il.OnMovement(movement, this);
				}
			}
		}
			


	}
}

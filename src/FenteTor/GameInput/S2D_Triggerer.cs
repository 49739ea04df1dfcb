using UnityEngine;
using FenteTor.UI;


namespace FenteTor.GameInput
{
    /// <summary>
    /// Shared base for input triggerers: holds the player filter and the solo flag.
    /// </summary>
    public abstract class S2D_Triggerer : S2D_Component 
    {
		[SerializeField, ReadOnly]
		bool _isSolo = false;

		/// <summary>
		/// Player filter; Any means input from all players.
		/// </summary>
		[Tooltip("Triggerer will only react to input from this player. Set it to 'Any' to react on input from all players. If you need to service more than one player, but not all, add another Triggerer")]
    	public PlayerNo ControlledByPlayer = PlayerNo.Any;





		public bool IsSolo
		{
			get{ return _isSolo; }
			set
			{
				// Only a real change notifies the listener, which avoids rescanning all triggerers
				// on every assignment.
				if(_isSolo != value)
				{
					_isSolo = value;
					S2D_GlobalInputListener.I.CheckSoloSituation();	
				}
			}
		}


		/// <summary>
		/// This method is invoked each time Reset command is run on this component in editor.
		/// </summary>
		public virtual void Reset()
		{
			Init();
		}


    }
}

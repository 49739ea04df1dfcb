using UnityEngine;
using S = S2D_Settings;

namespace FenteTor.GameInput {
	
    /// <summary>
    /// This is the common interface for all input sources. Callers ask about GameButtons, never
    /// about raw keys or device controls.
    /// </summary>
    public abstract class InputController {

	    /// <summary> 
		/// Returns TRUE if game-button is being held by player.
		/// </summary>
	    public abstract bool GetButtonHeld(GameButton gameButton);

	    /// <summary> 
		/// Returns TRUE if game-button was pressed in current frame..
		/// </summary>
	    public abstract bool GetButtonDown(GameButton gameButton);

	    /// <summary> 
		/// Returns TRUE if game-button was released in current frame.
		/// </summary>
	    public abstract bool GetButtonUp(GameButton gameButton);

	    /// <summary> 
		/// If nothing is loaded it will return Vector2.zero. 
		/// </summary>
	    public abstract Vector2 GetMovement(bool fromRightStick = false);

	    /// <summary>
	    /// True on first keyDown event, can be used for any GamePad button instead of player-num getKeyDown().
	    /// </summary>
	    public abstract bool AnyButtonDown();
    }
}

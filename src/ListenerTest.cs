/*
 * Debug listener that logs every game button, movement and repeated movement callback it receives.
 * Put it on the same GameObject as a triggerer, since S2D_GameButtonTriggerer looks for listeners
 * only there.
 */
using FenteTor.GameInput;
using UnityEngine;
using S = S2D_Settings;

public class ListenerTest : MonoBehaviour, IGameButtonsListener, IMovementListener, IRepeatedMovementListener {

	public void OnGameButtonDown(GameButton gameButton, FenteTor.GameInput.S2D_GameButtonTriggerer triggerer) {
		Debug.Log("ButtonDown: " + gameButton);
	}

	public void OnGameButtonHeld(GameButton gameButton, FenteTor.GameInput.S2D_GameButtonTriggerer triggerer) {
		Debug.Log("ButtonHeld: " + gameButton);
	}

	public void OnGameButtonUp(GameButton gameButton, FenteTor.GameInput.S2D_GameButtonTriggerer triggerer) {
		Debug.Log("ButtonUp: " + gameButton);
	}
	
	public void OnMovement(Vector2 movement, FenteTor.GameInput.S2D_MovementTriggerer triggerer) {
		Debug.Log("Movement: " + movement);
	}
	
	/// <summary>
	/// Also logs the ToHeading result for the same movement vector.
	/// </summary>
	public void OnRepeatedMovement(Vector2 movement, FenteTor.GameInput.S2D_RepeatedMovementTriggerer triggerer) {
		Debug.Log("RepeatedMovement: " + movement + " -- heading: " + movement.ToHeading());
	}
}

/*
 * Declares a dead-zone delegate that returns a Vector2 from x, y and two thresholds, a drag-axis
 * enum, and update and control-source interfaces.
 */
using UnityEngine;

namespace InControl
{
	public delegate Vector2 DeadZoneFunc(float x, float y, float lowerDeadZone, float upperDeadZone);

	public enum DragAxis
	{
		Both,
		Horizontal,
		Vertical
	}

	public interface IUpdateable
	{
		void Update(ulong updateTick, float deltaTime);
	}

	public interface InputControlSource
	{
		float GetValue(InputDevice inputDevice);
		bool GetState(InputDevice inputDevice);
	}
}

/*
 * Maps a vector to the heading of its larger axis; a zero vector maps to None.
 */
using UnityEngine;

public static class Vector2Extensions
{
    /// <summary>
    /// Ties go to the vertical axis: (2, 2) gives Up and (-3, -3) gives Down, while (3, -1) gives
    /// Right.
    /// </summary>
    public static InputHeading ToHeading(this Vector2 vector)
    {
        if (vector == Vector2.zero) return InputHeading.None;

        if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y))
        {
            if (vector.x > 0)
                return InputHeading.Right;
            else if (vector.x < 0)
                return InputHeading.Left;
            else
                return InputHeading.None;
        }
        else
        {
            if (vector.y > 0)
                return InputHeading.Up;
            else if (vector.y < 0)
                return InputHeading.Down;
            else
                return InputHeading.None;
        }
    }
}

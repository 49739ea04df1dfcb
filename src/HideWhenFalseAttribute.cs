using UnityEngine;

/// <summary>
/// Hides inspector field when boolean is false
/// </summary>
public class HideWhenFalseAttribute : PropertyAttribute
{
	/// <summary>
	/// Holds the name of the bool field whose value decides whether the marked field is shown.
	/// </summary>
	public readonly string hideBoolean;

	public HideWhenFalseAttribute (string booleanName)
	{
		hideBoolean = booleanName;
	}
}

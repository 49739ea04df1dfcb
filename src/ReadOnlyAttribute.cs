using UnityEngine;

/// <summary>
/// Prevents inspector field from being editable
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute {}

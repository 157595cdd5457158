using UnityEngine;

/// <summary>
/// Editor-only marker: hides the field in the normal inspector, shown in debug mode.
/// </summary>
public class HideInNormalInspectorAttribute : PropertyAttribute
{
}

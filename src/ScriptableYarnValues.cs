using UnityEngine;

/// <summary>
/// Preset Yarn variables for a chapter or node to load.
/// </summary>
public class ScriptableYarnValues : ScriptableObject
{
    public YarnVariableValue[] variables;
}

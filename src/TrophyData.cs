using UnityEngine;

/// <summary>
/// A struct, so TrophyRuntimeData.data exists without being created.
/// </summary>
[System.Serializable]
public struct TrophyData
{
    public string title;
    public Sprite image;
}

/*
 * Serializable record of a reference orthographic size, a sprite scale and a reference
 * pixels-per-unit value.
 */
using UnityEngine;

[System.Serializable]
public class PerfectOverride
{
    public int referenceOrthographicSize;
    public int spriteScale;
    public float referencePixelsPerUnit;
}

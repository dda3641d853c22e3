/// <summary>
/// Sorting order bounds: top at 100 and base at -50, a span of 150.
/// </summary>
public static class SortingLayerConstants
{
    public const int K_SORTING_LAYER_TOP = 100;
    public const int K_SORTING_LAYER_BASE = -50;
}

/// <summary>
/// Trust totals, which run from -3 to 3, that lengthen an interlude.
/// </summary>
public enum TrustLevelHistoryType
{
    HIGH = 1,
    VERY_HIGH = 2,
    SUPER_HIGH = 3
}

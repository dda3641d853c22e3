/// <summary>
/// Seven time-band strings from NO_TIME up to EXCESSIVE_3, plus node limits rising 3, 6 and 10 for
/// short, medium and long, typed as float.
/// </summary>
public static class TimeComeback
{
    public const string ExcessiveTime3 = "EXCESSIVE_3";
    public const string ExcessiveTime2 = "EXCESSIVE_2";
    public const string ExcessiveTime1 = "EXCESSIVE_1";
    public const string LongTime = "LONG";
    public const string MediumTime = "MEDIUM";
    public const string ShortTime = "SHORT";
    public const string NoTime = "NO_TIME";

    public const float SHORT_TIME_MAX_NODES = 3;
    public const float MEDIUM_TIME_MAX_NODES = 6;
    public const float LONG_TIME_MAX_NODES = 10;

}

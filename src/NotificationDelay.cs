/// <summary>
/// Delay constants in four groups of three; within each group values rise from SHORT to LONG, and
/// every DEBUG_ value is smaller than its non-debug counterpart.
/// </summary>
public static class NotificationDelay
{
    public const int ATTENTION_SHORT = 300;
    public const int ATTENTION_MEDIUM = 900;
    public const int ATTENTION_LONG = 1800;
    public const int DEAD_SHORT = 90000;
    public const int DEAD_MEDIUM = 172800;
    public const int DEAD_LONG = 259200;
    public const int DEBUG_ATTENTION_SHORT = 15;
    public const int DEBUG_ATTENTION_MEDIUM = 60;
    public const int DEBUG_ATTENTION_LONG = 600;
    public const int DEBUG_DEAD_SHORT = 800;
    public const int DEBUG_DEAD_MEDIUM = 1000;
    public const int DEBUG_DEAD_LONG = 1200;
}

/// <summary>
/// Holds a single state, PRE_RUNNING, which is also this enum's default value.
/// </summary>
public enum RunState
{
    PRE_RUNNING
}

/// <summary>
/// Animation events pass these as ints: add new members only at the end.
/// </summary>
public enum InterludeDeathElementEventID
{
    TelescopeDeathPreEventID,
    TelescopeDeathPostEventID
}

/// <summary>
/// Plain data record holding an idle entry's start time, duration and ID.
/// </summary>
public class IdleModel
{
    public float startTime;
    public float duration;
    public string idleID;

}

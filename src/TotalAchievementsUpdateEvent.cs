/// <summary>
/// Event carrying the count of completed achievements, stored once when the event is constructed.
/// </summary>
public class TotalAchievementsUpdateEvent : GameStandardEvent 
{
	public TotalAchievementsUpdateEvent(int totalAchievementsCompleted)
    {
        this.totalAchievementsCompleted = totalAchievementsCompleted;
    }

    public int totalAchievementsCompleted { get; private set; }
}

/// <summary>
/// Build indices of scenes: RoomScene is the main scene the loading screen leads to.
/// </summary>
public enum Scenes
{
    RoomScene = 5
}

/// <summary>
/// Build indices of scenes.
/// </summary>
public enum SCENE_INDICES
{
    MAINMENU = 2
}

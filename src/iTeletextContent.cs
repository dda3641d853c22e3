/// <summary>
/// A teletext page; DestroyTVContent cleans it up before the page is destroyed.
/// </summary>
public interface iTeletextContent
{
    void DestroyTVContent();
}

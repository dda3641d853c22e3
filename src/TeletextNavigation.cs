using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The remote control of the TV puzzle. The number keys write a page number of three digits (shown in pageText);
/// the third digit goes to that page through TeletextContent.NavigateToPage. While isPagesBlockedExceptHome is set
/// only the home page can be reached; a blocked, missing or locked page drops the number and the current page stays.
/// The colour keys raise ColorButtonEvent, which the riddle pages answer.
/// </summary>
public class TeletextNavigation : MonoBehaviour
{
    public static TeletextNavigation instance;

    public bool isPagesBlockedExceptHome;
    public int homePage = 100;
    public Text pageText;

    private int currentPage;
    private string typedPage = "";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// For the number keys, 0 to 9.
    /// </summary>
    public void OnNumberPressed(int number)
    {
        typedPage += number;
        pageText.text = typedPage.PadRight(3, '-');

        if (typedPage.Length == 3)
        {
            int page = int.Parse(typedPage);
            typedPage = "";

            if (!isPagesBlockedExceptHome || page == homePage)
            {
                GoToPage(page);
            }
            pageText.text = currentPage.ToString();
        }
    }

    /// <summary>
    /// For the colour keys: 0 red, 1 green, 2 yellow, 3 blue (BUTTON_COLOR).
    /// </summary>
    public void OnColorPressed(int color)
    {
        EventManager.Instance.QueueEvent(new ColorButtonEvent((BUTTON_COLOR)color));
    }

    public bool GoToPage(int page)
    {
        bool ret = TeletextContent.instance.NavigateToPage(page);
        if (ret)
        {
            currentPage = page;
            typedPage = "";
            pageText.text = page.ToString();
        }
        return ret;
    }
}

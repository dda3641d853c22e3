/*
 * Runs the stats page, with the same fade-in after a delay and fade-out that disables the items. A
 * click opens the platform achievements or leaderboards screen through Unity's Social API. It can
 * also report the total time stayed, read from PlayerPrefs, to the time-stayed leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatsMobileController : MonoBehaviour, IContentMobileController
{

    int totalItems;

    public ItemContentMobile[] items;

    CanvasGroup canvasGroup;

    private float SPEED = 0.5f;
    private float DELAY = 0.75f;

    // Use this for initialization
    void Awake()
    {

        canvasGroup = gameObject.GetComponent<CanvasGroup>();

        totalItems = items.Length;
        for (int i = 0; i < totalItems; i++)
        {

            ItemContentMobile item = items[i];
            item.AddController(this);
            item.gameObject.SetActive(false);
        }
    }

    public void Activate()
    {
        // Animate in
        canvasGroup.DOFade(1, SPEED).SetDelay(DELAY);
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(true);
        }
    }

    public void Deactivate()
    {
        // Animate out
        canvasGroup.DOFade(0, SPEED).OnComplete(DisableItems);
    }

    void DisableItems()
    {

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(false);
        }
    }

    public void OnClicked(GameObject gameObject)
    {

        StartMenuItemID itemID = gameObject.GetComponent<ItemContentMobile>().itemID;
        // Item IDs other than the three cases do nothing.
        switch (itemID)
        {
            case StartMenuItemID.GAME_CENTER_ACHIEVEMENTS:

                print("Pedimos el GameCenter");
                // Social.ShowAchievementsUI shows the screen of whichever social platform is
                // active.
                Social.ShowAchievementsUI();

                break;
            case StartMenuItemID.GAME_CENTER_LEADERBOARDS:

                print("Pedimos el GameCenter");
                Social.ShowLeaderboardUI();

                break;

            case StartMenuItemID.REPORT_LEADERBOARD:

                print("Reportamos una puntuación para el Leaderboard");

                // The total is read at click time and sent unchanged as the leaderboard value.
                int time_stayed = PlayerPrefsUtils.RetrieveTotalTimeStayed();
                LeaderboardsWrapper.Instance.UpdateAchievement(Leaderboard.Leaderboard_Time_Stayed, time_stayed);

                break;

        }
    }
}

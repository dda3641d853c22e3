using UnityEngine;


/// <summary>
/// The TV riddles (puzzle 11): four teletext riddles, E-X-I-T, on riddlePages, each answered with a colour key. The
/// TV starts on the home page, which lists the riddles (HomeRiddlesContent): those solved, the page of the next one
/// and ??? for the rest. Only the next riddle's page is open: solving riddle n locks its page, opens the page of
/// riddle n+1 and goes back home. A wrong colour goes to the error page, where every page but home is blocked.
/// Solving the fourth riddle (or the debug bypass) locks home and shows the win page; once its hourglass and static
/// are over (WinContentAnimationsEnded) PuzzleEndEvent(true, 11) is queued. The error and win pages are locked in
/// the page table, so they are opened only for the moment they are shown.
/// </summary>
public class PuzzleTeletextController : MonoBehaviour
{
    public static PuzzleTeletextController instance;

    public int totalRiddlesCompleted;
    public int homePage = 100;
    public int errorPage = 404;
    public int winPage = 999;
    public int[] riddlePages = { 105, 214, 353, 727 };

    private bool isWin;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        EventManager.Instance.AddListener<WinContentAnimationsEnded>(OnWinContentAnimationsEnded);
        EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);

        TeletextNavigation.instance.GoToPage(homePage);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<WinContentAnimationsEnded>(OnWinContentAnimationsEnded);
            EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
        }
    }

    void Update()
    {
        if (GameSettings.instance != null && GameSettings.instance.CheckBaypassPuzzle())
        {
            DoWin();
        }
    }

    private void OnBypassPuzzleEvent(BypassPuzzleEvent e)
    {
        DoWin();
    }

    public void DoCompleteRiddle(int n)
    {
        totalRiddlesCompleted = n;
        PlaySoundFx("puzzle_light_correct_side");
        TeletextContent.instance.LockPage(riddlePages[n - 1]);

        if (n < riddlePages.Length)
        {
            TeletextContent.instance.UnlockPage(riddlePages[n]);
            TeletextNavigation.instance.GoToPage(homePage);
        }
        else
        {
            DoWin();
        }
    }

    public void DoFailRiddle()
    {
        ShowLockedPage(errorPage);
    }

    void DoWin()
    {
        if (isWin)
        {
            return;
        }
        isWin = true;

        TeletextContent.instance.LockPage(homePage);
        ShowLockedPage(winPage);
    }

    void ShowLockedPage(int page)
    {
        TeletextContent.instance.UnlockPage(page);
        TeletextNavigation.instance.GoToPage(page);
        TeletextContent.instance.LockPage(page);
    }

    private void OnWinContentAnimationsEnded(WinContentAnimationsEnded e)
    {
        PlaySoundFx("puzzle_light_win_sound");
        EventManager.Instance.QueueEvent(new PuzzleEndEvent(true, 11));
    }

    public void PlaySoundFx(string soundID)
    {
        if (GeneralAudioHolder.instance != null)
        {
            GeneralAudioHolder.instance.PlayEffect(soundID, 1f, false, 1f);
        }
    }
}

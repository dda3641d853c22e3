/*
 * Fills one chapter cell of a scrolling list from its zero-based index. When the cell's button is
 * pressed, it clears saved progress from that chapter and queues a change to scene 3 once the
 * clear succeeds.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChapterIndexCallback : MonoBehaviour {
    public Image backgroundImage;
    public Text chapterTitle;

    private int chapterId;

    void ScrollCellIndex(int idx)
    {
        chapterId = idx;
        // Key from chapter id 1 to total chapters.
        int realIndex = chapterId + 1;
        // For example, idx 0 reads "$ChapterTitle_1" and shows the chapter label, then "1", then
        // the title on a new line.
        string key = "$ChapterTitle_" + realIndex;

        string chapterTitleString;
        if (FlowController.instance)
        {
            chapterTitleString = FlowController.instance.variableStorage.GetValue (key).stringValue;
        }
        else
        {
            // Without a FlowController, the zero-based idx is used in place of a stored title.
            chapterTitleString = "CHAPTER " + idx;
        }

        string chapterLabel = I2.Loc.ScriptLocalization.Get("UI/[CHAPTER]");
        chapterTitle.text = chapterLabel + " " + realIndex + "\n" + chapterTitleString;
    }

    public void ChapterButtonPressed()
    {
        RestartFromChapter(chapterId);
    }

    void ResetFullGame()
    {
        PersistentDataController.instance.ClearAllPersistentData();

        EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
    }

    void RestartFromChapter(int chapterNumber)
    {
        OnClearPersistentData onClearSuccess = delegate (bool success) 
        {
            // The scene changes only after a successful clear; on failure, nothing happens.
            if (success)
            {
                EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
                return;
            }
        };

        PersistentDataController.instance.ClearPersistentDataFromChapter(chapterNumber, onClearSuccess);
    }
}

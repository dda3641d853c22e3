using UnityEngine;

/// <summary>
/// The chapter title scene: once it has faded in, the title is typed, then the subtitle. The story
/// waits the time it gave for the title and goes on by itself.
/// </summary>
public class ChapterTitleController : MonoBehaviour
{
	public static ChapterTitleController instance;

	public ShowChapterTitle showChapterTitle;

	void Awake()
	{
		instance = this;
	}

	public void SetChapterStart(string chapterTitle, string chapterSubTitle, float timeToShow)
	{
		showChapterTitle.DoShowChapterTitle(chapterTitle, chapterSubTitle);
	}
}

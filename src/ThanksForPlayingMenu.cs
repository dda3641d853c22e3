/*
 * Swaps three menu button images to match the current language code. Clicking any item starts a
 * fade-out through ChapterSelectorFader. Codes not listed leave all three images as assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThanksForPlayingMenu : MonoBehaviour {
    public Sprite restartChapterImageJapanese;
    public Sprite restartChapterImageKorean;
    public Sprite feedbackImageJapanese;
    public Sprite feedbackImageKorean;
    public Sprite feedbackImageCatalan;
    public Sprite feedbackImageSpanish;
    public Sprite backToMenuImageJapanese;
    public Sprite backToMenuImageKorean;
    public Sprite backToMenuImageCatalan;
    public Sprite backToMenuImageSpanish;

    public Image restartChapterImage;
    public Image feedbackImage;
    public Image backToMenuImage;

    public ChapterSelectorFader chapterSelectorFader;

    void Start () {
        switch (LocalizationController.instance.currentLanguage) {
            case "ko":
                restartChapterImage.sprite = restartChapterImageKorean;
                feedbackImage.sprite = feedbackImageKorean;
                backToMenuImage.sprite = backToMenuImageKorean;
                break;
            case "ja":
                restartChapterImage.sprite = restartChapterImageJapanese;
                feedbackImage.sprite = feedbackImageJapanese;
                backToMenuImage.sprite = backToMenuImageJapanese;
                break;
            // Spanish and Catalan replace only the feedback and back-to-menu images; the restart
            // image stays as assigned.
            case "es":
                feedbackImage.sprite = feedbackImageSpanish;
                backToMenuImage.sprite = backToMenuImageSpanish;
                break;
            case "ca":
                feedbackImage.sprite = feedbackImageCatalan;
                backToMenuImage.sprite = backToMenuImageCatalan;
                break;
        }
    }

    /// <summary>
    /// Shared by every menu item; it only triggers the fade-out and does not tell the items apart.
    /// </summary>
    public void OnItemClick() {
        chapterSelectorFader.DoFadeOutBlackImage();
    }
}

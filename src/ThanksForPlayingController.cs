/*
 * Picks the thanks image for the Korean, Japanese, Spanish or Catalan language codes, keeping the
 * assigned sprite for any other code. The continue button clears all persistent data and queues a
 * change to scene 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThanksForPlayingController : MonoBehaviour {
    public SpriteRenderer image;
    public Sprite koreanSprite;
    public Sprite japaneseSprite;
    public Sprite catalanSprite;
    public Sprite spanishSprite;

    private bool isRestarted;

	void Start () {
        isRestarted = false;
        switch (LocalizationController.instance.currentLanguage) {
            case "ko":
                image.sprite = koreanSprite;
                break;
            case "ja":
                image.sprite = japaneseSprite;
                break;
            case "es":
                image.sprite = spanishSprite;
                break;
            case "ca":
                image.sprite = catalanSprite;
                break;
        }
    }
	
	void Update () {
		
	}

    public void OnContinueButtonClick() {
        // Only the first click acts, so repeated clicks cannot clear data or queue the scene
        // change twice.
        if (!isRestarted) {
            isRestarted = true;
            PersistentDataController.instance.ClearAllPersistentData();
            EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
        }
    }

    public void OnFormButtonClick() {
    }
}

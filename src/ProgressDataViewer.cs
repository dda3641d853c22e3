/*
 * Fills a progress panel from a SaveData. When dataType is LOCAL, Start loads the local save
 * through PersistenceWrapper. For the ja, zh, zh-tw and ko language codes, it also hides the two
 * progress backgrounds and moves their labels. ShowData keeps the save, reads the chapter and time
 * stayed through GetString and GetInt, and counts unlocked trophies per TrophyController category.
 * It then writes localized lines such as "label: 3/10". Missing data, missing keys or unparsable
 * values fall back to defaults.
 */
using System;
using UnityEngine;
using I2.Loc;
using DG.Tweening;
using SA.iOS.StoreKit;
using SA.iOS.Foundation;
using SA.iOS.UIKit;
using System.Text;
using UnityEngine.UI;
using SA.iOS.CloudKit;
using SA.Foundation.Templates;

public class ProgressDataViewer : MonoBehaviour {
	public enum DATA_TYPE {
		LOCAL,
		iCLOUD
	}

	public DATA_TYPE dataType;

	public Text chapterNumText;
	public Text TimeStayedText;
	public Text RoomsText;
	public Text EndingsText;
	public Text ObjectsText;

	public Text GameProgressText;
	public Text GlobalProgressText;

	public GameObject actionButton;

	public Image backgroundLocalProgress;
	public Image backgroundGlobalProgress;

	private iCloudCustomManager iCloudCustomManager;


	private SaveData currentSaveData;
	/// <summary>
	/// Passed to every HasKey and GetString lookup on the save.
	/// </summary>
	private bool encryptData = false;
	private bool cloudCallbackAsigned = false;

	private float backgroundOffset = 20f;


	void Start () {
		iCloudCustomManager = iCloudCustomManager.instance;

		bool iCloudAvailable = false;

		if (dataType == DATA_TYPE.iCLOUD) {
		} else {
			SaveData s = PersistenceWrapper.Instance.GetLocalSavedData ();
			Debug.Log ("LOCAL saveData " + s);
			ShowData (s);
		}
		string language = PlayerPrefsUtils.RetrieveLanguage ();
		if (language == "ja" || language == "zh" || language == "zh-tw" || language == "ko") {
			this.backgroundLocalProgress.enabled = false;
			this.backgroundGlobalProgress.enabled = false;
			// Labels move to anchored x 51 and keep their y.
			SetNewAnchoredXPosition (51, this.GameProgressText);
			SetNewAnchoredXPosition (51, this.GlobalProgressText);
		}

	}

	private void ShowNoAccessToCloud ()
	{
		chapterNumText.text = "NO ACCESS";
		actionButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2(-10000, -10000);
		TimeStayedText.text = string.Empty;
		RoomsText.text = string.Empty;
		ObjectsText.text = string.Empty;
		EndingsText.text = string.Empty;
	}

	private void SetNewAnchoredXPosition (int xPosition, Text textComponent)
	{
		RectTransform rect = textComponent.GetComponent<RectTransform> ();
		rect.anchoredPosition = new Vector2 (xPosition, rect.anchoredPosition.y);
	}


	void OnDestroy () {
		
	}
		
	private void OniOSDataRetrievedCallback (SaveData saveData)
	{
		ShowData (saveData);

	}

	public void ShowData(SaveData saveData){
		Debug.Log("ShowData PROGRESS de " + dataType);
		// Stored first, because GetString and GetInt read from currentSaveData; a null save reads
		// as every key missing.
		this.currentSaveData = saveData;
		string chapter = GetString("Chapter", "Unset");
		int chapterNum = Utils.GetNumberOnString(chapter);
		// The stored value is handed to Utils.TotalSecondsToFormattedTime, defaulting to 0.
		int timeStayed = GetInt("TotalTimeStayed", 0);
		string timeStayedString = Utils.TotalSecondsToFormattedTime(timeStayed);

		// The count comes from the save, and the total from TrophyController.
		int totalRooms = this.GetTotalTrophies(TrophyController.instance.GetRoomsCategory());
		int totalRoomsTrophies = TrophyController.instance.totalRooms;

		int totalObjects = this.GetTotalTrophies(TrophyController.instance.GetObjectsCategory());
		int totalObjectsTrophies = TrophyController.instance.totalObjects;

		int totalEndings = this.GetTotalTrophies(TrophyController.instance.GetEndingsCategory());
		int totalEndingsTrophies = TrophyController.instance.totalEndings;

		chapterNumText.text = LocalizationManager.GetTermTranslation("UI/[CHAPTER]") + ": " + chapterNum;
		TimeStayedText.text = LocalizationManager.GetTermTranslation("UI/[TIME_STAYED]") + ": " + timeStayedString;
		RoomsText.text = LocalizationManager.GetTermTranslation("UI/[ROOMS]") +": " + totalRooms + "/" + totalRoomsTrophies;
		ObjectsText.text = LocalizationManager.GetTermTranslation("UI/[OBJECTS]") + ": " + totalObjects + "/" + totalObjectsTrophies;

		EndingsText.text = LocalizationManager.GetTermTranslation("UI/[ENDINGS]") +": " + totalEndings + "/" + totalEndingsTrophies;

	}

	private string GetString (string key, string defaultValue)
	{
		// A null save or a missing key returns defaultValue.
		if (currentSaveData == null || !currentSaveData.HasKey (key, encryptData)) {
			Debug.Log ("DEVOLVEMOS UN VALOR POR DEFECTO POR NO HAY NADA GUARDADO DE "+ key + " : " + defaultValue);
			return defaultValue;
		}
		Debug.Log (">>>>>>> GETSTRING SAVED, key: " + key);
		return currentSaveData.GetString (key, encryptData);
	}
		
	private int GetInt (string key, int defaultValue)
	{
		if (currentSaveData == null || !currentSaveData.HasKey (key, encryptData)) {
			return defaultValue;
		}
		string value = currentSaveData.GetString (key, encryptData);
		int valueInt = 0;

		// A non-numeric stored value returns the default; for example, "abc" reads as 0 for trophy
		// keys.
		bool success = Int32.TryParse (value, out valueInt);
		if (success) {
			return valueInt;
		} else {
			return defaultValue;
		}

	}
		
	private int GetTotalTrophies (TrophyCategory category)
	{
		int sumTotal = 0;
		for (int i = 0; i<category.trophies.Length; i++) {
			// Indexes start at 0; a category named A with 3 trophies reads keys A0, A1 and A2.
			string key = category.categoryName + i; // roomTrophy1, roomsTrophy2,......
			int value = this.GetInt (key, 0);
			// Only a value of exactly 1 counts as unlocked.
			if (value == 1) {
				sumTotal++;
			}
		}
		return sumTotal;
	}


}

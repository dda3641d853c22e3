using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Wrapper class for sharing code between platforms w/r/t saving. The game writes its save files
/// (SaveGameFiles) in PersistenceFilesPath(); a save hands the platform the master save (a copy of
/// the saved preferences, encrypted where the platform asks) and the text of the save files.
/// </summary>
public class PersistenceWrapper
{
	private static PersistenceWrapper _instance;
	/// <summary>
	/// Singleton instance
	/// </summary>
	public static PersistenceWrapper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PersistenceWrapper();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The save files of the game in progress; the chapter baselines are added on a full save.
	/// </summary>
	public ArrayList persistentFilesExcludingBaselines = new ArrayList {
		SaveGameFiles.CURRENT_SAVE_FILE, SaveGameFiles.GLOBAL_SAVE_FILE, SaveGameFiles.CURRENT_SCRIPT_FILE,
		SaveGameFiles.RANDOMIZATION_FILE, SaveGameFiles.NOTIFICATIONS_FILE };
	public bool isDataLoaded;

	private IPersistencePlatform current;
	private bool isSaving;
	private bool pendingSave;
	private bool pendingFullSave;

	private PersistenceWrapper()
	{
		// Read once, like StatsWrapper: Android keeps the local files and a cloud slot; other
		// platforms only the local files.
		Platform platformType = PlatformsWrapper.instance != null ? PlatformsWrapper.instance.platformType : Platform.ANDROID;
		if (platformType == Platform.ANDROID)
		{
			current = new AndroidPersistence();
		}
		else
		{
			current = new GenericPersistence();
		}
	}

	public IPersistencePlatform GetCurrent()
	{
		return current;
	}

	/// <summary>
	/// Hands the platform the current save. A save asked while another is running waits for it when
	/// enqueueOperation is set, and is dropped otherwise.
	/// </summary>
	public void PersistSaveGame(bool fullSave, bool enqueueOperation = false)
	{
		if (isSaving)
		{
			if (enqueueOperation)
			{
				pendingSave = true;
				pendingFullSave |= fullSave;
			}
			return;
		}

		isSaving = true;
		try
		{
			current.PersistSaveGame(PlayerPrefsUtils.ToSaveData(current.UseEncryption()), CollectSaveFiles(fullSave), OnSaveGamePersisted);
		}
		catch (Exception e)
		{
			OnSaveGamePersisted(false, e.Message);
		}
	}

	private void OnSaveGamePersisted(bool success, string message)
	{
		isSaving = false;
		GameCore.Log("[PersistenceWrapper] Save persisted: " + success + " " + message);

		if (pendingSave)
		{
			bool fullSave = pendingFullSave;
			pendingSave = false;
			pendingFullSave = false;
			PersistSaveGame(fullSave);
		}
	}

	public void RetrieveSavedData(OnRetrieveSavedDataCallback callback)
	{
		current.RetrieveSavedData((bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud) =>
		{
			isDataLoaded = success;
			callback(success, saveData, retrieveFilenames, fromCloud);
		});
	}

	/// <summary>
	/// Brings the baseline files of a finished chapter to PersistenceFilesPath().
	/// </summary>
	public void RetrieveChapterBaselineFiles(int chapterNumber, OnRetrieveSavedDataCallback callback)
	{
		ArrayList filenames = new ArrayList {
			chapterNumber + SaveGameFiles.BASELINE_SAVE_FILE, chapterNumber + SaveGameFiles.BASELINE_SCRIPT_FILE };
		current.RetrieveFilesData(filenames, callback);
	}

	/// <summary>
	/// The saved preferences of this device, not encrypted.
	/// </summary>
	public SaveData GetLocalSavedData()
	{
		return PlayerPrefsUtils.ToSaveData(false);
	}

	/// <summary>
	/// Writes the whole game (baselines included) to a cloud slot, where the platform has one.
	/// </summary>
	public void SaveToNewCloudSlot()
	{
		AndroidPersistence androidPersistence = current as AndroidPersistence;
		if (androidPersistence == null)
		{
			GameCore.Log("[PersistenceWrapper] No cloud slots on this platform");
			return;
		}

		androidPersistence.SaveToCloud(PlayerPrefsUtils.ToSaveData(current.UseEncryption()), CollectSaveFiles(true),
			(bool success, string message) => GameCore.Log("[PersistenceWrapper] Cloud save: " + success + " " + message));
	}

	public void ResetStorage()
	{
		isDataLoaded = false;
		current.ResetStorage();
	}

	private SaveData CollectSaveFiles(bool fullSave)
	{
		ArrayList filenames = new ArrayList(persistentFilesExcludingBaselines);
		if (fullSave)
		{
			for (int i = 1; i <= PlayerPrefsUtils.RetrieveSaveFileCount(); i++)
			{
				filenames.Add(i + SaveGameFiles.BASELINE_SAVE_FILE);
				filenames.Add(i + SaveGameFiles.BASELINE_SCRIPT_FILE);
			}
		}

		SaveData saveFiles = new SaveData();
		foreach (string filename in filenames)
		{
			string path = PersistenceFilesPath() + "/" + filename;
			if (File.Exists(path))
			{
				saveFiles.SetString(filename, File.ReadAllText(path), false);
			}
		}
		return saveFiles;
	}

	#region Files
	public static string PersistenceFilesPath()
	{
		string path = Application.persistentDataPath;
		Directory.CreateDirectory(path);
		return path;
	}

	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	/// <summary>
	/// Writes an object as its type name on the first line and its fields as JSON after it.
	/// </summary>
	public static void SaveObjectFile(string filename, object data)
	{
		File.WriteAllText(PersistenceFilesPath() + "/" + filename, data.GetType().FullName + "\n" + JsonSerializer.Serialize(data, data.GetType(), jsonOptions));
	}

	/// <summary>
	/// The object SaveObjectFile wrote; null when the file is missing or unreadable.
	/// </summary>
	public static object RetrieveObjectFile(string filename)
	{
		string path = PersistenceFilesPath() + "/" + filename;
		if (!File.Exists(path))
		{
			return null;
		}

		try
		{
			string text = File.ReadAllText(path);
			int lineEnd = text.IndexOf('\n');
			Type type = Type.GetType(text.Substring(0, lineEnd));
			return JsonSerializer.Deserialize(text.Substring(lineEnd + 1), type, jsonOptions);
		}
		catch (Exception e)
		{
			GameCore.Log("[PersistenceWrapper] " + filename + " can't be read: " + e.Message);
			return null;
		}
	}

	public static void SaveTextFile(string filename, string text)
	{
		File.WriteAllText(PersistenceFilesPath() + "/" + filename, text);
	}
	#endregion

	/// <summary>
	/// Interface for platform-specific save storage
	/// </summary>
	public interface IPersistencePlatform
	{
		void PersistSaveGame(SaveData saveData, SaveData saveFiles, OnSaveDataCallback callback);
		void RetrieveSavedData(OnRetrieveSavedDataCallback callback);
		void RetrieveFilesData(ArrayList filenames, OnRetrieveSavedDataCallback callback);
		bool UseEncryption();
		void ResetStorage();
	}
}

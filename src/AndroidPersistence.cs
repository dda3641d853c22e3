using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Android saving: the game is saved in the device's files (as GenericPersistence does), and the
/// signed-in player may also keep it in one cloud slot (an AndroidSaveData), loaded back from the
/// menu. The slot is kept in CLOUD_SLOT_FILE beside the save files, where the cloud service's copy
/// stands; wiping the local game leaves it.
/// </summary>
public class AndroidPersistence : PersistenceWrapper.IPersistencePlatform
{
	public const string CLOUD_SLOT_FILE = "cloud_slot.txt";

	private GenericPersistence local = new GenericPersistence();

	public void PersistSaveGame(SaveData saveData, SaveData saveFiles, OnSaveDataCallback callback)
	{
		local.PersistSaveGame(saveData, saveFiles, callback);
	}

	/// <summary>
	/// With a player signed in and a cloud slot, the slot replaces the local game (its files and
	/// preferences) and fromCloud is true. Otherwise the local master save is given, fromCloud
	/// false.
	/// </summary>
	public void RetrieveSavedData(OnRetrieveSavedDataCallback callback)
	{
		AndroidSaveData slot = IsSignedIn() ? PersistenceWrapper.RetrieveObjectFile(CLOUD_SLOT_FILE) as AndroidSaveData : null;

		if (slot == null || slot.saveData == null || slot.saveFiles == null)
		{
			local.RetrieveSavedData((bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud) =>
			{
				callback(success, saveData, retrieveFilenames, false);
			});
			return;
		}

		// The local game is replaced as a whole, so no file of the old game is left beside it.
		PersistentDataController.DoDeleteAllPersistentData();
		PersistentDataController.DeleteGlobalData();

		ArrayList filenames = new ArrayList();
		foreach (KeyValuePair<string, string> pair in slot.saveFiles.saveStrings)
		{
			PersistenceWrapper.SaveTextFile(pair.Key, pair.Value);
			filenames.Add(pair.Key);
		}
		PlayerPrefsUtils.FromSaveData(slot.saveData, UseEncryption());
		PersistenceWrapper.SaveObjectFile(SaveGameFiles.MASTER_SAVE_GAME_FILE, slot.saveData);

		GameCore.Log("[AndroidPersistence] Cloud slot loaded: " + filenames.Count + " files");
		callback(true, slot.saveData, filenames, true);
	}

	public void RetrieveFilesData(ArrayList filenames, OnRetrieveSavedDataCallback callback)
	{
		local.RetrieveFilesData(filenames, (bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud) =>
		{
			callback(success, saveData, retrieveFilenames, false);
		});
	}

	/// <summary>
	/// Refused when no player is signed in.
	/// </summary>
	public void SaveToCloud(SaveData saveData, SaveData saveFiles, OnSaveDataCallback callback)
	{
		if (!IsSignedIn())
		{
			callback(false, "User is not logged in");
			return;
		}

		AndroidSaveData slot = new AndroidSaveData();
		slot.saveData = saveData;
		slot.saveFiles = saveFiles;
		PersistenceWrapper.SaveObjectFile(CLOUD_SLOT_FILE, slot);

		callback(true, string.Empty);
	}

	public bool UseEncryption()
	{
		return local.UseEncryption();
	}

	public void ResetStorage()
	{
		local.ResetStorage();
	}

	private bool IsSignedIn()
	{
		return PlatformsWrapper.instance != null && PlatformsWrapper.instance.platform != null && PlatformsWrapper.instance.platform.CheckUserLoggedIn();
	}
}

/*
 * Saves and loads the game through Xbox Connected Storage, using container SaveGame_00 for the
 * current user. Every save or load first checks the online and login state, then opens storage
 * with CreateAsync and continues through callbacks. A save submits the master data and the file
 * strings. A load reads them back, wipes local persistent and global data, and rewrites each file
 * locally. The class holds one save callback and one load callback, so a new call overwrites the
 * callback of an earlier one still waiting.
 */
using System.Collections;
using System;
using UnityEngine;
using FullSerializer;
using ConsoleUtils;
using Storage;
using UnityAOT;

/// <summary>
/// Connected Storage persistence. Every save writes one container holding master_save.txt plus one
/// buffer per saveStrings entry, each as UTF-8-encoded compressed JSON.
/// </summary>
public class XboxPersistence : PersistenceWrapper.IPersistencePlatform
{
    private ConnectedStorage connectedStorage;
    private ContainerContext containerContext;
    /// <summary>
    /// Every save and load uses this one container name, so each save replaces the buffers it names
    /// there.
    /// </summary>
    private string containerName = "SaveGame_00";
    private readonly fsSerializer serializer = new fsSerializer();
    private DataMap dataToSave;
    private DataMap readAsyncMap;
    /// <summary>
    /// These hold the caller's callback between async steps. SaveGame and RetrieveFiles set them,
    /// and the completion handlers read them.
    /// </summary>
    OnSaveDataCallback saveDataCallback;
    OnRetrieveSavedDataCallback retrieveSavedDataCallback;
    /// <summary>
    /// Each read buffer reserves 1048576 bytes (1 MiB).
    /// </summary>
    private const int kBufferSize = 1048576;

    public void PersistSaveGame(SaveData saveData, SaveData saveFiles, OnSaveDataCallback callback)
    {
        // An offline save is refused before any storage call. The PlatformErrorEvent lets
        // XboxCanvasWarning show the saving warning, and the callback receives false.
        if (PlatformsWrapper.instance.platform.GetOnlineState() != OnlineState.Online)
		{
            EventManager.Instance.QueueEvent(new PlatformErrorEvent(PlatformError.ErrorPersistingDataNotOnline));
			
			callback(false, "User is not online. GetOnlineState: " + PlatformsWrapper.instance.platform.GetOnlineState());
			return;
		}
		
        try
        {
            SaveGame(saveData, saveFiles, callback);
        }
        catch (Exception)
        {
        }
    }

    public void RetrieveSavedData(OnRetrieveSavedDataCallback callback)
    {
        // A full retrieve asks for every persistent file the wrapper lists except baselines; the
        // master save is always added.
        ArrayList go = PersistenceWrapper.Instance.persistentFilesExcludingBaselines;
        RetrieveFiles(go, callback);
    }

    public void RetrieveFilesData(ArrayList restoreFiles, OnRetrieveSavedDataCallback callback)
    {
        RetrieveFiles(restoreFiles, callback);
    }

    public bool UseEncryption()
    {
        return false;
    }

    public void ResetStorage()
    {
        // Drops the cached storage reference. Every save and load calls CreateAsync again in any
        // case.
        connectedStorage = null;
    }

    private void SaveGame(SaveData saveData, SaveData saveFiles, OnSaveDataCallback callback)
    {
        if (!PlatformsWrapper.instance.platform.CheckUserLoggedIn())
        {
            callback(false, "User is not logged in");
            return;
        }

        // The callback is stored before CreateAsync because the later handlers,
        // WriteConnectedStorageCallback and OnSaveSubmitDone, reach it only through this field.
        saveDataCallback = callback;
        try
        {
            User user = PlatformsWrapper.instance.platform.GetCurrentUser();

            ConnectedStorage.CreateAsync(user.Id, containerName, delegate (ConnectedStorage storage, CreateConnectedStorageOp op)
            {
                WriteConnectedStorageCallback(storage, op, saveData, saveFiles);
            });
        }
        catch (Exception e)
        {
            AnalyticsController.instance.ReportError("Error at SaveGame: " + e, string.Empty);
        }
    }

    private void WriteConnectedStorageCallback(ConnectedStorage storage, CreateConnectedStorageOp op, SaveData saveData, SaveData saveFiles)
    {
        if (op.Success)
        {
            connectedStorage = storage;

            SubmitUpdatesAsync(saveData, saveFiles);
        }
        else
        {
            saveDataCallback(false, "WriteConnectedStorageCallback wasn't success");
        }
    }

    void SubmitUpdatesAsync(SaveData saveData, SaveData saveFiles)
    {
        dataToSave = DataMap.Create();

        // The name is 15 characters, so the 65-character trim never applies unless the name
        // changes.
        string fileName = "master_save.txt";
        if (fileName.Length > 65)
        {
            fileName = fileName.Substring(0, 65);
        }

        byte[] Data = Serialize(typeof(SaveData), saveData);
        dataToSave.AddOrReplaceBuffer(fileName, Data);

        // Each file string is serialized as a JSON string, so its buffer holds a quoted, escaped
        // copy and must be read back with DeserializeString.
        foreach (var s in saveFiles.saveStrings)
        {
            string fileName2 = s.Key;

            byte[] Data2 = Serialize(typeof(string), s.Value);
            dataToSave.AddOrReplaceBuffer(fileName2, Data2);
        }

        // All buffers go in one submission, and its result arrives in OnSaveSubmitDone.
        connectedStorage.SubmitUpdatesAsync(dataToSave, null, delegate (ContainerContext storage, SubmitDataMapUpdatesAsyncOp op2)
        {
            OnSaveSubmitDone(storage, op2);
        });
    }

    void OnSaveSubmitDone(ContainerContext storage, SubmitDataMapUpdatesAsyncOp op)
    {
        // Success needs both a successful operation and a Normal storage status, but the message
        // reports only op.Success.
        bool success = op.Success && (op.Status == ConnectedStorageStatus.Normal);

        containerContext = storage;

        saveDataCallback(success, "OnSaveSubmitDone Success:" + op.Success);
    }

    private void RetrieveFiles(ArrayList filenames, OnRetrieveSavedDataCallback callback)
    {
        // An offline load queues the retrieving-data warning and returns without invoking the
        // callback.
        if (PlatformsWrapper.instance.platform.GetOnlineState() != OnlineState.Online)
		{
			EventManager.Instance.QueueEvent(new PlatformErrorEvent(PlatformError.ErrorRetrievingDataNotOnline));
			return;
		}
		
        if (!PlatformsWrapper.instance.platform.CheckUserLoggedIn())
        {
            // When no user is logged in, the callback reports failure with null data and null
            // names.
            callback(false, null, null);
            return;
        }

        retrieveSavedDataCallback = callback;

        User user = PlatformsWrapper.instance.platform.GetCurrentUser();
        ConnectedStorage.CreateAsync(user.Id, containerName, delegate (ConnectedStorage storage, CreateConnectedStorageOp op)
        {
            LoadConnectedStorageCallback(storage, op, filenames);
        });
    }

    private void LoadConnectedStorageCallback(ConnectedStorage storage, CreateConnectedStorageOp op, ArrayList filenames)
    {
        if (!op.Success)
        {
            retrieveSavedDataCallback(false, null, null);
            return;
        }

        connectedStorage = storage;

        readAsyncMap = DataMap.Create();

        //We need to read the master save always
        readAsyncMap.AddNewBuffer("master_save.txt", kBufferSize);
        foreach (string filename in filenames)
        {
            // Each requested file gets its own buffer beside the master save. Zero-length buffers
            // are skipped when read back.
            readAsyncMap.AddNewBuffer(filename, kBufferSize);
        }

        connectedStorage.ReadAsync(readAsyncMap, (ContainerContext storage2, ReadDataMapAsyncOp op2) =>
        {
            ReadFilesAsyncReturns(storage2, op2, filenames);
        });
    }

    void ReadFilesAsyncReturns(ContainerContext storage, ReadDataMapAsyncOp op, ArrayList retrieveFilenames)
    {
        if (!op.Success)
        {
            // A failed read reports failure, with null save data and the requested names.
            retrieveSavedDataCallback(false, null, retrieveFilenames);
            return;
        }

        // Local persistent and global data are wiped once the read has succeeded.
        PersistentDataController.DoDeleteAllPersistentData();
        PersistentDataController.DeleteGlobalData();

        string fileName = "master_save.txt";

        // A master buffer that is missing, empty or fails to parse gives a fresh SaveData rather
        // than null.
        byte[] savedBytes = op.Map.GetBuffer(fileName);
        SaveData saveData = DeserializeSaveData(savedBytes);

        foreach (string filename in retrieveFilenames)
        {
            savedBytes = op.Map.GetBuffer(filename);
            // An empty buffer is skipped, so after the wipe above that file stays deleted locally.
            if (savedBytes.Length == 0)
            {
                continue;
            }
            string savedData = DeserializeString(savedBytes);
            PersistenceWrapper.SaveTextFile(filename, savedData);
        }

        // The full requested list is passed back, including names that were skipped as empty.
        retrieveSavedDataCallback(true, saveData, retrieveFilenames);
    }

    private SaveData DeserializeSaveData(byte[] savedBytes)
    {
        SaveData saveData = new SaveData();
        if (savedBytes != null && savedBytes.Length > 0)
        {
            try
            {
                saveData = Deserialize(typeof(SaveData), savedBytes) as SaveData;
            }
            catch (Exception e)
            {
                AnalyticsController.instance.ReportError("Error deserialiazing saved game: " + e, string.Empty);
            }
        }
        return saveData;
    }

    private string DeserializeString(byte[] bytes)
    {
        string savedData = string.Empty;
        if (bytes != null && bytes.Length > 0)
        {
            try
            {
                savedData = Deserialize(typeof(string), bytes) as string;
            }
            catch (Exception e)
            {
                AnalyticsController.instance.ReportError("Error deserialiazing saved string: " + e, string.Empty);
            }
        }
        return savedData;
    }

    /// <summary>
    /// FullSerializer's TrySerialize result is printed as compressed JSON and encoded as UTF-8. Any
    /// failure, including a warning caught by AssertSuccessWithoutWarnings, returns null.
    /// </summary>
    private byte[] Serialize(Type type, object value)
    {
        try
        {
            // serialize the data
            fsData data;
            serializer.TrySerialize(type, value, out data).AssertSuccessWithoutWarnings();
            string str = fsJsonPrinter.CompressedJson(data);

            // UTF-8 keeps every character, and reads the ASCII of older saves the same.
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(str);

            return byteArray;
        }
        catch (Exception)
        {
            return null;
        }


    }

    /// <summary>
    /// This mirrors Serialize, but failures throw to the caller. DeserializeSaveData and
    /// DeserializeString catch and report them.
    /// </summary>
    private object Deserialize(Type type, byte[] byteArray)
    {
        string str = System.Text.Encoding.UTF8.GetString(byteArray);

        fsData data = fsJsonParser.Parse(str);
        object result = null;

        serializer.TryDeserialize(data, type, ref result).AssertSuccessWithoutWarnings();
        return result;
    }
}

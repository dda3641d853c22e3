/*
 * Callback signatures for connection checks, clearing, retrieving and saving persistent data.
 * Retrieval reports file names in a non-generic ArrayList and sets fromCloud to true by default.
 */
using System.Collections;

public delegate void OnCallback(bool hasConnection);

public delegate void OnClearPersistentData(bool success);

public delegate void OnRetrieveSavedDataCallback(bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud = true);

public delegate void OnSaveDataCallback(bool success, string message);

/*
 * File-based save backend. The whole SaveData goes to master_save.txt through PersistenceWrapper,
 * and each saveStrings entry becomes its own text file. Loading first moves leftover .txt files
 * from Unity's temporary cache into the persistent data folder, then reads the master file back.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class GenericPersistence : PersistenceWrapper.IPersistencePlatform
{
    public GenericPersistence()
    {            
    }

    public void PersistSaveGame(SaveData saveData, SaveData saveFiles, OnSaveDataCallback callback)
    {
        // The master file holds saveData; saveFiles contributes only its saveStrings, with each
        // key used as a file name.
        PersistenceWrapper.SaveObjectFile("master_save.txt", saveData);

        foreach (KeyValuePair<string, string> pair in saveFiles.saveStrings)
        {
            PersistenceWrapper.SaveTextFile(pair.Key, pair.Value);
        }

        // Reached only when no write threw, and it then reports success with an empty message.
        callback(true, string.Empty);
    }

    public void RetrieveSavedData(OnRetrieveSavedDataCallback callback)
    {
        DeprecateOldTempFolder();

        var masterSave = (SaveData)PersistenceWrapper.RetrieveObjectFile("master_save.txt");
        callback(true, masterSave, null, true);
    }

    private void DeprecateOldTempFolder()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.temporaryCachePath);
        FileInfo[] files = dir.GetFiles("*.txt");

        string tempFound = string.Empty;

        foreach (FileInfo file in files)
        {
            tempFound += ", " + file.Name;

            string persistentPath = Application.persistentDataPath + "/" + file.Name;
            string temporalPath = Application.temporaryCachePath + "/" + file.Name;

            // An existing persistent file wins: the cache copy is deleted instead of overwriting
            // it.
            if (!File.Exists(persistentPath))
            {
                File.Move(temporalPath, persistentPath);
            }
            else
            {
                File.Delete(temporalPath);
            }
        }
    }

	public void RetrieveFilesData(ArrayList filenames, OnRetrieveSavedDataCallback callback)
	{
	    // filenames is not read here; it is handed back to the callback unchanged.
	    var masterSave = (SaveData)PersistenceWrapper.RetrieveObjectFile("master_save.txt");
		callback(true, masterSave, filenames, true);
	}

    public bool UseEncryption()
    {
        return true;
    }

	public void ResetStorage()
	{
		
	}
}

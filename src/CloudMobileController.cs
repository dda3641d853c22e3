/*
 * Runs the cloud-save page of the mobile menu, which loads a cloud save into local storage or
 * pushes the local save to the cloud. Items are hidden in Start, shown by Activate, and switched
 * off 0.5 s after Deactivate without any fade. A click stores the item's ID and asks for
 * confirmation through warningCloud. When warningCloud answers "YES", its callback runs the
 * operation for the stored ID. Loading copies the cloud file to local, re-reads persisted data,
 * moves temp-cache .txt files into persistent storage, shows success and reloads the initial
 * scene. Saving opens the platform cloud save and shows a copy of the local save in the cloud
 * viewer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class CloudMobileController : MonoBehaviour, IContentMobileController
{

    public ItemContentMobile[] items;
    public WarningCloud warningCloud;

    /// <summary>
    /// Taken from the singleton in Start, so any cloud operation must happen after Start has run.
    /// </summary>
    private iCloudCustomManager iCloudManager;

    public ProgressDataViewer localProgessDataViewer;
    public ProgressDataViewer iCloudProgessDataViewer;

    private int totalItems;

    /// <summary>
    /// Written on each click and read later by DoCloudOperation when the warning answers. A refusal
    /// resets it to NO, so a later "YES" without a new click does nothing.
    /// </summary>
    private StartMenuItemID selectedItemID;

    private float SPEED = 0.5f;
    private float DELAY = 0.75f;


    // Use this for initialization
    void Start()
    {

        iCloudManager = iCloudCustomManager.instance;

        totalItems = items.Length;
        for (int i = 0; i < totalItems; i++)
        {

            ItemContentMobile item = items[i];
            item.AddController(this);
            item.gameObject.SetActive(false);
        }

        // Start wires the callback, so the warning's answers reach this controller only after
        // Start.
        warningCloud.callback = onWarningCloudCallback;

    }

    public void Activate()
    {
        // Animate in
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(true);
        }

    }

    public void Deactivate()
    {

        Debug.Log("Desactivamos el controlador de CloudMobileController");
        // Animate out


        DOVirtual.DelayedCall(SPEED, DisableItems);

    }

    void onWarningCloudCallback(string decisionID)
    {

        Debug.Log("decisionID " + decisionID);

        // Only the exact string "YES" confirms; every other answer counts as a refusal.
        if (decisionID == "YES")
        {
            DoCloudOperation();
        }
        else
        {
            selectedItemID = StartMenuItemID.NO;
        }
    }

    public void OnClicked(GameObject gameObject)
    {

        StartMenuItemID itemID = gameObject.GetComponent<ItemContentMobile>().itemID;
        selectedItemID = itemID;

        Debug.Log("selectedItemID  " + selectedItemID);

        // Pedimos permiso para eliminar o no la cloud

        if (selectedItemID == StartMenuItemID.REMOVE_CLOUD_DATA)
        {
            Debug.Log("REMOVE CLOUD DATA");
        }
        else
        {
            warningCloud.Show(selectedItemID);
        }
    }

    void DoCloudOperation()
    {

        if (selectedItemID == StartMenuItemID.LOAD_CLOUD_GAME)
        {
            // Order matters: the cloud file is copied to local first, then persisted data is
            // re-read, then temp files are promoted. The Retrieve callback is empty, so nothing
            // here waits for it to finish.
            iCloudManager.UserCloudSaveFileToLocal();
            PersistenceWrapper.Instance.GetCurrent().RetrieveSavedData(delegate { });

            // Copiamos la cloud en nuestro local
            DoCloudToLocal();

        }
        else if (selectedItemID == StartMenuItemID.SAVE_CLOUD_GAME)
        {
            warningCloud.Hide(0);
            warningCloud.ShowLoading();
            PlatformsWrapper.instance.OpenCloudSave();
            // The outcome passed on is the login state at the moment of the call, with an empty
            // message. It is not a result reported back by the save itself.
            OnFilesSavedToCloudCallback(PlatformsWrapper.instance.isUserLoggedIn(), string.Empty);

        }
        else if (selectedItemID == StartMenuItemID.REMOVE_CLOUD_DATA)
        {
        }

        Debug.Log("Cloud itemID clicked: " + selectedItemID);

    }

    void OnFilesSavedToCloudCallback(bool success, String message)
    {

        // The viewer gets its own copy, so it does not share the live local-save dictionary.
        SaveData localSaveData = GetSaveDataCopy(PersistenceWrapper.Instance.GetLocalSavedData());

        iCloudProgessDataViewer.ShowData(localSaveData);


        warningCloud.ShowMessage(success);
        warningCloud.HideLoading(2f);
    }

    SaveData GetSaveDataCopy(SaveData saveDataToCopy)
    {
        Dictionary<string, string> saveStringsClone = CloneDictionaryCloningValues(saveDataToCopy.saveStrings);
        SaveData copy = new SaveData();
        copy.saveStrings = saveStringsClone;

        return copy;
    }

    AndroidSaveData GetAndroidSaveDataCopy(AndroidSaveData androidSaveDataToCopy)
    {

        SaveData saveData = GetSaveDataCopy(androidSaveDataToCopy.saveData);
        SaveData saveFiles = GetSaveDataCopy(androidSaveDataToCopy.saveFiles);

        AndroidSaveData copy = new AndroidSaveData();
        copy.saveData = saveData;
        copy.saveFiles = saveFiles;

        return copy;
    }

    void DoCloudToLocal()
    {

        // Deprecamos los datos locales antiguos temporales
        DeprecateOldTempFolder();

        warningCloud.Hide(0);
        warningCloud.ShowLoading();

        // Timeline: at 0 s the loading indicator is shown. At 2 s success is shown and loading
        // hides over 2 s. At 4 s the initial scene loads.
        DOVirtual.DelayedCall(2, () =>
        {
            warningCloud.ShowMessage(true);
            warningCloud.HideLoading(2f);

            DOVirtual.DelayedCall(2, () =>
                                  {
                PlatformsWrapper.instance.LoadInitialScene();
            });

        });

    }

    void DisableItems()
    {

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(false);
        }

    }

    public static Dictionary<TKey, TValue> CloneDictionaryCloningValues<TKey, TValue>(Dictionary<TKey, TValue> original) where TValue : ICloneable
    {
        // Capacity and comparer are kept, so a key lookup that matches in the original also
        // matches in the copy. Adding cannot collide because the source keys are already unique.
        Dictionary<TKey, TValue> ret = new Dictionary<TKey, TValue>(original.Count, original.Comparer);
        foreach (KeyValuePair<TKey, TValue> entry in original)
        {
            ret.Add(entry.Key, (TValue)entry.Value.Clone());
        }
        return ret;
    }

    void DeprecateOldTempFolder()
    {
        // Only *.txt files at the top level of the temporary cache are handled.
        DirectoryInfo directory = new DirectoryInfo(Application.temporaryCachePath);
        FileInfo[] info = directory.GetFiles("*.txt");
        string files = string.Empty;

        foreach (FileInfo f in info)
        {

            files += ", " + f.Name;

            string persistentDataPath = Application.persistentDataPath + "/" + f.Name;
            string temporaryCachePath = Application.temporaryCachePath + "/" + f.Name;

            // If a persistent file of the same name already exists, it is kept and the temp file
            // is deleted. For example, if save.txt is in both folders, the temp save.txt is
            // discarded. Otherwise the file is moved, so the temp folder ends up without these
            // .txt files.
            if (!File.Exists((persistentDataPath)))
            {
                File.Move(temporaryCachePath, persistentDataPath);
            }
            else
            {
                File.Delete(temporaryCachePath);
            }
        }

    }

}

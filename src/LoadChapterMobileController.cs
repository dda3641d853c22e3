/*
 * Runs the chapter-select page, which starts play at a chosen chapter. Awake hides every item,
 * time-away button and chapter trigger, then highlights the first time-away button. A chapter
 * click clears persistent data and stores the chapter, node and save-file count. It then converts
 * the node's Yarn variables into Yarn values, saves them and loads scene 3. Time-away buttons add
 * to a stored total and record the choice in GameSettings. Deactivate resets that choice, and
 * after the fade it restores the first button's highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LoadChapterMobileController : MonoBehaviour, IContentMobileController
{

    int totalItems;

    public ItemContentMobile[] items;
    CanvasGroup canvasGroup;

    public ItemTimeAway[] timeAwayItems;
    public ItemMobileLoadNode[] chaptersTriggerButtons;
    /// <summary>
    /// Awake overwrites this with the first time-away item, so any value set from outside is
    /// replaced.
    /// </summary>
    public ItemTimeAway currentTimeAwayItem;

    private float SPEED = 0.5f;
    private float DELAY = 0.75f;

    // Use this for initialization
    void Awake()
    {


        canvasGroup = gameObject.GetComponent<CanvasGroup>();

        totalItems = items.Length;
        for (int i = 0; i < totalItems; i++)
        {

            ItemContentMobile item = items[i];
            item.AddController(this);
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < timeAwayItems.Length; i++)
        {
            ItemTimeAway item = timeAwayItems[i];
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < chaptersTriggerButtons.Length; i++)
        {
            ItemMobileLoadNode item = chaptersTriggerButtons[i];
            item.gameObject.SetActive(false);
        }

        // timeAwayItems needs at least one element, or this index throws.
        currentTimeAwayItem = timeAwayItems[0];
        currentTimeAwayItem.Select();

    }

    public void Activate()
    {
        // Animate in
        canvasGroup.DOFade(1, SPEED).SetDelay(DELAY);
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(true);
        }
        for (int i = 0; i < timeAwayItems.Length; i++)
        {
            ItemTimeAway item = timeAwayItems[i];
            item.gameObject.SetActive(true);
        }
        for (int i = 0; i < chaptersTriggerButtons.Length; i++)
        {
            ItemMobileLoadNode item = chaptersTriggerButtons[i];
            item.gameObject.SetActive(true);
        }
    }

    public void Deactivate()
    {
        // Animate out
        canvasGroup.DOFade(0, SPEED).OnComplete(DisableItems);

        // The forced time-away is reset as soon as Deactivate is called, not when the fade ends.
        GameSettings.instance.timeAwayForced = StartMenuItemID.NO_TIME_AWAY;
    }

    void DisableItems()
    {

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < timeAwayItems.Length; i++)
        {
            ItemTimeAway item = timeAwayItems[i];
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < chaptersTriggerButtons.Length; i++)
        {
            ItemMobileLoadNode item = chaptersTriggerButtons[i];
            item.gameObject.SetActive(false);
        }


        // The time-away highlight goes back to the first button, so reopening the page starts from
        // that state.
        if(currentTimeAwayItem != null)
        {
            currentTimeAwayItem.Deselect();
        }
        currentTimeAwayItem = timeAwayItems[0];
        currentTimeAwayItem.Select();
    }

    /// <summary>
    /// OnClicked runs first: it clears data, saves the node's variables and requests scene 3. Unity
    /// completes LoadScene on a later frame, so the two trust variables below are still saved, as
    /// the string "-3", before the scene changes.
    /// </summary>
    public void OnClickedTriggerItem(GameObject gameObject)
    {
        OnClicked(gameObject);

        string priority = "-3";

        Dictionary<string, Yarn.Value> variables = new Dictionary<string, Yarn.Value>();
        variables.Add("$trustLevelHistory", new Yarn.Value(priority));
        variables.Add("$currentTrustLevelHistory", new Yarn.Value(priority));
        PersistentDataController.instance.SaveYarnVariablesInPersistentData(variables);
    }


    public void OnClicked(GameObject gameObject)
    {

        // The clicked object must carry ItemMobileLoadNode; the parameter hides the component's
        // own gameObject.
        ItemMobileLoadNode itemLoadNode = gameObject.GetComponent<ItemMobileLoadNode>();
        string chapterID = itemLoadNode.chapterID;
        string nodeID = itemLoadNode.nodeID;
        int chapterNum = itemLoadNode.chapterNum;

        // Persistent data is cleared before anything is stored, so the new chapter starts from
        // empty saved state.
        PersistentDataController.instance.ClearAllPersistentData();

        PlayerPrefsUtils.StoreChapter(chapterID);
        PlayerPrefsUtils.StoreNode(nodeID);
        // chapterNum is stored as the save-file count, which LoadNodeMobileController does not do.
        PlayerPrefsUtils.StoreSaveFileCount(chapterNum);

        ScriptableYarnValues yarnVariables = itemLoadNode.yarnVariables;
        Dictionary<string, Yarn.Value> variables = new Dictionary<string, Yarn.Value>();

        // The list is built from a copy of the asset's array, not from the array itself.
        List<YarnVariableValue> yarnVariablesClone = new List<YarnVariableValue>((YarnVariableValue[])yarnVariables.variables.Clone());

        for (int i = 0; i < yarnVariablesClone.Count; i++)
        {

            YarnVariableValue elem = yarnVariablesClone[i];

            Yarn.Value val = null;
            // Entries that fail to parse are skipped, and so are the Variable and Null types.
            // Numbers are parsed with the invariant culture's format.
            switch(elem.type)
            {
                case Yarn.Value.Type.Number:

                    float number;
                    // The invariant culture makes "1.5" parse as 1.5 on any device locale. A
                    // string such as "1,5" fails and is skipped, because NumberStyles.Float does
                    // not allow group separators.
                    bool isFloat = float.TryParse(elem.value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);
                    if (!isFloat)
                    {
                    }
                    else
                    {
                        val = new Yarn.Value(number);
                    }

                    break;

                case Yarn.Value.Type.String:

                    val = new Yarn.Value(elem.value);

                    break;

                case Yarn.Value.Type.Bool:

                    bool isBoolean;
                    // bool.TryParse accepts "true" or "False" in any letter case but rejects "1"
                    // or "yes", so those entries are skipped.
                    bool result = bool.TryParse(elem.value, out isBoolean);
                    if (!result)
                    {
                        
                    }
                    else
                    {
                        val = new Yarn.Value(isBoolean);
                    }

                    break;

                case Yarn.Value.Type.Variable:

                    break;

                case Yarn.Value.Type.Null:

                    break;
            }

            if(val != null)
            {
                // Dictionary.Add throws if two entries share a name, stopping the load before the
                // scene change.
                variables.Add(elem.name, val);
            }
        }

        PersistentDataController.instance.SaveYarnVariablesInPersistentData(variables);


        // This loads by build index, so scene 3 in the build settings must be the game scene.
        SceneManager.LoadScene(3);

    }

    public void OnClickedTimeAwayItem(StartMenuItemID timeAwayID, int itemPosition)
    {
        // itemPosition is the clicked button's id and must be a valid index into timeAwayItems.
        currentTimeAwayItem.Deselect();
        currentTimeAwayItem = timeAwayItems[itemPosition];
        currentTimeAwayItem.Select();

        switch (timeAwayID)
        {
            case StartMenuItemID.TIME_AWAY_SHORT:
                // Each click adds to the stored total rather than replacing it: 60 for short, 3600
                // for medium and 86400 for long. For example, a stored 100 followed by a medium
                // click becomes 3700.
                int totalTimeAway = PlayerPrefsUtils.RetrieveTotalTimeAway();
                totalTimeAway += 60;
                PlayerPrefsUtils.StoreTotalTimeAway(totalTimeAway);
                break;
            case StartMenuItemID.TIME_AWAY_MEDIUM:
                totalTimeAway = PlayerPrefsUtils.RetrieveTotalTimeAway();
                totalTimeAway += (60 * 60);
                PlayerPrefsUtils.StoreTotalTimeAway(totalTimeAway);
                break;
            case StartMenuItemID.TIME_AWAY_LONG:
                totalTimeAway = PlayerPrefsUtils.RetrieveTotalTimeAway();
                totalTimeAway += (60 * 60 * 24);
                PlayerPrefsUtils.StoreTotalTimeAway(totalTimeAway);
                break;
        }

        // The forced value is recorded only when a GameSettings instance exists.
        if(GameSettings.instance != null)
        {
            GameSettings.instance.timeAwayForced = timeAwayID;
        }
    }
}

/*
 * Runs a node-select page. A click either reports an achievement or jumps straight to a story
 * node. An achievement object sends its achievement with the value 100. Any other object must be a
 * load node: persistent data is cleared, the chapter and node are stored, the configured Yarn
 * variables are converted and saved, and scene 3 loads. The page fades in over 0.5 s after a 0.75
 * s delay, and its items are disabled once it has faded out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LoadNodeMobileController : MonoBehaviour, IContentMobileController
{

    int totalItems;

    public ItemContentMobile[] items;
    CanvasGroup canvasGroup;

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
    }

    public void Deactivate()
    {
        // Animate out
        canvasGroup.DOFade(0, SPEED).OnComplete(DisableItems);
    }

    void DisableItems()
    {

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(false);
        }
    }

    public void OnClicked(GameObject gameObject)
    {

        // The achievement component is checked first, so an object carrying both components only
        // reports the achievement.
        if (gameObject.GetComponent<ItemMobileCompleteAchievement>() != null)
        {
            Achievement achievement = gameObject.GetComponent<ItemMobileCompleteAchievement>().achievementID;
            AchievementsWrapper.Instance.UpdateAchievement(achievement, 100u);

        }else{

            // This branch needs ItemMobileLoadNode on the object. Unlike the chapter page, no
            // save-file count is stored here.
            ItemMobileLoadNode itemLoadNode = gameObject.GetComponent<ItemMobileLoadNode>();
            string chapterID = itemLoadNode.chapterID;
            string nodeID = itemLoadNode.nodeID;

            // Clearing comes first, so the stored node and variables start from empty saved state.
            PersistentDataController.instance.ClearAllPersistentData();

            PlayerPrefsUtils.StoreChapter(chapterID);
            PlayerPrefsUtils.StoreNode(nodeID);

            ScriptableYarnValues yarnVariables = itemLoadNode.yarnVariables;
            Dictionary<string, Yarn.Value> variables = new Dictionary<string, Yarn.Value>();

            List<YarnVariableValue> yarnVariablesClone = new List<YarnVariableValue>((YarnVariableValue[])yarnVariables.variables.Clone());

            for (int i = 0; i < yarnVariablesClone.Count; i++)
            {

                YarnVariableValue elem = yarnVariablesClone[i];

                Yarn.Value val = null;
                // Entries that fail to parse are skipped, and so are the Variable and Null types.
                // Numbers are parsed with the invariant culture's format.
                switch (elem.type)
                {
                    case Yarn.Value.Type.Number:

                        float number;
                        // Parsing uses the invariant culture: "0.25" gives 0.25 on every device,
                        // while a value that fails to parse is skipped.
                        bool isFloat = float.TryParse(elem.value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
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
                        // Only "true" or "false" in any letter case are accepted; anything else
                        // leaves the value unset.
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

                if (val != null)
                {
                    // A duplicate variable name makes Add throw, and the scene then does not load.
                    variables.Add(elem.name, val);
                }
            }

            PersistentDataController.instance.SaveYarnVariablesInPersistentData(variables);


            // This is the build index of the scene that starts play.
            SceneManager.LoadScene(3);


        }

    }
}

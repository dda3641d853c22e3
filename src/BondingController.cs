/*
 * Shows the bonding screen. It reads the "$bonding" score from FlowController's variable storage
 * and maps it to one of five levels. It then writes the localized level name after the label's
 * original caption and sizes a tracker bar by progress within that level. Opening the screen also
 * stores "$bondingOpened" as "yes" and saves global variables. GetFinalPunctuation maps a score to
 * that level's points using the same thresholds, while a hands animation runs until
 * OnAnimationReachedFrame stops it on the current level's frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class BondingController : MonoBehaviour
{
    /// <summary>
    /// Lower bounds of each bonding level; a score belongs to the highest level whose bound it
    /// reaches.
    /// </summary>
    public const int LEVEL_5 = 25;
    public const int LEVEL_4 = 15;
    public const int LEVEL_3 = 10;
    public const int LEVEL_2 = 5;
    public const int LEVEL_1 = 0;
    public const int LEVEL_5_FINAL_PUNCTUATION = 50;
    public const int LEVEL_4_FINAL_PUNCTUATION = 40;
    public const int LEVEL_3_FINAL_PUNCTUATION = 30;
    public const int LEVEL_2_FINAL_PUNCTUATION = 20;
    public const int LEVEL_1_FINAL_PUNCTUATION = 10;

    public Animator handsAnimator;
    public GameObject handsGO;
    public Image closeImage;
    public GameObject bondingAnchor;
    public Text bondingLabel;
    public GameObject bondingLiquidsHalo;

    private string LEVEL_5_LABEL = "BEST FRIEND";
    private string LEVEL_4_LABEL = "FRIEND";
    private string LEVEL_3_LABEL = "PEER";
    private string LEVEL_2_LABEL = "ACQUAINTANCE";
    private string LEVEL_1_LABEL = "STRANGER";
    public Image bondingTracker;
    private float minBondingPercent;
    private float bondingPercent;
    /// <summary>
    /// Tracker bar width in pixels at 0% and at 100% progress within a level.
    /// </summary>
    private float maxW = 66f;
    private float minW = 16f;

    private BONDING_STATES currentBondingState;
    private string bondingCaption;

    // Use this for initialization
    void Awake ()
    {
        
        minBondingPercent = minW / maxW;
    }


    // Update is called once per frame
    void Update () {
		
	}

    void OnEnable()
    {
        handsAnimator.enabled = true;
    }

    /// <summary>
    /// Uses the same ranges as SetCurrentBondingState; for example, 17 falls in [15,25) and gives
    /// 40. A negative score gets 10 from the first check, and the chain after it leaves that value
    /// untouched.
    /// </summary>
    public static int GetFinalPunctuation (int currentBondingNum)
    {
        int finalPunctuation = 0;
        if (currentBondingNum <0)
        {
            finalPunctuation = LEVEL_1_FINAL_PUNCTUATION;
        }

        if (currentBondingNum >= 0 && currentBondingNum < LEVEL_2)
        {
            finalPunctuation = LEVEL_1_FINAL_PUNCTUATION;
        }
        else if (currentBondingNum >= LEVEL_2 && currentBondingNum < LEVEL_3)
        {
            finalPunctuation = LEVEL_2_FINAL_PUNCTUATION;
        }
        else if (currentBondingNum >= LEVEL_3 && currentBondingNum < LEVEL_4)
        {
            finalPunctuation = LEVEL_3_FINAL_PUNCTUATION;
        }
        else if (currentBondingNum >= LEVEL_4 && currentBondingNum < LEVEL_5)
        {
            finalPunctuation = LEVEL_4_FINAL_PUNCTUATION;
        }
        else if (currentBondingNum >= LEVEL_5)
        {
            finalPunctuation = LEVEL_5_FINAL_PUNCTUATION;
        }

        return finalPunctuation;
    }

    public void ShowBonding ()
    {
        bondingAnchor.gameObject.SetActive (true);

        // A missing "$bonding" value counts as 0; otherwise the stored string has to parse as an
        // int.
        if(FlowController.instance.variableStorage.GetValue("$bonding").stringValue == null) {
            SetCurrentBondingState(0);
        }
        else {
            int bonding = int.Parse(FlowController.instance.variableStorage.GetValue("$bonding").stringValue);
            SetCurrentBondingState(bonding);
        }
        // Marks the bonding screen as seen and persists that immediately.
        FlowController.instance.variableStorage.SetGlobalValue("$bondingOpened", new Yarn.Value("yes"));

        FlowController.instance.variableStorage.SaveGlobalVariables();

        bondingLiquidsHalo.SetActive(false);
        
        GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
    }

    public void HideBonding()
	{
        GeneralAudioHolder.instance.PlayEffect("closeStats");
        bondingAnchor.gameObject.SetActive(false);
	}

    public void ForceHideBonding()
    {
        // Same as HideBonding but without the close sound.
        bondingAnchor.gameObject.SetActive(false);
    }

    void SetCurrentBondingState (int currentBondingNum)
    {
        string label = string.Empty;

        //El -1 es para que sea 0, no queremos las referencias a -1
        if (currentBondingNum < 0)
        {
            currentBondingState = BONDING_STATES.LEVEL_1;
            label = GetLabel(LEVEL_1_LABEL);
            bondingPercent = 0;
        }

        if (currentBondingNum >= 0 && currentBondingNum < LEVEL_2)
        {
            currentBondingState = BONDING_STATES.LEVEL_1;
            label = GetLabel (LEVEL_1_LABEL);
            // Progress divides by the level's width: levels 1 to 3 span 5 points, level 4 spans 10
            // (from 15 to 25), and level 5 is always full.
            bondingPercent = currentBondingNum / 5f;
        }
        else if (currentBondingNum >= LEVEL_2 && currentBondingNum < LEVEL_3)
        {
            currentBondingState = BONDING_STATES.LEVEL_2;
            label = GetLabel (LEVEL_2_LABEL);
            bondingPercent = (currentBondingNum - LEVEL_2) / 5f;
        }
        else if (currentBondingNum >= LEVEL_3 && currentBondingNum < LEVEL_4)
        {
            currentBondingState = BONDING_STATES.LEVEL_3;
            label = GetLabel (LEVEL_3_LABEL);
            bondingPercent = (currentBondingNum - LEVEL_3) / 5f;
        }
        else if (currentBondingNum >= LEVEL_4 && currentBondingNum < LEVEL_5)
        {
            currentBondingState = BONDING_STATES.LEVEL_4;
            label = GetLabel (LEVEL_4_LABEL);
            bondingPercent = (currentBondingNum - LEVEL_4) / 10f;
        }
        else if (currentBondingNum >= LEVEL_5)
        {
            currentBondingState = BONDING_STATES.LEVEL_5;
            bondingPercent = 1;
            label = GetLabel (LEVEL_5_LABEL);
        }

        Debug.Log("label " + label);
        // The label follows the caption the screen was built with, once per opening.
        if (bondingCaption == null) bondingCaption = bondingLabel.text;
        bondingLabel.text = bondingCaption + " <color=#81FFEBFF>" + label + "</color>";

        float currentWidth = maxW * bondingPercent;
        if(bondingPercent < minBondingPercent)
        {
            currentWidth = minW;
        }

        // For example, bonding 12 is level 3 with (12-10)/5 = 0.4, giving a width of 16 + 50 × 0.4
        // = 36; the exact start of any level gives the 16-pixel minimum.
        currentWidth = minW + (maxW - minW) * bondingPercent;
        // Height stays fixed at 14, so only the width shows progress.
        bondingTracker.GetComponent<RectTransform>().sizeDelta = new Vector2 (currentWidth, 14);
    }

    string GetLabel(string LEVEL)
    {
        // Looks up localized text under Mood, keyed by the bracketed English label, e.g.
        // "Mood/[FRIEND]".
        return I2.Loc.ScriptLocalization.Get("Mood/[" + LEVEL + "]");
    }

    public void OnAnimationReachedFrame (BONDING_STATES bondingState)
    {
        // Stops the hands animator only when the reported frame matches the level now shown,
        // leaving the hands on that level's pose; OnEnable restarts the animator on the next
        // opening.
        if (bondingState == currentBondingState)
        {
            handsAnimator.enabled = false;
        }
    }
}

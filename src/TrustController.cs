/*
 * Draws the trust graph from the comma-separated "$trustLevelHistory". Each entry is replayed from
 * 0 with the same -3..3 clamp RelationModifier uses, and each clamped step becomes a sprite placed
 * right of the previous one and raised or lowered by that step. Instances persist under
 * linesHolder between openings, so OnEnable adds only entries beyond currentGraphLength. Past 25
 * entries, the holder shifts left and a mask clips the overflow, and the final replayed value
 * selects a localized label shown after the label's original caption.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TrustController : MonoBehaviour {

    public Sprite trust_0_image;
    public Sprite trust_2_image;
    public Sprite trust_4_image;
    public Sprite trust_6_image;
    public Sprite trust_minus_2_image;
    public Sprite trust_minus_4_image;
    public Sprite trust_minus_6_image;
    public GameObject graphElement;
    public GameObject linesHolder;
    public CanvasScaler canvasScaler;
    public RectMask2D linesMask;
    public Text trustLabel;

    /// <summary>
    /// Number of entries that fit before the holder shifts and the mask is enabled.
    /// </summary>
    int maxVisibleEntries = 25;
    /// <summary>
    /// Holder shift per extra entry, in local units and not multiplied by scale.
    /// </summary>
    int trustLineWidth = 5;
    float scale;

    /// <summary>
    /// Count of history entries already drawn, used to skip them on the next DrawGraph.
    /// </summary>
    int currentGraphLength;

    string HIGHEST_LABEL = "HIGHEST";
    string VERY_HIGH_LABEL = "VERY HIGH";
    string HIGH_LABEL = "HIGH";
    string MEDIUM_LABEL = "MEDIUM";
    string LOW_LABEL = "LOW";
    string VERY_LOW_LABEL = "VERY LOW";
    string LOWEST_LABEL = "LOWEST";

    private Vector3 originalHolderPosition;
    private string trustCaption;
    /// <summary>
    /// Local y that MoveLinesHolder gives the holder; DrawGraph's local yContent is a separate
    /// variable.
    /// </summary>
    float yContent = -20f;

	// Awake runs before the first OnEnable, whose DrawGraph may already move the holder.
	void Awake () {
        scale = canvasScaler.scaleFactor;

        originalHolderPosition = linesHolder.transform.localPosition;
	}

    void OnEnable()
    {
        // Scale is read again on each opening, so positions use the current canvas scale factor.
        scale = canvasScaler.scaleFactor;
        //El método es para poder hacer pruebas
        DrawGraph();
    }

    void DrawGraph()
    {
        string trustLevelHistoryString = FlowController.instance.variableStorage.GetValue("$trustLevelHistory").stringValue;
        if (trustLevelHistoryString == string.Empty || trustLevelHistoryString == null)
        {
            // An empty history draws nothing and leaves the label as it was.
            return;
        }

        List<string> trustLevelHistoryList = new List<string>(Array.ConvertAll(trustLevelHistoryString.Split (','), Convert.ToString));

        int valueCount = trustLevelHistoryList.Count;

        Vector3 originalPosition = linesHolder.transform.position;
        Vector3 originalLocalPosition = linesHolder.transform.localPosition;

        float zContent = originalPosition.z;
        float zContentLocal = originalLocalPosition.z;
        int count = 0;
        // One step in world units: each entry moves x by this amount, and each trust point moves y
        // by it; for example, scale 2 gives 10.
        float width = (5 * scale);

        float yContent = originalPosition.y;
        float yContentLocal = originalLocalPosition.y;

        // The replay starts at 0, as RelationModifier's stored total, so the label follows
        // "$currentTrustLevelHistory".
        int currentValue = 0;
        int nextValue = 0;
        int maxValue = 3;
        int minValue = -3;
        int toMove = currentGraphLength;

        // The line starts one step below the holder's position.
        yContent += -1 * width;

        foreach (string trustLevel in trustLevelHistoryList)
        {
            int numberTrust = int.Parse (trustLevel);
            nextValue = currentValue + numberTrust;
            if (nextValue > maxValue)
            {
                // Clamping also rewrites the drawn step. From 2, an entry of +3 draws a +1 step;
                // from 3, any rise draws a flat 0 step.
                if (currentValue == maxValue)
                {
                    nextValue = maxValue;
                    numberTrust = 0;
                }
                else
                {
                    nextValue = maxValue;
                    numberTrust = maxValue - currentValue;
                }
            }
            else if (nextValue < minValue)
            {
                if (currentValue == minValue)
                {
                    nextValue = minValue;
                    numberTrust = 0;
                }
                else
                {
                    nextValue = minValue;
                    numberTrust = minValue - currentValue;
                }
            }

            currentValue = nextValue;

            float xContent = originalPosition.x + (width * count);
            float yContentModified = yContent;

            Vector2 imageCorrection = GetImageCorrection (numberTrust);
            xContent += imageCorrection.x;
            yContentModified += imageCorrection.y;

            Vector3 positionGraphElement = new Vector3(xContent, yContentModified, zContent);

            // Earlier entries are still replayed so that yContent is correct, but only new ones
            // are instantiated; for example, with 20 drawn and 23 stored, 3 sprites are created.
            if (count >= toMove)
            {
                GameObject graphLineInstance = Instantiate(graphElement, positionGraphElement, linesHolder.transform.rotation);
                graphLineInstance.transform.SetParent(linesHolder.transform);
                // SetParent keeps the world scale by default, so local scale is reset to 1 to undo
                // any scaling from the holder.
                graphLineInstance.transform.localScale = new Vector3(1, 1, 1);

                SetImage(graphLineInstance, numberTrust);
            }

            // The next segment starts where this one ends, at the clamped height.
            yContent = yContent + (numberTrust * width);
            count++;
        }

        if (valueCount > maxVisibleEntries)
        {
            // For example, 30 entries shift the holder 5 × 5 = 25 units left of its original local
            // x, keeping the newest 25 in view.
            MoveLinesHolder(valueCount - maxVisibleEntries);
            linesMask.enabled = true;
        }
        else
        {
            linesMask.enabled = false;
        }

        // The label reflects the final replayed value from -3 to 3, after the screen's caption.
        SetLabel(nextValue);

        currentGraphLength = trustLevelHistoryList.Count;
    }
    void MoveLinesHolder(int extraLines)
    {
        // Computed from the position saved in Awake, so repeated calls set an absolute position
        // and never add up.
        float xContent = originalHolderPosition.x - (trustLineWidth * extraLines);
        float yContent = this.yContent;
        float zContent = originalHolderPosition.z;
        linesHolder.transform.localPosition = new Vector3(xContent, yContent, zContent);
    }


    void SetLabel(int nextValue)
    {
        // The label follows the caption the screen was built with, once per opening.
        if (trustCaption == null) trustCaption = trustLabel.text;
        trustLabel.text = trustCaption;

        switch (nextValue)
        {
            case 3:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(HIGHEST_LABEL) + "</color>";
                break;
            case 2:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(VERY_HIGH_LABEL) + "</color>";
                break;
            case 1:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(HIGH_LABEL) + "</color>";
                break;
            case 0:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(MEDIUM_LABEL) + "</color>";
                break;
            case -1:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(LOW_LABEL) + "</color>";
                break;
            case -2:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(VERY_LOW_LABEL) + "</color>";
                break;
            case -3:
                trustLabel.text += " <color=#81FFEBFF>" + GetLabel(LOWEST_LABEL) + "</color>";
                break;
        }
    }

    string GetLabel(string LABEL)
    {
        return I2.Loc.ScriptLocalization.Get("Mood/[" + LABEL + "]");
    }

    void SetImage(GameObject trustInstance, int trustValue)
    {
        Image trustImage = trustInstance.GetComponent<Image>();

        RectTransform rect = trustInstance.GetComponent<RectTransform>();

        // Steps outside -3..3, such as -3 to 3 in one entry, match no case, so the instance keeps
        // the prefab's sprite and size.
        switch (trustValue)
        {
            case 3:
                trustImage.sprite = trust_6_image;
                // Sizes the element to the sprite's native pixel size.
                rect.sizeDelta = new Vector2(trust_6_image.rect.width, trust_6_image.rect.height);
                break;
            case 2:
                trustImage.sprite = trust_4_image;
                rect.sizeDelta = new Vector2(trust_4_image.rect.width, trust_4_image.rect.height);

                break;
            case 1:
                trustImage.sprite = trust_2_image;
                rect.sizeDelta = new Vector2(trust_2_image.rect.width, trust_2_image.rect.height);

                break;
            case 0:
                trustImage.sprite = trust_0_image;
                rect.sizeDelta = new Vector2(trust_0_image.rect.width, trust_0_image.rect.height);
                break;
            case -1:
                trustImage.sprite = trust_minus_2_image;
                rect.sizeDelta = new Vector2(trust_minus_2_image.rect.width, trust_minus_2_image.rect.height);

                break;
            case -2:
                trustImage.sprite = trust_minus_4_image;
                rect.sizeDelta = new Vector2(trust_minus_4_image.rect.width, trust_minus_4_image.rect.height);

                break;
            case -3:
                trustImage.sprite = trust_minus_6_image;
                rect.sizeDelta = new Vector2(trust_minus_6_image.rect.width, trust_minus_6_image.rect.height);

                break;
        }
    }

    Vector2 GetImageCorrection(int trustValue)
    {
        Vector2 imageCorrection;
        float xContent;
        float yContent;

        // Per-step offsets in unscaled pixels, multiplied by scale; for example, step +3 at scale
        // 2 gives (-20, 48). Rising steps sit higher, and the default matches -2 and -3.
        switch (trustValue)
        {
            case 3:
                xContent = -10 * scale;
                yContent = 24 * scale;
                break;
            case 2:
                xContent = -10 * scale;
                yContent = 19 * scale;
                break;
            case 1:
                xContent = -9 * scale;
                yContent = 14 * scale;
                break;
            case 0:
                xContent = -9 * scale;
                yContent = 10 * scale;
                break;
            case -1:
                xContent = -9 * scale;
                yContent = 10 * scale;
                break;
            case -2:
                xContent = -10 * scale;
                yContent = 10 * scale;
                break;
            case -3:
                xContent = -10 * scale;
                yContent = 10 * scale;
                break;
            default:
                xContent = -10 * scale;
                yContent = 10 * scale;
                break;
        }

        imageCorrection = new Vector2(xContent, yContent);
        return imageCorrection;
    }
}

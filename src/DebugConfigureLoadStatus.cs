/*
 * Fills four debug Text fields, each prefixed with a coloured rich-text label. Three describe a
 * selected chapter load (description, chapter, node), and the fourth lists overridden Yarn
 * variables.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugConfigureLoadStatus : MonoBehaviour {
    public   Text descriptionText;
    public   Text chapterText;
    public   Text nodeText;
    public   Text variablesText;
    private  const string descriptionLabel = "<color=#1A4EB2FF>Description:</color> ";
    private  const string chapterLabel = "<color=#1A4EB2FF>Chapter:</color> ";
    private  const string nodeLabel = "<color=#1A4EB2FF>Node:</color> ";
    private  const string variablesLabel = "<color=#1A4EB2FF>Yarn Variables:</color> ";

    /// <summary>
    /// The parameters share names with the Text fields, so the fields are reached through this.
    /// </summary>
    public void ConfigureSelectedChapterStatus(string descriptionText, string chapterText, string nodeText) {
        this.descriptionText.text = descriptionLabel + descriptionText;
        this.chapterText.text = chapterLabel + chapterText;
        this.nodeText.text = nodeLabel + nodeText;
    }

    /// <summary>
    /// Set separately, so the variables line keeps its last value when only the chapter status
    /// changes.
    /// </summary>
    public void ConfigureOverrideVariablesStatus(string variablesText) {
        this.variablesText.text = variablesLabel + variablesText;
    }
}

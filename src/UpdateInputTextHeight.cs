using UnityEngine;

/// <summary>
/// Grows the input box with the lines of the reply being typed: one line is baseHeight, each
/// further line adds lineHeight.
/// </summary>
public class UpdateInputTextHeight : MonoBehaviour
{
    public RectTransform inputTextBox;
    public float baseHeight = 24f;
    public float lineHeight = 14f;

    public void ScaleInputTextBox(int scale) {
        int lines = Mathf.Max(1, scale);
        inputTextBox.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, baseHeight + (lines - 1) * lineHeight);
    }
}

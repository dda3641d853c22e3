using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves text alpha between startValue and endValue while enabled, as ImageAlphaOscillator does
/// for images; setAlpha fixes a value.
/// </summary>
public class TextAlphaOscillator : MonoBehaviour {

    Text text;
    public float startValue = 1f;
    public float endValue = 0.5f;
    public int dir = -1;
    public float speed = 1f;

    void Awake () {
        text = gameObject.GetComponent<Text>();
    }

    void Update () {
        float destiny = dir > 0 ? endValue : startValue;
        float newAlpha = Mathf.MoveTowards(text.color.a, destiny, speed * Time.deltaTime);
        setAlpha(newAlpha);
        if (Mathf.Abs(destiny - newAlpha) <= 0.01f) {
            dir *= -1;
        }
    }

    public void setAlpha(float newAlpha) {
        Color newColor = text.color;
        newColor.a = newAlpha;
        text.color = newColor;
    }
}

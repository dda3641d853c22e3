/*
 * Each time the component is enabled, computes the absolute x of this object's RectTransform rect.
 */
using UnityEngine;

public class DebugCheckRectTransformWidth : MonoBehaviour {

    void OnEnable()
    {
        float margin = Mathf.Abs(GetComponent<RectTransform>().rect.x);
    }
}

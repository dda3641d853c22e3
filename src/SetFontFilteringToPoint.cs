/*
 * Sets point filtering on the Text font's texture at start, also in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
 
[ExecuteInEditMode]
public class SetFontFilteringToPoint : MonoBehaviour 
{ 
    void Start() 
    { 
        GetComponent<Text>().font.material.mainTexture.filterMode = FilterMode.Point;
    } 
}

/*
 * When it starts, moves the MeshRenderer on this object to the sorting layer named in
 * sortingLayerName.
 */
using UnityEngine;

public class RenderSorter : MonoBehaviour {
	public string sortingLayerName = "Foreground";

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<MeshRenderer> ().sortingLayerName = sortingLayerName;
	}
}

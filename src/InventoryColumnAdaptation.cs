/*
 * Sets the grid's column count once, at Start, from the scroll panel: the absolute value of its
 * rect x divided by 17.5 and truncated. For example, 100 / 17.5 gives 5 columns.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryColumnAdaptation : MonoBehaviour {

	public GridLayoutGroup grid;
	public RectTransform verticalScroll;

	private float currentPanelWidtj;
	private int numColumns;
	private float K_COLUMN_WIDTH = 17.5f;

	// Use this for initialization
	void Start () {
		AdaptNumColumnsToWidth ();
	}

	private void AdaptNumColumnsToWidth () {
		currentPanelWidtj = Mathf.Abs (verticalScroll.rect.x);
		numColumns = (int)(currentPanelWidtj/K_COLUMN_WIDTH);
		grid.constraintCount = numColumns;
	}
}

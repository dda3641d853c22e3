/*
 * Pairs a cat action index with a horizontal position for that action.
 */
using UnityEngine;

public struct CatActionConfiguration {
	public int catActionIndex;
	public int actionHorizontalPosition;


	public CatActionConfiguration(int catActionIndex, int actionHorizontalPosition) {
		this.catActionIndex = catActionIndex;
		this.actionHorizontalPosition = actionHorizontalPosition;
	}
}

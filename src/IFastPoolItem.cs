/*
 * Two hooks, OnFastInstantiate and OnFastDestroy, for objects that must react to fast
 * instantiation and destruction.
 */
using UnityEngine;

public interface IFastPoolItem {
	void OnFastInstantiate();
	void OnFastDestroy();
}

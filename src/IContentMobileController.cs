/*
 * Contract for mobile content controllers: activate, deactivate, and react to a clicked
 * GameObject.
 */
using UnityEngine;

public interface IContentMobileController  {
	void Activate();
	void Deactivate();
	void OnClicked(GameObject gameObject);
}

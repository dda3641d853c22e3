/*
 * Keeps a single iCloudCustomManager alive across scene loads as the static instance.
 */
using UnityEngine;
using SA.iOS.StoreKit;
using SA.iOS.Foundation;
using SA.iOS.UIKit;
using SA.iOS.CloudKit;

public class iCloudCustomManager : MonoBehaviour {

	//--------------------------------------
	// INITIALIZE
	//--------------------------------------

	public static iCloudCustomManager instance; // To make it a singleton


	void Awake(){ // Si existe otro nos destruimos
		// A later copy destroys its object when more than one exists and an instance is already
		// set; otherwise it becomes the instance and survives scene loads.
		if(FindObjectsOfType(typeof(iCloudCustomManager)).Length > 1 && instance != null){
			if(instance != this) Destroy(gameObject);
		}
		else{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void UserCloudSaveFileToLocal (){
	}

}

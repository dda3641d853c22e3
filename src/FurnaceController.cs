/*
 * Deactivates the furnace object in Start when the "$furnaceOn" dialogue variable is false.
 * Without a FlowController the object stays as placed.
 */
using UnityEngine;

public class FurnaceController : MonoBehaviour {
    public GameObject furnaceGameObject;

    void Start() {
		if (FlowController.instance != null){

			bool value = FlowController.instance.variableStorage.GetValue("$furnaceOn").AsBool;

			if (!value){
				furnaceGameObject.SetActive(false);
			}
        }
    }

    void Update () {

	}
}

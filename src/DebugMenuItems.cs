/*
 * Test-only fields for first-level menu objects; also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class DebugMenuItems : MonoBehaviour {

	[Header("For Testing purposes")]
	public GameObject[] firstLevelItems;
	public FirstLevelItemID itemToTest;

}

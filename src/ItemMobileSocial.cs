/*
 * Declares no members, so it adds no behavior to its GameObject.
 */
using UnityEngine;

public class ItemMobileSocial : MonoBehaviour {
	
}

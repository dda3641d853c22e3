/*
 * Holds a public speed value and two private floats, and defines no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PiezaCarbon : MonoBehaviour {
	public float speed;
	float originalX;
	float originalZ;
}

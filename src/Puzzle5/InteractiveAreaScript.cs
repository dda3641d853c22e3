/*
 * A clickable stair area: OnMouseDown forwards its leg position and obstacle flag to
 * StairsGameplay.instance, which can mark it red as an obstacle or set its result sprite. Every
 * enable resets colour, sprite and flag.
 */
using UnityEngine;

namespace Puzzle5 {
	public class InteractiveAreaScript : MonoBehaviour {

		public LegPosition legPosition;

		public SpriteRenderer areaSprite;
		public SpriteRenderer resultSprite;
		public bool isObstacle = true;

		Color activeColor;

		void Awake () {
			activeColor = areaSprite.color;
			resultSprite.sprite = null;
		}

		void OnEnable () {
			ResetArea ();
		}

		void OnMouseDown () {
			if (enabled) {
				StairsGameplay.instance.InputPressed (legPosition, isObstacle);
			}
		}

		public void UpdateImageByObstacle () {
			resultSprite.sprite = !isObstacle ? StairsGameplay.instance.niceSprite : StairsGameplay.instance.failSprite;
		}

		public void MarkAsObstacle () {
			areaSprite.color = Color.red;
			isObstacle = true;
		}

		public void Show () {
			// If the parent was inactive and this object is itself active, this re-runs OnEnable
			// and clears any obstacle marking.
			gameObject.transform.parent.gameObject.SetActive (true);
		}

		public void Hide () {
			isObstacle = false;
			gameObject.transform.parent.gameObject.SetActive (false);
		}

		public void ShowDisabled () {
			Hide ();
		}

		void ResetArea () {
			areaSprite.color = activeColor;
			resultSprite.sprite = null;
			isObstacle = false;
		}

	}
}

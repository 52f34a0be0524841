/*
 * Waypoint traveler that marks its objective unobtained while that object sits in its trigger and
 * is not an invincible Bird. It marks it obtained again when the object leaves, on touching a
 * SafeLandingArea, or once the game is over.
 */
using UnityEngine;

public class SkyShark : WaypointTraveler {




	protected override void Awake () {
		base.Awake ();
		// Starts out treating the objective as obtained.
		hasObtainedObjective = true;
	}

	private void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.tag == "SafeLandingArea") {
			hasObtainedObjective = true;
		}
	}

	private void OnTriggerStay2D (Collider2D other) {
		if (!GameController.instance.gameOver) {
			if (other.gameObject == objective) {
				Bird b = other.GetComponent<Bird> ();
				if (b != null) {
					if (b.Invincible) {
						hasObtainedObjective = true;
					} else {
						hasObtainedObjective = false;
					}
				} else {
					hasObtainedObjective = false;
				}
			}
		} else {
			//We don't need to guard the player anymore
			hasObtainedObjective = true;
		}
	}

	private void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject == objective && hasObtainedObjective == false) {
			hasObtainedObjective = true;
		}
	}
}

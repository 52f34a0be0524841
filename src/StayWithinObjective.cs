/*
 * Watches a trigger zone for Player- and/or Egg-tagged occupants. Time accumulates in Update only
 * while every required occupant is present, and AccomplishedObjective is raised once it reaches
 * secondsRequiredToStay. A required occupant exiting raises FailedObjective instead. Either event
 * latches and disables the object.
 */
using UnityEngine;

public class StayWithinObjective : MonoBehaviour {
	public delegate void ObjectiveAccomplished ();
	public delegate void ObjectiveFailed ();

	[SerializeField] private bool birdMustStay = true;
	[SerializeField] private bool eggMustStay = false;
	[SerializeField] private float secondsRequiredToStay = 5f;
	[SerializeField] private float secondsElapsed;
	[SerializeField] private bool playerHere;
	[SerializeField] private bool eggHere;

	private bool alreadyTriggered;


	public static event ObjectiveAccomplished AccomplishedObjective;
	public static event ObjectiveFailed FailedObjective;


	/// <summary>
	/// Re-enabling restarts the attempt, but playerHere and eggHere keep their last values.
	/// </summary>
	private void OnEnable () {
		alreadyTriggered = false;
		secondsElapsed = 0f;
	}

	private void OnTriggerStay2D (Collider2D collider) {
		string colliderTag = collider.gameObject.tag;
		if (colliderTag == "Player") {
			playerHere = true;
		}

		if (colliderTag == "Egg") {
			eggHere = true;
		}
	}

	private void OnTriggerExit2D (Collider2D collider) {
		if (alreadyTriggered == false) {
			string colliderTag = collider.gameObject.tag;
			bool wasTriggered = false;
			if (colliderTag == "Player") {
				playerHere = false;
			}

			if (colliderTag == "Egg") {
				eggHere = false;
			}

			if (birdMustStay == true && playerHere == false)
				wasTriggered = true;

			if (eggMustStay == true && eggHere == false)
				wasTriggered = true;

			// With no subscriber the failure is neither reported nor latched, so the zone stays
			// active.
			if (wasTriggered && FailedObjective != null) {
				FailedObjective ();
				alreadyTriggered = true;
				gameObject.SetActive (false);
			}
		}
	}

	private void Update () {
		if (alreadyTriggered == false) {
			bool checkElapsed = false;

			// Time counts only while every required occupant is present.
			if (birdMustStay == true && eggMustStay == true && playerHere == true && eggHere == true) {
				checkElapsed = true;
			} else if (birdMustStay == true && eggMustStay == false && playerHere == true) {
				checkElapsed = true;
			} else if (eggMustStay == true && birdMustStay == false && eggHere == true) {
				checkElapsed = true;
			} else {
				checkElapsed = false;
			}

			if (checkElapsed) {
				// Checked before this frame's time is added. With 5 seconds required, it fires on
				// the first frame after at least 5 seconds have accrued.
				if (secondsElapsed >= secondsRequiredToStay && AccomplishedObjective != null) {
					AccomplishedObjective ();
					alreadyTriggered = true;
					gameObject.SetActive (false);
				}

				// Time keeps accruing even when no subscriber lets the check above fire.
				secondsElapsed = secondsElapsed + Time.deltaTime;
			}
		}
	}
}

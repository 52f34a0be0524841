/*
 * Adds secondsToAward to GameController's bonusSeconds the first time an Egg-tagged collider
 * enters while the game is not over. It then plays an optional sound, activates the listed
 * objects, and can deactivate itself.
 */
using UnityEngine;

public class TimePickup : MonoBehaviour {
	[SerializeField] private int secondsToAward = 30;
	[SerializeField] private AudioClip pickupSFX;
	[SerializeField] private GameObject[] objectsToActivate;
	[SerializeField] private bool deactivateOnAward;
	private AudioSource audioSource;
	private bool okayToAwardBonus;



	private void Start () {
		audioSource = GetComponent<AudioSource> ();
		okayToAwardBonus = true;
	}

	private void OnTriggerEnter2D (Collider2D otherCollider) {
		if (okayToAwardBonus && GameController.instance.gameOver == false && otherCollider.gameObject.tag == "Egg") {
			GameController.instance.bonusSeconds = GameController.instance.bonusSeconds + secondsToAward;

			//Play sound
			if (pickupSFX != null) {
				audioSource.PlayOneShot (pickupSFX);
			}

			//Get those other objects going...
			if (objectsToActivate.Length > 0) {
				foreach (GameObject g in objectsToActivate) {
					g.SetActive (true);
				}
			}

			// Latches so later entries award nothing, even if the object stays active.
			okayToAwardBonus = false;
			if (deactivateOnAward) {
				gameObject.SetActive (false);
			}
		}
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SmartFish : MonoBehaviour {
	[SerializeField] private Vector2 swimThrust;
	[SerializeField] private Vector2 jumpThrust;
	[SerializeField] private Vector2 sinkThrust;
	[SerializeField] private Vector2[] raycastDirections;
	[SerializeField] private float raycastDistance;
	[SerializeField] private LayerMask raycastLayerMask;
	[SerializeField] private float secondsBetweenJumps = 1f;
	[SerializeField] private int value = 1;
	[SerializeField] private int endingFontSize = 64;
	[SerializeField] private float secondsToDetectStomp = 0.5f;
	[SerializeField] private bool deactivateAfterAwardingScore;
	[SerializeField] private AudioClip stompedSFX;
	[SerializeField] private AudioClip splashSFX;
	private AudioSource audioSource;
	private Text valueText;
	private Shadow shadow;


	private bool alreadyAwardedValue;
	private bool detectStomp;
	private float lastJumpTime;
	private Rigidbody2D rb2d;
	private PolygonCollider2D polygonCollider;
	private bool jumping;


	/// <summary>
	/// Fits a RemoteTrigger event; only the player entering the trigger shows or hides the fish.
	/// </summary>
	public void ActivateFish (GameObject triggeredGameObject, Collider2D collider) {
		if (collider.gameObject.tag == "Player") {
			gameObject.SetActive (true);
		}
	}

	public void DeactivateFish (GameObject triggeredGameObject, Collider2D collider) {
		if (collider.gameObject.tag == "Player") {
			gameObject.SetActive (false);
		}
	}


	private void Awake () {
		//Get components
		rb2d = GetComponent<Rigidbody2D> ();
		polygonCollider = GetComponent<PolygonCollider2D> ();
		audioSource = GetComponent<AudioSource> ();
		valueText = GetComponentInChildren<Text> ();
		shadow = GetComponentInChildren<Shadow> ();
	}

	private void FixedUpdate () {
		//Check if there's any chance we should not jump
		bool okayToJump = !alreadyAwardedValue;
		// Any ray hitting a JumpFreeZone or SafeLandingSurface blocks this step's jump. Rays draw
		// green for no hit, red for blocking, yellow otherwise.
		foreach (Vector2 direction in raycastDirections) {
			RaycastHit2D raycastHit = Physics2D.Raycast (transform.position, direction, raycastDistance, raycastLayerMask);

			if (raycastHit.collider == null) //We don't have to do much if it doesn't hit a collider
				Debug.DrawRay (transform.position, direction, Color.green);
			else if (raycastHit.collider.tag == "JumpFreeZone" || raycastHit.collider.tag == "SafeLandingSurface") { //Find trigger volumes to check
				if (raycastHit.distance <= raycastDistance) {
					Debug.DrawRay (transform.position, direction, Color.red);
					okayToJump = false;
				} else {
					Debug.DrawRay (transform.position, direction, Color.yellow);
				}
			}
		}		

		//Movement
		if ((Time.time - lastJumpTime > secondsBetweenJumps) && okayToJump) {
			jumping = true;
			lastJumpTime = Time.time;
		}

		Vector2 thrust = jumping ? jumpThrust : swimThrust;
		rb2d.AddForce (thrust);
	}

	private void OnEnable () {
		Bird.Stomping += Bird_Stomping;
		// Backdates the last jump so the fish may jump on the first physics step after enabling.
		lastJumpTime = Time.time - secondsBetweenJumps;
	}

	private void OnDisable () {
		Bird.Stomping -= Bird_Stomping;
	}

	/// <summary>
	/// A stomp opens a window of secondsToDetectStomp, 0.5 s by default, in which a top contact
	/// from the player counts.
	/// </summary>
	private void Bird_Stomping () {
		detectStomp = true;
		StartCoroutine (SetIgnoreStomp ());
	}

	private void OnCollisionEnter2D (Collision2D collision) {
		string collisionTag = collision.gameObject.tag;

		//Did we get stomped?
		if (collisionTag == "Player" && detectStomp) {
			// Checked the y position of collision contact points and see if the player hit the top of the sprite
			foreach (ContactPoint2D point in collision.contacts) {

				//In this game's scene, the top of the sprite is presently at .5f
				//Let's go ahead and add a bit of wiggle room just in case they don't exactly align
				if (point.point.y >= transform.position.y + .35f) {
					Stomped ();
					break;
				}

			}
		}

		//Under certain circumstances, make me inactive
		if (collisionTag == "SafeLandingSurface") {
			// Landing on a SafeLandingSurface hides the fish and cancels its pending coroutines.
			gameObject.SetActive (false);
			StopAllCoroutines ();
		}
	}

	private void OnTriggerEnter2D (Collider2D collider) {
		string colliderTag = collider.gameObject.tag;

		//If we hit water, let's stop jumping
		if (colliderTag == "Killer" && jumping) {
			// Only a fall faster than 1 unit/s ends the jump, so touching water while rising keeps
			// jump thrust.
			if (rb2d.velocity.y < -1f) {
				audioSource.PlayOneShot (splashSFX);
				jumping = false;
			}
		}
	}

	/// <summary>
	/// After scoring, the fish sinks under sinkThrust. A value of 0 skips the number popup and goes
	/// straight to the 1 s deactivation step.
	/// </summary>
	private void Stomped () {
		//Award points!
		GameController.instance.PlayerScored (value);

		//Play SFX
		if (audioSource != null && stompedSFX != null) {
			audioSource.PlayOneShot (stompedSFX);
		}

		//Turn off my collider
		StartCoroutine (DisableCollider ());

		//Hang around a minute
		alreadyAwardedValue = true;

		//Sink!
		swimThrust = sinkThrust;

		//Messages
		if (value != 0) {
			valueText.text = value.ToString ();
			// Coroutines can't start on an inactive object, hence the activeSelf checks.
			if (gameObject.activeSelf)
				StartCoroutine (ZoomValueText ());
		} else {
			if (gameObject.activeSelf)
				StartCoroutine (Deactivate (1f));
		}
	}

	private IEnumerator SetIgnoreStomp () {
		yield return new WaitForSeconds (secondsToDetectStomp);
		detectStomp = false;
	}

	/// <summary>
	/// The collider goes off one frame later, not inside this collision callback.
	/// </summary>
	private IEnumerator DisableCollider () {
		yield return null;
		polygonCollider.enabled = false;
	}

	/// <summary>
	/// Grows the font one point per frame, e.g. 50 frames from size 14 to the default 64, then
	/// fades the text over 0.25 s.
	/// </summary>
	private IEnumerator ZoomValueText () {
		yield return null;
		if (valueText.fontSize < endingFontSize) {
			valueText.fontSize++;
			StartCoroutine (ZoomValueText ());
		} else {
			valueText.CrossFadeAlpha (0, .25f, false);
			shadow.enabled = false;
			StartCoroutine (Deactivate (1f));
		}
	}

	/// <summary>
	/// Clears the popup and restores its shadow. The fish hides only if
	/// deactivateAfterAwardingScore is set; otherwise it stays and keeps sinking.
	/// </summary>
	private IEnumerator Deactivate (float secondsUntilDestroy) {
		yield return new WaitForSeconds (secondsUntilDestroy);
		if (valueText != null) {
			valueText.text = string.Empty;
			shadow.enabled = true;
		}
		if (gameObject.activeSelf && deactivateAfterAwardingScore) {
			StopAllCoroutines ();
			gameObject.SetActive (false);
		}
	}
}

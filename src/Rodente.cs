/*
 * Makes a body hop after a random 0.125 to 0.25 second delay whenever an Egg- or Player-tagged
 * collider stays in its trigger. The hop happens only if its latest collision was with layer 15.
 */
using UnityEngine;
using System.Collections;

public class Rodente : MonoBehaviour {
	private Rigidbody2D rb2d;
	private bool allowJump;
	[SerializeField] private float upForce = 10000;


	private void Awake() {
		rb2d = GetComponent<Rigidbody2D> ();
		allowJump = false;
	}


	private void OnTriggerStay2D(Collider2D collider) {
		string colliderTag = collider.gameObject.tag;
		if ( colliderTag == "Egg" || colliderTag == "Player") {
			StartCoroutine (Jump ());
		}
	}

	private void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.layer == 15) {
			allowJump = true;
		} else {
			// Any other contact stops the body and blocks hops still waiting in the delay until
			// the next layer 15 collision.
			allowJump = false;
			rb2d.velocity = Vector2.zero;
		}
	}

	private IEnumerator Jump () {
		//Wait for a bit
		yield return new WaitForSeconds (Random.Range (0.125f, 0.25f));

		//Jump
		if (allowJump) {
			rb2d.AddForce (new Vector2 (0, upForce));
			allowJump = false;
		}
	}
}

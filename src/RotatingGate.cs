/*
 * Turns a gate between the rotation it starts with and an open angle. The public OpenGate and
 * CloseGate overloads each start the matching coroutine.
 */
using UnityEngine;
using System.Collections;

public class RotatingGate : MonoBehaviour {
	private Quaternion openTargetRotation;
	private Quaternion closedTargetRotation;

	[SerializeField] private float timeToTransition = 10f;
	[SerializeField] private float openRotationAngle = 135f;


	public void OpenGate (GameObject switchGameObject) {
		// Stopping first keeps an opening and a closing coroutine from both turning the gate at
		// once.
		StopAllCoroutines ();
		StartCoroutine (OpenGate ());
	}

	public void CloseGate (GameObject switchGameObject) {
		StopAllCoroutines ();
		StartCoroutine (CloseGate ());
	}

	private void Awake() {
		closedTargetRotation = transform.rotation;
		openTargetRotation = Quaternion.AngleAxis (openRotationAngle, Vector3.back);
	}

	private IEnumerator OpenGate () {
		//Run through this loop until our allowed time has passed
		float t = 0;

		while (t < 1) {
			yield return null;

			// Slerping from the current rotation with a growing t eases the motion out. With
			// timeToTransition 10, t climbs from 0 to 1 over about ten seconds.
			transform.rotation = Quaternion.Slerp (transform.rotation, openTargetRotation, t);
			t += Time.deltaTime / timeToTransition;
		}
	}

	private IEnumerator CloseGate () {
		//Run through this loop until our allowed time has passed
		float t = 0;

		while (t < 1) {
			yield return null;


			transform.rotation = Quaternion.Slerp (transform.rotation, closedTargetRotation, t);
			t += Time.deltaTime / timeToTransition;
		}
	}
}

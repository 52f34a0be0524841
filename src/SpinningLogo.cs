/*
 * Spins a UI logo by a whole-degree step each physics tick, then after secondsToStartSlowdown
 * steps the speed down to zero, brings the angle back to 0, and swaps a looping spin sound for a
 * one-shot stop sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpinningLogo : MonoBehaviour {
	[SerializeField] private int initialRotationSpeed = 30;
	[SerializeField] private float secondsToStartSlowdown = .5f;
	[SerializeField] private int framesBetweenSlowing = 15;
	[SerializeField] private float timeToCorrectRotation = 10f;

	[SerializeField] private Image logoImage;
	[SerializeField] private AudioClip spinningSFX;
	[SerializeField] private AudioClip stopSFX;
	private AudioSource audioSource;

	private Vector3 rotationEuler;
	private float rotationAngle;
	private int rotationSpeed;
	private int frames;
	private bool slowDown;
	private bool lerpToZero;
	private bool isRotating;


	private void Awake () {
		audioSource = GetComponent<AudioSource> ();
		rotationSpeed = initialRotationSpeed;
		isRotating = true;
	}

	private void Start () {
		StartCoroutine (StartSlowdown ());
		audioSource.clip = spinningSFX;
		audioSource.loop = true;
		audioSource.Play ();
	}

	private void FixedUpdate () {
		if (isRotating) {
			//Gradually slow down
			if (slowDown) {
				//Slow down
				if (frames == framesBetweenSlowing) {
					if (rotationSpeed != 0) {
						if (rotationSpeed < 0)
							rotationSpeed++;
						else
							rotationSpeed--;
					}
					frames = 0;
				}
				frames++;
			}

			if (rotationSpeed == 0) {
				lerpToZero = true;
			}

			//Correct remaining rotation degrees to 0
			if (lerpToZero) {
				// Mathf.Lerp clamps its t to 0..1, so any timeToCorrectRotation of 1 or more
				// returns 0 at once and rotation ends in this same step.
				rotationAngle = Mathf.Lerp (rotationEuler.z, 0, timeToCorrectRotation);
				rotationEuler = new Vector3 (0, 0, rotationAngle);

				if (rotationAngle == 0) {
					isRotating = false;
					lerpToZero = false;
					audioSource.Stop ();
					audioSource.PlayOneShot (stopSFX);
				}
			}

			rotationEuler = rotationEuler + (Vector3.forward * rotationSpeed);
			logoImage.transform.rotation = Quaternion.Euler (rotationEuler);
		}
	}


	private IEnumerator StartSlowdown () {
		yield return new WaitForSeconds (secondsToStartSlowdown);
		slowDown = true;
	}
}

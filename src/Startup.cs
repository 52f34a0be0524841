/*
 * Plays a one-time voiced introduction, then loads the Menu scene. Awake goes straight to Menu
 * when the saved intro counter is above zero; otherwise Start runs PlayWelcomeSequence. That
 * sequence records the intro as shown, times each speaker by its clip length, and fades a tutorial
 * button in during the explanation and out before leaving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Startup : MonoBehaviour {
	[SerializeField] private float secondsUntilIntroductionStarts = .5f;
	[SerializeField] private float secondsBetweenSpeakers = .5f;
	[SerializeField] private float eggHelloForce = 5f;
	[SerializeField] private Animator eggAnimator;
	[SerializeField] private Animator birdAnimator;
	[SerializeField] private AudioClip thisIsMildredClip;
	[SerializeField] private AudioClip mildredHelloClip;
	[SerializeField] private AudioClip thisIsEggClip;
	[SerializeField] private AudioClip eggHelloClip;
	[SerializeField] private AudioClip explanationClip;
	[SerializeField] private Image fadeImage;
	[SerializeField] private Button tutorialButton;

	private AudioSource audioSource;
	private CanvasGroup tutButtonGroup;
	private float elapsedTime;
	private int hasShownIntro;


	public void LoadTutorial () {
		SceneManager.LoadScene ("Tutorial");
	}

	public void SkipIntro () {
		SceneManager.LoadScene ("Menu");
	}


	private void Awake () {
		hasShownIntro = PlayerPrefs.GetInt ("Has Shown Intro", 0);
		tutButtonGroup = tutorialButton.GetComponent<CanvasGroup> ();

		if (hasShownIntro > 0) {
			SceneManager.LoadScene ("Menu");
		}
	}

	private void Start () {
		StartCoroutine (PlayWelcomeSequence ());
	}

	private IEnumerator FadeInTutorialButton () {
		// The button becomes interactive a quarter of the way into the explanation, for example 5
		// seconds into a 20 second clip.
		yield return new WaitForSeconds(explanationClip.length/4f);

		tutButtonGroup.interactable = true;

		while (tutButtonGroup.alpha < 1) {
			elapsedTime += Time.deltaTime;
			// The fade duration reuses secondsUntilIntroductionStarts. elapsedTime is not reset
			// here, so this fade relies on it starting at 0, while FadeOutTutorialButton resets it
			// for its own run.
			tutButtonGroup.alpha = Mathf.Clamp01 (elapsedTime / secondsUntilIntroductionStarts);

			yield return null;
		}

		yield return null;
	}

	private IEnumerator FadeOutTutorialButton () {
		tutButtonGroup.interactable = false;
		elapsedTime = 0f;

		while (tutButtonGroup.alpha > 0) {
			elapsedTime += Time.deltaTime;
			tutButtonGroup.alpha = Mathf.Clamp01 (1f-(elapsedTime / secondsUntilIntroductionStarts));

			yield return null;
		}

		yield return null;
	}

	private IEnumerator PlayWelcomeSequence () {
		yield return null;

		//We've shown the intro
		hasShownIntro++;
		// Saved before anything plays, so an intro left partway still counts as shown on the next
		// launch.
		PlayerPrefs.SetInt ("Has Shown Intro", hasShownIntro);

		//Cross fade the fade image in
		fadeImage.CrossFadeAlpha (0, secondsUntilIntroductionStarts, false);

		//Cache components
		audioSource = GetComponent<AudioSource> ();
		Rigidbody2D eggRB2D = eggAnimator.GetComponent<Rigidbody2D> ();

		//Reveal Mildred
		birdAnimator.gameObject.SetActive (true);

		//Wait until fade is over
		yield return new WaitForSeconds (secondsUntilIntroductionStarts);

		//Play Mildred's introduction
		audioSource.PlayOneShot (thisIsMildredClip);
		// Each wait is the clip length plus secondsBetweenSpeakers, so lines do not overlap; a 2
		// second clip with the 0.5 default waits 2.5 seconds.
		yield return new WaitForSeconds (thisIsMildredClip.length + secondsBetweenSpeakers);

		//Mildred says, "Hi"
		audioSource.PlayOneShot (mildredHelloClip);
		birdAnimator.SetTrigger ("WaveStick");
		yield return new WaitForSeconds (mildredHelloClip.length + secondsBetweenSpeakers);

		//Reveal Egg
		eggAnimator.gameObject.SetActive (true);

		//Play Egg's introduction
		audioSource.PlayOneShot (thisIsEggClip);
		yield return new WaitForSeconds (thisIsEggClip.length + secondsBetweenSpeakers);

		//Egg says, "Hello!"
		eggRB2D.AddTorque (eggHelloForce);
		audioSource.PlayOneShot (eggHelloClip);
		eggAnimator.SetTrigger ("EggHello");
		yield return new WaitForSeconds (eggHelloClip.length + secondsBetweenSpeakers);

		//Play explanation of how the game works
		audioSource.PlayOneShot (explanationClip);
		// Not awaited, so the button fades in while the explanation is still playing.
		StartCoroutine (FadeInTutorialButton ());
		yield return new WaitForSeconds (explanationClip.length + secondsBetweenSpeakers);

		//Get ready to go to the menu screen
		StartCoroutine (FadeOutTutorialButton ());

		//Fade into the menu
		fadeImage.CrossFadeAlpha (1, secondsUntilIntroductionStarts, false);
		// Waiting out the fade to opaque keeps the scene change hidden behind fadeImage.
		yield return new WaitForSeconds (secondsUntilIntroductionStarts);
		SceneManager.LoadScene ("Menu");
	}
}

using UnityEngine;

/// <summary>
/// The level's round: its score, bonus time and end, and the music that starts it.
/// </summary>
public class GameController : MonoBehaviour {
	public delegate void GameHasEnded ();
	public delegate void MusicHasStarted ();

	public static GameController instance;

	public static event GameHasEnded GameEnded;
	public static event MusicHasStarted MusicStarted;

	public bool gameOver;
	public int bonusSeconds;
	public int Score;

	private AudioSource audioSource;


	public void PlayerScored (int value) {
		Score += value;
	}

	public void EndGame () {
		gameOver = true;
		if (GameEnded != null) GameEnded ();
	}

	private void Awake () {
		instance = this;
		audioSource = GetComponent<AudioSource> ();
	}

	/// <summary>
	/// The level begins with its music.
	/// </summary>
	private void Start () {
		audioSource.Play ();
		if (MusicStarted != null) MusicStarted ();
	}
}

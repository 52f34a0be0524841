using UnityEngine;
using UnityEngine.SceneManagement;

public class Bird : MonoBehaviour {
	public delegate void BirdStomping ();

	public static event BirdStomping Stomping;

	public bool Invincible { get; private set; }


	/// <summary>
	/// The player's stomp, called by the player's input.
	/// </summary>
	public void Stomp () {
		if (Stomping != null) Stomping ();
	}

	/// <summary>
	/// Reads the level's key that TestFeatureManager writes, e.g. "004 Invincibility Active" for build
	/// index 4; 1 means invincible.
	/// </summary>
	private void Awake () {
		string levelString = SceneManager.GetActiveScene ().buildIndex.ToString ("D3");
		Invincible = PlayerPrefs.GetInt (levelString + " Invincibility Active", 0) == 1;
	}
}

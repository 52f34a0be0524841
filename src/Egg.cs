using UnityEngine;
using UnityEngine.SceneManagement;

public class Egg : MonoBehaviour {
	public bool Invincible { get; private set; }


	/// <summary>
	/// Reads the same level key as Bird.
	/// </summary>
	private void Awake () {
		string levelString = SceneManager.GetActiveScene ().buildIndex.ToString ("D3");
		Invincible = PlayerPrefs.GetInt (levelString + " Invincibility Active", 0) == 1;
	}
}

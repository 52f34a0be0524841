/*
 * Editor switches that rewrite saved progress in PlayerPrefs on Awake. Either every key is
 * deleted, or, for each build scene other than Menu, Startup and Tutorial, the per-level star,
 * score, bonus, failed-attempt and invincibility keys are raised, removed or overwritten. Within a
 * level each reset switch runs after its counterpart, so the reset wins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestFeatureManager : MonoBehaviour {
	[Tooltip ("Unlocks all levels")]
	[SerializeField] private bool UnlockAllLevels;

	[Tooltip ("Locks all normally locked levels - takes priority over unlock levels setting above")]
	[SerializeField] private bool ResetUnlockedLevels;

	[Tooltip ("Set failed count to 5")]
	[SerializeField] private bool ShowInvincibilityOfferOnAllLevels;

	[Tooltip ("Set failed count to 0 on all levels - takes priority over setting abbove")]
	[SerializeField] private bool ResetInvincibilityOffers;

	[Tooltip ("Enables invincibility for all levels")]
	[SerializeField] private bool InvincibleAllLevels;

	[Tooltip ("Remove invincibility from all levels - takes priority over enable invincibility setting above")]
	[SerializeField] private bool ResetInvincibledLevels;

	[Tooltip ("Delete all keys in the PlayerPrefs - takes priority over all settings above")]
	[SerializeField] private bool ResetAllPrefs;


	private void Awake () {
		// DeleteAll wipes every key, including ones this class never touches, and skips the
		// per-level loop.
		if (ResetAllPrefs) {
			PlayerPrefs.DeleteAll ();
		} else {
			//Unlock all levels?
			int sceneCount = SceneManager.sceneCountInBuildSettings;
			int starLevels = 0;
			int scores = 0;
			int bonuses = 0;

			for (int i = 0; i < sceneCount; i++) {
				string sceneName = SceneManager.GetSceneByBuildIndex (i).name;

				if (sceneName != "Menu" && sceneName != "Startup" && sceneName != "Tutorial") {
					// Keys are prefixed with the build index padded to three digits, so index 7
					// gives "007 Star Level Earned".
					string levelString = i.ToString ("D3");

					// Read before any write so the unlock switch can keep higher existing values.
					starLevels = PlayerPrefs.GetInt (levelString + " Star Level Earned", 0);
					scores = PlayerPrefs.GetInt (levelString + " High Scores Earned", 0);
					bonuses = PlayerPrefs.GetInt (levelString + " Number Of Bonuses Earned", 0);

					//Unlock all levels
					if (UnlockAllLevels) {
						//Award the player on level 1 (normally locked) a star level and high score percentages
						PlayerPrefs.SetInt (levelString + " Star Level Earned", (1 > starLevels) ? 1 : starLevels);
						// Each value is raised to at least its floor and never lowered: a saved
						// score of 3000 becomes 5000, while one of 8000 stays.
						PlayerPrefs.SetInt (levelString + " High Scores Earned", (5000 > scores) ? 5000 : scores);
						PlayerPrefs.SetInt (levelString + " Number Of Bonuses Earned", (1 > bonuses) ? 1 : bonuses);
					}

					//Lock all levels
					if (ResetUnlockedLevels) {
						PlayerPrefs.DeleteKey (levelString + " Star Level Earned");
						PlayerPrefs.DeleteKey (levelString + " High Scores Earned");
						PlayerPrefs.DeleteKey (levelString + " Number Of Bonuses Earned");
					}

					//Show invincibility offer on all levels - regardless of previous level availability
					if (ShowInvincibilityOfferOnAllLevels) {
						// The failed-attempt count is set to 5 whatever it was before.
						PlayerPrefs.SetInt (levelString + " Current Failed Attempts", 5);
					}

					//Reset invincibility offer on all levels
					if (ResetInvincibilityOffers) {
						PlayerPrefs.SetInt (levelString + " Current Failed Attempts", 0);
					}

					//Unlock Invincibility on all levels
					if (InvincibleAllLevels) {
						PlayerPrefs.SetInt (levelString + " Invincibility Active", 1);
					}

					//Reset invincibility on all rooms
					if (ResetInvincibledLevels) {
						// Deletes the flag and logs the key name for each affected level.
						PlayerPrefs.DeleteKey (levelString + " Invincibility Active");
						Debug.LogFormat ("Deleting key for {0}", levelString + " Invincibility Active");
					}
				}
			}
		}
	}
}

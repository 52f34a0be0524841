/*
 * Checks the round-level scripts against the GameController from Round, against PlayerPrefs keys
 * that begin with a scene's three-digit build index, and against the startup flow that Program
 * builds and launches. Level is third in the scene list the base class launches, which matches the
 * 002 keys here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests : SceneTest {
    [Fact]
    public void BoundaryEndsTheRoundUnlessTheBirdOrEggIsInvincibleOnItsLevel() {
        var round = Round();
        var boundary = Make("Boundary");
        Add<Boundary>(boundary);
        Active(boundary);
        // The key exists only while this bird and egg are created and is deleted right after, so
        // these two are expected to stay invincible.
        PlayerPrefs.SetInt("002 Invincibility Active", 1);
        var safeBird = Bird();
        var safeEgg = Egg();
        PlayerPrefs.DeleteAll();
        int ended = 0;
        GameController.GameHasEnded count = () => ended++;
        GameController.GameEnded += count;
        try {
            boundary.SendMessage("OnTriggerEnter2D", safeBird);
            boundary.SendMessage("OnTriggerEnter2D", safeEgg);
            Assert.False(round.gameOver);
            Assert.True(safeBird.gameObject.activeSelf && safeEgg.gameObject.activeSelf);

            // A bird made after the keys were deleted ends the round, raises GameEnded once and is
            // hidden; an egg then raises it a second time.
            var bird = Bird();
            boundary.SendMessage("OnTriggerEnter2D", bird);
            Assert.True(round.gameOver);
            Assert.Equal(1, ended);
            Assert.False(bird.gameObject.activeSelf);

            var egg = Egg();
            boundary.SendMessage("OnTriggerEnter2D", egg);
            Assert.Equal(2, ended);
            Assert.False(egg.gameObject.activeSelf);
        } finally {
            GameController.GameEnded -= count;
        }
    }

    [Fact]
    public void TimePickupAwardsItsSecondsOnceToTheEggAndActivatesItsObjects() {
        var round = Round();
        var gate = Make("Gate");
        var pickup = Make("Pickup");
        pickup.AddComponent<AudioSource>();
        Add<TimePickup>(pickup, "objectsToActivate", new[] { gate }, "pickupSFX", Clip("Chime"));
        Active(pickup);
        Run(0.02f);

        // The bird's entry adds no seconds; the egg's first entry plays Chime, and a second entry
        // still leaves 30, so the award is given once.
        pickup.SendMessage("OnTriggerEnter2D", Bird());
        Assert.Equal(0, round.bonusSeconds);
        var egg = Egg();
        Assert.Contains("Pickup plays Chime", Log(() => pickup.SendMessage("OnTriggerEnter2D", egg)));
        pickup.SendMessage("OnTriggerEnter2D", egg);
        Assert.Equal(30, round.bonusSeconds);
        Assert.True(gate.activeSelf);
    }

    [Fact]
    public void TestFeatureManagerSwitchesTouchOnlyTheKeysOfLevelScenes() {
        // In this list Level 1 has index 3 and Level 2 index 4, so only keys starting 003 or 004
        // may change, and those for 000 to 002 must stay unset.
        Engine.Launch("Startup", "Menu", "Tutorial", "Level 1", "Level 2");
        Features("InvincibleAllLevels", true, "UnlockAllLevels", true, "ShowInvincibilityOfferOnAllLevels", true);
        Assert.Equal(1, PlayerPrefs.GetInt("003 Invincibility Active"));
        Assert.Equal(5000, PlayerPrefs.GetInt("004 High Scores Earned"));
        Assert.Equal(5, PlayerPrefs.GetInt("004 Current Failed Attempts"));
        for (int i = 0; i < 3; i++) {
            Assert.Equal(-1, PlayerPrefs.GetInt(i.ToString("D3") + " Invincibility Active", -1));
            Assert.Equal(-1, PlayerPrefs.GetInt(i.ToString("D3") + " Star Level Earned", -1));
        }

        PlayerPrefs.SetInt("001 Invincibility Active", 1);
        // The reset switches remove the 003 and 004 keys or zero the failed attempts, but must
        // leave the 001 key set just before.
        Features("ResetInvincibledLevels", true, "ResetUnlockedLevels", true, "ResetInvincibilityOffers", true);
        Assert.Equal(-1, PlayerPrefs.GetInt("003 Invincibility Active", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("004 High Scores Earned", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("004 Current Failed Attempts"));
        Assert.Equal(1, PlayerPrefs.GetInt("001 Invincibility Active"));

        // Even with InvincibleAllLevels also on, ResetAllPrefs must leave both the 001 and 003
        // keys unset.
        Features("ResetAllPrefs", true, "InvincibleAllLevels", true);
        Assert.Equal(-1, PlayerPrefs.GetInt("001 Invincibility Active", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("003 Invincibility Active", -1));
    }

    static void Features(params object[] switches) {
        // Each call makes a new manager object and sets the switches as name and value pairs
        // before waking it.
        var o = Make("Test Features");
        Add<TestFeatureManager>(o, switches);
        Active(o);
    }

    [Fact]
    public void StartupRunsTheIntroOnceThenGoesStraightToTheMenu() {
        var intro = new[] {
            "Startup plays ThisIsMildred", "Startup plays MildredHello", "Mildred animates WaveStick",
            "Startup plays ThisIsEgg", "Startup plays EggHello", "Egg animates EggHello",
            "Startup plays Explanation", "Loading scene Menu"
        };
        // The first launch logs the whole intro ending in a load of Menu; a second launch logs
        // only that load.
        Assert.Equal(intro, Log(Program.Launch).Trim().Split('\n'));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal("Loading scene Menu", Log(Program.Launch).Trim());
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Engine.Launch("Startup", "Menu", "Tutorial");
        PlayerPrefs.DeleteAll();
        // LoadScene only records the scene as pending, so one frame must run before Tutorial
        // becomes active.
        Program.BuildStartup().LoadTutorial();
        Run(0.02f);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }
}

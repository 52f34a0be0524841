using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects as a scene file holds them and runs frames through the engine stand-in.</summary>
public abstract class SceneTest {
    protected SceneTest() {
        PlayerPrefs.DeleteAll();
        Engine.Launch("Startup", "Menu", "Level");
        SceneManager.LoadScene("Level");
        Engine.Step(0.02f);
    }

    /// <summary>An inactive object: its scripts wake when it is activated, after their fields are set.</summary>
    protected static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged") {
        var o = new GameObject(name) { tag = tag };
        o.SetActive(false);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>Adds a component with its serialized fields, given as name and value pairs.</summary>
    protected static T Add<T>(GameObject o, params object[] fields) where T : Component, new() {
        var c = o.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    protected static GameObject Active(GameObject o) {
        o.SetActive(true);
        return o;
    }

    protected static void Run(float seconds) {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Step(0.02f);
    }

    protected static GameController Round() {
        var o = Make("GameController");
        o.AddComponent<AudioSource>();
        var round = o.AddComponent<GameController>();
        Active(o);
        return round;
    }

    protected static Collider2D Bird(float x = 0, float y = 0) {
        var o = Make("Mildred", x, y, "Player");
        o.AddComponent<Bird>();
        return Active(o).AddComponent<BoxCollider2D>();
    }

    protected static Collider2D Egg() {
        var o = Make("Egg", tag: "Egg");
        o.AddComponent<Egg>();
        return Active(o).AddComponent<BoxCollider2D>();
    }

    protected static AudioClip Clip(string name) {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    /// <summary>What the engine writes while the action runs: what a player would hear and see.</summary>
    protected static string Log(Action action) {
        var log = new StringWriter();
        var standard = Console.Out;
        Console.SetOut(log);
        try {
            action();
        } finally {
            Console.SetOut(standard);
        }
        return log.ToString();
    }
}

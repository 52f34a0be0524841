// The engine's part of starting the game: it loads the first scene of the build, Startup, builds
// that scene's objects as its scene file would hold them, and runs frames until the Menu is loaded.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    const float Frame = 0.02f;

    public static void Main() {
        Launch();
        Debug.Log("-- launched again --");
        Launch();
    }

    /// <summary>One launch of the game, up to the load of the Menu; a minute of frames at most.</summary>
    public static void Launch() {
        Engine.Launch("Startup", "Menu", "Tutorial");
        BuildStartup();
        for (int frame = 0; frame < 3000 && SceneManager.GetActiveScene().name != "Menu"; frame++) Engine.Step(Frame);
    }

    public static Startup BuildStartup() {
        var bird = new GameObject("Mildred");
        bird.SetActive(false);
        var egg = new GameObject("Egg");
        egg.SetActive(false);
        egg.AddComponent<Rigidbody2D>();
        var fade = new GameObject("Fade");
        var button = new GameObject("Tutorial Button");
        button.AddComponent<Button>();
        var group = button.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = false;

        var intro = new GameObject("Startup");
        intro.SetActive(false);
        intro.AddComponent<AudioSource>();
        var startup = intro.AddComponent<Startup>();
        Engine.Set(startup, "birdAnimator", bird.AddComponent<Animator>());
        Engine.Set(startup, "eggAnimator", egg.AddComponent<Animator>());
        Engine.Set(startup, "fadeImage", fade.AddComponent<Image>());
        Engine.Set(startup, "tutorialButton", button.GetComponent<Button>());
        Engine.Set(startup, "thisIsMildredClip", Clip("ThisIsMildred", 2));
        Engine.Set(startup, "mildredHelloClip", Clip("MildredHello", 1));
        Engine.Set(startup, "thisIsEggClip", Clip("ThisIsEgg", 1.5f));
        Engine.Set(startup, "eggHelloClip", Clip("EggHello", 1));
        Engine.Set(startup, "explanationClip", Clip("Explanation", 8));
        intro.SetActive(true);
        return startup;
    }

    static AudioClip Clip(string name, float seconds) {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}

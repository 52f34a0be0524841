// Stand-in for the Unity engine: the build's scene list and scene loading. A loaded scene starts
// empty; its objects are built by the host, since scene files are not read.
namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        public static int sceneCountInBuildSettings => Engine.scenes.Length;

        public static Scene GetSceneByBuildIndex(int buildIndex) {
            return new Scene { name = Engine.scenes[buildIndex], buildIndex = buildIndex };
        }

        public static Scene GetActiveScene() {
            return GetSceneByBuildIndex(Engine.activeScene);
        }

        /// <summary>The current scene's objects are disabled and removed at the end of the frame.</summary>
        public static void LoadScene(string sceneName) {
            Debug.Log("Loading scene " + sceneName);
            Engine.pendingScene = sceneName;
        }
    }
}

// Stand-in for the Unity engine: the UI components the scripts hold, drawing nothing.
namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
        }
    }

    public class Text : Graphic {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic {
    }

    public class Button : MonoBehaviour {
    }

    public class Shadow : MonoBehaviour {
    }
}

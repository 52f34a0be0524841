// Stand-in for the Unity engine: sound, animation and sprites, plain. Nothing is heard or drawn:
// Play, PlayOneShot and SetTrigger each write a line through Debug.Log instead.
namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        float endsAt;

        /// <summary>
        /// Judged by game time here: true until Time.time reaches the clip's end, or for good when
        /// looping, while Unity follows the actual playback.
        /// </summary>
        public bool isPlaying => playing && (loop || Time.time < endsAt);

        public void Play() {
            playing = true;
            endsAt = Time.time + (clip == null ? 0 : clip.length);
            Debug.Log(gameObject.name + " plays " + clip?.name + (loop ? " (loop)" : ""));
        }

        public void Stop() {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip) {
            Debug.Log(gameObject.name + " plays " + clip?.name);
        }
    }

    public class Animator : Behaviour {
        public void SetTrigger(string name) {
            Debug.Log(gameObject.name + " animates " + name);
        }
    }

    public class SpriteRenderer : Behaviour {
        public Vector2 size;
    }

    public class Canvas : Behaviour {
    }

    public class CanvasGroup : Behaviour {
        public float alpha = 1;
        public bool interactable = true;
    }
}

// Stand-in for the engine's built-in components and assets: camera, 2D colliders and bodies, renderers,
// audio, microphone, animator, and the assets (Sprite, AudioClip, TextAsset) the game names.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class RuntimeAnimatorController : Object { }
    public class TextAsset : Object { public string text; }
    public class AudioClip : Object { public float length; }

    /// <summary>Orthographic camera (size 5) over a 1080x1920 portrait screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        protected abstract Vector2 Size { get; }
        /// <summary>Empty while the collider is off, as in Unity.</summary>
        public Bounds bounds
        {
            get
            {
                if (!isActiveAndEnabled) return new Bounds();
                var s = transform.lossyScale;
                var center = transform.position + (Vector3)new Vector2(offset.x * s.x, offset.y * s.y);
                // Rotation is left out: Unity's bounds box grows to enclose a rotated collider,
                // while this one keeps the unrotated size.
                return new Bounds(center, new Vector3(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y), 0));
            }
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 Size => size;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 Size => Vector2.one * radius * 2;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        protected override Vector2 Size => new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Renderer : Component { public bool enabled = true; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Only logs the trigger: no parameter is set and no animation state changes, unlike
        /// Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) => Engine.log($"[animator] {gameObject.name}: {name}");
    }

    /// <summary>Plays nothing aloud: it logs each clip it plays while it can be heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool mute, loop;
        /// <summary>
        /// Stays true until Stop or Pause, even past the clip's end, while Unity clears it when a
        /// clip that does not loop ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        void Say(AudioClip c, float v) { if (c && !mute && v > 0 && isActiveAndEnabled) Engine.log("[sound] " + c.name); }
        public void Play() { isPlaying = true; Say(clip, volume); }
        public void Pause() => isPlaying = false;
        public void UnPause() { if (!isPlaying) Play(); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) => Say(c, volume * volumeScale);
    }

    /// <summary>One stand-in device; a recording gives a clip of the recorded length.</summary>
    public static class Microphone
    {
        internal static AudioClip recording;
        static float started;
        public static string[] devices => new[] { "Microphone" };
        public static bool IsRecording(string device) => recording != null;
        public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
        {
            started = Time.time;
            Engine.log("[microphone] recording");
            return recording = new AudioClip { name = "recording", length = lengthSec };
        }
        public static void End(string device)
        {
            if (recording == null) return;
            // The clip is shortened to the time recorded, while in Unity it keeps the length it
            // was started with.
            recording.length = Mathf.Min(recording.length, Time.time - started);
            Engine.log($"[microphone] recorded {recording.length:0.0} s");
            recording = null;
        }
    }
}

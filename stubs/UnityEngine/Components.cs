// Stand-in for Unity (UnityEngine): not the engine; only the members this project calls.
// Audio, rendering and 2D physics parts; nothing is played or drawn, their state is kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    /// <summary>Keeps what it is told; PlayOneShot calls are counted over all sources.</summary>
    public class AudioSource : Behaviour
    {
        private float _volume = 1f;

        public static int PlayOneShotCount { get; internal set; }

        public AudioClip clip { get; set; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => PlayOneShotCount++;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    /// <summary>Editor drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }

    /// <summary>A circle in the xy plane around the transform's position; Engine.Step reports pairs that begin to overlap.</summary>
    public class CircleCollider2D : Behaviour
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        /// <summary>The other object of the contact.</summary>
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public struct Ray
    {
    }

    public struct RaycastHit
    {
    }
}

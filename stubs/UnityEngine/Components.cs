// Stand-in for the Unity engine's camera, renderers, UI, audio and particle components. Only the camera
// computes anything (orthographic, 16:9); the rest draw and play nothing and only hold their values.
// Written for this project from the callers in src/ and shared/STANDIN.md.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main =>
            Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => !(c is null));

        public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position +
            new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);

        /// <summary>Onto a 1920 x 1080 screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * 1920, (d.y / (2 * orthographicSize) + 0.5f) * 1080, d.z);
        }
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }

        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5, startLifetime = 5;
        public bool isStopped { get; private set; }

        public void Play() => isStopped = false;

        public void Stop() => isStopped = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;

        /// <summary>Centred on the object, sized by its scale.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public Material material;
        public float startWidth = 1, endWidth = 1;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        float fill = 1;

        /// <summary>Kept within 0..1, as the engine keeps it.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.Audio
{
    // The namespace that src/ imports; it calls nothing in it.
    internal static class AudioNamespace { }
}

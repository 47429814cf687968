// Stands in for Unity's scene components (Camera, Renderer, SpriteRenderer, MeshRenderer, TextMesh, Animator, AudioSource,
// ParticleSystem, colliders) and Physics2D, Ray and RaycastHit2D: plain holders of their values; nothing is drawn, animated,
// played or collided.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Always returns an empty hit with a null collider; Unity tests the ray against the 2D
        /// colliders.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) => new RaycastHit2D();
    }

    public sealed class Camera : Behaviour
    {
        // The first active camera stands for the one tagged MainCamera.
        public static Camera main => FindObjectOfType<Camera>();

        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public int pixelHeight => Screen.height;

        // Screen and world are taken as one plane, moved by the camera's position only.
        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position + transform.position, new Vector3(0, 0, 1));
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Stays playing until Stop even without loop; in Unity isPlaying ends when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        // A one-shot ends at once: clips are blank.
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve { public float constantMax; }
        public struct MainModule { public MinMaxCurve startLifetime; }

        public MainModule main => new MainModule { startLifetime = new MinMaxCurve { constantMax = 5f } };
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Pause(bool withChildren) { }
        public void Clear() { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D { }
}

// Stand-in for Unity's rendering, audio and effect components and assets (UnityEngine). Nothing is drawn or heard:
// they keep the state the scripts set, and the camera projects points with a plain perspective.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        public Color backgroundColor;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        float Aspect => (float)Screen.width / Screen.height;
        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic) return new Vector3(l.x / (2 * orthographicSize * Aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
            float d = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(l.x / (d * TanHalf * Aspect) * 0.5f + 0.5f, l.y / (d * TanHalf) * 0.5f + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = orthographic
                ? new Vector3((v.x - 0.5f) * 2 * orthographicSize * Aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z)
                : new Vector3((v.x - 0.5f) * 2 * v.z * TanHalf * Aspect, (v.y - 0.5f) * 2 * v.z * TanHalf, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, 0)), transform.forward);
            return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1)) - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(new Vector3(s.x / Screen.width, s.y / Screen.height, 0));
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }
    /// <summary>Art: a blank placeholder sprite of the given size.</summary>
    public class Sprite : Object
    {
        public Rect rect;
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        /// <summary>Setting the vertices recalculates the bounds, as Unity does.</summary>
        public Vector3[] vertices { get => verts; set { verts = value ?? new Vector3[0]; RecalculateBounds(); } }
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds { get; set; }
        public void Clear() { verts = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; normals = new Vector3[0]; bounds = default; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// Gives zero vectors; Unity's RecalculateNormals computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() => normals = new Vector3[vertices.Length];
        public void Optimize() { }
    }
    public class MeshFilter : Component
    {
        Mesh meshField;
        public Mesh sharedMesh { get => meshField; set => meshField = value; }
        public Mesh mesh { get => meshField ?? (meshField = new Mesh()); set => meshField = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Unity's Renderer.material gives the renderer its own copy of the shared material on
        /// first use; here it is one plain field made with the renderer.
        /// </summary>
        public Material material = new Material();
        public string sortingLayerName = "Default";
        /// <summary>Visible when enabled, active and in front of the main camera.</summary>
        public bool isVisible
        {
            get
            {
                // Only the object's pivot is tested against the main camera's view; Unity's
                // isVisible is true when the renderer's bounds are seen by any camera, the scene
                // view included.
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Vector3 v = cam.WorldToViewportPoint(transform.position);
                return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        /// <summary>
        /// Grows the array for an index past its end; Unity's LineRenderer logs an out-of-bounds
        /// error unless the vertex count was set first.
        /// </summary>
        public void SetPosition(int i, Vector3 p) { if (i >= positions.Length) Array.Resize(ref positions, i + 1); positions[i] = p; }
    }

    /// <summary>Keeps whether it is playing; a played system is alive for its duration.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1, startDelay;
        public bool loop, playOnAwake = true, enableEmission = true;
        public Color startColor = Color.white;
        float playedAt = Time.time;
        bool stopped;
        /// <summary>A system plays from its creation when it plays on awake, else from Play, for its duration unless it loops.</summary>
        public bool isPlaying => !gameObject.isAsset && (playOnAwake || playedAt >= 0) && !stopped && (loop || Time.time - playedAt < duration + startDelay);
        public void Play() { stopped = false; playOnAwake = true; playedAt = Time.time; foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(); }
        public void Stop() { stopped = true; }
        public bool IsAlive() => isPlaying;
        public new Renderer renderer => GetComponent<Renderer>();
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop; Unity's turns false when a clip that doesn't loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }
}

// Stand-in for Unity's built-in components (renderers, audio, animation, particles, camera, 2D box colliders and ray/overlap queries); they hold values only, no rendering/audio/physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { public float length; }
    public class AnimationClip : Object { }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component { public string text = ""; }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        /// <summary>
        /// Returns x and y unchanged with z set to 0, with no camera projection, unlike Unity,
        /// which maps screen pixels through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        float vol = 1f, playStart;
        int playFrame;
        bool playing;
        public List<AudioClip> oneShots = new List<AudioClip>();

        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public bool isPlaying => playing && (loop || (clip != null && clip.length > 0 ? Time.unscaledTime < playStart + clip.length : Time.frameCount == playFrame));
        public void Play() { playing = true; playStart = Time.unscaledTime; playFrame = Time.frameCount; }
        /// <summary>
        /// Only records the clip in oneShots and plays nothing, unlike Unity; the volume scale in
        /// the overload below is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);
        public void Stop() => playing = false;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public string lastPlayed;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        /// <summary>
        /// Records the name and reports whether a clip has that name, without playing anything as
        /// Unity would.
        /// </summary>
        public bool Play(string animation) { lastPlayed = animation; return clips.ContainsKey(animation); }
    }

    public class ParticleSystem : Component
    {
        int maxCount = 1000;
        Particle[] stored = new Particle[0];
        public MainModule main => new MainModule(this);
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, stored.Length);
            Array.Copy(stored, particles, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size) => stored = particles.Take(size).ToArray();

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public int maxParticles { get => ps.maxCount; set => ps.maxCount = value; }
        }
        public struct Particle { public float rotation { get; set; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Box(out Vector2 min, out Vector2 max) { min = max = default; return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box ignores the transform's rotation and stays axis-aligned, unlike Unity's
        /// BoxCollider2D, which rotates with its object.
        /// </summary>
        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 h = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f;
            min = c - h;
            max = c + h;
            return isActiveAndEnabled;
        }
    }

    public class Rigidbody2D : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    [System.Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// An unknown name is appended and given the next index, unlike Unity, which returns -1 for
        /// an undefined layer.
        /// </summary>
        public static int NameToLayer(string name) { int i = names.IndexOf(name); if (i < 0) { names.Add(name); i = names.Count - 1; } return i; }
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<(Collider2D c, Vector2 min, Vector2 max)> Boxes(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)
                .Select(c => c.Box(out Vector2 mn, out Vector2 mx) ? (c, mn, mx) : (null, mn, mx)).Where(b => b.Item1 != null);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            foreach (var (c, min, max) in Boxes(layerMask))
            {
                // Triggers are always skipped here, while Unity hits them when
                // Physics2D.queriesHitTriggers is on, which is its default.
                if (c.isTrigger) continue;
                float tMin = 0, tMax = distance;
                Vector2 normal = -d;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tMin) { tMin = t1; normal = axis == 0 ? new Vector2(-Math.Sign(v), 0) : new Vector2(0, -Math.Sign(v)); }
                    tMax = Math.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (!miss && tMin < best.distance)
                    best = new RaycastHit2D { collider = c, distance = tMin, point = origin + d * tMin, normal = normal };
            }
            return best.collider != null ? best : default;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = ~0) =>
            Boxes(layerMask).FirstOrDefault(b => point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y).c;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = ~0) =>
            Boxes(layerMask).FirstOrDefault(b => Vector2.Distance(point, new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y))) <= radius).c;

        // Sends OnTriggerEnter2D to both objects once when a pair with a trigger in it starts overlapping.
        internal static void CheckTriggers()
        {
            // No Rigidbody2D is required and no stay or exit messages are sent, unlike Unity's
            // trigger callbacks.
            var boxes = Boxes(~0).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            if (boxes.Any(b => b.c.isTrigger))
                for (int i = 0; i < boxes.Count; i++)
                    for (int j = i + 1; j < boxes.Count; j++)
                    {
                        var (a, b) = (boxes[i], boxes[j]);
                        if ((a.c.isTrigger || b.c.isTrigger) && a.c.gameObject != b.c.gameObject
                            && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                            now.Add((a.c, b.c));
                    }
            var old = touching;
            touching = now;
            foreach (var (a, b) in now)
                if (!old.Contains((a, b)))
                {
                    foreach (Component m in a.gameObject.GetComponents<MonoBehaviour>()) if (a && b) Engine.Send(m, "OnTriggerEnter2D", b);
                    foreach (Component m in b.gameObject.GetComponents<MonoBehaviour>()) if (a && b) Engine.Send(m, "OnTriggerEnter2D", a);
                }
        }
        internal static void Clear() => touching.Clear();
    }
}

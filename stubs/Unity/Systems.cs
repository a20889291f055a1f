// Stand-in for the Unity engine's systems (UnityEngine and UnityEngine.SceneManagement): time, input,
// screen, physics, rendering, sound, animation, web requests and scene loading, kept plain and
// written from how the game's scripts use them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Frames in a second of unscaled time.</summary>
        internal const float fps = 30;
        static float scale = 1;
        public static float deltaTime { get; internal set; } = 1 / fps;
        public static float timeScale
        {
            get => scale;
            set => scale = Mathf.Clamp(value, 0, 100);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool isPlaying => true;
        /// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else one in the user's data folder.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "valley-flyer");
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        internal static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Input
    {
        internal static readonly Queue<(int button, Vector2 position)> events = new Queue<(int, Vector2)>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }

        // Applies the pointer moves waiting, and one press or release of the button a frame.
        internal static void BeginFrame()
        {
            down = up = false;
            bool taken = false;
            while (events.Count > 0)
            {
                var (button, position) = events.Peek();
                if (button != 0 && taken) break;
                events.Dequeue();
                taken = true;
                mousePosition = position;
                var data = new EventSystems.PointerEventData { position = position, pressEventCamera = Camera.main };
                if (button == 1 && !held) { held = down = true; Pointer<EventSystems.IPointerDownHandler>(h => h.OnPointerDown(data)); }
                else if (button == -1 && held) { held = false; up = true; Pointer<EventSystems.IPointerUpHandler>(h => h.OnPointerUp(data)); }
                else if (button == 0 && held) Pointer<EventSystems.IDragHandler>(h => h.OnDrag(data));
                if (button != 0) break;
            }
        }

        static void Pointer<T>(Action<T> send)
        {
            foreach (T handler in Engine.Live().OfType<T>()) send(handler);
        }

        /// <summary>
        /// Only button 0 ever reports here, unlike Unity, which also tracks the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which reports an error
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        Vector3 push;
        Vector3 angularVelocity;
        public Vector3 position => transform.position;
        /// <summary>
        /// The mode is ignored here and no mass is used: every force is added to one push that Step
        /// applies as acceleration for a single frame. Unity scales the force by mode and mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => push += force;
        /// <summary>
        /// The stored spin never turns the transform in this stub, unlike Unity, where angular
        /// velocity rotates the body.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque * Time.deltaTime;

        internal void Step()
        {
            velocity += (new Vector3(0, -9.81f, 0) + push) * Time.deltaTime;
            push = Vector3.zero;
            transform.position += velocity * Time.deltaTime;
        }
    }

    /// <summary>A box of the given size around its transform.</summary>
    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;
        public Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => touching.Clear();

        static List<Collider> Colliders() => Engine.Live().OfType<Collider>().ToList();

        internal static void Step()
        {
            foreach (GameObject o in Engine.objects.ToArray())
                if (o.activeInHierarchy && o.GetComponent<Rigidbody>() is Rigidbody r && !r.isKinematic) r.Step();
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.bounds, b.bounds)) now.Add((a, b));
                }
            foreach (var (a, b) in now) Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a.live && b.live) Send(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Send(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray()) Engine.Call(c, message, b);
            foreach (Component c in b.gameObject.components.ToArray()) Engine.Call(c, message, a);
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Mathf.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x &&
            Mathf.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y &&
            Mathf.Abs(a.center.z - b.center.z) <= a.extents.z + b.extents.z;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Cast(origin, 0, direction, out hit, maxDistance);

        /// <summary>
        /// The layer mask is ignored here, so every collider can be hit, unlike Unity, which skips
        /// layers outside the mask.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, out hit, maxDistance);

        // The nearest box along the ray, grown by the radius; a box that holds the origin is passed over.
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                b.extents += Vector3.one * radius;
                if (b.Contains(origin)) continue;
                float near = 0, far = best;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = Axis(origin, k), v = Axis(d, k), lo = Axis(b.center, k) - Axis(b.extents, k), hi = Axis(b.center, k) + Axis(b.extents, k);
                    if (Mathf.Abs(v) < 1e-7f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || near > best) continue;
                best = near;
                found = true;
                hit = new RaycastHit { transform = c.transform, point = origin + d * near, distance = near };
            }
            return found;
        }

        static float Axis(Vector3 p, int k) => k == 0 ? p.x : k == 1 ? p.y : p.z;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public static class Shader
    {
        static readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static void SetGlobalFloat(string name, float value) => floats[name] = value;
        public static void SetGlobalColor(string name, Color value) => colors[name] = value;
        public static Color GetGlobalColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
    }

    public class RenderTexture
    {
        public Color[] pixels = new Color[0];
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies the pixels and ignores the material, unlike Unity, which runs the material's
        /// shader over the source.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) => dest.pixels = (Color[])source.pixels.Clone();
    }

    public enum DepthTextureMode { None, Depth }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
        public RenderTexture targetTexture;
        /// <summary>
        /// Gives the first live camera, unlike Unity, which looks for an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.Live().OfType<Camera>().FirstOrDefault();
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial = new Material();
        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth;
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Mesh
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int maxParticles = 1000;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag and plays no sound, unlike Unity.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Keeps its parameters and plays states one second long.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string state;
        float time;
        public float speed = 1;
        public void Play(string stateName) { state = stateName; time = 0; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = time };
        /// <summary>
        /// Always false here, unlike Unity, which reports true while a transition is running.
        /// </summary>
        public bool IsInTransition(int layer) => false;
        void Update() => time += Time.deltaTime * speed;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Counts frames of 1/30 s whatever the time scale.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    /// <summary>An HTTP GET through .NET's HttpClient, so the standard proxy setting applies.</summary>
    public class WWW
    {
        readonly Task<(string text, string error)> request;

        public WWW(string url) { request = Get(url); }

        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
                using HttpResponseMessage response = await client.GetAsync(url);
                string body = await response.Content.ReadAsStringAsync();
                return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        internal void Wait() => request.Wait();
        public string text => request.IsCompleted ? request.Result.text : "";
        public string error => request.IsCompleted ? request.Result.error : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Destroys the scene at the end of the frame and builds it again.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

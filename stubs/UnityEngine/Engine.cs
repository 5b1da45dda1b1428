// A plain stand-in for the Unity engine, not Unity: frame loop, coroutines, trigger physics, scenes, devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static double time;
        internal static List<(GameObject obj, double at)> doomed = new();
        static int frames;
        static List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new();
        static HashSet<(Collider, Collider)> touching = new();

        public static bool Frame()
        {
            // Time advances a fixed 1/60 s per frame, and Time.deltaTime is fixed to match,
            // whereas in Unity both follow real frame time.
            time = ++frames / 60.0;
            List<GameObject> live = SceneManager.objects.Where(o => o.activeInHierarchy).ToList();
            Physics(live);
            List<MonoBehaviour> scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Only Start, Update and OnTriggerEnter are ever called on scripts here, whereas Unity
            // also calls Awake, OnEnable, FixedUpdate and LateUpdate.
            foreach (MonoBehaviour s in scripts.Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in scripts)
            {
                Call(s, "Update");
            }
            foreach (var r in routines.Where(r => r.at <= time + 1e-6).ToList())
            {
                routines.Remove(r);
                if (!r.owner.gameObject.destroyed)
                {
                    Run(r.owner, r.routine);
                }
            }
            return EndOfFrame();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds w ? w.seconds : 0.5 / 60)));
            }
        }

        internal static object Call(MonoBehaviour s, string method, params object[] args)
        {
            try
            {
                return s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(s, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.WriteLine("error " + e.Message);
                return null;
            }
        }

        static void Physics(List<GameObject> live)
        {
            foreach (Rigidbody b in live.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                // Bodies move by velocity alone with no gravity, whereas a Unity Rigidbody falls
                // by default.
                b.transform.position = b.transform.position + b.velocity * Time.deltaTime;
            }
            List<Collider> cs = live.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            HashSet<(Collider, Collider)> now = new();
            for (int i = 0; i < cs.Count; i++)
            {
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Vector3 d = cs[i].transform.position - cs[j].transform.position;
                    float r = cs[i].radius + cs[j].radius;
                    // Any two overlapping colliders, treated as spheres of their radius, raise
                    // OnTriggerEnter; Unity needs a trigger collider and a Rigidbody on one side.
                    if (d.x * d.x + d.y * d.y + d.z * d.z < r * r && now.Add((cs[i], cs[j])) && !touching.Contains((cs[i], cs[j])))
                    {
                        Touch(cs[i], cs[j]);
                        Touch(cs[j], cs[i]);
                    }
                }
            }
            touching = now;
        }

        static void Touch(Collider a, Collider b) => a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, "OnTriggerEnter", b));

        static bool EndOfFrame()
        {
            foreach (var d in doomed.Where(d => d.at <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                Remove(d.obj);
            }
            string scene = SceneManager.next;
            if (scene == null)
            {
                return false;
            }
            SceneManager.next = null;
            SceneManager.objects.Where(o => !o.root.kept).ToList().ForEach(Remove);
            SceneManager.scenes[scene]();
            return true;
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            SceneManager.objects.Remove(o);
            o.transform.children.ForEach(c => Remove(c.gameObject));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[2];

        public static bool GetMouseButton(int button) => mouseButtons[button];
    }

    public static class Screen
    {
        static bool full;

        public static bool fullScreen
        {
            get => full;
            set
            {
                full = value;
                Console.WriteLine("fullscreen " + value);
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * (1f / mass);
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Camera : Component
    {
        public static Camera main => SceneManager.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Vector3.From(System.Numerics.Vector3.Transform((position - transform.position).N, System.Numerics.Quaternion.Inverse(transform.rotation.q)));
            // Maps a point straight ahead to (640, 360) and each unit sideways to 40 pixels, with
            // no perspective; Unity uses the camera's projection and the real screen size.
            return new Vector3(640f + 40f * p.x, 360f + 40f * p.y, p.z);
        }
    }

    public class Material
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<string, Action> scenes = new();
        public static List<GameObject> objects = new();
        internal static string next;

        public static void LoadScene(string sceneName) => next = sceneName;
    }
}

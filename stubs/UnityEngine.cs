// A plain stand-in for the Unity engine, which can't be had here: only the members that src/ calls,
// plus the least machinery to run them (Engine: a frame step, coroutines, box contacts, falling bodies).
// Speakers and scene loads print console lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            //a critically damped spring that settles in about smoothTime
            float w = 2 / smoothTime, e = MathF.Exp(-w * Time.deltaTime);
            Vector3 off = current - target, step = (currentVelocity + off * w) * Time.deltaTime;
            currentVelocity = (currentVelocity - step * w) * e;
            return target + (off + step) * e;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI, Deg2Rad = MathF.PI / 180;
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at one sixtieth and time advances only by it in Engine.Frame, unlike
        /// Unity, which measures each frame's real duration.
        /// </summary>
        public static float deltaTime = 1f / 60, time;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public enum KeyCode { Space, Return }

    //the host sets these before a frame
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, LayerMask layerMask)
        {
            foreach (var c in Engine.Colliders().Where(c => (layerMask.value >> c.gameObject.layer & 1) == 1)){
                //where the ray is inside the box on each axis
                float near = 0, far = maxDistance;
                var lo = c.transform.position - c.size * 0.5f;
                var hi = lo + c.size;
                Slab(origin.x, direction.x, lo.x, hi.x);
                Slab(origin.y, direction.y, lo.y, hi.y);
                Slab(origin.z, direction.z, lo.z, hi.z);
                if (near <= far) return true;

                void Slab(float o, float d, float l, float h)
                {
                    if (d == 0){
                        if (o < l || o > h) far = -1;
                        return;
                    }
                    float t1 = (l - o) / d, t2 = (h - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
            }
            return false;
        }
    }

    public class GameObject
    {
        public static List<GameObject> all = new List<GameObject>(); //the loaded scene
        public string name, tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Only the flag changes here, so no OnEnable or OnDisable message is sent, unlike Unity,
        /// which sends them to the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        public Vector3 localPosition { get => position; set => position = value; } //no parents here
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
        public void LookAt(Transform target)
        {
            var d = target.position - position;
            eulerAngles = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)), Mathf.Atan2(d.x, d.z), 0) * Mathf.Rad2Deg;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(string methodName) => Engine.Resume((IEnumerator)Send(methodName));
        //Unity calls its messages by name, private or not
        internal object Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    //a box around its object's position
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1 / mass);

        internal void Step()
        {
            var box = GetComponent<Collider>();
            float bottom = transform.position.y - box.size.y / 2;
            velocity.y -= 9.81f * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            //comes to rest on a solid box that was below it
            foreach (var c in Engine.Colliders().Where(c => c != box && !c.isTrigger && Engine.Overlap(box, c))){
                float top = c.transform.position.y + c.size.y / 2, now = transform.position.y - box.size.y / 2;
                if (top <= bottom + 0.01f && now < top){
                    transform.position += new Vector3(0, top - now, 0);
                    velocity = Vector3.zero;
                }
            }
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine($"{gameObject.name} plays {clip.name}");
        public void Stop() => Console.WriteLine($"{gameObject.name} stops");
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    //the host's loop: what Unity runs each frame
    public static class Engine
    {
        static List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            touching.Clear();
            Input.axes.Clear();
            Time.time = 0;
            SceneManagement.SceneManager.loadedScene = -1;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            // Awake reaches only enabled scripts, since Behaviours filters on enabled, unlike
            // Unity, which also calls Awake on a disabled script of an active object.
            foreach (var b in Behaviours().Where(b => !b.awoken)){
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (var b in Behaviours().Where(b => !b.started)){
                b.started = true;
                b.Send("Start");
            }
            foreach (var r in Live().OfType<Rigidbody>().ToList()) r.Step();
            Contacts();
            foreach (var b in Behaviours()) b.Send("Update");
            var due = routines.Where(r => Time.time >= r.wake - 0.001f).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var r in due) Resume(r.routine);
            Input.keysDown.Clear();
        }

        //runs a coroutine up to its next yield
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
        }

        static List<Component> Live() => GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        static List<MonoBehaviour> Behaviours() => Live().OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        internal static List<Collider> Colliders() => Live().OfType<Collider>().ToList();

        internal static bool Overlap(Collider a, Collider b, bool withY = false)
        {
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) <= s.x + 0.01f && Math.Abs(d.z) <= s.z + 0.01f && (!withY || Math.Abs(d.y) <= s.y + 0.01f);
        }

        static void Contacts()
        {
            var cs = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                    if (Overlap(cs[i], cs[j], true)){
                        now.Add((cs[i], cs[j]));
                        if (!touching.Contains((cs[i], cs[j]))){
                            Hit(cs[i], cs[j]);
                            Hit(cs[j], cs[i]);
                        }
                    }
            touching = now;
        }

        //tells a's scripts that b has come into contact
        static void Hit(Collider a, Collider b)
        {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (a.isTrigger || b.isTrigger) m.Send("OnTriggerEnter", b);
                else m.Send("OnCollisionEnter", new Collision { gameObject = b.gameObject });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int loadedScene = -1;
        public static void LoadScene(int sceneBuildIndex)
        {
            // Only the index is recorded and printed; the current objects stay in GameObject.all
            // and keep running, unlike Unity, which destroys them when the new scene loads.
            loadedScene = sceneBuildIndex;
            Console.WriteLine($"Scene {sceneBuildIndex} loaded");
        }
    }
}

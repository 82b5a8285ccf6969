// Stand-in for the Unity engine (UnityEngine), which can't be had here: the members that this
// project calls, and a player loop as Unity runs it. Application.RunFrame and Input.PressKey are
// its own, not Unity's: the host steps the loop and presses keys with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static Object Instantiate(Object original)
        {
            // Unlike Unity, which copies the whole hierarchy with its components and children, a
            // GameObject copy here is a new empty object that shares only the name with "(Clone)"
            // added.
            if (original is GameObject)
            {
                return new GameObject(original.name + "(Clone)");
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Unity destroys at the end of the frame and also destroys components; here a GameObject
        /// leaves the scene at once, and any other object is ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.Remove();
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> Scene = new List<GameObject>();
        internal List<Component> Components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>
        /// An object outside the scene, such as a prefab loaded from Resources.
        /// </summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Scene.Add(this);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Application.Wake(this);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return Components.Find(type.IsInstanceOfType);
        }

        /// <summary>
        /// Unity runs Awake inside AddComponent on an active object; here that happens only during
        /// a frame, otherwise at the next RunFrame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            Components.Add(component);
            if (component is MonoBehaviour)
            {
                Application.Add(component as MonoBehaviour);
                Application.Wake(this);
            }
            return component;
        }

        public static GameObject Find(string name)
        {
            return Scene.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Scene.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal void Remove()
        {
            active = false;
            Scene.Remove(this);
            Application.Remove(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action awake, start, update, lateUpdate;

        public void StartCoroutine(IEnumerator routine)
        {
            Application.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        Quaternion localRotation = Quaternion.Euler(0, 0, 0);
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local; }
            set { local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        /// <summary>
        /// A new parent keeps the world position and rotation, as in Unity.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Unity's Transform.Find also takes paths such as "a/b"; this one matches only the name of
        /// a direct child.
        /// </summary>
        public Transform Find(string name)
        {
            return children.Find(c => c.name == name);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, flat) * Quaternion.Degrees, (float)Math.Atan2(d.x, d.z) * Quaternion.Degrees, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString()
        {
            return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    public struct Quaternion
    {
        internal const float Degrees = (float)(180 / Math.PI);
        System.Numerics.Quaternion q;

        Quaternion(System.Numerics.Quaternion q)
        {
            this.q = q;
        }

        /// <summary>
        /// Rotates z degrees around the z axis, then x around the x axis, then y around the y axis.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y / Degrees, x / Degrees, z / Degrees));
        }

        public Vector3 eulerAngles
        {
            get
            {
                float sinX = -2 * (q.Y * q.Z - q.W * q.X);
                float x = (float)Math.Asin(Math.Clamp(sinX, -1, 1));
                float y = (float)Math.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = (float)Math.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Wrap(x * Degrees), Wrap(y * Degrees), Wrap(z * Degrees));
            }
        }

        static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }

        internal static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(System.Numerics.Quaternion.Inverse(rotation.q));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.q * b.q);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            System.Numerics.Vector3 v = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.q);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A plain perspective projection with a 60 degree vertical field of view; z is the depth.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = Screen.height / 2 / (float)Math.Tan(Math.PI / 6) / p.z;
            return new Vector3(Screen.width / 2 + p.x * scale, Screen.height / 2 + p.y * scale, p.z);
        }
    }

    /// <summary>
    /// Fixed at 1280 by 720, unlike Unity, which reports the real window size.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static KeyCode? Down, Next;

        /// <summary>
        /// Only keys pressed through PressKey are ever down; there is no real keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Down == key;
        }

        /// <summary>
        /// Not Unity's: the key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Next = key;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 seconds, unlike Unity, which measures each frame, so every frame advances
        /// game time by exactly this much.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt beside the program, so that the next start finds this one's save.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] pair = line.Split('=');
                            prefs[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return prefs;
            }
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each SetInt writes the whole file at once, unlike Unity, which writes on
        /// PlayerPrefs.Save or on quitting; only ints are stored.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Prefs)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The game's art is missing: every load gives a blank placeholder named after its path.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Unity returns null for a path with no asset; here every path succeeds.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object placeholder = systemTypeInstance == typeof(GameObject) ? new GameObject(path, false) : (Object)Activator.CreateInstance(systemTypeInstance);
            placeholder.name = path;
            return placeholder;
        }
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public class WaitForSeconds
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class Rigidbody : Component
    {
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty body: no particles are played, unlike Unity's ParticleSystem.Play.
        /// </summary>
        public void Play()
        {
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.ContainsKey(name) && bools[name];
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the clip's name instead of playing sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>
    /// The stand-in's world has one collider: flat ground at y = 0.
    /// </summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (direction.y == 0 || origin.y / direction.y > 0)
            {
                return false;
            }
            hitInfo.point = origin + direction * (-origin.y / direction.y);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public static class Application
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public int ResumeFrame;
            public float ResumeTime;
        }

        static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static List<Routine> Routines = new List<Routine>();
        static bool InFrame;
        static int FrameCount;
        static float Now;

        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            if (quitting != null)
            {
                quitting();
            }
        }

        /// <summary>
        /// Not Unity's: runs one frame of the player loop. Objects that are active and not yet awake
        /// wake first, then every enabled component starts before its first Update, then Update,
        /// LateUpdate and the coroutines run.
        /// </summary>
        public static void RunFrame()
        {
            InFrame = true;
            Input.Down = Input.Next;
            Input.Next = null;
            MonoBehaviour[] behaviours = Behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                Awake(b);
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Call(b.start);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Running(b) && b.started)
                {
                    Call(b.update);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Running(b) && b.started)
                {
                    Call(b.lateUpdate);
                }
            }
            // Unity resumes yield-null and WaitForSeconds coroutines after Update and before
            // LateUpdate; here they resume after LateUpdate.
            foreach (Routine routine in Routines.ToArray())
            {
                if (!routine.Owner.gameObject.activeInHierarchy)
                {
                    Routines.Remove(routine);
                }
                else if (FrameCount >= routine.ResumeFrame && Now >= routine.ResumeTime)
                {
                    Advance(routine);
                }
            }
            Input.Down = null;
            FrameCount++;
            Now += Time.deltaTime;
            InFrame = false;
        }

        static bool Running(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Awake(MonoBehaviour b)
        {
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b.awake);
            }
        }

        /// <summary>
        /// Inside a frame an object wakes as soon as it is active; outside one, at the next frame.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (InFrame && go.activeInHierarchy)
            {
                foreach (Component c in go.Components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        Awake(c as MonoBehaviour);
                    }
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Wake(child.gameObject);
                }
            }
        }

        internal static void Add(MonoBehaviour b)
        {
            b.awake = Bind(b, "Awake");
            b.start = Bind(b, "Start");
            b.update = Bind(b, "Update");
            b.lateUpdate = Bind(b, "LateUpdate");
            Behaviours.Add(b);
        }

        internal static void Remove(GameObject go)
        {
            Behaviours.RemoveAll(b => b.gameObject == go);
        }

        static Action Bind(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return method == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), b, method);
        }

        static void Call(Action message)
        {
            try
            {
                if (message != null)
                {
                    message();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { Owner = owner, Steps = steps };
            Routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.Steps.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            if (!more)
            {
                Routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.Steps.Current as WaitForSeconds;
            routine.ResumeFrame = FrameCount + 1;
            routine.ResumeTime = wait == null ? 0 : Now + wait.Seconds;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not the
// engine, only the members the game's scripts call, run as Unity runs them: messages, coroutines,
// frames, scene loads and PlayerPrefs. Nothing is drawn and no sound is played; both are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("Example")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Destroying a GameObject destroys its children and ends its components' messages and routines.
        public static void Destroy(Object obj)
        {
            // Destroy takes effect at once here, unlike Unity, which destroys at the end of the
            // current frame. A component passed alone is only marked destroyed and stays in its
            // object's list, whereas Unity removes it.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
                foreach (Transform child in go.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                go.Refresh();
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Only a GameObject is accepted here; a component throws InvalidCastException, unlike
        /// Unity, which keeps the component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            all.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Refresh();
            }
        }

        // Brings the messages of this object and its children up to date with their active state.
        internal void Refresh()
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                behaviour.Refresh();
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Refresh();
            }
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            (component as Behaviour)?.Refresh();
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Matches the name only; Unity also accepts a path with slashes such as a/b, which
            // finds nothing here.
            return all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        // Calls the method of that name, public or private, on every component of an active object.
        public void SendMessage(string methodName)
        {
            // An object with no method of that name is passed over silently, unlike Unity, whose
            // default SendMessage logs an error when no receiver is found.
            if (activeInHierarchy)
            {
                components.ToList().ForEach(c => c.Send(methodName));
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Send(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 angles;

        /// <summary>
        /// A plain value: setting a parent's position does not move its children, unlike Unity,
        /// where position is in world space and children follow their parent.
        /// </summary>
        public Vector3 position { get; set; }

        // Read back between 0 and 360, as Unity does.
        public Vector3 eulerAngles
        {
            get => new Vector3((angles.x % 360 + 360) % 360, (angles.y % 360 + 360) % 360, (angles.z % 360 + 360) % 360);
            set => angles = value;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            angles = new Vector3(angles.x + xAngle, angles.y + yAngle, angles.z + zAngle);
        }

        public Transform Find(string n)
        {
            // Finds only direct children by exact name; Unity's Transform.Find also takes a path
            // such as a/b.
            return children.FirstOrDefault(child => child.name == n);
        }
    }

    public class Behaviour : Component
    {
        internal bool awake, live, started;
        bool isEnabled = true;

        // Turning a component off and on calls OnDisable and OnEnable.
        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Refresh();
            }
        }

        // Awake when the object is, or first becomes, active; OnEnable and OnDisable as the component
        // starts and stops being enabled and active. Nothing runs while a scene is being built.
        internal void Refresh()
        {
            if (SceneManager.building)
            {
                return;
            }
            if (!gameObject.activeInHierarchy)
            {
                MonoBehaviour.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
                if (live)
                {
                    live = false;
                    Send("OnDisable");
                }
                return;
            }
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            // Awake may have destroyed or deactivated its own object (a duplicate singleton).
            if (enabled != live && gameObject.activeInHierarchy)
            {
                live = enabled;
                Send(live ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int frame;
            internal float until;
        }

        internal static List<Routine> routines = new List<Routine>();

        // Runs the routine at once up to its first yield.
        public void StartCoroutine(IEnumerator routine)
        {
            // Runs even on an inactive object up to its first yield and then drops it, unlike
            // Unity, which logs an error and does not start the coroutine. No Coroutine handle is
            // returned.
            Resume(new Routine { owner = this, body = routine });
        }

        static void Resume(Routine routine)
        {
            if (routine.body.MoveNext() && routine.owner.gameObject.activeInHierarchy)
            {
                routine.frame = Time.frameCount;
                routine.until = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
                routines.Add(routine);
            }
        }

        // null or 0 resume on the next frame, WaitForSeconds after that much scaled time, an
        // AsyncOperation once it is done.
        internal static void ResumeRoutines()
        {
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < Time.frameCount && Time.time >= routine.until && !(routine.body.Current is AsyncOperation operation && !operation.isDone))
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }

        public float progress => isDone ? 1f : 0f;
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static float time;
        internal static int frameCount;

        // One frame of that many real seconds: Start, Update, routines, then a pending scene load.
        internal static void Frame(float seconds)
        {
            frameCount++;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            // Only Start, Update and routines run; FixedUpdate and LateUpdate are never sent,
            // unlike in Unity.
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.live && behaviour.started)
                {
                    behaviour.Send("Update");
                }
            }
            MonoBehaviour.ResumeRoutines();
            SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Live()
        {
            return GameObject.all.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.live).ToList();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, unlike Unity, which saves prefs to disk, so nothing outlasts the
        /// process.
        /// </summary>
        internal static SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static int GetInt(string key)
        {
            return prefs.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key)
        {
            return prefs.TryGetValue(key, out object value) && value is string text ? text : "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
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
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class ColorUtility
    {
        // Parses #RRGGBBAA.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            // Reads only #RRGGBBAA and does not check the first character; Unity also takes #RGB,
            // #RGBA, #RRGGBB and color names.
            if (htmlString.Length != 9 || !uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, null, out uint rgba))
            {
                return false;
            }
            color = new Color((rgba >> 24) / 255f, (rgba >> 16 & 255) / 255f, (rgba >> 8 & 255) / 255f, (rgba & 255) / 255f);
            return true;
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static Color fogColor { get; set; }

        public static float fogDensity { get; set; }

        public static Material skybox { get; set; }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Debug.Log("Sound: " + clip.name);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public float time { get; private set; }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = (restart ? 0 : time) + t;
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Linear between its keys, held at the first and last outside them.
        public float Evaluate(float time)
        {
            Keyframe last = keys[0];
            foreach (Keyframe key in keys)
            {
                if (time < key.time)
                {
                    // Draws straight lines between keys, unlike Unity, which interpolates with
                    // each key's tangents.
                    return key.time == last.time ? key.value : last.value + (key.value - last.value) * (time - last.time) / (key.time - last.time);
                }
                last = key;
            }
            return last.value;
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string identifier { get; } = "com.example.sniper";

        public static string version { get; } = "1.0";

        public static int targetFrameRate { get; set; } = -1;

        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Debug.Log("Open " + url);
        }

        // The example ends the program on quitting.
        public static void Quit()
        {
            quitting?.Invoke();
        }

        internal static void ClearQuitting()
        {
            quitting = null;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public enum AndroidActivityIndicatorStyle
    {
        InversedLarge
    }

    // The device's activity indicator: nothing to do here.
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
        {
        }

        public static void StartActivityIndicator()
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    // What the example and the tests use to run the engine.
    internal static class Engine
    {
        // Destroys every object, kept ones too, and forgets the prefs and the store's answer.
        internal static void Reset()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            PlayerPrefs.prefs.Clear();
            Time.timeScale = 1f;
            Application.ClearQuitting();
            SceneManager.pending = null;
            Purchasing.Store.paid = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static bool building;
        internal static string pending;
        static string active;
        static AsyncOperation operation;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        // The load takes effect at the end of the frame.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return operation = new AsyncOperation();
        }

        // Destroys every object not kept by DontDestroyOnLoad, builds the scene with its registered
        // builder, then wakes what the builder made active.
        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            active = pending;
            pending = null;
            GameObject.all.Where(go => !go.kept && go.transform.parent == null).ToList().ForEach(Object.Destroy);
            int first = GameObject.all.Count;
            building = true;
            try
            {
                // A name with no registered builder throws KeyNotFoundException when the frame
                // ends, whereas Unity logs an error that the scene can't be loaded.
                builders[active]();
            }
            finally
            {
                building = false;
            }
            GameObject.all.Skip(first).Where(go => go.transform.parent == null).ToList().ForEach(go => go.Refresh());
            operation.isDone = true;
        }
    }
}

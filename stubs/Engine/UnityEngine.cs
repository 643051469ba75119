// Stand-in for the Unity engine (namespace UnityEngine): the objects, lifecycle, coroutines, scene loads, PlayerPrefs,
// Resources and WWW that the game's scripts call, doing what Unity does with them. Host is what the player runs it by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None, HideInHierarchy }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// The object is destroyed at once and OnDestroy is never called. Unity defers Destroy to
        /// the end of the frame and sends OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) Host.DestroyGameObject(go);
            else if (obj is Component c && Alive(c)) Host.DestroyComponent(c);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        /// <summary>
        /// Copies the object's GameObject with its children and components. A copied field that pointed into the
        /// original's hierarchy points into the copy's.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Host.Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
            {
                // Only a field that itself holds an Object is remapped. Objects inside arrays or
                // lists still point into the original, unlike Unity, which remaps serialized
                // references in them too.
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object target && map.ContainsKey(target)) f.SetValue(c, map[target]);
            }
            if (copy.activeSelf) Host.Propagate(copy, true);
            return (T)map[original];
        }

        /// <summary>
        /// MemberwiseClone copies every field, private and non-serialized ones included, and shares
        /// reference-type values such as lists with the original. Unity's Instantiate copies only
        /// serialized fields and leaves the rest as a new instance starts them.
        /// </summary>
        internal Object Clone() { return (Object)MemberwiseClone(); }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>
        /// The components of that type on active GameObjects, in the order they were made.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal bool active = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was) Host.Propagate(this, value);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) Host.Enable(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Makes this the parent's last child.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // localPosition is kept as it is. Unity's SetParent keeps the world position by
            // default and changes localPosition to do so.
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (gameObject.activeInHierarchy != was) Host.Propagate(gameObject, !was);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The coroutine starts even on an inactive GameObject. There Unity logs an error and does
        /// not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.Step(c);
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resumeAt;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// What only the player and tests use: registering scenes, running a frame, pressing a key, and starting afresh.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int frameCount;
        internal static Scene activeScene;
        static int? pendingScene;

        /// <summary>
        /// Registers a scene under its name; the build index is the order of registration.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// The key counts as down in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();
            foreach (Behaviour b in Behaviours().Where(b => !b.started).ToList())
                if (b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (Behaviour b in Behaviours().Where(b => b.started).ToList())
                if (b.isActiveAndEnabled) Call(b, "Update");
            // A coroutine that yields anything other than null, an int, WaitForSeconds or
            // WaitForEndOfFrame, such as a WWW or another Coroutine, is never stepped again. Unity
            // resumes it once that finishes.
            foreach (Coroutine c in coroutines.ToList())
                if (c.frame < frameCount && (c.wait == null || c.wait is int || c.wait is WaitForSeconds && Time.time >= c.resumeAt))
                    Step(c);
            foreach (Coroutine c in coroutines.ToList())
                if (c.wait is WaitForEndOfFrame) Step(c);
            keysDown = new HashSet<KeyCode>();
            if (pendingScene.HasValue) LoadPending();
        }

        /// <summary>
        /// Destroys every object, kept ones too, so that a test starts afresh.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyGameObject(go);
            coroutines.Clear();
            pendingScene = null;
        }

        /// <summary>
        /// A component on a hidden object that scene loads keep, for a library's own updates.
        /// </summary>
        internal static T Hidden<T>(string name) where T : Component, new()
        {
            var go = new GameObject(name) { hideFlags = HideFlags.HideInHierarchy, kept = true };
            return go.AddComponent<T>();
        }

        internal static void LoadScene(int index)
        {
            pendingScene = index;
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        static void LoadPending()
        {
            int index = pendingScene.Value;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DestroyGameObject(go);
            // An unregistered name gives -1, and any index outside the registered scenes throws
            // here. Unity logs an error and loads nothing.
            activeScene = new Scene(scenes[index].Key, index);
            scenes[index].Value();
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components).OfType<Behaviour>();
        }

        internal static void Call(Component c, string name)
        {
            string key = c.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>
        /// Awake and OnEnable for a component that has become active in the hierarchy.
        /// </summary>
        internal static void Enable(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToList())
            {
                if (on) Enable(c);
                else if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) Propagate(child.gameObject, on);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Propagate(go, false);
            foreach (GameObject o in Tree(go).ToList())
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
                objects.Remove(o);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(t => Tree(t.gameObject)));
        }

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active, hideFlags = source.hideFlags };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(copy.transform);
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)c.Clone();
                if (clone is Behaviour b) b.awoken = b.started = false;
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Runs a coroutine to its next yield; a destroyed owner's coroutines stop.
        /// </summary>
        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            // Only a destroyed owner ends a coroutine here. Unity also stops a MonoBehaviour's
            // coroutines when its GameObject is deactivated.
            if (c.owner.destroyed) return;
            try
            {
                if (!c.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            coroutines.Add(c);
        }
    }

    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, string> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int i;
            return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        /// <summary>
        /// Ints and strings share one string store, so GetString on an int key returns its digits
        /// and GetInt parses a numeric string. Unity keeps the two kinds apart and returns the
        /// default.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset from Resources/path.json, .txt or .bytes beside the program, a Sprite from .png; null when missing.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(Sprite))
                return File.Exists(file + ".png") ? (T)(Object)new Sprite { name = name } : null;
            string found = new[] { ".json", ".txt", ".bytes" }.Select(e => file + e).FirstOrDefault(File.Exists);
            return found == null ? null : (T)(Object)new TextAsset(File.ReadAllText(found)) { name = name };
        }
    }

    public class Renderer : Component { }
    public class SpriteRenderer : Renderer { }

    /// <summary>
    /// Keeps the last state played (or trigger set), which the player prints.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public string state = string.Empty;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; }
        public void SetTrigger(string name) { state = name; }
        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { int v; return integers.TryGetValue(name, out v) ? v : 0; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity reports true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned. Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Fixed at Android whatever the machine, where Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Only logs the URL, while Unity opens it, for example in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>
        /// Calls OnApplicationQuit, saves PlayerPrefs and raises quitting, on which the player ends.
        /// </summary>
        public static void Quit()
        {
            foreach (Component c in Host.objects.SelectMany(go => go.components).ToList()) Host.Call(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            if (quitting != null) quitting();
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Read("/sys/devices/virtual/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture.ToString(); } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceUniqueIdentifier { get { return Read("/etc/machine-id") ?? Environment.MachineName; } }

        static string Read(string file) { return File.Exists(file) ? File.ReadAllText(file).Trim() : null; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// #RRGGBB or #RRGGBBAA.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            // Only six or eight hex digits parse, with or without the leading '#'. Unity also
            // takes #RGB, #RGBA and colour names such as red, and reads a string without '#' as a
            // name.
            string hex = htmlString.TrimStart('#');
            uint v;
            if (hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out v)) return false;
            if (hex.Length == 6) v = v << 8 | 0xFF;
            color = new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    /// <summary>
    /// Real HTTP in the background: a GET, or a form-url-encoded POST when given bytes.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        byte[] data;
        string failure;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response;
                    if (postData == null) response = await client.GetAsync(url);
                    else
                    {
                        var content = new ByteArrayContent(postData);
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        response = await client.PostAsync(url, content);
                    }
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : string.Empty; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && failure == null) bundle = AssetBundle.Open(data);
                return bundle;
            }
        }

        /// <summary>
        /// Does nothing, so the request keeps running. Unity's Dispose aborts a download in
        /// progress.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads anew.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    /// <summary>
    /// A zip whose entry named like the asset, with any extension, is the asset.
    /// </summary>
    public class AssetBundle : Object
    {
        Dictionary<string, string> assets;

        internal static AssetBundle Open(byte[] bytes)
        {
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(bytes)))
                    return new AssetBundle { assets = zip.Entries.ToDictionary(e => Path.GetFileNameWithoutExtension(e.Name), e => new StreamReader(e.Open()).ReadToEnd()) };
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string text;
            // Every asset comes out as a TextAsset, so asking for any other type fails on the
            // cast. Unity returns the asset of the type asked for.
            return assets.TryGetValue(name, out text) ? (T)(Object)new TextAsset(text) { name = name } : null;
        }

        public void Unload(bool unloadAllLoadedObjects) { assets = null; }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

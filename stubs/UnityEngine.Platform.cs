// Stand-in for the Unity engine's platform side (not the engine): time, touch input, the screen,
// the application, saved preferences, logging, URL escaping, and a plain stand-in of the phone's
// Java side (AndroidJavaClass / AndroidJavaObject) that records the intents built and prints what starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)Engine.realTime;

        internal static void Reset()
        {
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * timeScale;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// At most one finger exists here, held in Engine.touch; Unity reports every touch on the
        /// screen.
        /// </summary>
        public static int touchCount => Engine.touch.HasValue ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (!Engine.touch.HasValue || index != 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = Engine.touch.Value };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable sizes; Unity's Screen.width and height are read-only and come
        /// from the device.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        public static bool isEditor => false;
        public static string identifier => "com.sylavangames.touchdown";

        /// <summary>The device the game runs on: the host is an Android phone; a test may set it.</summary>
        public static RuntimePlatform platform;
        public static string persistentDataPath => Directory.CreateDirectory(Engine.dataPath).FullName;

        /// <summary>Whether this machine has a network; a test may set it.</summary>
        public static NetworkReachability internetReachability;

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkInterface.GetIsNetworkAvailable()
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }

        /// <summary>
        /// This only prints the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("open " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    /// <summary>Preferences kept in memory and written to a file in persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        internal static void Reset() => values = null;

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File).Where(l => l.Contains('\t')))
                    values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
            return values;
        }

        public static string GetString(string key, string defaultValue = "") =>
            Values().TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value) => Values()[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values().Select(e => e.Key + "\t" + e.Value));
        }
    }

    public class AndroidJavaObject
    {
        public readonly string className;
        public string action, type;
        public int flags;
        public readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        readonly string value;

        /// <summary>The last activity started, as the phone would have it.</summary>
        public static AndroidJavaObject LastStarted;

        internal static void Reset() => LastStarted = null;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            value = args.FirstOrDefault()?.ToString();
        }

        /// <summary>
        /// Values are made up from the field name alone, and the class asked is ignored; a name
        /// like ACTION_X or EXTRA_X becomes android.intent.action.X or android.intent.extra.X.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            if (fieldName == "FLAG_GRANT_READ_URI_PERMISSION") return (T)(object)1;
            int split = fieldName.IndexOf('_');
            return (T)(object)("android.intent." + fieldName.Substring(0, split).ToLowerInvariant() + "." + fieldName.Substring(split + 1));
        }

        /// <summary>
        /// Any method but getUriForFile is answered as a chooser built from args[0] and args[1],
        /// where Unity would call the named Java method.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "getUriForFile")
                return (T)(object)new AndroidJavaObject("android.net.Uri", "content://" + args[1] + "/" + Path.GetFileName(args[2].ToString()));
            var chooser = new AndroidJavaObject("android.content.Intent") { action = "android.intent.action.CHOOSER" };
            chooser.extras["android.intent.extra.INTENT"] = args[0];
            chooser.extras["android.intent.extra.TITLE"] = args[1];
            return (T)(object)chooser;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            // Only these four calls are recorded and any other is ignored; it returns this object,
            // not a Java result.
            if (methodName == "setAction") action = (string)args[0];
            else if (methodName == "setType") type = (string)args[0];
            else if (methodName == "putExtra") extras[(string)args[0]] = args[1];
            else if (methodName == "addFlags") flags |= (int)args[0];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "startActivity") return;
            LastStarted = (AndroidJavaObject)args[0];
            Engine.Print("start activity " + LastStarted);
        }

        public override string ToString()
        {
            if (value != null) return value;
            string extraText = string.Join(", ", extras.Select(e => e.Key + "=" + e.Value));
            return "intent " + action + (type != null ? " type " + type : "") + (flags != 0 ? " flags " + flags : "") + " {" + extraText + "}";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

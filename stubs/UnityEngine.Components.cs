// Stand-in for the Unity engine's components (not the engine): camera, animator, sound, renderers,
// text, colliders, sprites and textures. What a player would see or hear is printed through Engine.Print.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Scene().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            // The camera's rotation is not used, unlike Unity, where ScreenToWorldPoint goes
            // through the camera's whole transform. Here the view always looks straight along the
            // z axis.
            return new Vector3(at.x + (p.x / Screen.width * 2f - 1f) * HalfWidth,
                at.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, at.z + p.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 at = transform.position;
            return Math.Abs(p.x - at.x) <= HalfWidth && Math.Abs(p.y - at.y) <= orthographicSize;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        /// <summary>
        /// Only the bare state name matches here, unlike Unity, where IsName also accepts the state
        /// name prefixed with its layer name.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// A state machine of the scene's setup: a trigger with a transition moves to its state, and a
    /// state with a length goes back to the one before when that much game time has passed.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state = "Idle";
        Dictionary<string, (string state, float length)> transitions = new Dictionary<string, (string, float)>();
        Dictionary<string, int> lastSet = new Dictionary<string, int>();
        string previous;
        float stateTime, stateLength;

        public Animator AddTransition(string trigger, string toState, float length = 0f)
        {
            transitions[trigger] = (toState, length);
            return this;
        }

        internal override void OnCopied()
        {
            transitions = new Dictionary<string, (string, float)>(transitions);
            lastSet = new Dictionary<string, int>();
        }

        internal override void OnEnabledChanged()
        {
            if (!Engine.Loading && awoken) Engine.Print(gameObject.name + " animator " + (enabled ? "on" : "off"));
        }

        public void SetTrigger(string trigger)
        {
            Report("trigger " + trigger, trigger);
            if (!transitions.TryGetValue(trigger, out var to) || to.state == state) return;
            if (stateLength <= 0f) previous = state;
            // The state changes at once, inside SetTrigger, unlike Unity, where a trigger is only
            // a parameter that the controller's transitions consume on a later update.
            state = to.state;
            stateTime = 0f;
            stateLength = to.length;
        }

        public void ResetTrigger(string trigger) => Report("reset " + trigger, "-" + trigger);

        /// <summary>No line for a trigger that is set again every frame.</summary>
        void Report(string what, string key)
        {
            bool repeated = lastSet.TryGetValue(key, out int frame) && frame >= Time.frameCount - 1;
            lastSet[key] = Time.frameCount;
            if (!repeated) Engine.Print(gameObject.name + " animator " + what);
        }

        internal void Tick(float dt)
        {
            stateTime += dt;
            if (stateLength > 0f && stateTime >= stateLength)
            {
                state = previous;
                stateLength = 0f;
            }
        }

        /// <summary>
        /// layerIndex is ignored, and the whole animator has one state, unlike Unity, which keeps a
        /// current state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        internal bool unloaded;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };

        /// <summary>Reads a WAV file's header for the clip's length.</summary>
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            int dataSize = BitConverter.ToInt32(wav, 40);
            return new AudioClip { name = name, length = (float)dataSize / byteRate };
        }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate = 48000;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        bool muted;
        public bool isPlaying { get; private set; }

        public bool mute
        {
            get => muted;
            set
            {
                if (value != muted && isPlaying && clip != null) Engine.Print("sound " + clip.name + (value ? " muted" : " unmuted"));
                muted = value;
            }
        }

        public void Play()
        {
            // isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
            // non-looping clip has played to its end.
            isPlaying = clip != null;
            if (isPlaying && !muted) Heard(clip, volume, pitch);
        }

        public void Stop() => isPlaying = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null) Heard(clip, volume, 1f);
        }

        static void Heard(AudioClip clip, float volume, float pitch) =>
            Engine.Print(string.Format("sound {0} volume {1:0.##} pitch {2:0.##}", clip.name, volume, pitch));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
        internal bool visible;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Renderer renderer => GetComponent<Renderer>();
    }

    public class TextMesh : Component
    {
        string value;

        public string text
        {
            get => value;
            set => this.value = Engine.ShowText(this, this.value, value);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Pixels in memory; ReadPixels copies from the stand-in's screen, which is blank (black).</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        readonly byte[] rgb;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            // The format and mipmap arguments are ignored, and every texture keeps three bytes a
            // pixel, unlike Unity, which stores the format it is given.
            rgb = new byte[width * height * 3];
            Array.Fill(rgb, (byte)205);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                Array.Clear(rgb, (y * width + destX) * 3, Math.Min(width - destX, (int)source.width) * 3);
        }

        /// <summary>Uploads to the graphics card in the engine; here the pixels only live in memory, which ReadPixels already changed.</summary>
        public void Apply() { }

        /// <summary>A PNG file: signature, IHDR, one zlib-compressed IDAT of filter-0 rows, IEND.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                raw.Write(rgb, y * width * 3, width * 3);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[8 + data.Length + 4];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Assets under the game's Resources folder, copied beside the program: WAV clips and text files.</summary>
    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset() => loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out Object cached) && !(cached is AudioClip c && c.unloaded)) return cached as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
                asset = AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(file + ".wav"));
            else if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
                asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            if (asset != null) loaded[path] = asset;
            return asset as T;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is AudioClip clip) clip.unloaded = true;
        }

        public static void UnloadUnusedAssets()
        {
            foreach (var entry in loaded.Where(e => e.Value is AudioClip c && c.unloaded).ToList()) loaded.Remove(entry.Key);
        }
    }
}

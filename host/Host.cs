/*
 * Runs the game from a console. Start resets the engine, restores every mutable static field of
 * the game's assembly to its launch value, builds and loads the scene and runs one frame. Execute
 * splits each typed line into words and turns it into engine calls, finding objects through Find;
 * after each command except quit it reports data files whose write time changed. Describe turns an
 * object and its components into one printed line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the console: starts the game on its scene and turns typed commands into
/// time, touches, button presses, engine messages and the contacts that physics would report.
/// </summary>
public class Host
{
    /// <summary>
    /// Printed for any unknown command; each entry gives the arguments the matching case in Execute
    /// reads.
    /// </summary>
    public const string Help = @"wait SECONDS            let time pass (frames of 1/60 s)
touch X Y               a finger down at screen point X Y (720 x 1280, 0 0 bottom left)
release                 the finger up
send OBJECT METHOD ARGS a button press, animation event or engine message
activate OBJECT         show an object, as a button wired to SetActive does
deactivate OBJECT       hide an object
contact A B             A and B begin touching (OnTriggerEnter2D to both)
apart A B               A and B stop touching (OnTriggerExit2D to both)
print OBJECT            an object's state
saved KEY               a saved value
reload                  load the scene again
quit                    end";

    /// <summary>
    /// Mutable static fields of the game's assembly with the values seen at the first Start, kept
    /// for the whole process so each later Start can put them back.
    /// </summary>
    static Dictionary<FieldInfo, object> atLaunch;

    /// <summary>A fresh start of the game: a new world, the game's static state as at launch, the scene loaded.</summary>
    public static Host Start(string persistentDataPath)
    {
        Engine.Reset(persistentDataPath);
        if (atLaunch == null)
        {
            atLaunch = new Dictionary<FieldInfo, object>();
            // Running each class constructor first means the captured values are the ones the
            // initialisers give, such as CharactersAmount 31 and FingerDistAmount 3.
            foreach (Type t in typeof(AppSettings).Assembly.GetTypes().Where(t => !t.IsDefined(typeof(CompilerGeneratedAttribute))))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                // Constants and readonly fields are left out; only fields the game can change are
                // captured.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) atLaunch[f] = f.GetValue(null);
            }
        }
        // Restored before the scene is built, so scripts start from launch values rather than a
        // previous run's values.
        foreach (var field in atLaunch) field.Key.SetValue(null, field.Value);
        GameScene.Build();
        Engine.Load();
        // One frame after loading. The first FilesWritten then only records the files already
        // present, so they are never reported.
        Engine.Frame();
        var host = new Host();
        host.FilesWritten();
        return host;
    }

    Dictionary<string, DateTime> files;

    /// <summary>Files the game wrote to its data folder since the last look; the first look only notes them.</summary>
    void FilesWritten()
    {
        // On the first call files is null, so every file found is recorded without being printed.
        bool first = files == null;
        files ??= new Dictionary<string, DateTime>();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
        {
            DateTime written = File.GetLastWriteTimeUtc(file);
            // A file is reported when it is new or its write time differs from the last look;
            // files that disappear stay in the dictionary.
            if (files.TryGetValue(file, out DateTime seen) && seen == written) continue;
            files[file] = written;
            if (!first) Engine.Print("file written " + file);
        }
    }

    /// <summary>Runs one command line; false for quit.</summary>
    public bool Execute(string line)
    {
        // A null separator with RemoveEmptyEntries splits on any run of whitespace. Empty lines
        // and lines starting with # do nothing and keep the loop going.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            // Arguments are read by position without checks: a missing one throws an index error,
            // and a non-number throws from float.Parse.
            case "wait": Engine.Run(Number(args[0])); break;
            case "touch": Engine.TouchDown(Number(args[0]), Number(args[1])); break;
            case "release": Engine.TouchUp(); break;
            case "send":
                GameObject target = Find(args[0]);
                // Only objects active in the hierarchy receive the message; words after the method
                // name are passed on as strings.
                if (target != null && target.activeInHierarchy) Engine.SendMessage(target, args[1], args.Skip(2).ToArray());
                break;
            case "activate": Find(args[0])?.SetActive(true); break;
            case "deactivate": Find(args[0])?.SetActive(false); break;
            case "contact": Touching(args[0], args[1], "OnTriggerEnter2D"); break;
            case "apart": Touching(args[0], args[1], "OnTriggerExit2D"); break;
            case "print": Engine.Print(Describe(Find(args[0]))); break;
            case "saved": Engine.Print(args[0] + " = " + ObscuredPrefs.GetInt(args[0])); break;
            // Builds the scene again through Engine.LoadScene and runs one frame; statics are not
            // restored here as they are in Start.
            case "reload": Engine.LoadScene(GameScene.Build); Engine.Frame(); break;
            case "quit": return false;
            default: Engine.Print("commands:\n" + Help); break;
        }
        FilesWritten();
        return true;
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The current player is "player", its children "player/NAME"; other objects by name, children by path.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // A root with the name wins; otherwise any object with it is taken. Counter, for example,
        // resolves alone or as RetryCanvas/Counter.
        GameObject go = parts[0] == "player" ? AppSettings.PlayerObject
            : Engine.Scene().FirstOrDefault(g => g.name == parts[0] && g.transform.parent == null)
              ?? Engine.Scene().FirstOrDefault(g => g.name == parts[0]);
        // Each later part is a direct child looked up by Transform.Find; a miss anywhere gives
        // null and prints once.
        foreach (string part in parts.Skip(1)) go = go?.transform.Find(part)?.gameObject;
        if (go == null) Engine.Print("no object " + path);
        return go;
    }

    static void Touching(string a, string b, string message)
    {
        GameObject first = Find(a), second = Find(b);
        // Nothing is sent unless both objects exist and are active; each one then receives the
        // other's Collider2D.
        if (first == null || second == null || !first.activeInHierarchy || !second.activeInHierarchy) return;
        Engine.SendMessage(first, message, second.GetComponent<Collider2D>());
        Engine.SendMessage(second, message, first.GetComponent<Collider2D>());
    }

    public static string Describe(GameObject go)
    {
        // A missing object gives an empty line after Find has printed its miss.
        if (go == null) return "";
        Transform t = go.transform;
        var parts = new List<string>
        {
            go.name + (go.activeInHierarchy ? " active" : " inactive"),
            "at " + t.position, "rotation " + t.rotation.eulerAngles.z.ToString("0.##")
        };
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text text: parts.Add("text \"" + text.text + "\""); break;
                case TextMesh mesh: parts.Add("text \"" + mesh.text + "\""); break;
                case Image image:
                    parts.Add("image " + image.sprite?.name + (image.enabled ? "" : " (off)") + (image.material != null ? " material " + image.material.name : "")
                        + " colour " + image.color + " size " + ((RectTransform)t).sizeDelta); break;
                case SpriteRenderer sprite: parts.Add("sprite " + (sprite.enabled ? "on" : "off") + " order " + sprite.sortingOrder + " colour " + sprite.color); break;
                // SpriteRenderer is matched before the general Renderer case. The last case lists
                // only disabled MonoBehaviours, so an enabled script adds nothing.
                case Renderer renderer: parts.Add("renderer " + renderer.sortingLayerName + " order " + renderer.sortingOrder); break;
                case Animator animator: parts.Add("animator " + animator.state + (animator.enabled ? "" : " (off)")); break;
                case AudioSource audio:
                    parts.Add("audio " + audio.clip?.name + (audio.isPlaying ? " playing" : " stopped") + (audio.mute ? " muted" : "") + " volume " + audio.volume.ToString("0.##")); break;
                case Button button: parts.Add("button " + (button.interactable ? "interactable" : "locked")); break;
                case Behaviour b when b is MonoBehaviour && !b.enabled: parts.Add(b.GetType().Name + " (off)"); break;
            }
        }
        return string.Join(", ", parts);
    }
}

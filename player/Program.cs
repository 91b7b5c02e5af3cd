/*
 * Drives the game from text commands. Start points the persistent data path at a folder, loads the
 * shared assets, hooks Build to scene loading so that scenes 0, 1 and 2 get their objects as they
 * load, and runs two frames. Run then passes each input line to Execute, which strips comments,
 * splits off the command word and its arguments, and dispatches through Command. Commands either
 * set input state and step frames, or use reflection to reach components on active objects, by
 * type or by object name, to call methods or set fields. Show prints the visible state, and a
 * false result from Execute ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console player: plays the engine's part, building scenes 0, 1, 2 and running frames from
/// typed commands.
/// </summary>
public static class Program
{
    /// <summary>
    /// Instance members of any visibility, so call and set reach private methods and fields as well
    /// as public ones. Callers add DeclaredOnly and walk the base types one at a time.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static int Main(string[] args)
    {
        // The first argument names the data folder. With no argument it is "data".
        Start(args.Length > 0 ? args[0] : "data");
        Run(Console.In);
        return 0;
    }

    public static void Start(string dataFolder)
    {
        Application.persistentDataPath = dataFolder;
        Assets.Load();
        // Removing before adding keeps Build registered once if Start is called again, so a loaded
        // scene is never built twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // The pointer rests on the middle of the screen, as a user's does on the window.
        Input.mousePosition = new Vector3(640, 360, 0);
        SceneManager.LoadScene(0);
        // The first frame loads scene 0, the second runs its Awake and Start.
        Runtime.Frame();
        Runtime.Frame();
    }

    public static void Run(TextReader input)
    {
        // Line by line from the same reader the file dialogs use, so a dialog takes the next line.
        string line;
        // ReadLine returns null at the end of input, which ends the loop just as quit does.
        while ((line = input.ReadLine()) != null)
        {
            if (!Execute(line))
                break;
        }
    }

    /// <summary>
    /// Runs on every scene load. Only build indices 0, 1 and 2 have builders; any other index loads
    /// with nothing created here.
    /// </summary>
    static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
            Scene0.Build();
        else if (scene.buildIndex == 1)
            Scene1.Build();
        else if (scene.buildIndex == 2)
            Scene2.Build();
    }

    public static bool Execute(string line)
    {
        // A # starts a comment only at the start of the line or after whitespace, so a # inside a
        // word stays in the argument. Example: "frames 3 # wait" becomes "frames 3".
        int hash = line.IndexOf('#');
        if (hash == 0 || (hash > 0 && char.IsWhiteSpace(line[hash - 1])))
            line = line.Substring(0, hash);
        line = line.Trim();
        // A blank or comment-only line does nothing, but it still reports whether the game has
        // asked to quit.
        if (line.Length == 0)
            return !Runtime.QuitRequested;
        // The first space splits the command word from the rest. rest keeps its inner spacing for
        // free-text uses such as key and the string tail of call, while words drops empty entries.
        // Example: "call A.B  x y" gives rest "A.B  x y" and words A.B, x, y.
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] words = rest.Length == 0 ? new string[0] : rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parse and argument errors from malformed input are printed with the command name and the
        // loop goes on. Other exception types pass out of Run.
        try
        {
            return Command(cmd, rest, words);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException || e is InvalidCastException)
        {
            Console.WriteLine(cmd + ": " + e.Message);
            return !Runtime.QuitRequested;
        }
    }

    static bool Command(string cmd, string rest, string[] words)
    {
        switch (cmd)
        {
            case "frames":
                // With no count, one frame runs, and zero or a negative count runs none. The loop
                // stops early once the game requests quit.
                int n = words.Length > 0 ? int.Parse(words[0]) : 1;
                for (int i = 0; i < n && !Runtime.QuitRequested; i++)
                    Runtime.Frame();
                break;
            case "mouse":
                // Coordinates parse with the invariant culture, so "1.5" works under any locale. A
                // missing word throws IndexOutOfRangeException, which Execute prints.
                Input.mousePosition = new Vector3(Float(words[0]), Float(words[1]), 0);
                break;
            // The press state is set for one frame and the release state for the next, so each
            // change is seen in a frame of its own.
            case "click":
                Input.SetButton(true, true, false);
                Runtime.Frame();
                Input.SetButton(false, false, true);
                Runtime.Frame();
                break;
            // hold and release split a click over separate commands, so frames can run in between
            // while the button stays down.
            case "hold":
                Input.SetButton(true, true, false);
                Runtime.Frame();
                break;
            case "release":
                Input.SetButton(false, false, true);
                Runtime.Frame();
                break;
            case "key":
                // The whole rest is parsed as a KeyCode name, ignoring case, so "key escape"
                // works. An unknown name throws ArgumentException, which Execute reports.
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                Runtime.Frame();
                break;
            case "axis":
                // Unlike key and touch, this runs no frame. A later frames command lets the game
                // read the axis.
                Input.SetAxis(words[0], Float(words[1]));
                break;
            case "touch":
                Input.SetTouch(new Vector2(Float(words[0]), Float(words[1])));
                Runtime.Frame();
                break;
            case "call":
                // The first word is TARGET.METHOD, and After drops it so that the argument text
                // keeps its spacing for a string tail parameter.
                Call(words.Length > 0 ? words[0] : "", After(rest));
                break;
            case "set":
                Set(words.Length > 0 ? words[0] : "", After(rest));
                break;
            case "activate":
            case "deactivate":
                // rest is the whole name, so names with spaces work. Named also finds inactive
                // objects, which lets deactivated objects be activated again.
                GameObject go = Named(rest);
                if (go == null)
                    Console.WriteLine("no object " + rest);
                else
                {
                    // One frame, so what the object starts (a file dialog) takes the next line.
                    go.SetActive(cmd == "activate");
                    Runtime.Frame();
                }
                break;
            case "show":
                Show();
                break;
            case "quit":
                // quit ends Run whatever the game state.
                return false;
            default:
                Console.WriteLine("unknown command: " + cmd);
                break;
        }
        // Every other command continues unless the game requested quit, for example during a frame
        // it just ran.
        return !Runtime.QuitRequested;
    }

    static string After(string rest)
    {
        // Drops the first word of rest. "A.B x y" gives "x y", and a lone word gives an empty
        // string.
        int space = rest.IndexOf(' ');
        return space < 0 ? "" : rest.Substring(space + 1).Trim();
    }

    static float Float(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Named(string name)
    {
        // Objects are searched in Runtime.Objects order, so when names repeat, the earliest one
        // listed wins.
        foreach (GameObject go in Runtime.Objects)
        {
            if (go.name == name)
                return go;
        }
        return null;
    }

    static bool Split(string target, out string owner, out string member)
    {
        // Splits at the last dot: "a.b.C" gives owner "a.b" and member "C". A leading dot counts
        // as failure, while a trailing dot succeeds with an empty member.
        int dot = target.LastIndexOf('.');
        owner = dot < 0 ? "" : target.Substring(0, dot);
        member = dot < 0 ? "" : target.Substring(dot + 1);
        return dot > 0;
    }

    /// <summary>
    /// The components on active objects whose type or object is named owner, in creation order.
    /// </summary>
    static IEnumerable<Component> Targets(string owner)
    {
        foreach (GameObject go in Runtime.Objects)
        {
            if (!go.activeInHierarchy)
                continue;
            foreach (Component c in go.GetComponents<Component>())
            {
                // A match on the object's name yields every component on it. A type match compares
                // the bare Name without the namespace.
                if (c.GetType().Name == owner || go.name == owner)
                    yield return c;
            }
        }
    }

    static void Call(string target, string args)
    {
        if (!Split(target, out string owner, out string name))
        {
            Console.WriteLine("call: TARGET.METHOD expected");
            return;
        }
        string[] words = args.Length == 0 ? new string[0] : args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the first matching component with a fitting method is invoked; later components
        // with the same owner name are left alone.
        foreach (Component c in Targets(owner))
        {
            MethodInfo method = Find(c.GetType(), name, words.Length);
            if (method == null)
                continue;
            ParameterInfo[] ps = method.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                // A last string parameter takes the rest of the text through Tail. Example:
                // Say(int n, string s) with "3 hi there" gets n 3 and s "hi there". If there are
                // exactly as many words as parameters before the tail, the tail is empty.
                bool tail = i == ps.Length - 1 && ps[i].ParameterType == typeof(string);
                string word = tail ? Tail(args, i) : words[i];
                values[i] = Convert(word, ps[i].ParameterType);
            }
            try
            {
                // Exceptions thrown by the method arrive wrapped in TargetInvocationException and
                // are printed by inner type and message. Conversion errors above escape to Execute
                // instead.
                object result = method.Invoke(c, values);
                if (method.ReturnType != typeof(void))
                    Console.WriteLine(result == null ? "null" : result.ToString());
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            // Returns after the first invocation, even if it threw.
            return;
        }
        Console.WriteLine("call: no active " + owner + " with " + name + "(" + words.Length + " args)");
    }

    /// <summary>
    /// Walks from the component's type up through its bases, most derived first, and returns the
    /// first method with exactly count parameters.
    /// </summary>
    static MethodInfo Find(Type type, string name, int count)
    {
        MethodInfo tail = null;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(Members | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == count)
                    return m;
                // The fallback is the first method seen whose last parameter is a string and whose
                // other parameters each get a word. The tail soaks up any number of remaining
                // words, including none.
                if (tail == null && ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string) && count >= ps.Length - 1)
                    tail = m;
            }
        }
        return tail;
    }

    /// <summary>
    /// The rest of the line from word index i on, for a last parameter of type string.
    /// </summary>
    static string Tail(string args, int i)
    {
        // Skips i words by cutting at the space after each one; trimming first makes a run of
        // spaces count once. Example: "a  b c" with i 1 gives "b c".
        string s = args;
        for (int k = 0; k < i; k++)
        {
            s = s.TrimStart();
            int space = s.IndexOf(' ');
            s = space < 0 ? "" : s.Substring(space + 1);
        }
        s = s.Trim();
        return s == "null" ? null : s;
    }

    static object Convert(string word, Type type)
    {
        // The word null gives a null argument or field value whatever the target type.
        if (word == null || word == "null")
            return null;
        if (type == typeof(string))
            return word;
        // Enum names match ignoring case, and Enum.Parse also accepts numeric strings.
        if (type.IsEnum)
            return Enum.Parse(type, word, true);
        // Other types go through ChangeType with the invariant culture. A type without that
        // conversion throws InvalidCastException, which Execute reports.
        return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// value is everything after the target, so a string field can take text with spaces.
    /// </summary>
    static void Set(string target, string value)
    {
        if (!Split(target, out string owner, out string name))
        {
            Console.WriteLine("set: TARGET.FIELD expected");
            return;
        }
        foreach (Component c in Targets(owner))
        {
            // The field is looked up on the type and then on each base, so private fields declared
            // in a base class can be set. Only the first component that has the field is changed.
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    // A conversion error throws before the field changes and is reported by
                    // Execute.
                    f.SetValue(c, Convert(value, f.FieldType));
                    return;
                }
            }
        }
        Console.WriteLine("set: no active " + owner + " with field " + name);
    }

    static void Show()
    {
        StringBuilder sb = new StringBuilder("scenes:");
        foreach (int s in Runtime.LoadedScenes)
            sb.Append(' ').Append(s);
        Console.WriteLine(sb);
        Console.WriteLine("quality " + QualitySettings.GetQualityLevel() + ", vSync " + QualitySettings.vSyncCount + ", texture limit " + QualitySettings.masterTextureLimit + ", fog " + RenderSettings.fogColor);
        foreach (GameObject go in Runtime.Objects)
        {
            if (!go.activeInHierarchy)
                continue;
            foreach (Text t in go.GetComponents<Text>())
                ShowText(go, t.text);
            foreach (InputField t in go.GetComponents<InputField>())
                ShowText(go, t.text);
            foreach (TextMesh t in go.GetComponents<TextMesh>())
                ShowText(go, t.text);
            foreach (Animator a in go.GetComponents<Animator>())
            {
                // Animators with no state, bools or triggers are skipped.
                if (a.state == null && a.bools.Count == 0 && a.triggers.Count == 0)
                    continue;
                sb.Clear().Append(go.name).Append(": animator");
                // Time prints with up to two decimals in the invariant culture, so 0.5 shows as
                // 0.5 and 1 as 1.
                if (a.state != null)
                    sb.Append(' ').Append(a.state).Append(" at ").Append(a.normalizedTime.ToString("0.##", CultureInfo.InvariantCulture));
                foreach (var b in a.bools)
                    sb.Append(' ').Append(b.Key).Append('=').Append(b.Value);
                if (a.triggers.Count > 0)
                    sb.Append(" triggers ").Append(string.Join(",", a.triggers));
                Console.WriteLine(sb);
            }
            foreach (AudioSource a in go.GetComponents<AudioSource>())
            {
                // A playing source shows its clip. Otherwise its last one-shot is shown, so a
                // sound played in earlier frames still appears.
                if (a.isPlaying)
                    Console.WriteLine(go.name + ": playing " + (a.clip == null ? "nothing" : a.clip.name));
                else if (a.lastOneShot != null)
                    Console.WriteLine(go.name + ": played " + a.lastOneShot.name);
            }
            foreach (ParticleSystem p in go.GetComponents<ParticleSystem>())
            {
                if (p.emitted > 0)
                    Console.WriteLine(go.name + ": " + p.emitted + " particles");
            }
        }
    }

    static void ShowText(GameObject go, string text)
    {
        // Empty and null texts are skipped.
        if (!string.IsNullOrEmpty(text))
            Console.WriteLine(go.name + ": " + text);
    }
}

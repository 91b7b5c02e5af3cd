// Stand-in for the engine API: application paths, saved settings, JSON, the console and the
// crash helper, written for this project's scripts. Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath;

        // Any path is taken; the full path is kept and the folder and its StreamingAssets made.
        public static string persistentDataPath
        {
            // Unity's persistentDataPath is read-only; here it can be set, and the first read sets
            // it to a data folder under the working directory.
            get
            {
                if (dataPath == null)
                    persistentDataPath = "data";
                return dataPath;
            }
            set
            {
                dataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(Path.Combine(dataPath, "StreamingAssets"));
                PlayerPrefs.Drop();
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(persistentDataPath, "StreamingAssets"); }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            // Unity ends the player here; this stub only raises a flag for the host to read.
            Runtime.QuitRequested = true;
        }
    }

    // Kept in prefs.txt in the data folder, one "int|float<TAB>key<TAB>value" a line.
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints;
        private static Dictionary<string, float> floats;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
        }

        internal static void Drop()
        {
            ints = null;
            floats = null;
        }

        private static void Load()
        {
            if (ints != null)
                return;
            ints = new Dictionary<string, int>();
            floats = new Dictionary<string, float>();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                if (parts[0] == "int")
                    ints[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    floats[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        private static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in ints)
                text.Append("int\t").Append(pair.Key).Append('\t').Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            foreach (KeyValuePair<string, float> pair in floats)
                text.Append("float\t").Append(pair.Key).Append('\t').Append(pair.Value.ToString("R", CultureInfo.InvariantCulture)).Append('\n');
            File.WriteAllText(FilePath, text.ToString());
        }

        public static int GetInt(string key)
        {
            Load();
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            ints[key] = value;
            // Unity keeps changes in memory until PlayerPrefs.Save or quitting; here every SetInt
            // and SetFloat rewrites the file.
            Save();
        }

        public static float GetFloat(string key)
        {
            Load();
            return floats.TryGetValue(key, out float value) ? value : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            Load();
            floats[key] = value;
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }
    }

    public static class JsonUtility
    {
        // Public instance fields in declaration order; an engine object is written as
        // {"instanceID":N} (0 for null), any other value as JSON.
        public static string ToJson(object obj)
        {
            StringBuilder json = new StringBuilder("{");
            // Unity's JsonUtility also writes private fields marked SerializeField; only public
            // fields are written here.
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (json.Length > 1)
                    json.Append(',');
                json.Append('"').Append(f.Name).Append("\":");
                if (typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    Object o = f.GetValue(obj) as Object;
                    json.Append("{\"instanceID\":").Append(o is null ? 0 : o.GetInstanceID()).Append('}');
                }
                else
                {
                    json.Append(System.Text.Json.JsonSerializer.Serialize(f.GetValue(obj), f.FieldType));
                }
            }
            return json.Append('}').ToString();
        }
    }
}

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory
    {
        AccessViolation = 0,
        FatalError = 1,
        Abort = 2,
        PureVirtualFunction = 3
    }

    public static class Utils
    {
        // Ends the process at once.
        public static void ForceCrash(ForcedCrashCategory crashCategory)
        {
            System.Console.Out.Flush();
            // The category is ignored; every call exits with code 134.
            System.Environment.Exit(134);
        }
    }
}

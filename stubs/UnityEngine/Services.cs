// Stand-in for Unity's services that the scripts call: Time, Debug, Application, Screen, PlayerPrefs
// (kept in a file in the data folder), the phone's input (gyroscope, acceleration, keys, set by the
// host), JsonUtility (Unity's field rules, through Newtonsoft.Json), LayerMask and Gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityHost;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";

        /// <summary>
        /// This only prints the address, while Unity passes it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at a 1080 by 1920 portrait screen, while Unity reports the real
        /// display size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class PlayerPrefs
    {
        private const string FILE_NAME = "playerprefs.json";
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
                    _values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        private static void Write(string key, string value)
        {
            if (value == null) Values.Remove(key); else Values[key] = value;
            // Each set or delete rewrites the whole file at once, while Unity keeps changes in
            // memory until PlayerPrefs.Save is called or the application quits.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FILE_NAME), JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        private static string Read(string key, char type)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.Length > 1 && value[0] == type ? value.Substring(2) : null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Write("", null); }
        public static void SetInt(string key, int value) { Write(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Write(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Write(key, "s:" + value); }
        public static int GetInt(string key) { string v = Read(key, 'i'); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { string v = Read(key, 'f'); return v == null ? 0f : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Read(key, 's') ?? ""; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
    }

    public static class Input
    {
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 acceleration { get; internal set; } = new Vector3(0, 0, -1);
        internal static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key) { return keyDown == key && key != KeyCode.None; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public static class Gizmos
    {
        /// <summary>Editor drawing: nothing is drawn here.</summary>
        public static Color color { get; set; }

        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj, bool prettyPrint)
        {
            // A null object gives the text null here, while Unity's JsonUtility.ToJson returns an
            // empty string for null.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, Settings); }

        /// <summary>Unity's rules: public and [SerializeField] fields of serializable types only, never properties or events.</summary>
        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType)
                {
                    contract.DefaultCreator = () => Engine.NewPlain(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }
    }
}

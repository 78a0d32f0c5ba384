// Stand-in for the Unity engine's PlayerPrefs and JsonUtility (UnityEngine), for running the scripts without Unity.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }
    }

    /// <summary>Newtonsoft.Json over public fields only, as Unity reads them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        class FieldsOnly : DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(System.Type objectType)
            {
                List<System.Reflection.MemberInfo> members = new List<System.Reflection.MemberInfo>();
                // Private fields marked [SerializeField], which Unity's JsonUtility also reads and
                // writes, are left out here.
                foreach (System.Reflection.FieldInfo f in objectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                    members.Add(f);
                return members;
            }
        }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;

namespace TalteRel.common {
    /// <summary>
    /// Read access to a parsed JSON tree (Dictionary&lt;string, object&gt;, List&lt;object&gt;, long,
    /// double, string, bool or null). A node built from null is not initialised: every getter
    /// returns its default, and array, dictionary and GetUnsortedCollection are empty.
    /// </summary>
    public class RawNode {
        private readonly object data;

        public RawNode(object data) {
            this.data = data;
        }

        /// <summary>
        /// Builds an object node from alternating key and value arguments.
        /// </summary>
        public RawNode(string key, object value, params object[] keyValues) {
            var dict = new Dictionary<string, object>();
            dict[key] = value;
            for (int i = 0; i + 1 < keyValues.Length; i += 2) {
                dict[(string)keyValues[i]] = keyValues[i + 1];
            }
            data = dict;
        }

        public bool IsInit() {
            return data != null;
        }

        public object GetRawData() {
            return data;
        }

        public Dictionary<string, object> dictionary {
            get { return data as Dictionary<string, object> ?? new Dictionary<string, object>(); }
        }

        public List<object> array {
            get { return data as List<object> ?? new List<object>(); }
        }

        public bool CheckKey(string key) {
            var dict = data as Dictionary<string, object>;
            return dict != null && dict.ContainsKey(key);
        }

        /// <summary>
        /// Walks the path, split by separator, through nested objects; a missing step gives a node
        /// that is not initialised.
        /// </summary>
        public RawNode GetNode(string path, char separator) {
            object current = data;
            foreach (var part in path.Split(separator)) {
                var dict = current as Dictionary<string, object>;
                object next;
                if (dict == null || !dict.TryGetValue(part, out next)) {
                    return new RawNode(null);
                }
                current = next;
            }
            return new RawNode(current);
        }

        /// <summary>
        /// The children of an object node in the order of the source.
        /// </summary>
        public List<KeyValuePair<string, RawNode>> GetUnsortedCollection() {
            var result = new List<KeyValuePair<string, RawNode>>();
            foreach (var pair in dictionary) {
                result.Add(new KeyValuePair<string, RawNode>(pair.Key, new RawNode(pair.Value)));
            }
            return result;
        }

        private object Get(string key) {
            var dict = data as Dictionary<string, object>;
            object value;
            if (dict == null || !dict.TryGetValue(key, out value)) {
                return null;
            }
            return value;
        }

        // The value under key converted to T, or defaultValue when the key is missing.
        private T GetValue<T>(string key, T defaultValue) {
            var value = Get(key);
            return value == null ? defaultValue : (T) Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public string GetString(string key, string defaultValue = "") {
            return GetValue(key, defaultValue);
        }

        public int GetInt(string key, int defaultValue = 0) {
            return GetValue(key, defaultValue);
        }

        public long GetLong(string key, long defaultValue = 0) {
            return GetValue(key, defaultValue);
        }

        public uint GetUInt(string key, uint defaultValue = 0) {
            return GetValue(key, defaultValue);
        }

        public float GetFloat(string key, float defaultValue = 0f) {
            return GetValue(key, defaultValue);
        }

        public double GetDouble(string key, double defaultValue = 0) {
            return GetValue(key, defaultValue);
        }

        public bool GetBool(string key, bool defaultValue = false) {
            return GetValue(key, defaultValue);
        }

        private T[] GetArray<T>(string key, Func<object, T> convert) {
            var list = Get(key) as List<object>;
            if (list == null) {
                return new T[0];
            }
            var result = new T[list.Count];
            for (int i = 0; i < list.Count; ++i) {
                result[i] = convert(list[i]);
            }
            return result;
        }

        public string[] GetStringArray(string key) {
            return GetArray(key, o => Convert.ToString(o, CultureInfo.InvariantCulture));
        }

        public int[] GetIntArray(string key) {
            return GetArray(key, o => Convert.ToInt32(o, CultureInfo.InvariantCulture));
        }

        public uint[] GetUIntArray(string key) {
            return GetArray(key, o => Convert.ToUInt32(o, CultureInfo.InvariantCulture));
        }

        public float[] GetFloatArray(string key) {
            return GetArray(key, o => Convert.ToSingle(o, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The value of a leaf node as text (used for property type names).
        /// </summary>
        public override string ToString() {
            return Convert.ToString(data, CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
}

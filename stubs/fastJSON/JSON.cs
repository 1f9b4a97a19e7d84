// Stand-in for the fastJSON library's JSON class (fastJSON): Parse and ToJSON, done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace fastJSON {
    public sealed class JSON {
        public static readonly JSON Instance = new JSON();

        /// Objects become Dictionary<string, object>, arrays List<object>, integral numbers long,
        /// other numbers double.
        public object Parse(string json) {
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                return ToValue(doc.RootElement);
            }
        }

        public string ToJSON(object obj) {
            using (var stream = new MemoryStream()) {
                using (var writer = new Utf8JsonWriter(stream)) {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object ToValue(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToValue(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToValue(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter w, object obj) {
            switch (obj) {
                case null:
                    w.WriteNullValue();
                    break;
                case string s:
                    w.WriteStringValue(s);
                    break;
                case char c:
                    w.WriteStringValue(c.ToString());
                    break;
                case bool b:
                    w.WriteBooleanValue(b);
                    break;
                case float f:
                    w.WriteNumberValue(f);
                    break;
                case double d:
                    w.WriteNumberValue(d);
                    break;
                case decimal m:
                    w.WriteNumberValue(m);
                    break;
                case ulong ul:
                    w.WriteNumberValue(ul);
                    break;
                case sbyte or byte or short or ushort or int or uint or long:
                    w.WriteNumberValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
                    break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict) {
                        w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                        Write(w, entry.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IEnumerable items:
                    w.WriteStartArray();
                    foreach (object item in items) Write(w, item);
                    w.WriteEndArray();
                    break;
                // Any other object, such as a plain class, an enum or a DateTime, throws here,
                // whereas fastJSON serializes classes by their fields and properties and writes
                // enums and dates as strings.
                default:
                    throw new NotSupportedException("JSON stand-in cannot write " + obj.GetType());
            }
        }
    }
}

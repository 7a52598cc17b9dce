/*
 * Converts between JSON text and trees of Hashtable and ArrayList using System.Text.Json. Reading
 * parses into a JsonDocument, and ToValue walks it recursively, turning numbers into long when
 * they are whole and fit, and into double otherwise. Writing walks any IDictionary, string, other
 * IEnumerable, bool or number back out through a Utf8JsonWriter. Get<T> pairs with this reading: a
 * number read as long can still be fetched as int through Convert.ChangeType.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace TaldaRio.Extensions
{
    /// <summary>
    /// JSON to and from Hashtable (objects) and ArrayList (arrays); whole numbers read as long,
    /// others as double.
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// The parsed object, or null when the text is not a JSON object.
        /// </summary>
        public static Hashtable FromJSONString(this string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    // Valid JSON whose root is an array or a scalar also yields null, through the
                    // as-cast.
                    return ToValue(doc.RootElement) as Hashtable;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string ToJSONString(this Hashtable hash)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, hash);
                }
                // The writer has been disposed by this point, which flushes its bytes into the
                // stream before the stream is read.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static Hashtable GetHash(this Hashtable hash, string key)
        {
            // Null when the key is missing or its value is not an object.
            return hash[key] as Hashtable;
        }

        /// <summary>
        /// The value under key converted to T, or def when it is missing or of another kind.
        /// </summary>
        public static T Get<T>(this Hashtable hash, string key, T def)
        {
            object value = hash[key];
            // A value that already has type T is returned without conversion.
            if (value is T)
            {
                return (T)value;
            }
            try
            {
                // A long 5 read from JSON becomes int 5 here; a string that does not parse, or a
                // long too large for int, throws and falls back to def.
                return value != null ? (T)System.Convert.ChangeType(value, typeof(T)) : def;
            }
            catch (System.Exception)
            {
                return def;
            }
        }

        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable hash = new Hashtable();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // A repeated property name keeps its last value.
                        hash[property.Name] = ToValue(property.Value);
                    }
                    return hash;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToValue(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    // 42 comes back as long 42 and 1.5 as double 1.5; whole numbers beyond long's
                    // range also become double.
                    return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    // JSON null, and any other kind, maps to null.
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else
            {
                writer.WriteNumberValue(System.Convert.ToDouble(value));
            }
        }
    }
}

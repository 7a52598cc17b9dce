using System;
using System.Collections.Generic;

namespace TaldaRio.Extensions
{
    /// <summary>
    /// Helpers on values, strings and collections.
    /// </summary>
    public static class ValueExtensions
    {
        public static int Clamp(this int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        /// <summary>
        /// The number with the group separators of the player's locale, e.g. 12,345 in "en".
        /// </summary>
        public static string ToStringLocale(this long value)
        {
            return value.ToString("N0", new System.Globalization.CultureInfo(Locales.Instance.LocaleCode));
        }

        public static string ToStringLocale(this int value)
        {
            return ((long)value).ToStringLocale();
        }

        /// <summary>
        /// Runs the action on the object unless it is null (or a destroyed Unity object).
        /// </summary>
        public static void Map<T>(this T obj, Action<T> action) where T : class
        {
            if (obj != null && !Utils.IsDestroyed(obj))
            {
                action(obj);
            }
        }

        /// <summary>
        /// A random element, or the default for an empty list.
        /// </summary>
        public static T PickRandom<T>(this List<T> list)
        {
            return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Adds the item unless the list holds it already; true when added.
        /// </summary>
        public static bool AddUnique<T>(this List<T> list, T item)
        {
            if (list.Contains(item))
            {
                return false;
            }
            list.Add(item);
            return true;
        }

        /// <summary>
        /// A new dictionary with the entries of both; the other's win on equal keys.
        /// </summary>
        public static Dictionary<K, V> Merge<K, V>(this Dictionary<K, V> dict, Dictionary<K, V> other)
        {
            Dictionary<K, V> merged = new Dictionary<K, V>(dict);
            foreach (KeyValuePair<K, V> pair in other)
            {
                merged[pair.Key] = pair.Value;
            }
            return merged;
        }

        public static string Repeat(this string text, int count)
        {
            return count <= 0 ? string.Empty : new System.Text.StringBuilder().Insert(0, text, count).ToString();
        }

        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Appends the arguments as a query string, escaping the values when asked.
        /// </summary>
        public static string BuildURL(this string url, Dictionary<string, string> args, bool escapeValues)
        {
            System.Text.StringBuilder built = new System.Text.StringBuilder(url);
            char separator = url.Contains("?") ? '&' : '?';
            foreach (KeyValuePair<string, string> arg in args)
            {
                built.Append(separator).Append(arg.Key).Append('=').Append(escapeValues ? Uri.EscapeDataString(arg.Value ?? "") : arg.Value);
                separator = '&';
            }
            return built.ToString();
        }
    }
}

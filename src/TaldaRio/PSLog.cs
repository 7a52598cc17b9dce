/*
 * Hands out log delegates by category: a caller gets one from L, W or E and invokes it with a
 * message, usually built by Format. Enabled categories sit in a static set that the code here only
 * adds to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Logging by category: L logs only for enabled categories (or when forced); W and E always log.
    /// </summary>
    public static class PSLog
    {
        private static readonly HashSet<Enum> enabledCategories = new HashSet<Enum>();
        private static readonly Action<string> silent = message => { };

        public static bool IsEnabled(Enum category)
        {
            return enabledCategories.Contains(category);
        }

        public static void EnableLogCat(Enum category)
        {
            enabledCategories.Add(category);
        }

        public static Action<string> L(Enum category, bool force = false)
        {
            // A disabled category gets the shared no-op, so callers can invoke the result
            // unconditionally; the message is still built before the call.
            return force || IsEnabled(category) ? (Action<string>)(message => Debug.Log(message)) : silent;
        }

        public static Action<string> W(Enum category, bool force = false)
        {
            return message => Debug.LogWarning(message);
        }

        public static Action<string> E(Enum category, bool force = false)
        {
            return message => Debug.LogError(message);
        }

        public static string Format(Enum category, string format, params object[] args)
        {
            // With no args the text is not formatted, so its braces stay literal; Format(c, "{0}
            // ok", 7) gives "[c] 7 ok".
            return string.Format("[{0}] {1}", category, args.Length > 0 ? string.Format(format, args) : format);
        }
    }
}

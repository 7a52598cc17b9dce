using UnityEngine;

namespace TaldaRio
{
    public static class DebugUtils
    {
        /// <summary>
        /// Logs the formatted message as an assertion failure.
        /// </summary>
        public static void Assert(string format, params object[] args)
        {
            Debug.LogError("Assert: " + string.Format(format, args));
        }
    }
}

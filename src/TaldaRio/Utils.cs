using UnityEngine;

namespace TaldaRio
{
    public static class Utils
    {
        /// <summary>
        /// A Unity object that was destroyed; false for null and for objects that are not Unity's.
        /// </summary>
        public static bool IsDestroyed(object obj)
        {
            return obj is Object && (Object)obj == null;
        }

        /// <summary>
        /// Destroys an object at the end of the frame while playing, at once in the editor.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (Application.isPlaying)
                Object.Destroy(obj);
            else
                Object.DestroyImmediate(obj);
        }
    }
}

using UnityEngine;

namespace TaldaRio
{
    public static class Utils
    {
        /// <summary>
        /// Destroys an object at the end of the frame while playing, at once in the editor.
        /// </summary>
        public static void Destroy(GameObject obj)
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

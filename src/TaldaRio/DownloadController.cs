using System;
using System.Collections.Generic;

namespace TaldaRio
{
    /// <summary>
    /// Downloads files from the game host; with CacheType.Version each path is downloaded once per
    /// game version, and callers asking while it downloads share the answer.
    /// </summary>
    public static class DownloadController
    {
        public enum CacheType
        {
            None,
            Version
        }

        private static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        private static readonly Dictionary<string, List<Action<byte[]>>> pending = new Dictionary<string, List<Action<byte[]>>>();

        /// <summary>
        /// Calls back with the file's bytes, or null when the download failed.
        /// </summary>
        public static void Download(string path, CacheType cacheType, Action<byte[]> onDone)
        {
            string key = cacheType == CacheType.Version ? path + "@" + ProjectSettings.GetGameVersionLabel() : null;
            byte[] cached;
            if (key != null && cache.TryGetValue(key, out cached))
            {
                onDone(cached);
                return;
            }
            List<Action<byte[]>> waiting;
            if (key != null && pending.TryGetValue(key, out waiting))
            {
                waiting.Add(onDone);
                return;
            }
            if (key != null)
            {
                pending[key] = new List<Action<byte[]>> { onDone };
            }
            string url = ProjectSettings.GetGameHost().TrimEnd('/') + "/" + path.TrimStart('/');
            HTTPClient.Instance.Get(url, delegate(HTTPClient.ResponseData response) {
                byte[] data = response.HasError ? null : response.Bytes;
                if (key == null)
                {
                    onDone(data);
                    return;
                }
                if (data != null)
                {
                    cache[key] = data;
                }
                List<Action<byte[]>> callbacks = pending[key];
                pending.Remove(key);
                callbacks.ForEach(callback => callback(data));
            });
        }
    }
}

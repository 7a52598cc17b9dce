using System;
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Shows a picture downloaded from the game host on this object's sprite renderer.
    /// </summary>
    public class RemoteSprite : MonoBehaviour
    {
        public float PixelsPerUnit = 100f;

        public DownloadController.CacheType CacheType { get; set; }

        /// <summary>
        /// Downloads the path and shows it; the callback says whether a picture was shown.
        /// </summary>
        public void SetSprite(string path, Action<bool> onDone)
        {
            DownloadController.Download(path, CacheType, delegate(byte[] data) {
                bool shown = false;
                if (this != null && data != null)
                {
                    Texture2D texture = new Texture2D(1, 1);
                    if (texture.LoadImage(data))
                    {
                        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), PixelsPerUnit);
                        gameObject.GetOrAddComponent<SpriteRenderer>().sprite = sprite;
                        shown = true;
                    }
                }
                if (onDone != null)
                {
                    onDone(shown);
                }
            });
        }
    }
}

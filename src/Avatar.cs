using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>
/// Shows a user's picture, downloaded from avatars/{id} on the game host, on a child image.
/// </summary>
public class Avatar : MonoBehaviour
{
    private GameObject image;

    /// <summary>
    /// Places the image by local position, scale and z rotation, sorts it and loads the picture.
    /// </summary>
    public void InitImage(long talsavikId, float scaleX, float scaleY, float rotation, Vector3 localPosition, string sortingLayerName = "Default", int sortingOrder = 0)
    {
        if (image == null)
        {
            image = new GameObject("Image");
            image.transform.SetParent(transform, false);
        }
        image.transform.localPosition = localPosition;
        image.transform.localScale = new Vector3(scaleX, scaleY, 1);
        image.transform.localRotation = Quaternion.Euler(0, 0, rotation);
        SpriteRenderer imageRenderer = image.GetOrAddComponent<SpriteRenderer>();
        imageRenderer.sortingLayerName = sortingLayerName;
        imageRenderer.sortingOrder = sortingOrder;
        LoadPicture(image, talsavikId);
    }

    /// <summary>
    /// Clears the picture shown before, so that one that cannot be loaded shows none, and loads the user's.
    /// </summary>
    public static void LoadPicture(GameObject target, long talsavikId)
    {
        SpriteRenderer shown = target.GetComponent<SpriteRenderer>();
        if (shown != null)
        {
            shown.sprite = null;
        }
        target.GetOrAddComponent<RemoteSprite>().SetSprite("avatars/" + talsavikId, null);
    }
}

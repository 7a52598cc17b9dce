// Stand-in for 2D Toolkit (tk2d): the camera helper giving the screen's world rectangle, and the anchor's camera.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    // The first live tk2dCamera on an active object.
    public static tk2dCamera Instance => FindObjectOfType<tk2dCamera>();

    // The world rectangle the screen shows, through the Camera on this object (or Camera.main when there is none).
    public Rect ScreenExtents
    {
        get
        {
            Camera cam = GetComponent<Camera>() ?? Camera.main;
            if (!cam) return new Rect();
            Vector3 lo = cam.ScreenToWorldPoint(Vector3.zero), hi = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            return new Rect(Mathf.Min(lo.x, hi.x), Mathf.Min(lo.y, hi.y), Mathf.Abs(hi.x - lo.x), Mathf.Abs(hi.y - lo.y));
        }
    }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera { get; set; }

    internal override void CopyFrom(Object source)
    {
        base.CopyFrom(source);
        AnchorCamera = ((tk2dCameraAnchor)source).AnchorCamera;
    }
}

// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures, materials, the 2D collider, the camera and the screen.

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public bool enabled { get; set; } = true;
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
        public Material sharedMaterial { get => material; set => mat = value; }

        // Stand-in only (Unity gets it from the mesh): the size of the rectangle drawn, centred on the transform.
        public Vector2 size { get; set; } = Vector2.one;

        // The drawn rectangle in local space; sprites and tk2d types refine it.
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, size);

        // The axis-aligned world box around the drawn rectangle's four corners.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 1; i < 4; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3(i % 2 == 0 ? local.min.x : local.max.x, i < 2 ? local.min.y : local.max.y, local.center.z)));
                return world;
            }
        }

        internal override void CopyFrom(Object source)
        {
            Renderer s = (Renderer)source;
            sortingLayerName = s.sortingLayerName; sortingOrder = s.sortingOrder; enabled = s.enabled; size = s.size; mat = s.mat;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds => sprite ? sprite.bounds : base.LocalBounds;

        internal override void CopyFrom(Object source)
        {
            base.CopyFrom(source);
            sprite = ((SpriteRenderer)source).sprite; color = ((SpriteRenderer)source).color;
        }
    }

    public class Sprite : Object
    {
        Vector2 pivot;
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // The pivot is given in 0..1 of the rect, as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
            => new Sprite { rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };

        // Local bounds around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 s = rect.size / pixelsPerUnit;
                return new Bounds(new Vector3((0.5f - pivot.x) * s.x, (0.5f - pivot.y) * s.y, 0), s);
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        internal int uploads;

        public Texture2D(int width, int height) { Resize(width, height); }
        void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        // Unity uploads the pixels to the GPU here; the stand-in counts the uploads.
        public void Apply() { uploads++; }

        // Reads the size from a PNG's IHDR header and resizes to it (pixels are not decoded); false for non-PNG data.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || BigEndian(data, 0) != unchecked((int)0x89504E47) || BigEndian(data, 4) != 0x0D0A1A0A || BigEndian(data, 12) != 0x49484452) return false;
            Resize(BigEndian(data, 16), BigEndian(data, 20));
            uploads++;
            return true;
        }
        static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Material : Object
    {
        internal Material() { }
        public Texture mainTexture { get; set; }
    }

    // The game only asks for a Collider2D and adds no kind of collider, so none is ever found.
    public abstract class Collider2D : Behaviour
    {
        public bool OverlapPoint(Vector2 point) => enabled && gameObject.activeInHierarchy && Contains(point);
        internal abstract bool Contains(Vector2 point);
    }

    public class Camera : Behaviour
    {
        // The first enabled Camera on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.all)
                    foreach (Camera c in go.GetComponents<Camera>()) if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        // Unity's default orthographic size: half the screen's height in world units.
        const float orthographicSize = 5;
        static float aspect => (float)Screen.width / Screen.height;

        // Orthographic, over the whole screen: screen (0,0) is the bottom-left corner; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 s)
            => transform.position + transform.rotation * new Vector3((s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (s.y / Screen.height - 0.5f) * 2 * orthographicSize, s.z);
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((v.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (v.y / (2 * orthographicSize) + 0.5f) * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    // Type only.
    public class AudioSource : Behaviour { }

    // Type only.
    public class TextAsset : Object { }
}

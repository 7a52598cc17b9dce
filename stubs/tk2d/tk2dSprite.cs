// Stand-in for 2D Toolkit (tk2d): sprites and text meshes, which are renderers so they take part in sorting, bounds and fading.
using UnityEngine;

public class tk2dBaseSprite : Renderer
{
    public string spriteName { get; private set; } = "";
    public Color color { get; set; } = Color.white;
    // Scales (and with negative values flips) the drawn rectangle.
    public Vector3 scale { get; set; } = Vector3.one;

    // Picks the sprite by name; false for an empty name, which no collection holds.
    public bool SetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return false;
        spriteName = name;
        return true;
    }

    internal override Bounds LocalBounds
    {
        get
        {
            Bounds b = base.LocalBounds;
            b.SetMinMax(Vector3.Min(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale)), Vector3.Max(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale)));
            return b;
        }
    }

    internal override void CopyFrom(Object source)
    {
        base.CopyFrom(source);
        tk2dBaseSprite s = (tk2dBaseSprite)source;
        spriteName = s.spriteName; color = s.color; scale = s.scale;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : Renderer
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;

    internal override void CopyFrom(Object source)
    {
        base.CopyFrom(source);
        text = ((tk2dTextMesh)source).text; color = ((tk2dTextMesh)source).color;
    }
}

// Type only.
public class tk2dSpriteAnimationClip { }

using TaldaRio;

/// <summary>
/// Bag tiles are just very simple buttons
/// </summary>
public class DominoBagTile : Button
{
    /// <inheritdoc />
    protected override void OnAwake()
    {
        base.OnAwake();

        // Propagating and passing touches through lets a touch on a stacked tile also reach what
        // lies under it.
        UseColliderIfExists = true;
        PropagateTouch = true;
        PropagateTouchPassThrough = true;
    }

    /// <inheritdoc />
    protected override NodeAction GetScaleUpAction()
    {
        // Scales are relative to DefaultScale.x, giving a 10% enlargement while pressed.
        return new NodeActionScaleTo(0.1f, 1.1f * DefaultScale.x, true);
    }

    /// <inheritdoc />
    protected override NodeAction GetScaleDownAction()
    {
        return new NodeActionScaleTo(0.1f, 1.0f * DefaultScale.x, true);
    }
}

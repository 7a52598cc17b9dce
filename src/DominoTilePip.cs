/*
 * Pip child of a domino tile. It copies sorting order changes from the parent WidgetGroup and
 * resets its world rotation when asked. OnStart subscribes to the group's order event, and OnDie
 * removes that handler.
 */
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

public class DominoTilePip : Node
{
	private WidgetGroup group;

	protected override void OnAwake ()
	{
		base.OnAwake();
	}

	protected override void OnStart () {
		base.OnStart();

		group = GetComponentInParent<WidgetGroup>();
		// Removing the handler before adding it leaves exactly one subscription, even if OnStart
		// runs more than once.
		group.OnGroupOrderInLayerChanged -= OnParentOrderInLayerChanged;
		group.OnGroupOrderInLayerChanged += OnParentOrderInLayerChanged;
	}

	protected override void OnDie ()
	{
		base.OnDie();
		// The group can outlive a pip, so the pip takes its handler away with it.
		if (group != null)
			group.OnGroupOrderInLayerChanged -= OnParentOrderInLayerChanged;
	}


    /// <summary>
    /// Increment places the pip at groupsCurrent + value, and Set places it at value. Any other
    /// mode leaves the order unchanged, and old is never read.
    /// </summary>
    public void OnParentOrderInLayerChanged(int old, int groupsCurrent, int value, WidgetGroup.OrderProgationMode mode)
    {
        switch (mode)
        {
            case WidgetGroup.OrderProgationMode.Increment:
                gameObject.SetSortingOrder(groupsCurrent + value);
                break;
            case WidgetGroup.OrderProgationMode.Set:
                gameObject.SetSortingOrder(value);
                break;
        }
    }

    public void DominoTileRotationChanged()
    {
        // Sets the world rotation to identity, so the pip stays upright however the tile is
        // turned.
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}

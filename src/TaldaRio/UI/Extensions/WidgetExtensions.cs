using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio.UI.Extensions
{
    /// <summary>
    /// Visibility and bounds helpers for widgets.
    /// </summary>
    public static class WidgetExtensions
    {
        /// <summary>
        /// Leaves the widget's object out of the max bounds of the trees that hold it.
        /// </summary>
        public static void SetIgnoreBounds(this Widget widget, bool ignore)
        {
            GameObjectExtensions.SetIgnoreBounds(widget.gameObject, ignore);
        }

        /// <summary>
        /// Active in the hierarchy, and its own renderer (if any) enabled.
        /// </summary>
        public static bool IsVisible(this Widget widget)
        {
            Renderer renderer = widget.GetComponent<Renderer>();
            return widget.gameObject.activeInHierarchy && (renderer == null || renderer.enabled);
        }

        public static Bounds GetScaledBounds(this Widget widget, float scale)
        {
            return Scale(widget.GetBounds(), scale);
        }

        public static Bounds GetScaledMaxBounds(this Widget widget, float scale)
        {
            return Scale(widget.GetMaxBounds(), scale);
        }

        private static Bounds Scale(Bounds bounds, float scale)
        {
            return new Bounds(bounds.center, bounds.size * scale);
        }
    }
}

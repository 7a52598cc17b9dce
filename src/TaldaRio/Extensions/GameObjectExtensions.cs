/*
 * Helpers that read and set sorting on an object's own Renderer, measure objects by their
 * renderers, and look up, add or locate components and objects. The static boundsIgnored set is
 * the state these helpers share: SetIgnoreBounds fills it, and Encapsulate skips its objects for
 * both GetBounds and GetMaxBounds. The sorting helpers fall back to order 0 and layer "Default"
 * when there is no renderer. The 2D tests compare x and y only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio.Extensions
{
    /// <summary>
    /// Sorting, bounds and lookup helpers on objects and components.
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Static and shared by every caller; an object stays in it until SetIgnoreBounds(obj,
        /// false) removes it.
        /// </summary>
        private static readonly HashSet<GameObject> boundsIgnored = new HashSet<GameObject>();

        public static int GetSortingOrder(this GameObject obj)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            // Only the object's own renderer counts, not its children's.
            return renderer != null ? renderer.sortingOrder : 0;
        }

        public static void SetSortingOrder(this GameObject obj, int order)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            // Without a renderer the call does nothing.
            if (renderer != null)
            {
                renderer.sortingOrder = order;
            }
        }

        public static string GetSortingLayer(this GameObject obj)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            return renderer != null ? renderer.sortingLayerName : "Default";
        }

        public static void SetSortingLayer(this GameObject obj, string layer)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = layer;
            }
        }

        /// <summary>
        /// The lowest sorting order among the renderers of the component's tree, inactive ones
        /// too; 0 without renderers.
        /// </summary>
        public static int GetLowestSortingOrderInChildren(this Component component)
        {
            Renderer[] renderers = component.GetComponentsInChildren<Renderer>(true);
            // Seeding with the first renderer's order makes an empty tree give 0; orders 5, -2 and
            // 3 give -2.
            int lowest = renderers.Length > 0 ? renderers[0].sortingOrder : 0;
            for (int i = 1; i < renderers.Length; ++i)
            {
                lowest = Mathf.Min(lowest, renderers[i].sortingOrder);
            }
            return lowest;
        }

        /// <summary>
        /// The bounds of the object's own renderer, or of its children's renderers when it has
        /// none; an empty box at its position without any.
        /// </summary>
        public static Bounds GetBounds(this GameObject obj)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            if (renderer != null)
            {
                // An own renderer wins: children are left out and the ignore set is not consulted
                // on this path.
                return renderer.bounds;
            }
            // The object has no renderer here, so only descendants' renderers count; inactive ones
            // are left out by default.
            return Encapsulate(obj, obj.GetComponentsInChildren<Renderer>(), null);
        }

        /// <summary>
        /// The bounds of every renderer of the object's tree, leaving out objects with an ignored
        /// name and objects set to ignore bounds.
        /// </summary>
        public static Bounds GetMaxBounds(this GameObject obj, string[] ignore = null)
        {
            // Unlike GetBounds, the object's own renderer is included along with its children's,
            // and the name list applies.
            return Encapsulate(obj, obj.GetComponentsInChildren<Renderer>(), ignore);
        }

        internal static void SetIgnoreBounds(GameObject obj, bool ignore)
        {
            if (ignore)
                boundsIgnored.Add(obj);
            else
                boundsIgnored.Remove(obj);
        }

        private static Bounds Encapsulate(GameObject obj, Renderer[] renderers, string[] ignore)
        {
            bool any = false;
            // A zero-size box at the object's position is returned when no renderer is kept.
            Bounds bounds = new Bounds(obj.transform.position, Vector3.zero);
            for (int i = 0; i < renderers.Length; ++i)
            {
                GameObject owner = renderers[i].gameObject;
                if (boundsIgnored.Contains(owner) || (ignore != null && System.Array.IndexOf(ignore, owner.name) >= 0))
                {
                    continue;
                }
                // The first kept renderer replaces the starting box instead of being added to it,
                // so the object's position does not stretch the result: an object at x 0 with a
                // renderer spanning x 5 to 7 gives 5 to 7, not 0 to 7.
                if (any)
                    bounds.Encapsulate(renderers[i].bounds);
                else
                    bounds = renderers[i].bounds;
                any = true;
            }
            return bounds;
        }

        public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
        {
            T component = obj.GetComponent<T>();
            // A component is added only when missing, so repeated calls reuse one.
            return component != null ? component : obj.AddComponent<T>();
        }

        public static void SetActive(this Component component, bool active)
        {
            component.gameObject.SetActive(active);
        }

        public static GameObject GetGameObjectSafe(this Component component)
        {
            return component != null ? component.gameObject : null;
        }

        /// <summary>
        /// The names from the root down to the component's object, joined by '/'.
        /// </summary>
        public static string GetGameObjectPath(this Component component)
        {
            string path = component.name;
            // Each parent's name is prepended while walking up to the root, giving e.g.
            // Root/Hand/Tile.
            for (Transform parent = component.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }

        public static bool Contains2D(this Bounds bounds, Vector2 point)
        {
            // Edges count as inside; z is ignored.
            return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
        }

        public static bool ContainsOther2D(this Bounds bounds, Bounds other)
        {
            // Only the min and max corners are tested, in x and y.
            return bounds.Contains2D(other.min) && bounds.Contains2D(other.max);
        }
    }
}

/*
 * Assigns one layer to a GameObject and to every descendant, walking the transform tree
 * depth-first so a whole hierarchy changes layer in one call.
 */
using UnityEngine;
namespace Tanks.Extensions
{
    public static class GameObjectExtensions
    {
        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            SetLayerForChildren(gameObject.transform, layer);
        }
        private static void SetLayerForChildren(Transform transform, int layer)
        {
            var childCount = transform.childCount;
            if (childCount > 0)
            {
                for (var i = 0; i < childCount; i++)
                {
                    var child = transform.GetChild(i);
                    child.gameObject.layer = layer;
                    // Recursing before the next sibling makes the walk depth-first.
                    SetLayerForChildren(child, layer);
                }
            }
        }
    }
}

/*
 * Map worlds and their colours: GetWorldColor indexes the table by the world's integer value, so
 * the table needs one entry per world in enum order.
 */
using UnityEngine;

namespace Tanks.Map
{
    public enum MapWorld
    {
        Desert
    }

    public static class MapWorldMethods
    {
        private static readonly Color[] s_WorldColors = { new Color(1, 0.8f, 0.4f, 1) };

        public static Color GetWorldColor(MapWorld world)
        {
            return s_WorldColors[(int)world];
        }
    }
}

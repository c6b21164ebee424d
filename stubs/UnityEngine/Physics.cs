// Stand-in for Unity's physics: a Collider is the horizontal plane through its object, normal up, on its layer.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collider : Component
    {
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject gameObject in Scene.Objects())
            {
                Collider collider = gameObject.GetComponent<Collider>();
                if (collider == null || !gameObject.Live || (layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }
                // Distance is counted in lengths of direction, and direction is not normalized as
                // Unity normalizes it, so a non-unit direction rescales maxDistance. A level ray
                // never hits.
                float distance = (gameObject.transform.position.y - origin.y) / direction.y;
                if (distance >= 0 && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = origin + direction * distance;
                    hitInfo.normal = Vector3.up;
                }
            }
            return nearest != float.MaxValue;
        }
    }
}

/*
 * On start, casts a ray straight down up to 100 units against RayMask and draws one atlas decal
 * where it hits.
 */
using FastDecals;
using UnityEngine;

public class ExplosionDecal : MonoBehaviour
{
    [SerializeField]
    private LayerMask RayMask;

    [SerializeField]
    private int DecalIndex;

    [SerializeField]
    private Vector2 DecalSize = new Vector2(2, 3);

    private void Start()
    {
        RaycastHit hit;
        // Size is a random value between DecalSize.x and DecalSize.y, and the point is lifted 0.05
        // units out along the surface normal.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100f, RayMask))
            FastDecalsAtlasRenderer.Instance.DrawDecal(hit.point + (hit.normal * 0.05f), Random.Range(DecalSize.x, DecalSize.y), DecalIndex, hit.normal + Quaternion.Euler(0, Random.Range(0, 360), 0).ToEuler());
    }
}

/*
 * Deactivates its own GameObject in Start, hiding it once play begins.
 */
using UnityEngine;

public class DevelopmentObject : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}

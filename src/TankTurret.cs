using UnityEngine;

public class TankTurret : MonoBehaviour
{
}

/*
 * Declares an empty MonoBehaviour component named ChestViewWindow, with no members.
 */
using UnityEngine;

public class ChestViewWindow : MonoBehaviour
{
}

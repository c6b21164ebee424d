/*
 * Declares an empty MonoBehaviour component named CurrencyUiPrice, with no members.
 */
using UnityEngine;

public class CurrencyUiPrice : MonoBehaviour
{
}

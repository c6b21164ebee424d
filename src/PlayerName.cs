/*
 * Shows a given player name in a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{
    [SerializeField] private Text mName;

    public void SetName(string playerName)
    {
        mName.text = playerName;
    }
}

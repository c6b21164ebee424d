/*
 * Activates or deactivates the marker's game object on Show, but once force-hide is set every Show
 * call keeps it hidden.
 */
using UnityEngine;

public class ItemNewMarker : MonoBehaviour
{
	private bool forceHide = false;
	public void SetForceHide(bool state)
	{
		forceHide = state;
		if (forceHide)
			Show (false);
	}
	public bool GetForceHide()
	{
		return forceHide;
	}
	public void Show(bool state)
	{
		bool _state = state;
		if (forceHide)
			_state = false;
		gameObject.SetActive (_state);
	}
}

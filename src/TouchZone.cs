/*
 * Passes a click or tap on this collider to MainController with its zone type.
 */
using UnityEngine;

public class TouchZone : MonoBehaviour {
	public TouchZoneType zoneType;

	void OnMouseDown () {
		MainController.Instance.TouchToZone (zoneType);
	}
}

/*
 * Shows the change-game button while this object is enabled and hides it on disable, if the button
 * still exists.
 */
using UnityEngine;

public class GameButtonChanger : MonoBehaviour {

	public GameObject changeGameButton;

	void OnEnable () {
		changeGameButton.SetActive (true);
	}

	void OnDisable() {
        if (changeGameButton)
    		changeGameButton.SetActive (false);
	}
}

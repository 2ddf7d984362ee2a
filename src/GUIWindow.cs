/*
 * Base window, shown or hidden by toggling its own GameObject.
 */
using UnityEngine;

public class GUIWindow : MonoBehaviour {

	public virtual void Open()
	{
		gameObject.SetActive (true);
	}

	public virtual void Close()
	{
		gameObject.SetActive (false);
	}
}

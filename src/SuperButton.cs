/*
 * Button that shrinks to 95% while pressed and plays a click sound, restoring its size on release
 * or when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SuperButton : Button {
	const float coefLong = 0.03f;
	const float coefShort = 0.012f;

    public ButtonClickedEvent buttonEvents;

	Vector3 startSize;
	RectTransform child;

	protected override void Start(){
		base.Start ();
		
		// Built-in transitions are turned off, so scaling is the only press feedback; the scale
		// captured here is what release restores.
		transition = Selectable.Transition.None;
		startSize = transform.localScale;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown (eventData);
		transform.localScale = startSize*0.95f;
		SoundManager.Instance.Click ();
		
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp (eventData);
		transform.localScale = startSize;
	}

	public override void  OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit (eventData);
		transform.localScale = startSize;
    }
		
}

/*
 * Implements a virtual joystick. A press shows the container at the pointer. Dragging turns the
 * pointer offset into a direction of length at most 1, stored in the public InputDirection.
 * Release hides the container and zeroes that vector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VJBehaviour : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {
	public Image jsContainer;
	public Image joystick;
	
	public Vector3 InputDirection;

	// Use this for initialization
	void Start () {
		InputDirection = Vector3.zero;
	}

	public void OnDrag(PointerEventData ped) {
		
		Vector2 pos = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(jsContainer.rectTransform, ped.position, 
		                                                        ped.pressEventCamera, out pos);
		
		// Turns the local offset into a fraction of the container's size.
		pos.x = (pos.x / jsContainer.rectTransform.sizeDelta.x);
		pos.y = (pos.y / jsContainer.rectTransform.sizeDelta.y);
		
		// With pivot 1 the fraction spans -1..0, so *2+1 maps it to -1..1 (for example -0.25 gives
		// 0.5); any other pivot scales it by 3.
		float x = (jsContainer.rectTransform.pivot.x == 1f) ? pos.x * 2 +1 : pos.x * 3;
		float y = (jsContainer.rectTransform.pivot.y == 1f) ? pos.y * 2 +1 : pos.y * 3;
		
		InputDirection = new Vector3(x, y,0);
		// Clamps to the unit circle: (0.9, 0.9) has magnitude about 1.27 and becomes about (0.71,
		// 0.71).
		InputDirection = (InputDirection.magnitude > 1) ? InputDirection.normalized : InputDirection;
		
		joystick.rectTransform.anchoredPosition =
			new Vector3(InputDirection.x * (jsContainer.rectTransform.sizeDelta.x /3)
			            ,InputDirection.y * jsContainer.rectTransform.sizeDelta.y/3);
	}
	
	public void OnPointerDown(PointerEventData ped) {
		jsContainer.gameObject.SetActive(true);
		jsContainer.rectTransform.anchoredPosition = ped.position;
		OnDrag(ped);
	}
	
	public void OnPointerUp(PointerEventData ped) {
		jsContainer.gameObject.SetActive(false);
		InputDirection = Vector3.zero;
		joystick.rectTransform.anchoredPosition = Vector3.zero;
	}

	public void Update ()
	{

	}

}

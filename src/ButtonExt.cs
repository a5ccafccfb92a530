/*
 * Tracks whether a UI element is pressed through pointer events: getFloat returns 1 while held and
 * 0 otherwise, and timeDown counts seconds held, resetting on each press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonExt : MonoBehaviour, IPointerUpHandler, IPointerDownHandler{

	public float timeDown;
	public bool bDown;
	public void OnPointerUp(PointerEventData ped) {
		bDown = false;
	}

	internal float getFloat() {
		if (bDown) {
			return 1.0f;
		} else {
			return 0.0f;
		}
	}

	public void OnPointerDown(PointerEventData ped) {
		bDown = true;
		timeDown = 0;
	}

	void Update () {
		if (bDown) {
			timeDown += Time.deltaTime;
		}
	}

	// Use this for initialization	
	void Start () {
	}
}

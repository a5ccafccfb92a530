using UnityEngine;
using UnityEngine.EventSystems;

public class LockedIcon : MonoBehaviour , IPointerDownHandler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Fires on press, not release; needs CarPresenter.instance already set.
	/// </summary>
	public void OnPointerDown(PointerEventData data)
	{
		Debug.Log("LockedIcon: onPointerDown");
		CarPresenter.instance.showConfirmDialogForCurrentItem();
	}
}

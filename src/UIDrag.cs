/*
 * Turns the shop's preview avatar around its vertical axis as the player drags across the panel.
 * Each drag event turns the first child of the shop model by the horizontal pointer movement;
 * begin and end do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	// Use this for initialization
	void Start () {
		
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public void OnDrag(PointerEventData eventData)
	{
		Transform avatar = UIShop.instance.model.transform.GetChild(0);
		Vector3 rot = avatar.localRotation.eulerAngles;
		// One pixel turns one degree: dragging 10 pixels right lowers the yaw by 10. X and Z are
		// set to 0 on each drag.
		avatar.localRotation = Quaternion.Euler(0,rot.y - eventData.delta.x,0);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}
}

/*
 * Lets a spawned scoop be dragged, pauses its physics during the drag, and destroys it once it
 * falls below a screen-relative line.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ScoopTemplateController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public static GameObject scoopBeingDragged;
	private Rigidbody2D scoopRigid;
	private RectTransform scoopRect;
	public int juststart;

	void Start () {
		scoopRigid = gameObject.GetComponent<Rigidbody2D>();
		scoopRect = gameObject.GetComponent<RectTransform>();
	}
	void Update () {
		if(juststart == 0)
			transform.position = Input.mousePosition;
		
		// On a 546-pixel-tall screen the limit is y -230; it scales with the screen height.
		if(scoopRect.anchoredPosition.y < (Screen.height * -230f/546f))
			Destroy(gameObject);
		
	}
	public void OnBeginDrag (PointerEventData eventData) 
	{
		scoopBeingDragged = gameObject;
		// An index equal to childCount puts the scoop last among its siblings, so it is drawn
		// above the rest.
		scoopBeingDragged.transform.SetSiblingIndex (scoopBeingDragged.transform.parent.transform.childCount);
		scoopRigid.Sleep ();
	}
	public void OnDrag (PointerEventData eventData) 
	{
		transform.position = Input.mousePosition;
		scoopRigid.Sleep ();
	}
	public void OnEndDrag (PointerEventData eventData) 
	{
		scoopBeingDragged = null;
		scoopRigid.WakeUp ();
		transform.position = eventData.position;
	}
}

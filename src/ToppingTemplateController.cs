/*
 * Handles a placed topping: it can be dragged, it is removed when dropped near either side edge or
 * when ForceRemove is called, and it is destroyed below a screen-relative line. Only cover clones
 * have their Rigidbody2D fetched, so every physics call here sits behind the same name check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ToppingTemplateController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public static GameObject toppingBeingDragged;
	private RectTransform toppingRect;
	private Rigidbody2D toppingRigid;
	private bool isRemove;

	// Use this for initialization
	void Start () {
		toppingRect = gameObject.GetComponent<RectTransform>();
		if(gameObject.name == "ToppingTemplateCover(Clone)")
			toppingRigid = gameObject.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if(toppingRect.anchoredPosition.y < (Screen.height * -330f/546f))
			Destroy(gameObject);
		//remove Topping via button
		if(isRemove)
		{
			// Slides down 300 units per second each frame until the y check above destroys it.
			transform.Translate (Vector3.down * 300 * Time.deltaTime);
		}
	}
	public void ForceRemove()
	{
		isRemove = true;
	}
	//Topping Drag and Drop
	public void OnBeginDrag (PointerEventData eventData) 
	{
		if(gameObject.name == "ToppingTemplateCover(Clone)")
			toppingRigid.Sleep ();
		
		toppingBeingDragged = gameObject;
		//add child z order
		toppingBeingDragged.transform.SetSiblingIndex (toppingBeingDragged.transform.parent.transform.childCount);
		
	}
	public void OnDrag (PointerEventData eventData) 
	{
		transform.position = Input.mousePosition;
		
		if(gameObject.name == "ToppingTemplateCover(Clone)")
			toppingRigid.Sleep ();
		
	}
	public void OnEndDrag (PointerEventData eventData) 
	{
		toppingBeingDragged = null;
		transform.position = eventData.position;
		
		// On a 320-pixel-wide screen, a drop right of x 250 or left of x 90 removes the topping.
		if(toppingRect.position.x > Screen.width *250f/320f)
		
		{
			isRemove = true;
		}
		else if(toppingRect.position.x < Screen.width *90f/320f)
		{
			isRemove = true;
		}
		
		if(gameObject.name == "ToppingTemplateCover(Clone)")
			toppingRigid.WakeUp ();
	}
}

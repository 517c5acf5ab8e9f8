/*
 * Each flavor button spawns a scoop clone under the ScoopRoot object when its lock type is
 * Default, and it derives the scoop sprite from the button's own sprite name. OnScoopClick places
 * a scoop near the top of the screen. OnScoopPress creates one asleep at the button, which follows
 * the pointer in ScoopTemplateController.Update until OnScoopExit sets juststart and wakes its
 * body. At most five tagged scoops may exist; beyond that the shared notification window explains
 * the limit. Locked buttons only show a lock, review or video icon and ignore presses.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScoopController : MonoBehaviour {
	
	public Image LockImage;
	public ScoopLockList LockType;
	public int ScoopPrice;
	public GameObject ScoopTemplate;
	
	private GameObject LastScoop;

	// Use this for initialization
	void Start () {
		// Default buttons hide the lock image; the other lock types load the icon that matches
		// them.
		if (LockType == ScoopLockList.Default) {
			LockImage.gameObject.SetActive (false);
		} else {
			LockImage.gameObject.SetActive (true);
			if (LockType == ScoopLockList.UnlockByPrice) {
				LockImage.sprite = Resources.Load<Sprite> ("_etc/lock");
			} else if (LockType == ScoopLockList.UnlockByReview) {
				LockImage.sprite = Resources.Load<Sprite> ("_etc/review");
			} else if (LockType == ScoopLockList.UnlockByVDO) {
				LockImage.sprite = Resources.Load<Sprite> ("_etc/vdo");
			}
		}
	}
	public void OnScoopClick () {
		if (LockType == ScoopLockList.Default) {
			// Counts every object tagged ScoopTemplate: with four present a fifth is allowed, and
			// with five the notification appears instead.
			if (GameObject.FindGameObjectsWithTag("ScoopTemplate").Length < 5) {
				// The sixth underscore-separated field of the button sprite's text, lowercased and
				// cut at the first space, becomes the suffix of the flavor_scoop resource path.
				string[] ScoopSpriteNameArray = gameObject.GetComponent<Image>().sprite.ToString().Split('_');	
				string[] Flavor = ScoopSpriteNameArray[5].ToLower().Split(' ');
				string ScoopSprite = "flavor_scoop/ice_scoop_noshadow_" + Flavor[0];

				GameObject NewScoop = Instantiate (ScoopTemplate, transform.position, transform.rotation);
				NewScoop.gameObject.GetComponent<RectTransform>().SetParent (GameObject.FindGameObjectWithTag ("ScoopRoot").transform, false);
				NewScoop.GetComponent<Image>().sprite = Resources.Load<Sprite> (ScoopSprite);
				// Keeps the clone's x but sets y to a screen-relative height; on a 1092-pixel-tall
				// screen that is 1000.
				NewScoop.GetComponent<RectTransform>().anchoredPosition = new Vector2(NewScoop.GetComponent<RectTransform>().anchoredPosition.x,(Screen.height * 500f/546f));
				float ScoopShowWidth = Screen.width * 123/320f;
				float ScoopShowHeight = Screen.height * 55/546f;
				NewScoop.GetComponent<BoxCollider2D>().size = new Vector3(ScoopShowWidth,ScoopShowHeight,1);
			} else 
			{
				GameController.instance.NotificationWindow.SetActive(true);
				GameController.instance.NotificationMessage.text = "Limit five scoops, drag a scoop to remove.";
			}
		}
	}
	public void OnScoopPress () 
	{
		if (LockType == ScoopLockList.Default) {
			if (GameObject.FindGameObjectsWithTag("ScoopTemplate").Length < 5) {
				string[] ScoopSpriteNameArray = gameObject.GetComponent<Image>().sprite.ToString().Split('_');	
				string[] Flavor = ScoopSpriteNameArray[5].ToLower().Split(' ');
				string ScoopSprite = "flavor_scoop/ice_scoop_noshadow_" + Flavor[0];
	
				Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit rayHit;
				if (Physics.Raycast(mRay, out rayHit)  ) {		
					// Whichever spawn point is picked here, the clone is moved to this button's
					// position after parenting.
					LastScoop = Instantiate (ScoopTemplate, rayHit.point, Quaternion.identity);
				} else {
					LastScoop = Instantiate (ScoopTemplate, transform.position, transform.rotation);	
				}
				LastScoop.gameObject.GetComponent<RectTransform>().SetParent (GameObject.FindGameObjectWithTag ("ScoopRoot").transform, false);
				LastScoop.GetComponent<Image>().sprite = Resources.Load<Sprite> (ScoopSprite);
				LastScoop.gameObject.transform.position = transform.position;
				// The sleeping body stays put until OnScoopExit wakes it; until then juststart is
				// 0, so the scoop follows the mouse.
				LastScoop.GetComponent<Rigidbody2D>().Sleep();
				float ScoopShowWidth = Screen.width * 123/320f;
				float ScoopShowHeight = Screen.height * 45/546f;
				LastScoop.GetComponent<BoxCollider2D>().size = new Vector3(ScoopShowWidth,ScoopShowHeight,1);
			} else {
				GameController.instance.NotificationWindow.SetActive (true);
				GameController.instance.NotificationMessage.text = "Limit five scoops, drag a scoop to remove.";
			}
		}
	}
	
	/// <summary>
	/// Assumes OnScoopPress ran first; LastScoop is null otherwise.
	/// </summary>
	public void OnScoopExit () 
	{
		LastScoop.GetComponent<ScoopTemplateController>().juststart = 1;
		LastScoop.GetComponent<Rigidbody2D> ().WakeUp ();
	}
}

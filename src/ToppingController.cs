/*
 * Each topping button adds a topping clone under ScoopRoot once at least one scoop exists. It
 * picks the template and sprite from an item number read from the button's own sprite name.
 * Numbers in the cover array get the cover template with a thin collider, and numbers in the decor
 * array get the decor template. Lock handling in Start matches ScoopController.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToppingController : MonoBehaviour {


	public Image LockImage;
	public ToppingLockList LockType;
	public int ToppingPrice;
	public GameObject ToppingTemplateCover;
	public GameObject ToppingTemplateDecor;
	/// <summary>
	/// Item numbers are matched by value, so the order within these arrays does not matter.
	/// </summary>
	private int[] ToppingItemNumberForCover = new int[5] { 1, 5, 7, 8, 9 };
	private int[] ToppingItemNumberForDecor = new int[5] { 2, 3, 4, 10, 6 };
	
	// Use this for initialization
	void Start () {
		if (LockType == ToppingLockList.Default) {
			LockImage.gameObject.SetActive (false);
		} else {
			LockImage.gameObject.SetActive (true);
			if (LockType == ToppingLockList.UnlockByPrice) {
				LockImage.sprite = Resources.Load<Sprite> ("_etc/lock");
			} else if (LockType == ToppingLockList.UnlockByReview) {
				LockImage.sprite = Resources.Load<Sprite> ("_etc/review");
			} else if (LockType == ToppingLockList.UnlockByVDO) {
				LockImage.sprite = Resources.Load<Sprite> ("_etc/vdo");
			}
		}
	}
	public void OnToppingClick () {
		string ToppingSpritePath = string.Empty;
		// Removing the tray prefix and splitting on spaces leaves the item number as the first
		// token, which int.Parse below turns into an int.
		string[] ToppingNameArray = gameObject.GetComponent<Image>().sprite.ToString().Replace("ice_mixin_tray_", string.Empty).Split(' '); 
		string Item_Number = ToppingNameArray[0];
		string Topping_Image_Path =  "topping_on/ice_mixin_";	
		GameObject ToppingTemplate = null;
		
		if (GameObject.FindGameObjectsWithTag("ScoopTemplate").Length >= 1) 
		{
			if (System.Array.IndexOf (ToppingItemNumberForCover, int.Parse (Item_Number)) > -1) 
			{
				
				ToppingSpritePath =  Topping_Image_Path + Item_Number;	
				ToppingTemplate = Instantiate (ToppingTemplateCover);
				float ToppingShowWidth = Screen.width * 80/320f;
				// The height uses 512 rather than 546; on a 640 by 1024 screen the collider is 160
				// by 10.
				float ToppingShowHeight = Screen.height * 5/512f;
				ToppingTemplate.GetComponent<BoxCollider2D>().size = new Vector3(ToppingShowWidth,ToppingShowHeight,1);
			} else if (System.Array.IndexOf (ToppingItemNumberForDecor, int.Parse (Item_Number)) > -1) {
				if (Item_Number == "3") {
					// Unity's integer Random.Range excludes the upper bound, so item 3 picks
					// variant _1 to _4 at random.
					ToppingSpritePath =  Topping_Image_Path + Item_Number + "_" + Random.Range (1, 5);
				} else if (Item_Number == "18") {
					ToppingSpritePath =  Topping_Image_Path + Item_Number + "_" + Random.Range (1, 3);
				} else {
					ToppingSpritePath =  Topping_Image_Path + Item_Number;
				}
				ToppingTemplate = Instantiate (ToppingTemplateDecor);
			}
			string[] ToppingSpriteNameArray = ToppingSpritePath.ToLower().Split(' ');
			ToppingSpritePath = ToppingSpriteNameArray[0];
			
			ToppingTemplate.gameObject.GetComponent<RectTransform>().SetParent (GameObject.FindGameObjectWithTag ("ScoopRoot").transform, false);
			ToppingTemplate.GetComponent<Image>().sprite = Resources.Load<Sprite> (ToppingSpritePath);
			
			// Items 2, 4 and 6 are shown at double scale, and all others at normal scale.
			if (Item_Number == "2" || Item_Number == "4" || Item_Number == "6" ) 
			{
				ToppingTemplate.gameObject.GetComponent<RectTransform>().localScale = new Vector3(2,2,2);
			} else {
				ToppingTemplate.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			}
		} else 
		{
			GameController.instance.NotificationWindow.SetActive (true);
			GameController.instance.NotificationMessage.text = "Please add a scoop before any topping.";
		}
	}
}

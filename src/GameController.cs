/*
 * Drives the ice cream builder's step flow by tweening UI panels with DOTween. Awake parks the
 * panels off screen at once, Start sizes the cone collider and slides the cone in, and the Cone,
 * Scoop, Topping and Finish handlers slide the matching list in and the others out. Other scripts
 * reach it through the static instance, for example to show the notification window. Going back to
 * the cone step clears the build without destroying anything here: scoops are made to fall through
 * the cone and toppings slide down, and each object's own Update destroys it once it drops below a
 * screen-relative line.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; other scripts read it, so a script that uses it before this Awake runs gets
	/// null.
	/// </summary>
	public static GameController instance;
	
	//DOTween elements
	public RectTransform Icon;
	public RectTransform ConeList;
	public RectTransform ScoopList;
	public RectTransform ToppingList;
	public RectTransform FinishButton;
	public RectTransform CameraButton;
	public RectTransform ReplayButton;
	public RectTransform ConeButton;
	public RectTransform ScoopBackButton;
	public RectTransform ScoopNextButton;
	public RectTransform ToppingBackButton;
	public RectTransform ToppingNextButton;
	public RectTransform ButtonGroup;
	public TextMeshProUGUI StepTitle;
	public GameObject ScoopRoot;
	public GameObject ConeShow;
	public RectTransform ConeShowRect;
	public Image ConeShowImage;

	//NotificationWindow
	public GameObject NotificationWindow;
	public TextMeshProUGUI NotificationMessage;

	private int FinishButtonFlag;
	//sound
	public AudioClip acOnClick;
	public AudioClip acCapture;

	void Awake () {
		instance = this;

		// Zero-duration tweens snap these elements to their hidden positions at once, so they
		// start off screen and later handlers tween them back to 0.
		ScoopList.DOAnchorPosX(-300, 0, true);
		ToppingList.DOAnchorPosX(-300,0,true);
		ReplayButton.DOAnchorPosX(300,0,true);
		CameraButton.DOAnchorPosX(300,0,true);
		Icon.DOAnchorPosX(500,0,true);
		ConeShowRect.DOAnchorPos(new Vector2(0,-300),0);
	}
	// Use this for initialization
	void Start () {
		StepTitle.text = "SELECT CONE";

		// The collider size scales with the screen; on a 640 by 1092 screen this gives 200 by 400.
		float ConeShowWidth = Screen.width * 100/320f;
		float ConeShowHeight = Screen.height * 200/546f;
		BoxCollider2D cc = ConeShow.GetComponent<BoxCollider2D>();
		cc.size = new Vector3(ConeShowWidth,ConeShowHeight,1);

		// After half a second ShowCone slides the cone from y -300, set in Awake, up to 0 over one
		// second.
		Invoke("ShowCone",0.5f);
	
	}

	void ShowCone ()
	{
		ConeShowRect.DOAnchorPos(new Vector2(0,0),1);
	}

	/// <summary>
	/// The cone collider becomes a trigger so existing scoops, made non-kinematic here, fall
	/// through it; after three seconds it is solid again for new scoops. Scoops that fall far
	/// enough destroy themselves in ScoopTemplateController.Update.
	/// </summary>
	IEnumerator ConeColliderActivator() 
	{
		ConeShowRect.GetComponent<BoxCollider2D>().isTrigger = true;
		
		Transform mAllChildren = ScoopRoot.GetComponent<Transform>();
		
		foreach ( Transform trs in mAllChildren ) {
			// Only instantiated scoop clones are matched by name; other children of ScoopRoot,
			// such as toppings, are left alone.
			if(trs.gameObject.name == "ScoopTemplate(Clone)")
			{
				trs.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
			}
		}
		
		yield return new WaitForSeconds(3f);
		ConeShowRect.GetComponent<BoxCollider2D>().isTrigger = false;
	}

	public void FinishButtonGetIn()
	{
		FinishButton.DOAnchorPosX(0,2,true);
	}

	void ShowAds()
	{
		 AndroidAdMobBannerInterstitial.instance.ShowBanner ();
	}
	public void FinishButtonGetOut()
	{
		FinishButton.DOAnchorPosX(300,5,true);
	}

	public void ReplayClick()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(acOnClick);
		ReplayButton.DOAnchorPosX(300,0,true);
		CameraButton.DOAnchorPosX(300,0,true);
		StepTitle.DOText("Select Cone",0.5f,true);
		ButtonGroup.DOAnchorPosX(0,0,true);

		// Starts the drop coroutine only when at least one tagged scoop exists.
		if (GameObject.FindGameObjectsWithTag("ScoopTemplate").Length > 0) 
			StartCoroutine(ConeColliderActivator());

		if (GameObject.FindGameObjectsWithTag("ToppingTemplate").Length > 0) 
		{
			// ForceRemove makes each topping slide down until its own Update destroys it.
			foreach(GameObject ToppingItem in GameObject.FindGameObjectsWithTag("ToppingTemplate"))
			{
				if(ToppingItem != null)
				ToppingItem.GetComponent<ToppingTemplateController>().ForceRemove();
			}
		}
		
		ConeList.DOAnchorPosY(0,2,true);
		ScoopList.DOAnchorPosX(-300,1,true);
		ToppingList.DOAnchorPosX(-300,1,true);
		
		ConeShowRect.DOAnchorPos(new Vector2(0,0),1);
		ConeShowRect.DOScale(new Vector3(1,1,1),1);
	}

	/// <summary>
	/// Does the same reset as ReplayClick, but leaves the Replay, Camera and button group positions
	/// alone and moves Icon off screen.
	/// </summary>
	public void ConeClick()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(acOnClick);
		StepTitle.DOText("Select Cone",0.5f,true);
		Icon.DOAnchorPosX(500,1,true);

		if (GameObject.FindGameObjectsWithTag("ScoopTemplate").Length > 0) 
			StartCoroutine(ConeColliderActivator());

		if (GameObject.FindGameObjectsWithTag("ToppingTemplate").Length > 0) 
		{
			foreach(GameObject ToppingItem in GameObject.FindGameObjectsWithTag("ToppingTemplate"))
			{
				if(ToppingItem != null)
					ToppingItem.GetComponent<ToppingTemplateController>().ForceRemove();
			}
		}

		ConeList.DOAnchorPosY(0,2,true);
		ScoopList.DOAnchorPosX(-300,1,true);
		ToppingList.DOAnchorPosX(-300,1,true);

		ConeShowRect.DOAnchorPos(new Vector2(0,0),1);
		ConeShowRect.DOScale(new Vector3(1,1,1),1);
	}

	public void ScoopClick()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(acOnClick);
		StepTitle.DOText("Select Scoop",0.5f,true);
			Icon.DOAnchorPosX(0,1,true);
		ConeList.DOAnchorPosY(1000,2,true);
		ScoopList.DOAnchorPosX(0,1,true);
		ToppingList.DOAnchorPosX(-300,1,true);

		// The target scales with the screen: at 320 by 546 it is (8, -188), and at 640 by 1092 it
		// is (16, -376).
		float ConeShowX = Screen.width * 8/320f;
		float ConeShowY = Screen.height * -188/546f;

		ConeShowRect.DOAnchorPos(new Vector2(ConeShowX,ConeShowY),1.5f);
	}

	public void ToppingClick()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(acOnClick);
		StepTitle.DOText("Select Topping",0.5f,true);
		ConeList.DOAnchorPosY(1000,2,true);
		ScoopList.DOAnchorPosX(-300,1,true);
		ToppingList.DOAnchorPosX(0,1,true);
	}

	public void CameraClick()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(acCapture);
		CameraButton.DOAnchorPosX(300,0,true);
		ReplayButton.DOAnchorPosX(300,0,true);

		// The handler is added before the save is requested, and OnImageSaved removes it, so
		// handlers do not pile up across captures once each save reports back.
		AndroidCamera.Instance.OnImageSaved += OnImageSaved;
		AndroidCamera.Instance.SaveScreenshotToGallery(string.Empty);
	}
	/// <summary>
	/// Both outcomes slide the Camera and Replay buttons back in; only a successful save shows the
	/// message.
	/// </summary>
	void OnImageSaved(GallerySaveResult result) {
		AndroidCamera.Instance.OnImageSaved -= OnImageSaved;

		if(result.IsSucceeded) {
			AndroidMessage.Create("Ice Cream!", "Congratulation Your IceCream Saved.");
			CameraButton.DOAnchorPosX(0,2,true);
			ReplayButton.DOAnchorPosX(0,3,true);
		} else {
			CameraButton.DOAnchorPosX(0,2,true);
			ReplayButton.DOAnchorPosX(0,3,true);
		}
	}

	public void FinishClick()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(acOnClick);

		// Making the scoops kinematic freezes the stack, so it stays in place while the cone is
		// moved and scaled below.
		Transform mAllChildren = ScoopRoot.GetComponent<Transform>();
		
		foreach ( Transform trs in mAllChildren ) {
			if(trs.gameObject.name == "ScoopTemplate(Clone)")
			{
				trs.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			}
		}

		StepTitle.DOText("It's your",0.5f,true);
		ToppingList.DOAnchorPosX(-300,1,true);
		ConeShowRect.DOAnchorPos(new Vector2(0,-45),0.5f,true);
		ConeShowRect.DOScale(new Vector3(.85f,.85f,.85f),0.5f);

		CameraButton.DOAnchorPosX(0,2,true);
		ReplayButton.DOAnchorPosX(0,3,true);
		// ButtonGroup is hidden at once; ReplayClick snaps it back to 0.
		ButtonGroup.DOAnchorPosX(300,0,true);

		Icon.DOAnchorPosX(500,1,true);
		Debug.Log("show ads");

		// Ads are requested three seconds after finishing.
		Invoke("ShowAds",3f);

	}
	// Update is called once per frame
	void Update () {
	
	}
}

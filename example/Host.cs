// The host's part that Unity plays for these scripts: builds the title and game scenes in code,
// runs frames, and turns typed commands into a player's taps, presses and drags.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own: the scene lives in Engine's static lists, so Start must run before
/// any Run, and calling Start again reloads the title from an empty scene.
/// </summary>
public static class Host {
	/// <summary>
	/// Seconds per frame; wait turns seconds into frames with it, so "wait 2" runs 2 / (1/30) = 60
	/// frames.
	/// </summary>
	const float Step = 1 / 30f;

	public static void Main () {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	// Loads the title scene and runs its first frame.
	public static void Start () {
		// Fixes the number format, so float.Parse reads "2.5" as two and a half and Show prints a
		// dot, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Screen.width = 640;
		Screen.height = 1092;
		// Cleared first so that scene 0 stays Title and scene 1 stays Game when Start runs again,
		// as each test's constructor does.
		Engine.scenes.Clear();
		Engine.scenes.Add(Title);
		Engine.scenes.Add(Game);
		// Loading clears objects, pending invokes, coroutines, destroyed objects and tweens before
		// building the title.
		Application.LoadLevel(0);
		Engine.Frame(Step);
	}

	// Runs one command, then one frame (or the frames that `wait` asks for).
	public static void Run (string line) {
		// Empty entries are dropped, so runs of spaces give no empty words; a blank line returns
		// before the echo and runs no frame.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Console.WriteLine("> " + line);
		// Every line past the blank check runs at least one frame, unknown commands and bad
		// numbers included; only wait changes the count.
		int frames = 1;
		try {
			if (w[0] == "show" && w.Length == 1) {
				foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToList()) Show(root.transform, "");
			} else if (w[0] == "wait" && w.Length == 2) {
				// Rounded to whole frames: "wait 2.5" gives 2.5 × 30 = 75 frames, while "wait
				// 0.01" gives 0.3, which rounds to no frame at all.
				frames = (int)Math.Round(float.Parse(w[1]) / Step);
			} else if (w[0] == "pointer" && w.Length == 3) {
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
			} else if (w[0] == "drag" && w.Length == 4) {
				Drag(w[1], new Vector2(float.Parse(w[2]), float.Parse(w[3])));
			} else if (w.Length == 2) {
				// Any other two-word line is an object name and a method. Because wait is tested
				// first, "wait x" never reaches a script, and a non-number there ends in the
				// FormatException message.
				Call(w[0], w[1]);
			} else {
				Console.WriteLine("Unknown command: " + line);
			}
		} catch (FormatException) {
			Console.WriteLine("Not a number in: " + line);
		}
		// Frames run after the command, so its effects, such as tweens or falling, are advanced
		// before the next line.
		for (int i = 0; i < frames; i++) Engine.Frame(Step);
	}

	// The newest active scene object of that name.
	public static GameObject Find (string name) { return Engine.objects.LastOrDefault(o => o.name == name && o.activeInHierarchy); }

	// Calls a public method of the object's script, as a button or event trigger would.
	static void Call (string name, string method) {
		// Takes the object's first MonoBehaviour only, and GetMethod with Type.EmptyTypes finds
		// only a public method with no parameters, so other scripts on the object and overloads
		// with arguments are not reached.
		GameObject target = Find(name);
		MonoBehaviour script = target == null ? null : target.GetComponent<MonoBehaviour>();
		MethodInfo found = script == null ? null : script.GetType().GetMethod(method, Type.EmptyTypes);
		// A missing object and a missing method print different messages; DoNotWrapExceptions lets
		// a script's exception come out as itself rather than inside a TargetInvocationException.
		if (target == null) Console.WriteLine("No object " + name);
		else if (found == null) Console.WriteLine("No method " + method + " on " + name);
		else found.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	/// <summary>
	/// Plays a whole drag within one command: begin, drag and end all get the same event, whose
	/// position is the drop point.
	/// </summary>
	static void Drag (string name, Vector2 to) {
		GameObject target = Find(name);
		if (target == null || target.GetComponent<IBeginDragHandler>() == null) {
			Console.WriteLine("Nothing to drag: " + name);
			return;
		}
		PointerEventData pointer = new PointerEventData { position = to };
		target.GetComponent<IBeginDragHandler>().OnBeginDrag(pointer);
		// Set between begin and drag, so scripts reading Input.mousePosition in OnDrag or
		// OnEndDrag see the drop point, while OnBeginDrag sees the earlier pointer.
		Input.mousePosition = to;
		target.GetComponent<IDragHandler>().OnDrag(pointer);
		target.GetComponent<IEndDragHandler>().OnEndDrag(pointer);
	}

	/// <summary>
	/// Prints one line per active object, depth-first, with children indented two spaces further;
	/// an inactive object hides its whole subtree, such as the notification window until it is
	/// shown.
	/// </summary>
	static void Show (Transform node, string indent) {
		GameObject o = node.gameObject;
		if (!o.activeSelf) return;
		Vector2 at = ((RectTransform)node).anchoredPosition;
		TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
		Image image = o.GetComponent<Image>();
		// Text wins over an image; an image without a sprite, or an object with neither, adds
		// nothing.
		string shows = text != null ? " \"" + text.text + "\"" : image != null && image.sprite != null ? " " + image.sprite.name : "";
		// "0.#" drops a zero fraction, so 546 prints as "546" and 12.5 as "12.5".
		Console.WriteLine(indent + o.name + " (" + at.x.ToString("0.#") + ", " + at.y.ToString("0.#") + ")" + shows);
		foreach (Transform child in node) Show(child, indent + "  ");
	}

	static GameObject Make (string name, Transform parent, float x, float y) {
		GameObject made = new GameObject(name);
		made.transform.SetParent(parent, false);
		made.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
		return made;
	}

	static RectTransform Rect (string name, Transform parent, float x, float y) { return Make(name, parent, x, y).GetComponent<RectTransform>(); }

	static TextMeshProUGUI Text (string name, Transform parent, float x, float y, string text) {
		TextMeshProUGUI made = Make(name, parent, x, y).AddComponent<TextMeshProUGUI>();
		made.text = text;
		return made;
	}

	static Image Picture (string name, Transform parent, float x, float y, string sprite = null) {
		Image made = Make(name, parent, x, y).AddComponent<Image>();
		if (sprite != null) made.sprite = new Sprite { name = sprite };
		return made;
	}

	// Scene 0: the title.
	static void Title () {
		GameObject title = Make("Title", null, 320, 546);
		title.AddComponent<AudioSource>();
		StartAnimation start = title.AddComponent<StartAnimation>();
		start.GameTitleText = Text("GameTitleText", title.transform, 0, 200, "Ice Cream");
		start.StartGameText = Text("StartGameText", title.transform, 0, -200, "Start Game");
		start.acOnClick = new AudioClip { name = "click" };
	}

	// Scene 1: the game. The canvas sits at the screen's centre, so world positions are screen pixels.
	static void Game () {
		Transform canvas = Make("Canvas", null, 320, 546).transform;
		GameObject controller = Make("GameController", null, 0, 0);
		controller.AddComponent<AudioSource>();
		GameController game = controller.AddComponent<GameController>();
		game.acOnClick = new AudioClip { name = "click" };
		game.acCapture = new AudioClip { name = "capture" };
		game.StepTitle = Text("StepTitle", canvas, 0, 480, "");
		game.Icon = Picture("Icon", canvas, 0, 400, "icon").GetComponent<RectTransform>();
		game.ConeList = Rect("ConeList", canvas, 0, 0);
		Picture("Cone", game.ConeList, 0, -350, "cone_1");
		game.ScoopList = Rect("ScoopList", canvas, 0, 0);
		game.ToppingList = Rect("ToppingList", canvas, 0, 0);
		game.FinishButton = Rect("FinishButton", canvas, 300, -480);
		game.CameraButton = Rect("CameraButton", canvas, 0, -480);
		game.ReplayButton = Rect("ReplayButton", canvas, 0, -400);
		game.ButtonGroup = Rect("ButtonGroup", canvas, 0, -480);
		game.ConeButton = Rect("ConeButton", game.ButtonGroup, -200, 0);
		game.ScoopBackButton = Rect("ScoopBackButton", game.ButtonGroup, -100, 0);
		game.ScoopNextButton = Rect("ScoopNextButton", game.ButtonGroup, 0, 0);
		game.ToppingBackButton = Rect("ToppingBackButton", game.ButtonGroup, 100, 0);
		game.ToppingNextButton = Rect("ToppingNextButton", game.ButtonGroup, 200, 0);
		game.ConeShowImage = Picture("ConeShow", canvas, 0, 0, "cone_1");
		game.ConeShow = game.ConeShowImage.gameObject;
		game.ConeShowRect = game.ConeShow.GetComponent<RectTransform>();
		game.ConeShow.AddComponent<BoxCollider2D>();
		// A child of ConeShow, so scoops parented to it move with the cone; the tag lets scripts
		// find it with FindGameObjectWithTag.
		game.ScoopRoot = Make("ScoopRoot", game.ConeShowRect, 0, 0);
		game.ScoopRoot.tag = "ScoopRoot";
		game.NotificationWindow = Make("NotificationWindow", canvas, 0, 0);
		// Starts hidden; while it is hidden, Find and therefore Call cannot reach its message.
		game.NotificationWindow.SetActive(false);
		game.NotificationMessage = Text("NotificationMessage", game.NotificationWindow.transform, 0, 0, "");

		// The templates, out of the scene; the topping templates sit above the stack.
		GameObject scoop = Engine.Template("ScoopTemplate");
		// Templates are taken out of the object list, so they get no frames; their clones copy the
		// tag and every component.
		scoop.tag = "ScoopTemplate";
		scoop.AddComponent<Image>();
		scoop.AddComponent<BoxCollider2D>();
		scoop.AddComponent<Rigidbody2D>();
		scoop.AddComponent<ScoopTemplateController>();
		GameObject cover = ToppingTemplate("ToppingTemplateCover");
		// Only the cover template gets a Rigidbody2D, so cover clones fall and stack while decor
		// clones stay where they are dropped.
		cover.AddComponent<Rigidbody2D>();
		GameObject decor = ToppingTemplate("ToppingTemplateDecor");
		decor.GetComponent<BoxCollider2D>().size = new Vector2(60, 60);
		// The falling step never treats a trigger box as an obstacle, so falling bodies pass
		// through decor.
		decor.GetComponent<BoxCollider2D>().isTrigger = true;

		// Scoop buttons down the left of the screen, over the cone's column; Mint and Mango are locked.
		string[] flavours = { "Vanilla", "Chocolate", "Strawberry", "Mint", "Mango" };
		for (int i = 0; i < flavours.Length; i++) {
			// Rows go down 120 apart from y 300: 300, 180, 60, -60 and -180 for the five flavours.
			Image button = Picture(flavours[i], game.ScoopList, -260, 300 - 120 * i, "ice_scoop_tray_btn_flavor_" + flavours[i]);
			ScoopController item = button.gameObject.AddComponent<ScoopController>();
			item.LockImage = Picture("Lock", button.transform, 0, 0);
			// Indexes 0 to 2 are unlocked, Mint is locked by price and Mango by review; only these
			// two cost 100.
			item.LockType = i < 3 ? ScoopLockList.Default : i == 3 ? ScoopLockList.UnlockByPrice : ScoopLockList.UnlockByReview;
			item.ScoopPrice = i < 3 ? 0 : 100;
			item.ScoopTemplate = scoop;
		}
		// Topping buttons: a cover item (1), item 3, a double-scale item (2) and a locked one (9).
		int[] numbers = { 1, 3, 2, 9 };
		for (int i = 0; i < numbers.Length; i++) {
			Image button = Picture("Topping" + numbers[i], game.ToppingList, -260, 300 - 120 * i, "ice_mixin_tray_" + numbers[i]);
			ToppingController item = button.gameObject.AddComponent<ToppingController>();
			item.LockImage = Picture("Lock", button.transform, 0, 0);
			item.LockType = numbers[i] == 9 ? ToppingLockList.UnlockByVDO : ToppingLockList.Default;
			item.ToppingTemplateCover = cover;
			item.ToppingTemplateDecor = decor;
		}
	}

	static GameObject ToppingTemplate (string name) {
		GameObject template = Engine.Template(name);
		template.tag = "ToppingTemplate";
		template.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 800);
		template.AddComponent<Image>();
		template.AddComponent<BoxCollider2D>();
		template.AddComponent<ToppingTemplateController>();
		return template;
	}
}

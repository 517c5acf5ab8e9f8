/*
 * Plays the game through Host.Run commands, as a player would, and checks the scene and the
 * printed output. xUnit makes a new instance for each test, and its constructor sends console
 * output to a buffer and reloads the title, so sounds, messages and the banner are checked as
 * printed lines. Parallel runs are turned off because the scene lives in static lists. Each
 * command runs one frame and wait runs thirty per second, so the waits set how far tweens, invokes
 * and falling bodies have gone.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each action of the game played through the example's scenes and commands, as a player would.
public class GameTests {
	StringWriter output = new StringWriter();

	public GameTests () {
		// Redirected before Start, so even the title's first frame prints into this buffer.
		Console.SetOut(output);
		Host.Start();
	}

	static void Play (params string[] commands) { foreach (string command in commands) Host.Run(command); }
	/// <summary>
	/// Unlike Host.Find, this includes inactive objects, such as the hidden notification window,
	/// and takes the newest match.
	/// </summary>
	static GameObject Get (string name) { return Engine.objects.LastOrDefault(o => o.name == name); }
	/// <summary>
	/// Destroyed objects leave the list at the end of a frame, so a count taken after a command's
	/// frame excludes them.
	/// </summary>
	static int Count (string name) { return Engine.objects.Count(o => o.name == name); }
	static Vector2 At (string name) { return Get(name).GetComponent<RectTransform>().anchoredPosition; }
	static string Text (string name) { return Get(name).GetComponent<TextMeshProUGUI>().text; }
	/// <summary>
	/// Each "wait 2" runs 60 frames, letting the step's slides finish before a test checks
	/// positions.
	/// </summary>
	static void ToScoops () { Play("Title GotoGameClick", "wait 2", "GameController ScoopClick", "wait 2"); }
	// A scoop pressed and released over the cone, left to come to rest.
	static void AddScoop () { Play("pointer 336 900", "Vanilla OnScoopPress", "Vanilla OnScoopExit", "wait 2"); }

	[Fact]
	public void TitleLoadsTheGameWithPanelsOutAndTheConeRising () {
		Play("Title GotoGameClick");
		Assert.Contains("Sound: click", output.ToString());
		Assert.Equal("SELECT CONE", Text("StepTitle"));
		Assert.Equal(-300, At("ScoopList").x);
		Assert.Equal(-300, At("ToppingList").x);
		Assert.Equal(300, At("CameraButton").x);
		Assert.Equal(300, At("ReplayButton").x);
		Assert.Equal(500, At("Icon").x);
		// After the single frame the cone sits at y -300; two seconds later it is at the centre.
		Assert.Equal(new Vector2(0, -300), At("ConeShow"));
		Play("wait 2");
		Assert.Equal(new Vector2(0, 0), At("ConeShow"));
	}

	[Fact]
	public void ScoopStepSlidesTheScoopListInAndLowersTheCone () {
		ToScoops();
		Assert.Equal("Select Scoop", Text("StepTitle"));
		Assert.Equal(0, At("ScoopList").x);
		Assert.Equal(0, At("Icon").x);
		Assert.Equal(1000, At("ConeList").y);
		Assert.Equal(new Vector2(16, -376), At("ConeShow"));
	}

	[Fact]
	public void TappingAFlavourAddsItsScoopUpToFive () {
		ToScoops();
		Play("Vanilla OnScoopClick");
		// Instantiate names copies with "(Clone)" appended; Get picks the newest.
		GameObject scoop = Get("ScoopTemplate(Clone)");
		Assert.Equal("ScoopRoot", scoop.transform.parent.gameObject.name);
		Assert.Equal("ice_scoop_noshadow_vanilla", scoop.GetComponent<Image>().sprite.name);
		Assert.Equal(new Vector2(246, 110), scoop.GetComponent<BoxCollider2D>().size);
		// With the first tap, these make five scoops, and no notice is shown yet.
		Play("Chocolate OnScoopClick", "Vanilla OnScoopClick", "Vanilla OnScoopClick", "Vanilla OnScoopClick");
		Assert.False(Get("NotificationWindow").activeSelf);
		// The sixth tap adds nothing: the count stays at five and the notice appears.
		Play("Strawberry OnScoopClick");
		Assert.Equal(5, Count("ScoopTemplate(Clone)"));
		Assert.True(Get("NotificationWindow").activeSelf);
		Assert.Equal("Limit five scoops, drag a scoop to remove.", Text("NotificationMessage"));
	}

	[Fact]
	public void PressedScoopFollowsThePointerThenRestsOnTheCone () {
		ToScoops();
		Play("pointer 300 900", "Vanilla OnScoopPress", "pointer 336 800");
		Transform scoop = Get("ScoopTemplate(Clone)").transform;
		// While the scoop is held, the pointer's pixels become its world position exactly.
		Assert.Equal(new Vector3(336, 800, 0), scoop.position);
		Play("Vanilla OnScoopExit", "wait 2");
		float resting = scoop.position.y;
		// It is unchanged over another 30 frames, so the scoop has stopped on the cone.
		Play("wait 1");
		Assert.Equal(resting, scoop.position.y);
		// The cone's top is at 370 and the scoop's box is 90 high.
		Assert.InRange(resting, 415, 440);
	}

	[Fact]
	public void ScoopDraggedOffTheConeFallsAndIsDestroyed () {
		ToScoops();
		AddScoop();
		// Dropped at (100, 600), away from the cone; two seconds later the scoop is gone.
		Play("drag ScoopTemplate(Clone) 100 600", "wait 2");
		Assert.Equal(0, Count("ScoopTemplate(Clone)"));
	}

	[Fact]
	public void ToppingStepSlidesTheToppingListIn () {
		Play("Title GotoGameClick", "wait 2", "GameController ToppingClick", "wait 2");
		Assert.Equal("Select Topping", Text("StepTitle"));
		Assert.Equal(0, At("ToppingList").x);
		Assert.Equal(-300, At("ScoopList").x);
		Assert.Equal(1000, At("ConeList").y);
	}

	[Fact]
	public void ToppingsNeedAScoopAndTakeTheirKindsShape () {
		// No wait and no scoop yet: the tap adds no cover and shows the notice.
		Play("Title GotoGameClick", "Topping1 OnToppingClick");
		Assert.Equal(0, Count("ToppingTemplateCover(Clone)"));
		Assert.Equal("Please add a scoop before any topping.", Text("NotificationMessage"));
		Play("GameController ScoopClick", "wait 2");
		AddScoop();
		Play("GameController ToppingClick", "Topping1 OnToppingClick", "Topping3 OnToppingClick", "Topping2 OnToppingClick", "wait 2");
		GameObject cover = Get("ToppingTemplateCover(Clone)");
		// The cover's box height is Screen.height × 5 / 512, about 10.66 for the 1092 set in
		// Host.Start.
		Assert.Equal(new Vector2(160, 1092 * 5 / 512f), cover.GetComponent<BoxCollider2D>().size);
		Assert.InRange(cover.transform.position.y - Get("ScoopTemplate(Clone)").transform.position.y, 50, 71);
		// Clones are listed in creation order, so decor[0] came from Topping3 and decor[1] from
		// Topping2.
		GameObject[] decor = Engine.objects.Where(o => o.name == "ToppingTemplateDecor(Clone)").ToArray();
		Assert.Matches("^ice_mixin_3_[1-4]$", decor[0].GetComponent<Image>().sprite.name);
		Assert.Equal(new Vector3(1, 1, 1), decor[0].transform.localScale);
		Assert.Equal("ice_mixin_2", decor[1].GetComponent<Image>().sprite.name);
		Assert.Equal(new Vector3(2, 2, 2), decor[1].transform.localScale);
	}

	[Fact]
	public void ToppingDroppedInAnEdgeZoneSinksAndIsDestroyed () {
		ToScoops();
		AddScoop();
		// The drops at x 600 and x 100 fall in the edge zones; only the third, at x 320, is kept.
		Play("GameController ToppingClick", "Topping3 OnToppingClick", "drag ToppingTemplateDecor(Clone) 600 600", "Topping3 OnToppingClick", "drag ToppingTemplateDecor(Clone) 100 600");
		Play("Topping3 OnToppingClick", "drag ToppingTemplateDecor(Clone) 320 600", "wait 4");
		Assert.Equal(1, Count("ToppingTemplateDecor(Clone)"));
		// Decor has no Rigidbody2D, so after four seconds the kept one is still exactly where it
		// was dropped.
		Assert.Equal(new Vector3(320, 600, 0), Get("ToppingTemplateDecor(Clone)").transform.position);
	}

	[Fact]
	public void FinishFreezesTheScoopsShowsTheIceCreamThenTheBanner () {
		ToScoops();
		AddScoop();
		// 2.5 seconds is 75 frames, and the banner is not out yet; one more second brings back the
		// buttons and shows the banner.
		Play("GameController FinishClick", "wait 2.5");
		Assert.True(Get("ScoopTemplate(Clone)").GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal("It's your", Text("StepTitle"));
		Assert.Equal(new Vector2(0, -45), At("ConeShow"));
		Assert.Equal(new Vector3(.85f, .85f, .85f), Get("ConeShow").transform.localScale);
		Assert.Equal(300, At("ButtonGroup").x);
		Assert.DoesNotContain("Banner shown", output.ToString());
		Play("wait 1");
		Assert.Equal(0, At("CameraButton").x);
		Assert.Equal(0, At("ReplayButton").x);
		Assert.Contains("Banner shown", output.ToString());
	}

	[Fact]
	public void FinishButtonSlidesInAndOut () {
		Play("Title GotoGameClick", "GameController FinishButtonGetIn", "wait 2");
		Assert.Equal(0, At("FinishButton").x);
		Play("GameController FinishButtonGetOut", "wait 5");
		Assert.Equal(300, At("FinishButton").x);
	}

	[Fact]
	public void PictureIsSavedAndTheButtonsComeBackEvenWhenSavingFails () {
		// A fresh folder under the temp path, so Single sees only this test's picture.
		string gallery = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		AndroidCamera.GalleryFolder = gallery;
		ToScoops();
		AddScoop();
		Play("GameController FinishClick", "wait 3", "GameController CameraClick", "wait 3");
		Assert.Contains("Sound: capture", output.ToString());
		Assert.Single(Directory.GetFiles(gallery));
		Assert.Contains("Message: Ice Cream!", output.ToString());
		Assert.Equal(0, At("CameraButton").x);
		Assert.Equal(0, At("ReplayButton").x);

		// A file stands where the gallery folder would go.
		AndroidCamera.GalleryFolder = Path.Combine(Directory.GetFiles(gallery)[0], "Gallery");
		// Cleared so that the first save's message cannot satisfy the check below; with the folder
		// under a file, saving fails and no message prints, yet the buttons still return.
		output.GetStringBuilder().Clear();
		Play("GameController CameraClick", "wait 3");
		Assert.DoesNotContain("Message:", output.ToString());
		Assert.Equal(0, At("CameraButton").x);
		Assert.Equal(0, At("ReplayButton").x);
		Directory.Delete(gallery, true);
	}

	[Fact]
	public void ReplayReleasesTheIceCreamThroughTheConeAndShowsTheCones () {
		ToScoops();
		AddScoop();
		Play("GameController ToppingClick", "Topping1 OnToppingClick", "wait 2", "GameController FinishClick", "wait 3", "GameController ReplayClick", "wait 1");
		Assert.Equal("Select Cone", Text("StepTitle"));
		// While the build is released, the cone's box is a trigger that falling bodies pass
		// through; 2.5 seconds later it is solid again.
		Assert.True(Get("ConeShow").GetComponent<BoxCollider2D>().isTrigger);
		Play("wait 2.5");
		Assert.False(Get("ConeShow").GetComponent<BoxCollider2D>().isTrigger);
		Assert.Equal(0, Count("ScoopTemplate(Clone)"));
		Assert.Equal(0, Count("ToppingTemplateCover(Clone)"));
		Assert.Equal(new Vector2(0, 0), At("ConeShow"));
		Assert.Equal(0, At("ConeList").y);
		Assert.Equal(new Vector3(1, 1, 1), Get("ConeShow").transform.localScale);
	}

	[Fact]
	public void BackToTheConeStepReleasesTheBuild () {
		ToScoops();
		AddScoop();
		// Going back from the topping step, with a decor just added, removes every scoop and
		// decor.
		Play("GameController ToppingClick", "Topping3 OnToppingClick", "GameController ConeClick", "wait 5");
		Assert.Equal(0, Count("ScoopTemplate(Clone)"));
		Assert.Equal(0, Count("ToppingTemplateDecor(Clone)"));
		Assert.Equal(500, At("Icon").x);
		Assert.Equal(new Vector2(0, 0), At("ConeShow"));
		// Finishing scales the cone down, and going back to the cone step restores scale 1.
		Play("GameController FinishClick", "wait 1", "GameController ConeClick", "wait 1");
		Assert.Equal(new Vector3(1, 1, 1), Get("ConeShow").transform.localScale);
	}

	[Fact]
	public void LockedItemsShowTheirLockAndAddNothing () {
		ToScoops();
		AddScoop();
		Assert.Equal("lock", Get("Mint").GetComponent<ScoopController>().LockImage.sprite.name);
		Assert.Equal("review", Get("Mango").GetComponent<ScoopController>().LockImage.sprite.name);
		Assert.Equal("vdo", Get("Topping9").GetComponent<ToppingController>().LockImage.sprite.name);
		// An unlocked flavour's lock image is hidden.
		Assert.False(Get("Vanilla").GetComponent<ScoopController>().LockImage.gameObject.activeSelf);
		// Only the scoop buttons test their lock when tapped.
		Play("Mint OnScoopClick", "Mango OnScoopPress");
		// Only the scoop from AddScoop remains: neither locked flavour added one.
		Assert.Equal(1, Count("ScoopTemplate(Clone)"));
	}
}

/*
 * Drives scene 1 through a scripted player: Player.Start loads a scene, Player.Run types commands
 * such as wait, click, scroll, drag and key, and each test then checks scene objects, the camera,
 * sounds and the shared data. Every test starts with Play.Fresh before Player.Start.
 * StartAndCloseStory brings the intro to the point where the story is closed and the play button
 * is out, and I2 to I4 start from there. The helper properties look their objects up again on each
 * read, so they always reach the scene loaded at that moment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 1, the intro: jobs I1 to I4 as a player types them
public class IntroTests
{
	/// <summary>
	/// Read through the static field on every use, so a test sees the handler that is current after
	/// any scene load.
	/// </summary>
	static ConsistentDataHandler Data { get { return ConsistentDataHandler.consistentDataHandler; } }

	/// <summary>
	/// GameObject.Find returns only active objects, so this throws if the "Scripts" object is
	/// inactive or absent.
	/// </summary>
	static IntroLogic Logic { get { return GameObject.Find("Scripts").GetComponent<IntroLogic>(); } }

	/// <summary>
	/// GameObject.Find finds only active objects, so here "shown" means active in the hierarchy,
	/// not necessarily on screen.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	/// <summary>
	/// The play button counts as hidden only while its x position is exactly 10, so it is parked at
	/// that x rather than deactivated; any other x counts as shown.
	/// </summary>
	static bool PlayButtonShown() { return GameObject.Find("Intro Play Button").transform.position.x != 10; }

	// The intro from its start to the end of the story: the play button is shown
	static void StartAndCloseStory()
	{
		Play.Fresh();
		Player.Start(1);
		Player.Run("wait 2");
		// Three clicks step the story to pictures 2 and 3 and then close it, as I1 traces; an
		// empty result from Player.Run is what these tests take as a click that found its target.
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal("", Player.Run("click Story Button"));
		}
	}

	/// <summary>
	/// Asserts the click found its target, then waits the given seconds so what the click started
	/// has time to run before the next check.
	/// </summary>
	static void Click(string name, float wait)
	{
		Assert.Equal("", Player.Run("click " + name));
		Player.Run("wait " + wait);
	}

	[Fact]
	public void I1_TheStoryShowsBubblesAndPicturesThenThePlayButtonAndUnlocksWorld1()
	{
		Play.Fresh();
		Player.Start(1);
		// World 1 is already unlocked right after the scene starts, before any story input.
		Assert.Equal(1, Data.worldsUnlocked[0]);
		Assert.False(Shown("Story Button"));

		// The story bubbles, picture and first text appear only after this 2 second wait; before
		// it the story button is not active yet.
		Player.Run("wait 2");
		Assert.True(Shown("Bubble 1") && Shown("Bubble 3") && Shown("Story Picture"));
		Assert.True(Logic.soundLogic.blopSource.isPlaying);
		Assert.True(Shown("Intro Text 1"));
		SpriteRenderer picture = GameObject.Find("Story Picture").GetComponent<SpriteRenderer>();
		Assert.Same(Logic.storyTexturesList[0], picture.sprite);

		Player.Run("click Story Button");
		Assert.Same(Logic.storyTexturesList[1], picture.sprite);
		Assert.True(Shown("Intro Text 2") && !Shown("Intro Text 1"));
		Player.Run("click Story Button");
		Assert.Same(Logic.storyTexturesList[2], picture.sprite);
		// After the second click the third picture is up, but the play button is still parked.
		Assert.False(PlayButtonShown());

		Player.Run("click Story Button");
		Assert.False(Shown("Story Bubble") || Shown("Story Button"));
		Assert.True(Shown("Intro Text 4") && PlayButtonShown());
		Assert.Same(Logic.foregroundMaskTexturesList[1], GameObject.Find("Foreground Mask").GetComponent<SpriteRenderer>().sprite);
		// The third click closes the story and leaves the intro at step 1, ready for the play
		// button.
		Assert.Equal(1, Logic.currentIntroStep);

		// saved: a new start reads it back
		Player.Start(0);
		Assert.Equal(1, Data.worldsUnlocked[0]);
	}

	[Fact]
	public void I2_ThePlayButtonWalksThroughEveryTutorialStepAndBackToTheMainMenu()
	{
		StartAndCloseStory();

		// steps 1 and 2: scroll up, introData1 is built, the camera zooms in
		Click("Intro Play Button", 2);
		// After steps 1 and 2 the first tower stands as 8 active blocks.
		Assert.Equal(8, Tagged("Active Building Block").Length);
		Assert.Equal(30f, Camera.main.orthographicSize);
		Assert.True(Shown("Tutorial Arrow Play") && Shown("Intro Text 5"));

		// step 3: the countdown runs with the sorcerer and lightning, the tower freezes black
		Click("Intro Play Button", 1.5f);
		GUIText countdown = GameObject.Find("Countdown").GetComponent<GUIText>();
		Assert.True(countdown.enabled);
		// 1.5 s after the click the countdown shows "4" and the camera has zoomed out to 80.
		Assert.Equal("4", countdown.text);
		Assert.True(GameObject.Find("Sorcerer").GetComponent<Animator>().GetBool("Rise"));
		Assert.Equal(80f, Camera.main.orthographicSize);
		Player.Run("wait 4");
		Assert.True(Logic.soundLogic.lightningSource.isPlaying);
		Assert.True(Logic.soundLogic.thunderSource.isPlaying);
		Assert.True(GameObject.Find("Lightning Segment(Clone)") != null);
		Assert.Equal(Color.white, Logic.GetComponent<Lightning>().lightningSegment.GetComponent<SpriteRenderer>().color);	// the bolts colour their segments, not the prefab
		Player.Run("wait 5");
		// After the countdown the 8 tested blocks turn fixed and black, and 6 new active blocks
		// form the second tower.
		Assert.Equal(8, Tagged("Fixed Building Block").Length);
		Assert.All(Tagged("Fixed Building Block"), b => Assert.Equal(Color.black, b.GetComponent<SpriteRenderer>().color));
		Assert.Equal(6, Tagged("Active Building Block").Length);
		Assert.Equal(20f, Camera.main.orthographicSize);

		// step 4: the second tower is tested, the camera zooms to the sorcerer's hint
		Click("Intro Play Button", 10);
		// The second tower's 6 blocks join the first 8 as fixed: 8 + 6 = 14.
		Assert.Equal(14, Tagged("Fixed Building Block").Length);
		Assert.Equal(12f, Camera.main.orthographicSize);
		Assert.True(Shown("Sorcerer Hint") && Shown("Intro Text 7"));

		// step 5: fixed quadratic blocks, left half arches and large pillars are destroyed
		Click("Intro Play Button", 0.1f);
		string[] names = Tagged("Fixed Building Block").Select(b => b.name).ToArray();
		// Removing those three kinds leaves 8 of the 14 fixed blocks.
		Assert.Equal(8, names.Length);
		Assert.DoesNotContain(names, n => n.Contains("Quadratic") || n.Contains("LeftHalfArch") || n.Contains("LargePillar"));

		// step 6: black roofs come and are recoloured by height
		Click("Intro Play Button", 5);
		// The smaller roof gets the darker colour, with red 0.6078 against 0.8824 for the medium
		// roof.
		Assert.Equal(new Color(0.6078f, 0.133333f, 0f), GameObject.Find("SmallRoofLimitedNeeded(Clone)").GetComponent<SpriteRenderer>().color);
		Assert.Equal(new Color(0.8824f, 0.2784f, 0f), GameObject.Find("MediumRoofLimitedNeeded(Clone)").GetComponent<SpriteRenderer>().color);
		Assert.Equal(80f, Camera.main.orthographicSize);
		Assert.False(Shown("Sorcerer Hint"));

		// steps 7 and 8: the finished tower, then decorated
		Click("Intro Play Button", 0.5f);
		// Step 7 adds 5 fixed blocks to the 8 left after step 5, giving 13.
		Assert.Equal(13, Tagged("Fixed Building Block").Length);
		Assert.True(Shown("Intro Text 10"));
		Click("Intro Play Button", 0.5f);
		Assert.Equal(4, Tagged("New Decoration Block").Length);

		// steps 9 and 10: back down to the story, whose close button leads to scene 0
		Click("Intro Play Button", 1);
		// The last argument is a precision in decimal places, so y only has to be -3 to three
		// places.
		Assert.Equal(-3f, Camera.main.transform.position.y, 3);
		Click("Intro Play Button", 0.1f);
		Assert.True(Shown("Story Bubble") && Shown("Intro Text 12"));
		// The story button's sprite is now the close sprite, so the same button leaves the scene
		// instead of paging the story.
		Assert.Same(Logic.closeButtonSprite, GameObject.Find("Story Button").GetComponent<Image>().sprite);
		Click("Story Button", 3);
		Assert.True(Shown("Worlds Button"));
		// The unlock survives the trip to scene 0.
		Assert.Equal(1, Data.worldsUnlocked[0]);
	}

	[Fact]
	public void I3_DragAndScrollMoveTheCameraInsideItsBordersAndTheParallaxLayers()
	{
		StartAndCloseStory();
		Transform layer = GameObject.Find("Parallax Background").transform.GetChild(0);
		Vector3 layerStart = layer.localPosition;

		// Each scroll step changes the orthographic size by one unit: two steps of 1 give 78, one
		// step of -1 brings it back to 79.
		Player.Run("scroll 1");
		Player.Run("scroll 1");
		Assert.Equal(78f, Camera.main.orthographicSize);
		Player.Run("scroll -1");
		Assert.Equal(79f, Camera.main.orthographicSize);

		// Dragging the pointer down the screen from y 360 to 100 moves the camera up past y 40,
		// and the first parallax layer moves up with it.
		Player.Run("drag 640 360 640 100");
		Assert.True(Camera.main.transform.position.y > 40);
		Assert.True(layer.localPosition.y > layerStart.y);

		// far beyond the borders: the camera stops at them
		Player.Run("drag 1280 0 0 720");
		Player.Run("drag 1280 0 0 720");
		IntroCamera introCamera = Camera.main.GetComponent<IntroCamera>();
		// The borders bound the view's edges, not its centre: with size 79 and aspect 16/9 the
		// half width is about 140.4, so x ends at rightCameraBorder - 140.4 and y at
		// bottomCameraBorder + 79.
		float halfWidth = Camera.main.orthographicSize * Camera.main.aspect;
		Assert.Equal(introCamera.rightCameraBorder - halfWidth, Camera.main.transform.position.x, 3);
		Assert.Equal(introCamera.bottomCameraBorder + Camera.main.orthographicSize, Camera.main.transform.position.y, 3);
	}

	[Fact]
	public void I4_EscapeOpensTheQuitMenuWhichClosesOrLeadsToTheMainMenu()
	{
		StartAndCloseStory();
		// Before Escape the quit menu is inactive, so a click on its button reports "no active
		// object" instead of an empty result.
		Assert.StartsWith("no active object", Player.Run("click Quit Yes Button"));

		Player.Run("key Escape");
		Assert.True(Shown("Quit Menu"));
		// While the quit menu is open the intro text container is hidden and time stops.
		Assert.False(Shown("Intro Text Container"));
		Assert.Equal(0f, Time.timeScale);

		Player.Run("click Quit No Button");
		Assert.False(Shown("Quit Menu"));
		// No closes the menu and brings back the text that was showing and the normal time scale.
		Assert.True(Shown("Intro Text 4"));
		Assert.Equal(1f, Time.timeScale);

		Player.Run("key Escape");
		// A second Escape closes the quit menu that the first one opened.
		Player.Run("key Escape");
		Assert.False(Shown("Quit Menu"));

		Player.Run("key Escape");
		Player.Run("click Quit Yes Button");
		// Yes restores the time scale before leaving, and the player lands in the main menu of
		// scene 0.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("Worlds Button"));
	}
}

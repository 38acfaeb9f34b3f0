using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Scenes 2 and 3: the camera, photo mode and photos (jobs W12 to W14) as a player types them
public class PhotoTests
{
	static TimerLogic Timer { get { return GameObject.Find("Scripts").GetComponent<TimerLogic>(); } }

	static WorldDataHandler World { get { return WorldDataHandler.worldDataHandler; } }

	static ConsistentDataHandler Data { get { return ConsistentDataHandler.consistentDataHandler; } }

	// The achievements the data handler remembers (and saves)
	static bool Achieved(int id) { return ((bool[])typeof(ConsistentDataHandler).GetField("achievementsUnlocked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Data))[id]; }

	static Camera Cam { get { return Camera.main; } }

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	static GameObject[] Blocks() { return GameObject.FindGameObjectsWithTag("Active Building Block"); }

	static float BorderAlpha() { return GameObject.FindGameObjectsWithTag("Stage Border")[0].GetComponent<SpriteRenderer>().color.a; }

	static void Scroll(int steps)
	{
		// Negative steps zoom out, positive zoom in, one unit of size per step: 80 - 62 = 18.
		for (int i = 0; i < Math.Abs(steps); i++)
		{
			Run(steps < 0 ? "scroll -1" : "scroll 1");
		}
	}

	static void Drag(string line, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Run(line);
		}
	}

	// Chapter 1 gets two blocks, stage 20 is taken as cleared and the chapter menu's Next Chapter leads to chapter 2;
	// the game's autosave of that (WorldDataHandler) is loaded by a new start
	static void StartInChapter2()
	{
		string path = Play.Fresh();
		Player.Start(3);
		Run("wait 1");
		Choose("Standard Button");
		// Two taps place the chapter 1 blocks that photo mode later rebuilds.
		Run("tap 640 200", "tap 700 200");
		// Stage 21 and its border are set as if stage 20 had just been cleared.
		World.currentStage = 21;
		Timer.HandleStageBorderPosition(21, false);
		GameObject.Find("Scripts").GetComponent<InGameMenuLogic>().ToggleInGameMenu(15);
		Run("click Next Chapter Button", "wait 2");
		// The autosave is written for world 2 with chapter 2 reached, so the next start comes up
		// in chapter 2 with no active blocks.
		Timer.StartSavingProcess(2, true);
		Assert.True(File.Exists(Path.Combine(path, "autoSaveWorld2.dat")));
		Player.Start(3);
		Run("wait 2");
		Assert.True(World.currentChapter == 2 && World.reachedChapter == 2 && Blocks().Length == 0);
	}

	static void AssertPhotoMode(bool on)
	{
		// Photo mode stops time and swaps the menu button for the photo button.
		Assert.Equal(on ? 0f : 1f, Time.timeScale);
		Assert.Equal(on, Shown("Master Photo Button"));
		Assert.Equal(!on, Shown("Master Menu Button"));
		Assert.Equal(on, Timer.GetComponent<ObjectCreationLogic>().photoModeActive);
	}

	[Fact]
	public void W12_DragPansScrollZoomsAndTheStageBorderFadesIn()
	{
		Play.Fresh();
		Player.Start(3);
		Run("wait 1");
		Assert.Equal(80f, Cam.orthographicSize);
		Transform mountains = GameObject.Find("Parallax Background").transform.GetChild(0);
		float mountainsX = mountains.localPosition.x;

		// A 100 px drag left moves the camera right by 100 × 160 / 720 ≈ 22.2 units: size 80 shows
		// 160 units over 720 px. Start x is -236.
		Run("drag 640 360 540 360");
		Assert.Equal(-236f + 100f * 160f / 720f, Cam.transform.position.x, 2);
		Assert.NotEqual(mountainsX, mountains.localPosition.x);

		// At 18 the border shows at 0.4; by 15 it is fully shown, and back at 80 it is gone.
		Scroll(62);
		Assert.Equal(18f, Cam.orthographicSize);
		Assert.Equal(0.4f, BorderAlpha(), 3);
		Scroll(3);
		Assert.Equal(1f, BorderAlpha());
		Scroll(-65);
		Assert.Equal(80f, Cam.orthographicSize);
		Assert.Equal(0f, BorderAlpha());
		AssertPhotoMode(false);
	}

	[Fact]
	public void TheCameraKeepsInsideTheChapterBorders()
	{
		Play.Fresh();
		Player.Start(3);
		Run("wait 1");
		TouchReadyCamera touch = Cam.GetComponent<TouchReadyCamera>();
		float halfWidth = 80f * Cam.aspect;

		// Left and right: the view stops at the camera's borders
		Run("drag 100 360 1200 360", "drag 100 360 1200 360");
		// The view centre stops half a view width, 80 × aspect, inside each border.
		Assert.Equal(touch.leftCameraBorder + halfWidth, Cam.transform.position.x, 2);
		Run("drag 1200 360 100 360", "drag 1200 360 100 360", "drag 1200 360 100 360");
		Assert.Equal(touch.rightCameraBorder - halfWidth, Cam.transform.position.x, 2);

		// Chapter 1 at stage 1: no zooming out past the chapter's height, no vertical room at full size
		World.worldTopCameraBorder = Timer.currentTopCameraBorder + 100f;	// as if a higher chapter had been reached
		// Zooming out stays at 80 even with a higher top border.
		Scroll(-3);
		Assert.Equal(80f, Cam.orthographicSize);
		Run("drag 640 100 640 700");
		// At full size a vertical drag leaves y at 37.
		Assert.Equal(37f, Cam.transform.position.y, 2);

		// Zoomed in: down to the bottom border, up to the top border, and no closer than the smallest size
		Scroll(70);
		Assert.Equal(10f, Cam.orthographicSize);
		Drag("drag 640 100 640 700", 6);
		// At size 10 the centre keeps 10 above the bottom border and 10 below the top.
		Assert.Equal(Timer.currentBottomCameraBorder + 10f, Cam.transform.position.y, 2);
		Drag("drag 640 700 640 100", 10);
		Assert.Equal(Timer.currentTopCameraBorder - 10f, Cam.transform.position.y, 2);
		// Ten more steps would reach 0; the size stops at minZoom instead.
		Scroll(10);
		Assert.Equal(touch.minZoom, Cam.orthographicSize);
	}

	[Fact]
	public void PhotoModeSwitchesOnPastThePhotoSizeAndOffBelowIt()
	{
		StartInChapter2();
		Assert.Equal(80f, Cam.orthographicSize);
		AssertPhotoMode(false);

		Scroll(-1);
		// One step out from 80 reaches the photo size and turns photo mode on; the bottom border
		// drops from 252 to -43.
		Assert.Equal(Timer.photoStartFadeSize, Cam.orthographicSize);
		AssertPhotoMode(true);
		Assert.True(Shown("Master Photo Load Button"));
		Assert.Equal(-43f, Timer.currentBottomCameraBorder);
		SpriteRenderer frame = GameObject.Find("Photo Frame").GetComponent<SpriteRenderer>();
		Assert.Equal(0f, frame.color.a);
		Scroll(-11);
		// Eleven more steps give 92, and the frame is fully shown.
		Assert.Equal(92f, Cam.orthographicSize);
		Assert.Equal(1f, frame.color.a);

		// Time stands still: a wait changes nothing, the escape key zooms back in
		Run("wait 1");
		AssertPhotoMode(true);
		Run("key Escape", "wait 1");
		// Escape zooms back to one below the photo size, 80, and restores the border.
		Assert.Equal(Timer.photoStartFadeSize - 1f, Cam.orthographicSize);
		AssertPhotoMode(false);
		Assert.False(Shown("Master Photo Load Button"));
		Assert.Equal(0f, frame.color.a);
		Assert.Equal(252f, Timer.currentBottomCameraBorder);

		Scroll(-1);
		AssertPhotoMode(true);
		Scroll(1);
		AssertPhotoMode(false);

		// The largest size fits the camera borders: the view keeps still
		Scroll(-120);
		float x = Cam.transform.position.x;
		Run("wait 0.02");
		Assert.Equal(x, Cam.transform.position.x);
	}

	[Fact]
	public void W13_ThePhotoButtonWritesShowsAndSavesThePicture()
	{
		string path = Play.Fresh();
		Player.Start(2);
		Run("key Escape", "click Skip Button", "wait 2", "click Master Menu Button", "click Photo Button", "wait 1");

		byte[] png = File.ReadAllBytes(Path.Combine(path, "latestScreenshot.png"));
		// The file opens with the expected header; bytes 18 and 19 hold the low half of the PNG
		// width, 1280.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
		Assert.Equal(1280, (png[18] << 8) | png[19]);
		Assert.True(Shown("Screenshot Screen") && !Shown("Master Menu Button"));
		Assert.Equal(720, GameObject.Find("Screenshot").GetComponent<RawImage>().texture.height);
		Assert.True(Shown("Photo Hint"));
		// Slot 0 counts the photos taken.
		Assert.Equal(1, Data.globalMultiPurposeStorage[0]);

		// Saved into the gallery once; then only the share button of the saved picture is left
		Run("click Save Photo Button");
		// The save button hides after one save, so a second click fails.
		Assert.Equal("no active object Save Photo Button", Player.Run("click Save Photo Button"));
		Assert.Single(Directory.GetFiles(Path.Combine(path, "Screenshots"), "*.png"));
		Assert.True(Data.firstScreenshotTaken);

		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Run("click Share Saved Photo Button", "click Gallery Button");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("Screenshot shared", output.ToString());
		Assert.Contains("OpenURL: http://www.towergame.example/tower-challenge/", output.ToString());

		Run("click Close Button");
		// Closing returns to the master menu and time runs again.
		Assert.True(Shown("Master Menu Button") && Shown("Photo Button") && !Shown("Screenshot Screen"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheTwentyFifthPhotoUnlocksItsAchievement()
	{
		Play.Fresh();
		Player.Start(3);
		Run("wait 1", "click Master Menu Button");
		for (int i = 1; i <= 25; i++)
		{
			Assert.False(Achieved(5));
			// Close after each photo so the next Photo Button click can reach the button.
			Run("click Photo Button", "wait 0.1", "click Close Button");
		}
		Assert.Equal(25, Data.globalMultiPurposeStorage[0]);
		Assert.True(Achieved(5));
	}

	[Fact]
	public void W14_PhotoModeBuildsAndRemovesTheTowersOfReachedChapters()
	{
		StartInChapter2();
		// The load button appears only once photo mode is on.
		Assert.False(Shown("Master Photo Load Button"));
		Scroll(-1);
		Run("click Master Photo Load Button");
		Assert.True(Shown("Photo Load Screen"));
		Run("click Close Button");
		Transform chapter1 = GameObject.Find("Chapter 1 Photo Button").transform;
		// Chapter 1's button starts lower than chapter 2's; it rises while its tower is built.
		float lowered = chapter1.position.y;
		Assert.True(GameObject.Find("Chapter 2 Photo Button").transform.position.y > lowered);

		// The reached chapter 1 builds its stored tower and rises; a second click removes it
		Run("click Chapter 1 Photo Button", "wait 0.5");
		Assert.Equal(2, Blocks().Length);
		Assert.True(chapter1.position.y > lowered);
		Run("click Chapter 1 Photo Button", "wait 0.5");
		Assert.Empty(Blocks());
		Assert.Equal(lowered, chapter1.position.y);

		// The current chapter and unreached ones stay locked
		Run("click Chapter 2 Photo Button", "click Chapter 3 Photo Button", "wait 0.5");
		Assert.Empty(Blocks());

		// Leaving photo mode removes what was loaded
		Run("click Chapter 1 Photo Button", "wait 0.5");
		Assert.Equal(2, Blocks().Length);
		// One step in leaves photo mode and removes the loaded blocks and chapter buttons.
		Scroll(1);
		Run("wait 0.5");
		Assert.Empty(Blocks());
		Assert.False(Shown("Master Photo Load Button") || Shown("Chapter 1 Photo Button"));
	}
}

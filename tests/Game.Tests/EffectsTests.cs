/*
 * Drives world 2 through scripted player input (clicks, waits, drags and taps) and then checks
 * scene objects, component fields and the saved files. Each test calls Start first, so the helpers
 * and the Timer and Data lookups work on a freshly started scene. BuildToLine and UseUpFlags set
 * up the two shared situations: a stage ready to clear, and the deco offer after the flag limit is
 * reached. The static ad switches and event handlers are set inside try and reset in finally,
 * because they outlive a single test.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

// Worlds 1 and 2: ads and the deco offer (W15), achievements (W16), hazards and world effects (W17), debug buttons (W18)
public class EffectsTests
{
	/// <summary>
	/// This is the data folder from Play.Fresh in Start. The shop test reads the world 2 save file
	/// from it.
	/// </summary>
	static string data;

	// A first start of world 2 (scene 3): no tutorial in the way
	static void Start()
	{
		data = Play.Fresh();
		Player.Start(3);
	}

	/// <summary>
	/// Found again on each read, so after a restart it does not keep an object from an earlier
	/// scene.
	/// </summary>
	static TimerLogic Timer { get { return Find<TimerLogic>("Scripts"); } }
	static ConsistentDataHandler Data { get { return ConsistentDataHandler.consistentDataHandler; } }
	/// <summary>
	/// Counts only active objects whose names begin with the prefix, so clones with suffixed names
	/// also count. For example, two active "Splash…" objects and one inactive one give 2.
	/// </summary>
	static int Live(string prefix) { return Engine.sceneObjects.Count(o => o.activeInHierarchy && o.name.StartsWith(prefix)); }

	// A block on an energy leaf and one at the line: the stage clears
	static void BuildToLine()
	{
		Choose("Medium Block Button");
		// First throws if no item has bonusType 0, which fails the test right away.
		GameObject leaf = GameObject.FindGameObjectsWithTag("Bonus Item").First(i => i.GetComponent<BonusItem>().bonusType == 0);
		Tap(leaf.transform.position.x, leaf.transform.position.y);
		// The second tap is at x 0, at the height of the stage border.
		Tap(0f, Timer.GetStageBorderPosition().y);
	}

	// The only flag button, unlocked with one flag, placed: its limit is reached and the deco offer opens
	static AdvancedBuildingBlockButton UseUpFlags()
	{
		AdvancedBuildingBlockButton flag = Find<AdvancedBuildingBlockButton>("Small Flag Button");
		// Both fields are set before HandleMenuVisibility(true) is called, so that call sees the
		// unlocked button with a limit of one.
		flag.unlocked = true;
		flag.blockLimit = 1;
		flag.HandleMenuVisibility(true);
		Choose("Small Flag Button");
		Tap(-236f, 30f);
		// These two asserts guard the precondition that every deco-offer test relies on.
		Assert.True(flag.limitReached);
		Assert.NotNull(GameObject.Find("Deco Choice Menu"));
		return flag;
	}

	[Fact]
	public void W15_StageAdIsAskedAndTheGameGoesOn()
	{
		Start();
		Run("click Master Menu Button", "click Play Button", "wait 8");
		Assert.NotNull(GameObject.Find("Stage Failed Menu"));
		int displayed = 0;
		// Counts interstitial displays through the event. The handler is removed in finally so
		// that later tests do not count into it.
		Action<CBLocation> count = location => displayed++;
		Chartboost.didDisplayInterstitial += count;
		// The switch is static and shared by all tests, so it is reset even when the run throws.
		Chartboost.testAdReady = true;
		try
		{
			Run("click Try Again Button", "wait 1");
		}
		finally
		{
			Chartboost.testAdReady = false;
			Chartboost.didDisplayInterstitial -= count;
		}
		// The single Try Again click must have shown exactly one ad.
		Assert.Equal(1, displayed);
		Assert.Null(GameObject.Find("Stage Failed Menu"));
		Assert.Equal(1f, Time.timeScale);
		// The main menu may or may not be open after the retry. It is opened only when it is
		// closed, so the Play Button check holds either way.
		if (!Find<MasterMenuButton>("Master Menu Button").mainMenuDisplayed)
		{
			Run("click Master Menu Button");
		}
		Assert.True(Find<GUITexture>("Play Button").enabled);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void W15_NoDecoVideoEndsInTheSorryText(int firstAdPlatform)
	{
		Start();
		// Every case sets a different first platform, but no ad switch is set, so each case must
		// end in the sorry text.
		Data.firstAdPlatform = firstAdPlatform;
		AdvancedBuildingBlockButton flag = UseUpFlags();
		Run("click Watch Video Button");
		Assert.StartsWith("Sorry, there are no fitting\nvideo ads", Find<Text>("Deco Text").text);
		Assert.Null(GameObject.Find("Watch Video Button"));
		// No video finished, so no block was given back and the pause menu is not blocked.
		Assert.Equal(0, flag.blocksLeft);
		Assert.False(Timer.blockPauseMenu);
	}

	[Fact]
	public void W15_FinishedVideoGivesTheButtonOneBlock()
	{
		Start();
		Data.firstAdPlatform = 2;
		AdvancedBuildingBlockButton flag = UseUpFlags();
		Advertisement.testAdReady = true;
		try
		{
			Run("click Watch Video Button");
		}
		finally
		{
			Advertisement.testAdReady = false;
		}
		// The finished video raises blocksLeft from 0 to 1. The limit is lifted and the child
		// label reads "1".
		Assert.Equal(1, flag.blocksLeft);
		Assert.False(flag.limitReached);
		Assert.Equal("1", flag.GetComponentInChildren<GUIText>().text);
		Assert.NotNull(GameObject.Find("Watch Video Button"));	// the offer comes back for another video
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void W15_ShopButtonSavesAndOpensTheShop()
	{
		Start();
		UseUpFlags();
		string level = Path.Combine(data, "gameData2World2.dat");
		// The time before the click; a later write time shows the shop click saved the world 2
		// file.
		DateTime before = File.GetLastWriteTimeUtc(level);
		Run("click Shop Button");
		Assert.NotNull(GameObject.Find("Scripts").GetComponent<MainMenuLogic>());
		Assert.True(File.GetLastWriteTimeUtc(level) > before);
		Assert.NotNull(GameObject.Find("Shop Menu"));
	}

	[Fact]
	public void W16_AchievementAndScoreAreRememberedAcrossARestart()
	{
		Start();
		BuildToLine();
		Run("click Play Button", "wait 8", "click Continue Button");
		int points = WorldDataHandler.worldDataHandler.worldPoints;
		Assert.True(points > 0);
		// Storage slot 1 holds the blocks placed. BuildToLine places two.
		Assert.Equal(2, Data.globalMultiPurposeStorage[1]);	// blocks placed

		Player.Start(3);	// the same data folder: a new launch
		bool[] achievements = (bool[])Private("achievementsUnlocked");
		Assert.True(achievements[19]);	// world 2, first stage cleared
		Assert.Equal(1, achievements.Count(a => a));
		// Best score slot 1 must equal the points earned before the restart, so it was saved and
		// loaded again.
		Assert.Equal(points, ((int[])Private("bestScores"))[1]);
		Assert.False(Social.localUser.authenticated);	// nobody signed in: nothing reported
	}

	static object Private(string field)
	{
		// GetField gives null for an unknown name, and GetValue then throws a
		// NullReferenceException, failing the test.
		return typeof(ConsistentDataHandler).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Data);
	}

	[Theory]
	[InlineData(2, "ShootingStar")]
	[InlineData(3, "AcidDrop")]
	[InlineData(4, "Rock")]
	[InlineData(5, "Firefly")]
	public void W17_HazardsComeWithPlayAndGo(int dangerCode, string hazard)
	{
		Start();
		BuildToLine();
		// Set after building but before Play, so the code is in place when play begins.
		Timer.levelDangerCode = dangerCode;	// as stages 42, 81, 21 and 86 have it
		Run("click Play Button", "wait 1");
		Assert.True(Live(hazard) > 0);
		Run("wait 8");	// the result menu stops time; what is left goes once the game goes on
		// Hazards can spoil the stage, so either result menu may show; the test only needs the
		// game to go on.
		Run(GameObject.Find("Continue Button") != null ? "click Continue Button" : "click Try Again Button");
		// At most five clicks, so a screen that never closes cannot loop forever.
		for (int i = 0; i < 5 && GameObject.Find("Close Button") != null; i++)
		{
			Run("click Close Button");	// the screens that follow the first cleared stage
		}
		// Gives any remaining hazards six seconds to leave before the count must be 0.
		Run("wait 6");
		Assert.Equal(0, Live(hazard));
	}

	[Fact]
	public void W17_WindPushesZoneRemovesAndRefundsWaterSplashes()
	{
		Start();
		Choose("Medium Block Button");
		Tap(-236f, 20f);
		GameObject block = GameObject.FindGameObjectsWithTag("Active Building Block").Single();
		float x = block.transform.position.x;
		GameObject.Find("Wind Area 1").transform.position = block.transform.position;	// as a higher stage has it
		Run("click Play Button", "wait 1");
		// The wind must push the block more than 0.1 to the right within one second.
		Assert.True(block.transform.position.x > x + 0.1f, "wind");

		// A second Start gives a fresh scene for the zone and splash checks.
		Start();
		Choose("Medium Block Button");
		Tap(-236f, 20f);
		// One medium block placed leaves 5; removal by the zone must refund it back to 6.
		Assert.Equal(5, Find<AdvancedBuildingBlockButton>("Medium Block Button").blocksLeft);
		block = GameObject.FindGameObjectsWithTag("Active Building Block").Single();
		block.transform.position = new Vector3(-236f, -250f, 0f);	// fallen off the tower
		Run("wait 0.1");
		// With Unity's object equality, a destroyed block compares equal to null, so this checks
		// the block was destroyed.
		Assert.True(block == null, "zone");
		Assert.Equal(6, Find<AdvancedBuildingBlockButton>("Medium Block Button").blocksLeft);

		Tap(-280f, -21.5f);	// into the water surface
		Run("wait 0.1");
		Assert.True(Live("Splash") > 0, "splash");
		Assert.True(Find<SoundLogic>("Sound Logic").splashSource.isPlaying, "splash sound");
	}

	[Fact]
	public void W17_CloudsAnimationsGuiScaleParallaxAndLightningRun()
	{
		Start();
		float cloudsX = GameObject.Find("Clouds").transform.position.x;
		Run("wait 1");
		Assert.True(GameObject.Find("Clouds").transform.position.x > cloudsX);
		float speed = Find<Animator>("Waving Flag").speed;
		Assert.InRange(speed, 0.9f, 1.1f);
		// The y scale must be 0.05 times the 1280/720 screen ratio, which is about 0.0889, checked
		// to 4 decimals.
		Assert.Equal(0.05f * 1280f / 720f, GameObject.Find("Test Button").transform.localScale.y, 4);
		Transform hills = GameObject.Find("Parallax Background").transform.GetChild(1);
		float hillsX = hills.position.x;
		Run("drag 800 400 400 400");
		// The upper bound takes the camera's start as x -236, so it is the camera's own shift
		// minus 0.1.
		Assert.InRange(hills.position.x - hillsX, 0.1f, Camera.main.transform.position.x + 236f - 0.1f);	// parallax: slower than the camera

		BuildToLine();
		Run("click Play Button", "wait 2");
		Assert.True(Live("LightningSegment") > 0);
	}

	[Fact]
	public void W18_DebugButtonsFreezeBlocksAndChooseThePrefab()
	{
		Start();
		Choose("Standard Button");
		Tap(-236f, 20f);
		// The placed block must become fixed, with a kinematic body and a black sprite.
		Run("click Instant Lightning Button");
		GameObject first = GameObject.FindGameObjectsWithTag("Fixed Building Block").Single();
		Assert.True(first.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal(Color.black, first.GetComponentInChildren<SpriteRenderer>().color);

		Tap(-230f, 20f);
		// The second block must be fixed too, leaving two fixed blocks and no active one.
		Run("click Test Button");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Fixed Building Block").Length);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Active Building Block"));

		Run("click Basic Block Button");
		// The basic block choice must select a prefab whose name starts with HalfBlock.
		Assert.StartsWith("HalfBlock", Find<ObjectCreationLogic>("Scripts").activeBlockPrefab.name);
	}
}

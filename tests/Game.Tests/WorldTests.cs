using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Worlds 1 and 2 (scenes 2 and 3): jobs W1 to W8 and the rules they rest on
public class WorldTests
{
	string data;

	// A first start of world w (scene w + 1)
	void Start(int world)
	{
		data = Play.Fresh();
		// Scenes are numbered one above their world: world 2 is scene 3.
		Player.Start(world + 1);
	}

	// An x relative to the camera (world 2 lies at x -236)
	static float X(float dx)
	{
		// Offsets from the camera let the same numbers work in both worlds.
		return Camera.main.transform.position.x + dx;
	}

	static TimerLogic Timer { get { return Find<TimerLogic>("Scripts"); } }
	static WorldDataHandler World { get { return WorldDataHandler.worldDataHandler; } }
	static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	static string Count(string button) { return Find<AdvancedBuildingBlockButton>(button).GetComponentInChildren<GUIText>().text; }
	static float BorderY { get { return Timer.GetStageBorderPosition().y; } }

	// A tower for the current stage: a block over the lower edge of the picture of the energy leaf nearest the view, one touching the line above it
	// (lineOffset below it: a miss); without the leaf, the line block goes where no item is
	static void BuildToLine(bool onLeaf, float lineOffset)
	{
		Choose("Medium Block Button");
		float x = FreeX();
		if (onLeaf)
		{
			// First throws when no leaf exists, so onLeaf needs one in the world.
			GameObject leaf = Tagged("Bonus Item").Where(i => i.GetComponent<BonusItem>().bonusType == 0)
				.OrderBy(i => Mathf.Abs(i.transform.position.x - Camera.main.transform.position.x)).First();
			x = leaf.transform.position.x;
			// Half a unit under the sprite's lower edge, so the block lies below the leaf.
			Tap(x, leaf.GetComponent<SpriteRenderer>().bounds.min.y - 0.5f);
		}
		// An offset of 0 touches the line; a negative offset such as -10 stops short of it.
		Tap(x, BorderY + lineOffset);
	}

	// An x in view with no bonus item near it
	static float FreeX()
	{
		float x = Camera.main.transform.position.x;
		// Steps right in 4-unit strides until no item lies within 4 units of x.
		while (Tagged("Bonus Item").Any(i => Mathf.Abs(i.transform.position.x - x) < 4f))
		{
			x += 4f;
		}
		return x;
	}

	// Continue after a cleared stage, closing the information screens that follow it
	static void Continue()
	{
		Run("click Continue Button", "wait 1");
		// A loop, since more than one information screen may follow a stage.
		while (GameObject.Find("Close Button") != null)
		{
			Run("click Close Button", "wait 1");
		}
	}

	static string PlayStage()
	{
		// Eight seconds cover the countdown and the result check.
		Run("click Play Button", "wait 8");
		GameObject failed = GameObject.Find("Stage Failed Menu");
		// The reason sits in the first grandchild of the failed menu.
		return failed == null ? "cleared" : failed.transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
	}

	[Fact]
	public void W1_LevelStartsWithHudBorderItemsAndSaves()
	{
		Start(2);
		Assert.StartsWith("C 1, L 1/20\nP 0\nE x 0", Find<GUIText>("Info Display").text);
		// The line of stage 1 lies at y 15.
		Assert.Equal(15f, BorderY);
		Bounds line = Tagged("Stage Border")[0].GetComponent<Collider2D>().bounds;
		TouchReadyCamera touch = Camera.main.GetComponent<TouchReadyCamera>();
		Assert.True(line.min.x <= touch.leftCameraBorder && line.max.x >= touch.rightCameraBorder);	// the line spans world 2's view
		Assert.NotEmpty(Tagged("Bonus Item"));
		// A first start writes two save files for the world it opens.
		Assert.True(File.Exists(data + "/gameData1World2.dat"));
		Assert.True(File.Exists(data + "/gameData2World2.dat"));
		Assert.False(Timer.runBasicTutorial);
		Assert.Null(GameObject.Find("Danger Display"));

		Start(1);
		Assert.Equal("Tutorial - 1/3", Find<Text>("Tutorial Counter Text").text);
		Assert.True(File.Exists(data + "/gameData2World1.dat"));
	}

	[Fact]
	public void W2_BlockMenusOpenCloseAndPage()
	{
		Start(2);
		Run("click Master Menu Button", "click Menu Button", "wait 0.5");
		MenuButton menu = Find<MenuButton>("Menu Button");
		Assert.True(menu.menuDisplayed);
		Assert.True(Find<GUITexture>("Standard Button").enabled);
		Assert.Equal("1/2", Find<GUIText>("Page Text").text);
		Assert.False(Find<GUITexture>("Right Wedge Block Button").enabled);

		Run("click Block Page Button");
		Assert.Equal("2/2", Find<GUIText>("Page Text").text);
		Assert.True(Find<GUITexture>("Right Wedge Block Button").enabled);
		Assert.False(Find<GUITexture>("Standard Button").enabled);
		Run("click Block Page Button");
		Assert.Equal("1/2", Find<GUIText>("Page Text").text);

		Run("click Menu Button", "wait 0.5");
		Assert.False(menu.menuDisplayed);
		Assert.False(Find<GUITexture>("Standard Button").enabled);
		// The arrow text and the Lock texture stay until the button is first used.
		Assert.Equal("----->", Count("Medium Block Button"));	// the lock look until first used
		Assert.Equal("Lock", Find<GUITexture>("Medium Block Button").texture.name);

		// The bonus menu holds the bonus and deco buttons: none unlocked at the start
		Run("click Bonus Menu Button", "wait 0.5");
		Assert.Empty(Find<MenuButton>("Bonus Menu Button").buttonList);
	}

	[Fact]
	public void W3_BlocksPlacedAndDeletedByTapping()
	{
		Start(2);
		Choose("Medium Block Button");
		Tap(X(0.4f), 20f);
		GameObject block = Tagged("Active Building Block").Single();
		Assert.Equal("MediumBlock(Clone)", block.name);
		Assert.Equal(20f, block.transform.position.y, 1);
		// Each placed medium block takes one from the count: 6 to 5.
		Assert.Equal("5", Count("Medium Block Button"));

		Run("click MediumBlock(Clone)");
		Assert.Empty(Tagged("Active Building Block"));
		Assert.Equal("6", Count("Medium Block Button"));
	}

	[Fact]
	public void BlockLimitStopsPlacementAndUnlimitedButtonsDoNot()
	{
		Start(2);
		Choose("Large Pillar Button");
		Tap(X(0f), 20f);
		// The pillar's limit is one, so this second tap places nothing.
		Tap(X(10f), 20f);
		AdvancedBuildingBlockButton pillar = Find<AdvancedBuildingBlockButton>("Large Pillar Button");
		Assert.Single(Tagged("Active Building Block"));
		Assert.True(pillar.limitReached);
		Assert.Equal("0", Count("Large Pillar Button"));

		Choose("Standard Button");
		for (int i = 0; i < 3; i++)
		{
			Tap(X(-10f + 5f * i), 30f);
		}
		Assert.Equal(4, Tagged("Active Building Block").Length);
		Assert.Equal("∞", Count("Standard Button"));

		// Deleting a block gives its button's count back and lifts the limit
		Run("click LargePillar(Clone)");
		Assert.False(pillar.limitReached);
		// The refund restores exactly the one deleted pillar.
		Assert.Equal(1, pillar.blocksLeft);
	}

	[Fact]
	public void W4_UndoTakesBackPlacementAndDeletion()
	{
		Start(2);
		GUITexture undo = Find<GUITexture>("Undo Button");
		Choose("Medium Block Button");
		// The grey shade marks undo as having nothing to take back.
		Assert.Equal(new Color(0.125f, 0.125f, 0.125f, 1f), undo.color);
		Tap(X(0f), 20f);
		Tap(X(0f), 25f);
		Run("click Undo Button", "wait 0.2");
		Assert.Single(Tagged("Active Building Block"));
		Assert.Equal("5", Count("Medium Block Button"));

		Run("click MediumBlock(Clone)");
		Assert.Empty(Tagged("Active Building Block"));
		Run("click Undo Button", "wait 0.2");
		Assert.Single(Tagged("Active Building Block"));
		// Undoing a deletion brings the block back and takes its count again: 5, not 6.
		Assert.Equal("5", Count("Medium Block Button"));
	}

	[Fact]
	public void UndoRingKeepsTheLastStepsOnly()
	{
		Start(2);
		Choose("Standard Button");
		for (int i = 0; i < 12; i++)
		{
			Tap(X(-20f + 3.4f * i), 20f);
		}
		for (int i = 0; i < 12; i++)
		{
			Run("click Undo Button", "wait 0.1");
		}
		// Ten states are kept: the first undo stores the current one, so nine placements come back off
		Assert.Equal(3, Tagged("Active Building Block").Length);
		// The further undos do nothing once the kept states run out, and the button greys again.
		Assert.Equal(new Color(0.125f, 0.125f, 0.125f, 1f), Find<GUITexture>("Undo Button").color);
	}

	[Fact]
	public void W7_PlayClearsTheStageWhenTheTowerReachesTheLine()
	{
		Start(2);
		BuildToLine(true, 0f);
		Run("click Play Button", "wait 1");
		Assert.True(Find<GUIText>("Countdown").enabled);
		// One second into a three-second countdown it shows 2.
		Assert.Equal("2", Find<GUIText>("Countdown").text);	// world 2, chapter 1: three seconds
		Run("wait 7");

		Assert.Equal(2, World.currentStage);
		// The line moves up for the next stage.
		Assert.True(BorderY > 15f);
		Assert.True(GameObject.Find("Stage Cleared Menu").activeSelf);
		Assert.Equal(World.worldPoints.ToString(), GameObject.Find("Points Text").GetComponent<Text>().text);
		Assert.True(World.worldPoints >= 2500);
		GameObject[] fixedBlocks = Tagged("Fixed Building Block");
		// The leaf block and the line block both become fixed and turn black.
		Assert.Equal(2, fixedBlocks.Length);
		Assert.All(fixedBlocks, b => Assert.Equal(Color.black, b.GetComponentInChildren<SpriteRenderer>().color));

		Run("click Continue Button");
		Assert.Null(GameObject.Find("Stage Cleared Menu"));
		Assert.StartsWith("C 1, L 2/20", Find<GUIText>("Info Display").text);
	}

	[Fact]
	public void StageFailsWithTheReasonOfEachFailureCode()
	{
		Start(2);
		BuildToLine(false, 0f);
		// A tower without a leaf under it reaches the line but lacks energy.
		Assert.Equal("energy missing!", PlayStage());

		Start(2);
		BuildToLine(true, -10f);
		Assert.Equal("reach the line!", PlayStage());

		// A red roof entirely above the line is taken back and refunded; a needed roof left unplaced fails the stage too
		Start(2);
		AdvancedBuildingBlockButton roof = GiveRoof();
		BuildToLine(true, 0f);
		Choose("Medium Roof Button");
		Tap(FreeX(), BorderY + 5f);
		// The roof placed 5 units over the line has used the only one given.
		Assert.Equal(0, roof.blocksLeft);
		Assert.Equal("roof placed too high!", PlayStage());
		// The failed check refunds the roof: 0 back to 1.
		Assert.Equal(1, roof.blocksLeft);

		Start(2);
		GiveRoof();
		BuildToLine(true, 0f);
		Assert.Equal("roof missing!", PlayStage());
	}

	static AdvancedBuildingBlockButton GiveRoof()
	{
		AdvancedBuildingBlockButton roof = Find<AdvancedBuildingBlockButton>("Medium Roof Button");
		// One roof allowed, and shown in its menu, so the stage now needs it.
		roof.blockLimit = 1;
		roof.HandleMenuVisibility(true);
		return roof;
	}

	[Fact]
	public void W5_ColourPickerColoursFixedBlocksAndUndoRestores()
	{
		Start(2);
		BuildToLine(true, 0f);
		PlayStage();
		Continue();
		AdvancedBuildingBlockButton picker = Find<AdvancedBuildingBlockButton>("Color Picker Button");
		// Unlocked and given ten uses directly, without earning it.
		picker.unlocked = true;
		picker.blockLimit = 10;
		picker.HandleMenuVisibility(true);

		Choose("Color Picker Button");
		Assert.True(Timer.colorPickerActive);
		// A screen tap picks a colour and closes the picker.
		Run("tap 1000 400");
		Assert.False(Timer.colorPickerActive);
		Color chosen = Timer.chosenColor;
		Assert.NotEqual(Color.black, chosen);

		GameObject block = Tagged("Fixed Building Block")[0];
		Run("click " + block.name);
		Assert.Equal(chosen, block.GetComponentInChildren<SpriteRenderer>().color);
		// One colouring uses one of the ten: 9 left.
		Assert.Equal(9, picker.blocksLeft);

		Run("click Undo Button", "wait 0.1");
		Assert.Equal(Color.black, block.GetComponentInChildren<SpriteRenderer>().color);
	}

	[Fact]
	public void W6_DecorationsUnlockWithPointsAndArePlaced()
	{
		Start(2);
		// 4000 points before the stage, so the clear crosses the first deco limit; the next one is
		// 7500.
		World.worldPoints = 4000;
		BuildToLine(true, 0f);
		PlayStage();
		Continue();
		AdvancedBuildingBlockButton flag = Find<AdvancedBuildingBlockButton>("Small Flag Button");
		Assert.True(flag.unlocked);
		Assert.Equal(3, flag.blocksLeft);	// world 2 gives three flags
		Assert.Equal(7500, Timer.nextDecoPointLimit);
		Assert.Equal("Deco", flag.GetComponent<GUITexture>().texture.name);

		Choose("Small Flag Button");
		Tap(X(0f), 30f);
		GameObject deco = Tagged("New Decoration Block").Single();
		Assert.StartsWith("SmallFlagDeco", deco.name);
		Assert.Equal("2", Count("Small Flag Button"));
	}

	// A tutorial block button clicked, then n blocks spawned in rows of perRow from (x, y), dx apart, 1.7 between rows
	static void Spawn(string button, int n, int perRow, float x, float y, float dx)
	{
		Run("click " + button);
		for (int i = 0; i < n; i++)
		{
			// For i 7, perRow 5: column 2, row 1, so (x + 2dx, y + 1.7).
			Tap(x + dx * (i % perRow), y + 1.7f * (i / perRow));
		}
	}

	[Fact]
	public void W8_TutorialStepsThroughStagesOneAndTwoUntilPlayUnlocks()
	{
		Start(1);
		Run("click Master Menu Button", "wait 1", "click Menu Button", "wait 0.5");
		Text text = Timer.tutorialText.GetComponent<Text>();
		Spawn("Standard Button", 10, 5, -4f, 10f, 1.7f);	// two rows of basic blocks, clear of the HUD buttons
		Assert.Equal("spawn blocks until\nyou reach the line...", text.text);
		Spawn("Half Block Button", 10, 5, -4f, 13.4f, 1.7f);
		Assert.Equal("stabilize your tower\nwith short blocks...", text.text);
		// The tutorial step after stage 1's blocks are all spawned.
		Assert.Equal(24, Timer.currentTutorialStep);
		Assert.True(GameObject.Find("Play Arrow").activeSelf);
		Assert.False(Find<PlayButton>("Play Button").tutorialLock);

		Run("click Play Button", "wait 8", "key Escape", "wait 2");	// Continue is greyed in the tutorial; the back key goes on
		Assert.Equal("Tutorial - 2/3", Find<Text>("Tutorial Counter Text").text);
		Tap(-0.85f, 13.4f);	// two fixed short blocks deleted
		Tap(-0.85f, 15.1f);
		Spawn("Standard Button", 8, 4, -4f, 17f, 1.7f);
		Assert.Equal("now you can anchor\nnew blocks in the\nfixed part...", text.text);
		Spawn("Medium Pillar Button", 4, 4, -4f, 20.5f, 2f);
		Spawn("Standard Button", 6, 3, -4f, 22.3f, 1.7f);
		Spawn("Half Block Button", 4, 2, 1f, 22.3f, 1.7f);
		// The step reached after stage 2's tower; play stays unlocked.
		Assert.Equal(59, Timer.currentTutorialStep);
		Assert.False(Find<PlayButton>("Play Button").tutorialLock);
	}
}

/*
 * Plays worlds 1 and 2 (scenes 2 and 3) through a scripted player and the static Play helpers Run,
 * Choose, Tap and OnCommaLocale. The helpers build on each other: Start loads a scene fresh and in
 * scene 2 skips the tutorial, Build places standard blocks, PlayStage presses Play and waits 8 s
 * for the cleared or failed menu, and FailAgain and Continue lead on from those menus. Several
 * tests set World.currentStage or a TimerLogic flag directly to reach a late stage without
 * clearing the ones before it. Save slots, auto saves and the strings a tower is saved as are
 * checked by reading files in Application.persistentDataPath and by comparing the strings before a
 * save and after a load.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Worlds 1 and 2: the in-game menus, savegames and chapters (jobs W9 to W11) as a player types them,
// then what they rest on: the menu chain after a menu closes, the save-then-load round trip of a tower
public class MenuTests
{
	static WorldDataHandler World { get { return WorldDataHandler.worldDataHandler; } }

	static TimerLogic Timer { get { return GameObject.Find("Scripts").GetComponent<TimerLogic>(); } }

	static ConsistentDataHandler Data { get { return ConsistentDataHandler.consistentDataHandler; } }

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	static string Picture(string name) { return GameObject.Find(name).GetComponent<RawImage>().texture.name; }

	/// <summary>
	/// Defaults to the active blocks the player places; pass another tag for fixed or decoration
	/// blocks.
	/// </summary>
	static GameObject[] Blocks(string tag = "Active Building Block") { return GameObject.FindGameObjectsWithTag(tag); }

	// A first start of world 1 (scene 2, the tutorial skipped) or world 2 (scene 3)
	static void Start(int scene = 2)
	{
		Play.Fresh();
		Player.Start(scene);
		// A first start of world 1 opens with the skip menu, as W9 shows; Escape and Skip leave
		// the tutorial.
		if (scene == 2)
		{
			Run("key Escape", "click Skip Button");
		}
	}

	// Standard blocks on each bonus item and one touching the line (reach), or one low block
	static void Build(bool reach)
	{
		// The standard block is chosen first, so every tap below places a standard block.
		Choose("Standard Button");
		if (!reach)
		{
			// A single low block on the left, which reaches nothing.
			Tap(new Vector3(-8f, 2f, 0f));
			return;
		}
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Bonus Item"))
		{
			Vector3 at = item.transform.position;
			// A block within 0.9 units on both axes counts as already standing on the item.
			if (!Blocks().Any(b => Mathf.Abs(b.transform.position.x - at.x) < 0.9f && Mathf.Abs(b.transform.position.y - at.y) < 0.9f))
			{
				Tap(at);	// not on a block placed already (a tap on it would delete it)
			}
		}
		// The last block goes 6 units to the right of the point GetStageBorderPosition returns, at
		// the same height.
		Tap(Timer.GetStageBorderPosition() + new Vector3(6f, 0f, 0f));
	}

	// Build, Play, and the stage cleared (reach) or failed menu
	static void PlayStage(bool reach)
	{
		Build(reach);
		// 8 s of game time lets the simulation end and its menu open.
		Run("click Play Button", "wait 8");
		Assert.True(Shown(reach ? "Stage Cleared Menu" : "Stage Failed Menu"));
	}

	// The stage failed again after a retry (the last simulation ends 1.5 s after its menu closes)
	static void FailAgain()
	{
		Run("click Try Again Button", "wait 2", "click Master Menu Button", "click Play Button", "wait 8");
	}

	// Continue from the cleared menu and close the information screens that follow
	static void Continue()
	{
		// Continue may be followed by any number of information screens, which CloseScreens
		// clears.
		Run("click Continue Button");
		CloseScreens();
	}

	static void CloseScreens()
	{
		// Clicks Close as long as any object named "Close Button" is active, so it ends only when
		// no such screen is left.
		while (Shown("Close Button"))
		{
			Run("click Close Button");
		}
	}

	[Fact]
	public void W9_EscapeAndMenuKeyPauseResumeAndLeave()
	{
		Play.Fresh();
		Player.Start(2);
		Run("key Escape");
		Assert.True(Shown("Skip Menu"));
		Run("click Skip Button");
		// Skip turns off the basic tutorial and closes the skip menu.
		Assert.False(Timer.runBasicTutorial);
		Assert.False(Shown("Skip Menu"));

		Run("key Escape");
		Assert.True(Shown("Pause Menu"));
		// The pause menu stops time; Resume sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Run("click Resume Button");
		Assert.False(Shown("Pause Menu"));
		Assert.Equal(1f, Time.timeScale);
		Run("key Menu");
		Assert.True(Shown("Pause Menu"));
		Run("key Escape");
		Assert.False(Shown("Pause Menu"));
		// The closed menu is inactive, so a click on it reports "no active object" with its name.
		Assert.Equal("no active object Pause Menu", Player.Run("click Pause Menu"));

		Run("key Escape", "click Main Menu Button");
		Assert.True(Shown("Worlds Button"));
	}

	[Fact]
	public void ResetLevelGoesBackToTheLevelStartAndResetWorldToTheTutorial()
	{
		Start();
		Build(false);
		// Build(false) places exactly one block.
		Assert.Single(Blocks());
		// Reset level removes the placed block and closes the pause menu.
		Run("key Escape", "click Reset Level Button", "wait 0.5");
		Assert.Empty(Blocks());
		Assert.False(Shown("Pause Menu"));

		PlayStage(true);
		Continue();
		// Clearing stage 1 and continuing moves to stage 2.
		Assert.Equal(2, World.currentStage);
		Run("key Escape", "click Reset World Button", "wait 0.5");
		// Reset world goes back to stage 1, removes the fixed blocks and turns the basic tutorial
		// back on at its first of three stages.
		Assert.Equal(1, World.currentStage);
		Assert.Empty(Blocks("Fixed Building Block"));
		Assert.True(Timer.runBasicTutorial);
		Assert.Equal("Tutorial - 1/3", TextOf("Tutorial Counter Text"));
	}

	[Fact]
	public void ClearedMenuShowsPointsInfoAndLookModeThenTheNextScreens()
	{
		Start();
		PlayStage(true);
		string points = TextOf("Points Text");
		Run("click Points Info Button");
		Assert.True(Shown("Points Menu"));
		// The points menu shows the same points as the cleared menu.
		Assert.Equal(points, TextOf("World Points Text"));
		Run("click Close Button");
		Assert.True(Shown("Stage Cleared Menu"));

		// Look hides the menu background and renames the button to "Menu"; Escape leaves look mode
		// and names it "Look" again.
		Run("click Look Button");
		Assert.False(Shown("Stage Cleared Background"));
		Assert.Equal("Menu", TextOf("Look Button Text"));
		Run("key Escape");
		Assert.True(Shown("Stage Cleared Background"));
		Assert.Equal("Look", TextOf("Look Button Text"));

		// World 1 after stage 1: the bonus item screen, then the symbol screen, then the game
		Run("click Continue Button");
		Assert.True(Shown("Bonus Item Screen"));
		Run("click Close Button");
		Assert.True(Shown("Symbol Screen"));
		Run("click Close Button");
		Assert.False(Shown("Symbol Screen"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FailedMenuRetriesFromPlayAndOpensTipsAndExamples()
	{
		Start();
		PlayStage(false);
		// One low block fails the stage for missing energy.
		Assert.Equal("energy missing!", TextOf("Failure Reason"));
		// Playing the stage writes slot 3 of world 1, which Try Again rebuilds the tower from.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gameData3World1.dat")));
		GameObject before = Blocks()[0];
		Run("click Try Again Button", "wait 0.5");
		Assert.False(Shown("Stage Failed Menu"));
		Assert.True(before == null);	// rebuilt from slot 3
		Assert.Equal(before.transform.position, Assert.Single(Blocks()).transform.position);

		Run("wait 1.5", "click Master Menu Button", "click Play Button", "wait 8", "click Tips Button");
		Assert.True(Shown("Tips Menu"));
		// Next shows another tip and Previous brings the first one back.
		string tip = TextOf("Tip Text");
		Run("click Next Tip Button");
		Assert.NotEqual(tip, TextOf("Tip Text"));
		Run("click Previous Tip Button");
		Assert.Equal(tip, TextOf("Tip Text"));
		// Try Again in the tips menu closes it and returns to the failed menu.
		Run("click Try Again Button");
		Assert.True(Shown("Stage Failed Menu"));

		// 29 example pages, wrapping both ways; closing goes back to the failed menu
		Run("click Examples Button");
		Assert.Equal("Example1", Picture("Example Picture"));
		Run("click Next Example Button");
		Assert.Equal("Example2", Picture("Example Picture"));
		// From page 2 two Previous clicks wrap past page 1 to page 29.
		Run("click Previous Example Button", "click Previous Example Button");
		Assert.Equal("Example29", Picture("Example Picture"));
		string last = TextOf("Example Text");
		// 29 Next clicks go once round all pages and end on page 29 with the same text.
		for (int i = 0; i < 29; i++)
		{
			Run("click Next Example Button");
		}
		Assert.Equal("Example29", Picture("Example Picture"));
		Assert.Equal(last, TextOf("Example Text"));
		Run("click Close Button");
		Assert.True(Shown("Stage Failed Menu"));
	}

	[Fact]
	public void ThirdFailureInWorld1OpensTheTips()
	{
		Start();
		PlayStage(false);
		FailAgain();
		// The second failure opens no tips; the third does.
		Assert.False(Shown("Tips Menu"));
		FailAgain();
		Assert.True(Shown("Tips Menu"));
		Assert.False(Shown("Previous Tip Button"));
		// Slot 4 counts the failures, here 3.
		Assert.Equal(3, Data.globalMultiPurposeStorage[4]);
		Run("click Try Again Button");
		Assert.True(Shown("Stage Failed Menu"));
	}

	[Fact]
	public void RatingQuestionsComeAfterStage15()
	{
		Start();
		World.currentStage = 14;	// as if 13 stages were cleared
		PlayStage(true);
		Run("click Continue Button");
		Assert.True(Shown("Rating Menu"));
		Run("click Yes Button");
		// The first Yes sets the state to 2 and keeps the menu open for a second question; the
		// second Yes sets 3 and closes it.
		Assert.Equal(2, Data.ratingQuestionState);
		Assert.True(Shown("Rating Menu"));
		Run("click Yes Button");
		Assert.Equal(3, Data.ratingQuestionState);
		Assert.False(Shown("Rating Menu"));
	}

	[Fact]
	public void TutorialCompletedMenuFollowsTheLastTutorialStage()
	{
		Start();
		World.currentStage = 3;	// as PlayButton leaves it on the tutorial's last stage
		Timer.useTutorialClosingSequence = true;
		PlayStage(true);
		// After the last tutorial stage Continue cannot be pressed; Escape opens the tutorial
		// completed menu instead.
		Assert.False(GameObject.Find("Continue Button").GetComponent<Button>().interactable);
		Run("key Escape");
		Assert.True(Shown("Tutorial Completed Menu"));
		Run("click Examples Button");
		Assert.True(Shown("Example Menu"));
		Run("click Close Button");
		Assert.True(Shown("Tutorial Completed Menu"));
		Run("click Continue Button");
		Assert.False(Shown("Tutorial Completed Menu"));
		// Continuing there ends the closing sequence.
		Assert.False(Timer.useTutorialClosingSequence);
	}

	[Fact]
	public void W10_SaveToASlotAndLoadItBack()
	{
		Start();
		Build(false);
		Run("key Escape", "click Save Button");
		Assert.True(Shown("Savegame Menu"));
		Run("click Save Slot 1");
		// Slot 1 of world 1 is written to its own file, gameData4World1.dat.
		string file = Path.Combine(Application.persistentDataPath, "gameData4World1.dat");
		Assert.DoesNotContain("PersistentData", Encoding.ASCII.GetString(File.ReadAllBytes(file)));	// encrypted
		// The slot label is the save time as day.month.year and hour:minute on two lines, and the
		// same label is kept in the shared data.
		string label = System.DateTime.Now.ToString("dd.MM.yy\nHH:mm");
		Assert.Equal(label, GameObject.Find("Save Slot 1").GetComponentInChildren<Text>().text);
		Assert.Equal(label, Data.savegameLabelsWorld1[0]);
		Run("click Close Button", "click Resume Button");

		Tap(new Vector3(8f, 2f, 0f));
		// A second block is added after the save, so the load has something to undo.
		Assert.Equal(2, Blocks().Length);
		Run("key Escape", "click Load Button", "click Load Slot 2");	// an empty slot: nothing happens
		Assert.True(Shown("Loading Menu"));
		Assert.Equal(label, GameObject.Find("Load Slot 1").GetComponentInChildren<Text>().text);
		Run("click Load Slot 1", "wait 1");
		Assert.False(Shown("Loading Menu"));
		// Loading slot 1 brings back the one block saved there.
		Assert.Single(Blocks());

		// On a device with a decimal comma the tower comes back where it stood
		Vector3 saved = Blocks()[0].transform.position;
		// The whole save and load runs under a culture with a decimal comma; the block must come
		// back at the exact same position.
		OnCommaLocale(() => Run("key Escape", "click Save Button", "click Save Slot 1", "click Close Button", "click Resume Button",
			"key Escape", "click Load Button", "click Load Slot 1", "wait 1"));
		Assert.Equal(saved, Blocks()[0].transform.position);
	}

	[Fact]
	public void SavingToASlotBringsTheLevelBackOnTheNextStart()
	{
		Start();
		PlayStage(true);
		Continue();
		Build(false);
		Run("key Escape", "click Save Button", "click Save Slot 2", "click Close Button", "click Resume Button");
		// Saving to a slot also writes the auto save, which the next start of scene 2 loads.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "autoSaveWorld1.dat")));

		// No Play.Fresh here, so the restart finds the auto save: stage 2, the placed block, the
		// fixed tower of stage 1 and no tutorial.
		Player.Start(2);
		Run("wait 1");
		Assert.Equal(2, World.currentStage);
		Assert.Single(Blocks());
		Assert.NotEmpty(Blocks("Fixed Building Block"));
		Assert.False(Timer.runBasicTutorial);
	}

	[Fact]
	public void TowerAndMenuButtonStringsRoundTripThroughASlot()
	{
		// World 2, scene 3, which has no tutorial to skip.
		Start(3);
		PlayStage(true);
		Continue();
		Build(true);
		ObjectCreationLogic creation = GameObject.Find("Scripts").GetComponent<ObjectCreationLogic>();
		// The list is filled with fixed blocks first, then active ones; both strings are built
		// from it in that order.
		World.completeBuildingBlockList.Clear();
		World.completeBuildingBlockList.AddRange(Blocks("Fixed Building Block"));
		World.completeBuildingBlockList.AddRange(Blocks());
		string blocks = World.BuildingBlocksToString();
		string buttons = World.MenuButtonsToString(creation.buttonList);
		Assert.Contains("StandardBlock(Clone),Fixed Building Block,", blocks);
		Assert.Contains("StandardBlock(Clone),Active Building Block,", blocks);
		// The standard button's saved fields come first in the button string.
		Assert.StartsWith("Standard Button,0,0,False,True,True,", buttons);

		Run("key Escape", "click Save Button", "click Save Slot 3", "click Close Button", "click Resume Button");
		// Reset level empties the tower before the slot is loaded, and any screens the reset opens
		// are closed.
		Run("key Escape", "click Reset Level Button", "wait 0.5");
		CloseScreens();
		Assert.Empty(Blocks());
		Run("key Escape", "click Load Button", "click Load Slot 3", "wait 1");
		World.completeBuildingBlockList.Clear();
		World.completeBuildingBlockList.AddRange(Blocks("Fixed Building Block"));
		World.completeBuildingBlockList.AddRange(Blocks());
		// "(Clone)" is removed from both strings, so only a difference in that suffix is ignored.
		Assert.Equal(blocks.Replace("(Clone)", ""), World.BuildingBlocksToString().Replace("(Clone)", ""));
		// The menu buttons must come back with exactly the same fields.
		Assert.Equal(buttons, World.MenuButtonsToString(creation.buttonList));
	}

	[Fact]
	public void W11_Stage20OpensTheChapterChoiceAndTheSwitchRebuildsChapter1()
	{
		Start();
		World.currentStage = 20;	// as if 19 stages were cleared
		PlayStage(true);
		// Points of chapter 1 are kept, to check that the reset takes them back.
		int chapter1Points = World.worldPoints;
		Run("click Continue Button");
		Assert.True(Shown("Chapter Menu"));
		Run("click Next Chapter Button");
		Assert.True(Shown("Danger Screen"));
		Run("click Close Button");
		Assert.Equal("Chapter Two", TextOf("Headline Title"));
		Assert.Equal(2, World.currentChapter);
		// Chapter two starts at stage 21 with no fixed blocks.
		Assert.Equal(21, World.currentStage);
		Assert.Empty(Blocks("Fixed Building Block"));

		Run("key Escape", "click Switch Chapter Button");
		Assert.True(Shown("Chapter Switch Menu"));
		// Chapter 3 is not reached yet, so its button cannot be pressed.
		Assert.False(GameObject.Find("Chapter 3").GetComponent<Button>().interactable);
		// Switching back to chapter 1 rebuilds its fixed tower within 2 s.
		Run("click Chapter 1", "wait 2");
		Assert.Equal(1, World.currentChapter);
		Assert.NotEmpty(Blocks("Fixed Building Block"));

		// Reset chapter takes its points back
		Run("key Escape", "click Reset Chapter Button", "wait 0.5");
		// The chapter had points, and after the reset they are 0 and the stage is 1.
		Assert.True(chapter1Points > 0);
		Assert.Equal(0, World.worldPoints);
		Assert.Equal(1, World.currentStage);
	}
}

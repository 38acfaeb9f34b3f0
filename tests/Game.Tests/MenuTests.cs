using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Worlds 1 and 2, the in-game menus, savegames and chapters: jobs W9 to W11 as a player types them, then the rules they rest on
public class MenuTests
{
	static WorldDataHandler World { get { return WorldDataHandler.worldDataHandler; } }

	static TimerLogic Timer { get { return GameObject.Find("Scripts").GetComponent<TimerLogic>(); } }

	static InGameMenuLogic Menus { get { return GameObject.Find("Scripts").GetComponent<InGameMenuLogic>(); } }

	static ConsistentDataHandler Data { get { return ConsistentDataHandler.consistentDataHandler; } }

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	static GameObject[] Blocks(string tag = "Active Building Block") { return GameObject.FindGameObjectsWithTag(tag); }

	// Each command must run without an error line
	static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.Equal("", Player.Run(command));
		}
	}

	// World 1 (scene 2) or 2 (scene 3), the tutorial skipped in world 1
	static void Start(int scene = 2)
	{
		Play.Fresh();
		Player.Start(scene);
		if (scene == 2)
		{
			Run("key Escape", "click Skip Button");
		}
	}

	static void Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	// Standard blocks: on each bonus item and up to the line (reach), or one low block
	static void Build(bool reach)
	{
		if (!Shown("Standard Button"))
		{
			Run("click Master Menu Button", "click Menu Button", "wait 0.5");
		}
		Run("click Standard Button");
		if (!reach)
		{
			Tap(new Vector3(-8f, 2f, 0f));
			return;
		}
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Bonus Item"))
		{
			Tap(item.transform.position);
		}
		Tap(Timer.GetStageBorderPosition() + new Vector3(6f, 0f, 0f));
	}

	// Continue from the cleared menu, closing the information screens that follow
	static void Continue()
	{
		Run("click Continue Button");
		CloseScreens();
	}

	static void CloseScreens()
	{
		while (Shown("Close Button"))
		{
			Run("click Close Button");
		}
	}

	// Build, Play, and wait for the stage cleared (reach) or failed menu
	static void PlayStage(bool reach)
	{
		Build(reach);
		Run("click Play Button", "wait 8");
		Assert.True(Shown(reach ? "Stage Cleared Menu" : "Stage Failed Menu"));
	}

	[Fact]
	public void W9_EscapePausesAndResumes()
	{
		Play.Fresh();
		Player.Start(2);
		Run("key Escape");
		Assert.True(Shown("Skip Menu"));
		Run("click Skip Button");
		Assert.False(Timer.runBasicTutorial);
		Assert.False(Shown("Skip Menu"));

		Run("key Escape");
		Assert.True(Shown("Pause Menu"));
		Assert.Equal(0f, Time.timeScale);
		Run("click Resume Button");
		Assert.False(Shown("Pause Menu"));
		Assert.Equal(1f, Time.timeScale);
		Run("key Menu");
		Assert.True(Shown("Pause Menu"));
		Run("key Escape");
		Assert.False(Shown("Pause Menu"));
		Assert.Equal("no active object Pause Menu", Player.Run("click Pause Menu"));

		Run("key Escape", "click Main Menu Button");
		Assert.True(Shown("Worlds Button"));
	}

	[Fact]
	public void W9_ResetLevelAndResetWorld()
	{
		Start();
		Build(false);
		Assert.Single(Blocks());
		Run("key Escape", "click Reset Level Button", "wait 0.5");
		Assert.Empty(Blocks());
		Assert.False(Shown("Pause Menu"));

		PlayStage(true);
		Continue();
		Assert.Equal(2, World.currentStage);
		Run("key Escape", "click Reset World Button", "wait 0.5");
		Assert.Equal(1, World.currentStage);
		Assert.Empty(Blocks("Fixed Building Block"));
		Assert.True(Timer.runBasicTutorial);
		Assert.Equal("Tutorial - 1/3", TextOf("Tutorial Counter Text"));
	}

	[Fact]
	public void W9_ClearedMenuPointsInfoLookAndNextScreens()
	{
		Start();
		PlayStage(true);
		string points = TextOf("Points Text");
		Run("click Points Info Button");
		Assert.True(Shown("Points Menu"));
		Assert.Equal(points, TextOf("World Points Text"));
		Run("click Close Button");
		Assert.True(Shown("Stage Cleared Menu"));

		Run("click Look Button");
		Assert.False(Shown("Stage Cleared Background"));
		Assert.Equal("Menu", TextOf("Look Button Text"));
		Run("key Escape");
		Assert.True(Shown("Stage Cleared Background"));
		Assert.Equal("Look", TextOf("Look Button Text"));

		// World 1 after stage 1: the bonus item screen, then the symbol screen
		Run("click Continue Button");
		Assert.True(Shown("Bonus Item Screen"));
		Run("click Close Button");
		Assert.True(Shown("Symbol Screen"));
		Run("click Close Button");
		Assert.False(Shown("Symbol Screen"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void W9_FailedMenuRetryTipsAndExamples()
	{
		Start();
		PlayStage(false);
		Assert.Equal("energy missing!", TextOf("Failure Reason"));
		GameObject before = Blocks()[0];
		Run("click Try Again Button", "wait 0.5");
		Assert.False(Shown("Stage Failed Menu"));
		Assert.True(before == null);
		Assert.Single(Blocks());
		Assert.Equal(before.transform.position, Blocks()[0].transform.position);

		Run("wait 1.5", "click Master Menu Button", "click Play Button", "wait 8", "click Tips Button");
		Assert.True(Shown("Tips Menu"));
		string tip = TextOf("Tip Text");
		Run("click Next Tip Button");
		Assert.NotEqual(tip, TextOf("Tip Text"));
		Run("click Previous Tip Button");
		Assert.Equal(tip, TextOf("Tip Text"));
		Run("click Try Again Button");
		Assert.True(Shown("Stage Failed Menu"));

		Run("click Examples Button");
		Assert.True(Shown("Example Menu"));
		Assert.Equal("Example1", GameObject.Find("Example Picture").GetComponent<RawImage>().texture.name);
		string first = TextOf("Example Text");
		Run("click Next Example Button");
		Assert.Equal("Example2", GameObject.Find("Example Picture").GetComponent<RawImage>().texture.name);
		Run("click Previous Example Button", "click Previous Example Button");
		Assert.Equal("Example29", GameObject.Find("Example Picture").GetComponent<RawImage>().texture.name);
		for (int i = 0; i < 28; i++)
		{
			Run("click Next Example Button");
		}
		Assert.Equal("Example28", GameObject.Find("Example Picture").GetComponent<RawImage>().texture.name);
		Run("click Close Button");
		Assert.True(Shown("Stage Failed Menu"));
	}

	[Fact]
	public void W9_ThirdFailureInWorld1OpensTheTips()
	{
		Start();
		PlayStage(false);
		Run("click Try Again Button", "wait 2", "click Master Menu Button", "click Play Button", "wait 8");
		Assert.False(Shown("Tips Menu"));
		Run("click Try Again Button", "wait 2", "click Master Menu Button", "click Play Button", "wait 8");
		Assert.True(Shown("Tips Menu"));
		Assert.Equal(3, Data.globalMultiPurposeStorage[4]);
		Run("click Try Again Button");
		Assert.True(Shown("Stage Failed Menu"));
	}

	[Fact]
	public void W9_RatingQuestionsAfterStage14()
	{
		Start();
		World.currentStage = 14;
		PlayStage(true);
		Run("click Continue Button");
		Assert.True(Shown("Rating Menu"));
		Run("click Yes Button");
		Assert.Equal(2, Data.ratingQuestionState);
		Assert.True(Shown("Rating Menu"));
		Run("click Yes Button");
		Assert.Equal(3, Data.ratingQuestionState);
		Assert.False(Shown("Rating Menu"));
	}

	[Fact]
	public void W9_TutorialCompletedMenu()
	{
		Start();
		World.currentStage = 3;
		Timer.useTutorialClosingSequence = true;
		PlayStage(true);
		Assert.False(GameObject.Find("Continue Button").GetComponent<Button>().interactable);
		Run("key Escape");
		Assert.True(Shown("Tutorial Completed Menu"));
		Run("click Examples Button");
		Assert.True(Shown("Example Menu"));
		Run("click Close Button");
		Assert.True(Shown("Tutorial Completed Menu"));
		Run("click Continue Button");
		Assert.False(Shown("Tutorial Completed Menu"));
	}

	[Fact]
	public void W10_SaveToASlotAndLoadItBack()
	{
		Start();
		Build(false);
		Run("key Escape", "click Save Button");
		Assert.True(Shown("Savegame Menu"));
		Run("click Save Slot 1");
		string file = Path.Combine(Application.persistentDataPath, "gameData4World1.dat");
		Assert.True(File.Exists(file));
		Assert.NotEqual(0, File.ReadAllBytes(file)[0]);	// encrypted, not a BinaryFormatter header
		string label = System.DateTime.Now.ToString("dd.MM.yy\nHH:mm");
		Assert.Equal(label, GameObject.Find("Save Slot 1").GetComponentInChildren<Text>().text);
		Assert.Equal(label, Data.savegameLabelsWorld1[0]);
		Run("click Close Button", "click Resume Button");

		Tap(new Vector3(8f, 2f, 0f));
		Assert.Equal(2, Blocks().Length);
		Run("key Escape", "click Load Button", "click Load Slot 2");
		Assert.True(Shown("Loading Menu"));
		Assert.Equal(label, GameObject.Find("Load Slot 1").GetComponentInChildren<Text>().text);
		Run("click Load Slot 1", "wait 1");
		Assert.False(Shown("Loading Menu"));
		Assert.Single(Blocks());
	}

	[Fact]
	public void W10_AutosaveBringsTheLevelBack()
	{
		Start();
		PlayStage(true);
		Continue();
		Build(false);
		Run("key Escape", "click Save Button", "click Save Slot 2", "click Close Button", "click Resume Button");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "autoSaveWorld1.dat")));

		Player.Start(2);
		Run("wait 1");
		Assert.Equal(2, World.currentStage);
		Assert.Single(Blocks());
		Assert.NotEmpty(Blocks("Fixed Building Block"));
		Assert.False(Timer.runBasicTutorial);
	}

	[Fact]
	public void W10_TowerAndMenuButtonsRoundTrip()
	{
		Start(3);
		PlayStage(true);
		Continue();
		Build(true);
		World.completeBuildingBlockList.Clear();
		World.completeBuildingBlockList.AddRange(Blocks("Fixed Building Block"));
		World.completeBuildingBlockList.AddRange(Blocks());
		string blocks = World.BuildingBlocksToString();
		string buttons = World.MenuButtonsToString(GameObject.Find("Scripts").GetComponent<ObjectCreationLogic>().buttonList);
		Assert.Contains("StandardBlock(Clone),Fixed Building Block,", blocks);
		Assert.Contains("Standard Button,", buttons);

		Run("key Escape", "click Save Button", "click Save Slot 3", "click Close Button", "click Resume Button");
		Run("key Escape", "click Reset Level Button", "wait 0.5");
		CloseScreens();
		Assert.Empty(Blocks());
		Run("key Escape", "click Load Button", "click Load Slot 3", "wait 1");
		World.completeBuildingBlockList.Clear();
		World.completeBuildingBlockList.AddRange(Blocks("Fixed Building Block"));
		World.completeBuildingBlockList.AddRange(Blocks());
		Assert.Equal(blocks.Replace("(Clone)", ""), World.BuildingBlocksToString().Replace("(Clone)", ""));
		Assert.Equal(buttons, World.MenuButtonsToString(GameObject.Find("Scripts").GetComponent<ObjectCreationLogic>().buttonList));
	}

	[Fact]
	public void W11_Stage20OpensTheChapterChoiceAndChapter2()
	{
		Start();
		World.currentStage = 20;
		PlayStage(true);
		int chapter1Points = World.worldPoints;
		Run("click Continue Button");
		Assert.True(Shown("Chapter Menu"));
		Run("click Next Chapter Button");
		Assert.True(Shown("Danger Screen"));
		Run("click Close Button");
		Assert.Equal("Chapter Two", TextOf("Headline Title"));
		Assert.Equal(2, World.currentChapter);
		Assert.Equal(21, World.currentStage);
		Assert.Empty(Blocks("Fixed Building Block"));

		// Back to chapter 1: its tower is rebuilt
		Run("key Escape", "click Switch Chapter Button");
		Assert.True(Shown("Chapter Switch Menu"));
		Assert.False(GameObject.Find("Chapter 3").GetComponent<Button>().interactable);
		Run("click Chapter 1", "wait 2");
		Assert.Equal(1, World.currentChapter);
		Assert.NotEmpty(Blocks("Fixed Building Block"));

		// Reset chapter takes its points back
		Run("key Escape", "click Reset Chapter Button", "wait 0.5");
		Assert.True(chapter1Points > 0);
		Assert.Equal(0, World.worldPoints);
		Assert.Equal(1, World.currentStage);
	}
}

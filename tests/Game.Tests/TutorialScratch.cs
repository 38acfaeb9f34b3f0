using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// throwaway: plays the whole world-1 tutorial
public class TutorialScratch
{
	readonly ITestOutputHelper o;
	public TutorialScratch(ITestOutputHelper o) { this.o = o; }

	static void Run(params string[] lines) { foreach (string l in lines) { Assert.Equal("", Player.Run(l)); } }
	static void Tap(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}
	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	static TimerLogic Timer { get { return Find<TimerLogic>("Scripts"); } }

	void Log(string at)
	{
		TimerLogic t = Timer;
		GameObject text = t.tutorialText;
		o.WriteLine(at + ": step " + t.currentTutorialStep + " stage " + WorldDataHandler.worldDataHandler.currentStage + " run " + t.runBasicTutorial
			+ " text " + (text.activeSelf ? text.GetComponent<Text>().text.Replace("\n", " ") : "-")
			+ " counter " + (t.tutorialCounter.activeSelf ? t.tutorialCounter.GetComponentInChildren<Text>().text : "-")
			+ " indef " + Find<ObjectCreationLogic>("Scripts").blockSpawningIndefinitely
			+ " arrow " + (t.firstTutorialObject.activeSelf ? t.firstTutorialObject.transform.position.ToString() : "-")
			+ " playLock " + Find<PlayButton>("Play Button").tutorialLock
			+ " cam " + Camera.main.transform.position + " size " + Camera.main.orthographicSize);
	}

	[Fact]
	public void Scratch()
	{
		Play.Fresh();
		Player.Start(2);
		Log("start");
		Run("click Master Menu Button", "wait 1", "click Menu Button", "wait 0.5", "click Standard Button");
		for (int i = 0; i < 10; i++) { Tap(-4f + 1.7f * (i % 5), 10f + 1.7f * (i / 5)); }
		Run("click Half Block Button");
		for (int i = 0; i < 10; i++) { Tap(-4f + 1.7f * (i % 5), 13.4f + 1.7f * (i / 5)); }
		Log("stage1 done");
		Run("click Play Button");
		Log("played");
		for (int i = 0; i < 12; i++) { Run("wait 1"); Log("t" + i); }
		o.WriteLine(Player.Show());
	}
}

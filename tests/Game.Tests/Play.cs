using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in a fresh data folder, as a first start would, and types the player's commands
public static class Play
{
	public static string Fresh()
	{
		// A new folder per call, named by a GUID without hyphens, so no save from an earlier test
		// is found.
		string path = Path.Combine(Path.GetTempPath(), "egbert-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
		// A fixed seed makes Unity's random draws repeat from run to run.
		UnityEngine.Random.InitState(1);
		return path;
	}

	// Plays on a device whose locale writes a decimal comma
	public static void OnCommaLocale(Action play)
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		// de-DE formats 1.5 as "1,5".
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			play();
		}
		finally
		{
			// Restored even when play throws, so later tests do not inherit the comma.
			CultureInfo.CurrentCulture = old;
		}
	}

	// Each command must run without an error line
	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Assert.Equal("", Player.Run(line));
		}
	}

	// A tap at a world point, as the player types it from `show`
	public static void Tap(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		// Invariant culture keeps a dot in the typed numbers, even inside OnCommaLocale.
		Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	public static void Tap(Vector3 world)
	{
		Tap(world.x, world.y);
	}

	public static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// Master menu and the button's menu open at its page, the button chosen
	public static void Choose(string button)
	{
		if (!Find<MasterMenuButton>("Master Menu Button").mainMenuDisplayed)
		{
			Run("click Master Menu Button");
		}
		MenuButton menu = Find<AdvancedBuildingBlockButton>(button).menuButtonGameObject.GetComponent<MenuButton>();
		if (!menu.menuDisplayed)
		{
			Run("click " + menu.name, "wait 0.5");
		}
		if (!Find<GUITexture>(button).enabled)
		{
			Run("click " + menu.pageButton.name);	// the button stands on the other page
		}
		Run("click " + button);
	}
}

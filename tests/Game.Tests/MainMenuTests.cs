/*
 * Drives scene 0 through a scripted player and checks menus, sounds, saved settings and scene
 * loads after each command. Tests set up a case by changing the shared data, calling SaveData and
 * restarting the scene with Player.Start, which reads the saved state back. Console swaps
 * System.Console.Out for a StringWriter, so analytics events and the addresses the link buttons
 * print can be checked as text. Static test hooks on the ad and store libraries
 * (Chartboost.testAdReady, StoreInventory.TestSetBalance, an event handler) are undone in finally
 * blocks, since being static they would otherwise carry into later tests.
 */
using System;
using System.IO;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Scene 0, the main menu: jobs M1 to M9 as a player types them, then the rules they rest on
public class MainMenuTests
{
	static ConsistentDataHandler Data { get { return ConsistentDataHandler.consistentDataHandler; } }

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// Reads the text of the object's first child, so it only works on buttons whose label is child
	/// 0.
	/// </summary>
	static string Label(string name) { return GameObject.Find(name).transform.GetChild(0).GetComponent<Text>().text; }

	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	/// <summary>
	/// Buy buttons are found by the item number in their name, 1 to 6 in M6.
	/// </summary>
	static Color ItemColor(int item) { return GameObject.Find("Buy Button " + item).GetComponent<Image>().color; }

	// The console lines written while the commands run
	static string Console(params string[] commands)
	{
		// Kept so the console can be pointed back to the old writer.
		TextWriter old = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			foreach (string command in commands)
			{
				Assert.Equal("", Player.Run(command));
			}
		}
		finally
		{
			// In finally, so a failing assert inside the loop still restores the console for later
			// tests.
			System.Console.SetOut(old);
		}
		return output.ToString();
	}

	static void Start()
	{
		Play.Fresh();
		Player.Start(0);
	}

	[Fact]
	public void M1_StartShowsTheMenuWithMusicByTheSavedSetting()
	{
		Start();
		Assert.True(Shown("Worlds Button") && Shown("Shop Button"));
		Assert.False(Shown("Settings Menu"));
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
		Assert.Contains("music playing", Player.Run("show"));

		// The setting is changed and saved directly, not through the menu, so the restart reads
		// music off from the saved data.
		Data.musicActive = false;
		Data.SaveData();
		Player.Start(0);
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void M1_ReturnInterstitialIsAskedOnFirstFrame()
	{
		Start();
		// Slot 6 of the storage is set to 1 and saved, so the next start of scene 0 finds it on
		// its first frame.
		Data.globalMultiPurposeStorage[6] = 1;
		Data.SaveData();
		int displayed = 0;
		// Held in a variable so the same handler can be removed in finally; it counts each
		// interstitial shown.
		Action<CBLocation> count = location => displayed++;
		Chartboost.didDisplayInterstitial += count;
		try
		{
			// No ad ready: it is only cached, the menu stays
			Player.Start(0);
			// The slot is reset to 0 even though no ad was ready and none was shown.
			Assert.Equal(0, Data.globalMultiPurposeStorage[6]);
			Assert.Equal(0, displayed);
			Assert.True(Shown("Worlds Button"));

			// A ready ad shows and is dismissed: the menu comes back (the reset flag was never saved)
			Chartboost.testAdReady = true;
			Player.Start(0);
			// Exactly one interstitial was displayed during this start.
			Assert.Equal(1, displayed);
			Assert.False(GameObject.Find("Scripts").GetComponent<MainMenuLogic>().adActive);
			Assert.True(Shown("Worlds Button"));
			// After the ad is dismissed the menu runs at normal time scale and adActive is off
			// again.
			Assert.Equal(1f, Time.timeScale);
		}
		finally
		{
			// Both static hooks are undone whatever happened above.
			Chartboost.testAdReady = false;
			Chartboost.didDisplayInterstitial -= count;
		}
	}

	[Fact]
	public void M2_WorldSelectionStartsWorldsOrOpensTheShop()
	{
		Start();
		Player.Run("click Worlds Button");
		Assert.True(Shown("World 1 Button"));
		Assert.False(Shown("Menu Elements"));

		// World 3 (the second world) is locked: the shop opens instead
		Player.Run("click Back Button");
		// Back from the first page wraps to the last, where World 3 shows its lock.
		Assert.True(Shown("World 3 Lock"));
		Player.Run("click World 3 Button");
		Assert.True(Shown("Shop Menu"));
		Assert.False(Shown("World Selection Menu"));
		// A shop reached through a locked world opens without the motivation text.
		Assert.False(Shown("Motivation Text Screen"));
		// Still scene 0: the locked world loads no scene.
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

		// World 2 (the first world) loads scene 2
		Player.Run("click Shop Close Button");
		Player.Run("click Worlds Button");
		// Worlds then Back walks the pages to the one with World 2.
		Player.Run("click Back Button");
		Player.Run("click World 2 Button");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void M2_IntroWhileWorldOneIsLockedOpensSettingsOnTheNextReturn()
	{
		Start();
		Player.Run("click Worlds Button");
		Player.Run("click World 1 Button");
		// World 1 loads scene 1, the intro, and flags the settings to open on the next return.
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Data.openSettingsOnFirstUpdate);
		// World 1 is unlocked by the intro start, so the flag's condition no longer holds
		// afterwards.
		Assert.Equal(1, Data.worldsUnlocked[0]);

		// The intro goes back to scene 0: settings open once
		Engine.LoadSceneNow(0);
		Engine.Frame();
		Assert.True(Shown("Settings Menu"));
		// The flag is cleared once used, so settings open only on this return.
		Assert.False(Data.openSettingsOnFirstUpdate);

		Player.Run("click Settings Close Button");
		Player.Run("click Worlds Button");
		Player.Run("click World 1 Button");
		// With world 1 now unlocked, starting the intro again does not set the flag.
		Assert.False(Data.openSettingsOnFirstUpdate);
	}

	[Fact]
	public void WorldPagesWrapBothWays()
	{
		Start();
		Player.Run("click Worlds Button");
		// Forward from page 1 shows pages 2, 3 and then wraps to 1.
		foreach (int page in new[] { 2, 3, 1 })
		{
			Player.Run("click Forward Button");
			Assert.True(Shown("World " + page + " Button"));
			// page % 3 + 1 is the page after it: 2 gives 3, 3 gives 1, 1 gives 2; that page must
			// not be active at the same time.
			Assert.False(Shown("World " + (page % 3 + 1) + " Button"));
		}
		// Back from page 1 wraps to 3, and from 3 goes to 2.
		Player.Run("click Back Button");
		Assert.True(Shown("World 3 Button"));
		Player.Run("click Back Button");
		Assert.True(Shown("World 2 Button"));
	}

	[Fact]
	public void LockOverlaysFollowUnlockedWorldsAndTheAllWorldsPurchase()
	{
		Start();
		Player.Run("click Worlds Button");
		Transform pages = GameObject.Find("World Selection Background").transform;
		// Child 1 of the background is the page of World 2 and child 2 that of World 3; child 0 of
		// each page is its lock.
		GameObject worldTwoLock = pages.GetChild(1).GetChild(0).gameObject;
		GameObject worldThreeLock = pages.GetChild(2).GetChild(0).gameObject;
		Assert.False(worldTwoLock.activeSelf);   // the first world never shows a lock
		Assert.True(worldThreeLock.activeSelf);

		Player.Run("click Worlds Close Button");
		// Set without saving; reopening the worlds menu is enough to refresh the lock.
		Data.worldsUnlocked[1] = 1;
		Player.Run("click Worlds Button");
		Assert.False(worldThreeLock.activeSelf);

		// Bought "all worlds": no lock, the second world loads, and the shop shows the item as bought
		Data.worldsUnlocked[1] = 0;
		StoreInventory.TestSetBalance("all_worlds", 1);
		try
		{
			Player.Run("click Worlds Close Button");
			Player.Run("click Shop Button");
			// Item 3 shows the darker grey of a bought item, while item 1 keeps the lighter grey
			// that M6 finds on every unbought item.
			Assert.Equal(new Color(0.1875f, 0.1875f, 0.1875f), ItemColor(3));
			Assert.Equal(new Color(0.4844f, 0.4844f, 0.4844f), ItemColor(1));
			// The first shop visit of this run shows the motivation text, so it is closed before
			// the shop.
			Player.Run("click Motivation Close Button");
			Player.Run("click Shop Close Button");
			Player.Run("click Worlds Button");
			Assert.False(worldThreeLock.activeSelf);
			Player.Run("click Back Button");
			Player.Run("click World 3 Button");
			// World 3 loads scene 3 through the purchase alone, with worldsUnlocked[1] still 0.
			Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		}
		finally
		{
			// The balance is reset in finally, so the purchase does not carry into other tests.
			StoreInventory.TestSetBalance("all_worlds", 0);
		}
	}

	[Fact]
	public void M3_SettingsToggleAndSurviveARestart()
	{
		Start();
		Player.Run("click Settings Button");
		Assert.Equal("Music: ON", Label("Music Button"));
		Player.Run("click Music Button");
		Player.Run("click Sound Button");
		Player.Run("click Graphics Button");
		Assert.Equal("Music: OFF", Label("Music Button"));
		Assert.Equal("Sound: OFF", Label("Sound Button"));
		Assert.Equal("Graphics: LOW", Label("Graphics Button"));
		// Turning music off stops the camera's audio source at once, not only after a restart.
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
		Player.Run("click Settings Close Button");
		Assert.True(Shown("Menu Elements"));

		// The settings were saved when the menu closed, so the restart reads all three back.
		Player.Start(0);
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
		Player.Run("click Settings Button");
		Assert.Equal("Music: OFF", Label("Music Button"));
		Assert.Equal("Sound: OFF", Label("Sound Button"));
		Assert.Equal("Graphics: LOW", Label("Graphics Button"));
		Player.Run("click Music Button");
		Player.Run("click Graphics Button");
		Assert.Equal("Music: ON", Label("Music Button"));
		Assert.Equal("Graphics: HIGH", Label("Graphics Button"));
		// Music on starts the audio source again right away.
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SettingsAreSavedOnlyWhenTheMenuCloses()
	{
		Start();
		Player.Run("click Settings Button");
		Player.Run("click Sound Button");
		// The menu was never closed, so the sound change was never saved and the restart still has
		// sound on.
		Player.Start(0);
		Assert.True(Data.soundActive);

		Player.Run("click Settings Button");
		Player.Run("click Sound Button");
		// Escape closes the settings menu and, like its close button, saves, so sound stays off
		// after the restart.
		Player.Run("key Escape");
		Assert.False(Shown("Settings Menu"));
		Player.Start(0);
		Assert.False(Data.soundActive);
	}

	[Fact]
	public void M4_InfoQuitMenuAndQuit()
	{
		Start();
		Player.Run("click Info Button");
		Assert.True(Shown("Info Menu"));
		// The info menu pauses time; closing it sets the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Player.Run("click Info Close Button");
		Assert.False(Shown("Info Menu"));
		Assert.Equal(1f, Time.timeScale);

		// Escape closes an open menu, else opens the quit menu
		Player.Run("click Info Button");
		// The first Escape closes the open info menu without opening the quit menu; only the
		// second opens it.
		Player.Run("key Escape");
		Assert.False(Shown("Info Menu"));
		Assert.False(Shown("Quit Menu"));
		Player.Run("key Escape");
		Assert.True(Shown("Quit Menu"));
		// The Menu key closes the quit menu as Escape would.
		Player.Run("key Menu");
		Assert.False(Shown("Quit Menu"));
		Player.Run("key Escape");
		Player.Run("click Quit No Button");
		Assert.True(Shown("Menu Elements"));
		// Quitting is recorded on the engine, so No leaves it false and Yes sets it.
		Assert.False(Engine.quitRequested);
		Player.Run("key Escape");
		Player.Run("click Quit Yes Button");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void M5_TipsWrapBothWays()
	{
		Start();
		Player.Run("click Tips Button");
		RawImage picture = GameObject.Find("Tip Picture").GetComponent<RawImage>();
		Assert.Equal("Tip01", picture.texture.name);
		Assert.Equal("\nTry building\nstable towers.", TextOf("Tip Text"));

		// Previous from the first tip wraps to the last, tip 13.
		Player.Run("click Previous Tip Button");
		Assert.Equal("Tip13", picture.texture.name);
		Assert.Equal("\nLet others know about\nyour awesomeness.", TextOf("Tip Text"));
		Player.Run("click Next Tip Button");
		Assert.Equal("Tip01", picture.texture.name);
		// The "00" format names tips Tip02 to Tip13; twelve Next clicks from tip 1 reach the last
		// one, each with some text.
		for (int tip = 2; tip <= 13; tip++)
		{
			Player.Run("click Next Tip Button");
			Assert.Equal("Tip" + tip.ToString("00"), picture.texture.name);
			Assert.NotEqual("", TextOf("Tip Text"));
		}
		Player.Run("click Tips Close Button");
		Assert.True(Shown("Menu Elements"));
	}

	[Fact]
	public void M6_ShopRefusesThePurchase()
	{
		Start();
		Player.Run("click Shop Button");
		Assert.True(Shown("Motivation Text Screen"));
		// The first shop visit shows the motivation text and stores 1 in slot 5; a later start no
		// longer shows it, as the end of the test checks.
		Assert.Equal(1, Data.globalMultiPurposeStorage[5]);

		// Closing hides only the motivation text
		Player.Run("click Motivation Close Button");
		Assert.False(Shown("Motivation Text Screen"));
		Assert.True(Shown("Shop Menu"));

		// The buy click is logged with its item number even though the purchase fails.
		string log = Console("click Buy Button 3");
		Assert.Contains("Analytics event: Buy button activated: 3", log);
		Assert.Contains("The purchase was not completed", TextOf("Message Text"));

		// After its OK the player is in the main menu, not in the shop as well
		Player.Run("click Message Close Button");
		// The message's OK closes both the message and the shop.
		Assert.False(Shown("Message Screen") || Shown("Shop Menu"));
		Assert.True(Shown("Menu Elements"));

		Player.Run("click Shop Button");
		// All six items are not purchased and drawn in the lighter grey.
		for (int item = 1; item <= 6; item++)
		{
			Assert.False(IAPHandler.iapHandler.CheckIfPurchased(item));
			Assert.Equal(new Color(0.4844f, 0.4844f, 0.4844f), ItemColor(item));
		}

		// The motivation text button toggles it; a new start does not show it again
		Player.Run("click Motivation Text Button");
		Assert.True(Shown("Motivation Text Screen"));
		Player.Run("click Motivation Text Button");
		Assert.False(Shown("Motivation Text Screen"));
		Player.Start(0);
		Player.Run("click Shop Button");
		Assert.False(Shown("Motivation Text Screen"));
	}

	[Fact]
	public void M7_SignInIsRefusedAndTheServicesMenuToggles()
	{
		Start();
		Assert.False(Shown("Game Services Menu"));
		Player.Run("click Game Controller Button");
		Assert.True(Shown("Game Services Menu") && Shown("Achievements Bookmark"));
		Assert.True(Data.gameServicesMenuActive);

		Player.Run("click Log In Button");
		// The log in is refused: the button keeps its inactive sprite and the user is not signed
		// in.
		Assert.Equal("Game Services Inactive", GameObject.Find("Log In Button").GetComponent<Image>().sprite.name);
		Assert.False(Data.userSignedInToGameServices);

		// Both buttons still log their analytics events while the player is not signed in.
		string log = Console("click Achievements Button", "click Leaderboards Button");
		Assert.Contains("Analytics event: Achievements button activated", log);
		Assert.Contains("Analytics event: Leaderboards button activated", log);

		Player.Run("click Game Controller Button");
		// The second click hides the menu and its bookmark and clears the saved flag.
		Assert.False(Shown("Game Services Menu") || Shown("Achievements Bookmark"));
		Assert.False(Data.gameServicesMenuActive);
	}

	[Fact]
	public void M8_LinksOpenTheirPagesAndClicksSoundWhenSoundIsOn()
	{
		Start();
		// The link buttons print the page addresses to the console, which this captures; each is
		// checked by a part of the address.
		string log = Console("click Facebook Button", "click Twitter Button", "click Rating Button", "click Info Button",
			"click Homepage Button", "click Blog Button", "click Privacy Policy Button");
		Assert.Contains("facebook.com/pages/Tower-Studio-Productions", log);
		Assert.Contains("twitter.com/TowerStudio", log);
		Assert.Contains("apple.com/itunes/charts", log);
		// Carriage returns are removed so the check holds with either line ending, and the newline
		// after the homepage address makes sure it is matched as a whole line.
		Assert.Contains("http://www.towerstudio.example\n", log.Replace("\r", ""));
		Assert.Contains("towerstudio.example/blog/", log);
		Assert.Contains("towerstudio.example/privacy-policy/", log);
		// The button clicks play the click sound while sound is on.
		Assert.True(GameObject.Find("Menu Click Sound").GetComponent<AudioSource>().isPlaying);

		// With sound off saved and the scene restarted, the same click plays no sound.
		Data.soundActive = false;
		Data.SaveData();
		Player.Start(0);
		Player.Run("click Info Button");
		Assert.False(GameObject.Find("Menu Click Sound").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void M9_SimpleStartButtonLoadsTheIntro()
	{
		Start();
		Player.Run("click Simple Start Button");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		// The shared data handler is still there after the scene change.
		Assert.NotNull(ConsistentDataHandler.consistentDataHandler);
	}
}

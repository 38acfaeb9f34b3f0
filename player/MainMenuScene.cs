/*
 * Builds the main-menu scene in code: the persistent handlers, an orthographic camera, a Scripts
 * object carrying MainMenuLogic and two ad components, and then a canvas of menu panels. Each
 * panel and its key elements are stored in fields of the shared static logic, and every button
 * goes through the local Button helper, so its OnClick plays logic's click sound before running
 * its handler. All panels except the main menu's own elements and the bookmarks start inactive.
 * All art is blank sprites named by Art.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Scene 0: the main menu (MainMenuLogic, its ad logics, the settings buttons, SimpleMainMenu), blank placeholder art
public static class MainMenuScene
{
	/// <summary>
	/// Shared by Build and the Button helper. It must be assigned before the first Button call,
	/// because the helper reads logic.PlayMenuClickSound; each Build replaces it.
	/// </summary>
	static MainMenuLogic logic;

	public static void Build()
	{
		// Built before the menu's scripts are added, so the data, analytics and IAP handlers
		// already exist when those components are created.
		PersistentObjects.Build();

		// The camera sits at z = -10, looking at the z = 0 plane; orthographic size 5 shows 10
		// world units of height.
		Make.MainCamera(new Vector3(0f, 0f, -10f), 5f);

		GameObject scripts = Make.Obj("Scripts");
		logic = scripts.AddComponent<MainMenuLogic>();
		scripts.AddComponent<MainMenuChartboostLogic>();
		scripts.AddComponent<MainMenuAppodealLogic>();
		logic.menuClickSource = Make.Obj("Menu Click Sound", scripts.transform).AddComponent<AudioSource>();
		// The sprites' names are what Show prints after a colon, so the game-services state can be
		// read from the log-in button's line.
		logic.gameServicesActiveTexture = Art("Game Services Active");
		logic.gameServicesInactiveTexture = Art("Game Services Inactive");
		logic.gameServicesDisabledTexture = Art("Game Services Disabled");

		Transform canvas = Make.Obj("Canvas").transform;

		// The main menu's own buttons
		Transform menu = Make.Obj("Menu Elements", canvas).transform;
		logic.menuElements = menu.gameObject;
		logic.titleText = Make.Text("Title", menu, "The Tower of Egbert").gameObject;
		// Labels are given, so each button's child 0 is its Text.
		Button("Worlds Button", menu, "Play", logic.WorldSelectionButtonClicked);
		Button("Settings Button", menu, "Settings", logic.SettingsButtonClicked);
		Button("Info Button", menu, "Info", logic.InfoButtonClicked);
		Button("Tips Button", menu, "Tips", logic.TipsButtonClicked);
		Button("Shop Button", menu, "Shop", () => logic.ShopButtonClicked(0));
		Button("Facebook Button", menu, "Facebook", logic.FacebookButtonClicked);
		Button("Twitter Button", menu, "Twitter", logic.TwitterButtonClicked);
		Button("Rating Button", menu, "Rate", logic.RatingButtonClicked);
		Button("Game Controller Button", menu, "Game services", logic.GameControllerButtonClicked);
		SimpleMainMenu simpleMainMenu = Make.Obj("Simple Main Menu", menu).AddComponent<SimpleMainMenu>();
		// This button is a sibling of the Simple Main Menu object, not its child. It calls
		// StartGame on that component.
		Button("Simple Start Button", menu, "Start", simpleMainMenu.StartGame);

		// Game services: hidden until the game-controller button shows them (gameServicesMenuActive starts false)
		Transform services = Make.Obj("Game Services Menu", menu, null, false).transform;
		logic.gameServicesMenuContainer = services.gameObject;
		// No label, so there is no Text child. The button starts with the inactive sprite, which
		// MainMenuLogic can later swap.
		GameObject logIn = Button("Log In Button", services, null, logic.GameServicesLogInButtonClicked).gameObject;
		logIn.GetComponent<Image>().sprite = logic.gameServicesInactiveTexture;
		logic.gameServicesLogInButton = logIn;
		Button("Achievements Button", services, "Achievements", logic.AchievementsButtonClicked);
		Button("Leaderboards Button", services, "Leaderboards", logic.LeaderboardsButtonClicked);

		Transform bookmarks = Make.Obj("Bookmarks", canvas).transform;
		logic.bookmarks = bookmarks.gameObject;
		Make.Image("Achievements Bookmark", bookmarks, false);
		Make.Image("Leaderboards Bookmark", bookmarks, false);

		// World selection: the background's children 0..2 are the world pages (child 0 of each its lock overlay)
		Transform worlds = Make.Obj("World Selection Menu", canvas, null, false).transform;
		logic.worldSelectionMenu = worlds.gameObject;
		Transform worldsBackground = Make.Image("World Selection Background", worlds).transform;
		// worldId copies the loop variable because all the lambdas share that one variable.
		// Without the copy, every page would pass its final value, 4, to StartWorldButtonClicked.
		for (int world = 1; world <= 3; world++)
		{
			int worldId = world;
			// The label is null, so no Text child is made and the lock image added next becomes
			// child 0. Only world 1 starts active. Names run world 1 "Intro", world 2 "World 1",
			// world 3 "World 2".
			Button page = Button("World " + world + " Button", worldsBackground, null, () => logic.StartWorldButtonClicked(worldId), world == 1);
			Make.Image("World " + world + " Lock", page.transform, false);
			Make.Text("World " + world + " Name", page.transform, world == 1 ? "Intro" : "World " + (world - 1));
			// List index = world - 1, in the same order as the background's children.
			logic.gameWorldPictureButtons.Add(page.gameObject);
		}
		// Added after the loop, so the three pages stay children 0..2 of the background.
		Button("Forward Button", worldsBackground, ">", logic.ForwardButtonClicked);
		Button("Back Button", worldsBackground, "<", logic.BackButtonClicked);
		Button("Worlds Close Button", worldsBackground, "X", () => logic.CloseButtonClicked(1));

		// Settings
		Transform settings = Make.Obj("Settings Menu", canvas, null, false).transform;
		logic.settingsMenu = settings.gameObject;
		Transform settingsBackground = Make.Image("Settings Background", settings).transform;
		// onClick is null, so only the click sound is attached here. The component's own listener
		// is added after its textures are set, so on a click the sound plays first, then
		// MusicButtonClicked.
		MusicButton music = Button("Music Button", settingsBackground, "Music: ON", null).gameObject.AddComponent<MusicButton>();
		music.musicOnTexture = Art("Music On");
		music.musicOffTexture = Art("Music Off");
		music.GetComponent<Button>().onClick.AddListener(music.MusicButtonClicked);
		SoundButton sound = Button("Sound Button", settingsBackground, "Sound: ON", null).gameObject.AddComponent<SoundButton>();
		sound.soundOnTexture = Art("Sound On");
		sound.soundOffTexture = Art("Sound Off");
		sound.GetComponent<Button>().onClick.AddListener(sound.SoundButtonClicked);
		GraphicsButton graphics = Button("Graphics Button", settingsBackground, "Graphics: HIGH", null).gameObject.AddComponent<GraphicsButton>();
		graphics.graphicsHighTexture = Art("Graphics High");
		graphics.graphicsLowTexture = Art("Graphics Low");
		graphics.GetComponent<Button>().onClick.AddListener(graphics.GraphicsButtonClicked);
		// Close codes used in this file: 1 worlds, 2 settings, 3 info, 4 quit, 5 tips, 6 shop and
		// its motivation screen, 7 message.
		Button("Settings Close Button", settingsBackground, "X", () => logic.CloseButtonClicked(2));

		// Info, with the links
		Transform info = Make.Obj("Info Menu", canvas, null, false).transform;
		logic.infoMenu = info.gameObject;
		Transform infoBackground = Make.Image("Info Background", info).transform;
		Make.Text("Info Text", infoBackground, "The Tower of Egbert\nby Tower Studio");
		// HomepageButtonClicked tells the homepage (1) from the blog (2) by its argument.
		Button("Homepage Button", infoBackground, "Homepage", () => logic.HomepageButtonClicked(1));
		Button("Blog Button", infoBackground, "Blog", () => logic.HomepageButtonClicked(2));
		Button("Privacy Policy Button", infoBackground, "Privacy policy", logic.PrivacyPolicyButtonClicked);
		Button("Info Close Button", infoBackground, "X", () => logic.CloseButtonClicked(3));

		// Quit
		Transform quit = Make.Obj("Quit Menu", canvas, null, false).transform;
		logic.quitMenu = quit.gameObject;
		Transform quitBackground = Make.Image("Quit Background", quit).transform;
		Make.Text("Quit Text", quitBackground, "Do you really want to quit?");
		Button("Quit Yes Button", quitBackground, "Yes", logic.QuitGameButtonClicked);
		Button("Quit No Button", quitBackground, "No", () => logic.CloseButtonClicked(4));

		// Tips: the background's child 0 the picture, child 1 the text
		Transform tips = Make.Obj("Tips Menu", canvas, null, false).transform;
		logic.tipsMenu = tips.gameObject;
		Transform tipsBackground = Make.Image("Tips Background", tips).transform;
		Make.RawImage("Tip Picture", tipsBackground);
		Make.Text("Tip Text", tipsBackground);
		// The argument is true for the previous tip and false for the next.
		Button("Next Tip Button", tipsBackground, ">", () => logic.IterateTipsButton(false));
		Button("Previous Tip Button", tipsBackground, "<", () => logic.IterateTipsButton(true));
		Button("Tips Close Button", tipsBackground, "X", () => logic.CloseButtonClicked(5));

		// Shop: child 1 the background, its children 0..5 the six items
		Transform shop = Make.Obj("Shop Menu", canvas, null, false).transform;
		logic.shopMenu = shop.gameObject;
		Make.Text("Shop Title", shop, "Shop");
		Transform shopBackground = Make.Image("Shop Background", shop).transform;
		// Indexed by item - 1. Buy Button 1..6 are the background's only children, so they are
		// children 0..5.
		string[] items = { "No ads", "Unlimited decorations", "All worlds", "Small support", "Medium support", "Large support" };
		for (int item = 1; item <= 6; item++)
		{
			// A per-iteration copy, for the same reason as worldId; without it every item would
			// buy type 7.
			int itemType = item;
			Button("Buy Button " + item, shopBackground, items[item - 1], () => logic.BuyButtonClicked(itemType));
		}
		Button("Motivation Text Button", shop, "Why buy?", logic.MotivationTextButtonClicked);
		Button("Shop Close Button", shop, "X", () => logic.CloseButtonClicked(6));
		// Starts inactive inside the shop and closes with the shop's code, 6.
		Transform motivation = Make.Image("Motivation Text Screen", shop, false).transform;
		logic.motivationTextScreen = motivation.gameObject;
		Make.Text("Motivation Text", motivation, "We are a small studio.\nEvery purchase helps us\nbuild more worlds!");
		Button("Motivation Close Button", motivation, "X", () => logic.CloseButtonClicked(6));

		// Message screen: child 0 the background, its child 1 the text
		Transform message = Make.Obj("Message Screen", canvas, null, false).transform;
		logic.messageScreen = message.gameObject;
		Transform messageBackground = Make.Image("Message Background", message).transform;
		// Made before the text so the text lands at child 1; the close button's own label is its
		// child, not the background's.
		Button("Message Close Button", messageBackground, "OK", () => logic.CloseButtonClicked(7));
		Make.Text("Message Text", messageBackground);

		Transform loading = Make.Obj("Loading Screen", canvas, null, false).transform;
		logic.loadingScreen = loading.gameObject;
		Make.Text("Loading Text", loading, "Loading...");
	}

	// A UI button whose OnClick list plays the click sound, then runs its handler
	static Button Button(string name, Transform parent, string label, UnityAction onClick, bool active = true)
	{
		// Make.Button adds the click sound as the first listener, so it always runs before
		// onClick. A null onClick leaves only the sound, so callers can attach component listeners
		// afterwards.
		Button button = Make.Button(name, parent, logic.PlayMenuClickSound, label, active);
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	/// <summary>
	/// A blank 4x4 white sprite, one world unit square, that only its name tells apart.
	/// </summary>
	static Sprite Art(string name)
	{
		Sprite sprite = Make.Sprite();
		sprite.name = name;
		return sprite;
	}
}

/*
 * Builds the whole play scene of world 1 or 2 in code: camera, scenery, HUD buttons, one menu
 * entry per matching row of the buttons table, the 26 in-game menus, and last the "Scripts" object
 * whose controllers receive references to all of these. Build is the only public entry point and
 * runs the other helpers in a fixed order. Menus allocates the static menus array and Panel stores
 * each menu at its type id. Build then copies that array into InGameMenuLogic by reflection, in
 * the same order. UI handlers are lambdas that read the static logic field only when clicked, so
 * they can be made before logic is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Scenes 2 and 3: world 1 and world 2, one builder. The objects, inspector values and button wiring that
// TimerLogic, ObjectCreationLogic, InGameMenuLogic and the HUD buttons find, read or need clicked, with blank art.
// "Scripts" is made last, so that the menu buttons have started (and listed themselves) before TimerLogic starts.
public static class WorldScene
{
	/// <summary>
	/// Column 2 of the table holds one of these two values and picks the menu the entry goes under:
	/// Block means the block menu, anything else the bonus menu.
	/// </summary>
	const int Block = 0, Bonus = 1;
	/// <summary>
	/// World membership is a bit mask: world 1 is bit 1, world 2 is bit 2, so 3 sets both bits and
	/// matches either world in the test world &amp; mask.
	/// </summary>
	const int Both = 3;

	// Menu buttons: name, tag, menu (Block / Bonus), worlds (1, 2, Both), start limit in world 1 (the tutorial), in world 2,
	// maximal limit, flags: u unlocked, ∞ unlimited, s standard button, n needed (red) block, c colour picker
	static readonly object[,] buttons =
	{
		{ "Standard Button", "Basic Button", Block, Both, 0, 0, 0, "u∞s" },
		{ "Half Block Button", "Basic Button", Block, Both, 0, 0, 0, "u∞" },
		{ "Medium Block Button", "Type 1 Button", Block, Both, 0, 6, 0, "u" },
		{ "Medium Pillar Button", "Type 1 Button", Block, Both, 0, 3, 0, "u" },
		{ "Long Block Button", "Type 2 Button", Block, Both, 0, 4, 0, "u" },
		{ "Quadratic Block Button", "Type 2 Button", Block, Both, 0, 2, 0, "u" },
		{ "Large Pillar Button", "Type 3 Button", Block, Both, 0, 1, 0, "u" },
		{ "Large Double Pillar Button", "Type 4 Button", Block, Both, 0, 0, 0, "u" },
		{ "Left Half Arch Button", "Extra Button", Block, Both, 0, 0, 0, "u" },
		{ "Right Half Arch Button", "Extra Button", Block, Both, 0, 0, 0, "u" },
		{ "Left Wedge Block Button", "Extra Button", Block, Both, 0, 2, 0, "u" },
		{ "Right Wedge Block Button", "Extra Button", Block, Both, 0, 2, 0, "u" },
		{ "Little Roof Button", "Extra Button", Block, Both, 0, 0, 0, "u" },
		{ "Small Roof Button", "Needed Button", Block, Both, 0, 0, 0, "un" },
		{ "Medium Roof Button", "Needed Button", Block, Both, 0, 0, 0, "un" },
		{ "Large Roof Button", "Needed Button", Block, Both, 0, 0, 0, "un" },
		{ "Lantern Block Button", "Extra Button", Block, Both, 0, 0, 0, "u" },
		{ "Floating Block Button", "Bonus Type 1 Button", Bonus, Both, 0, 0, 6, "" },
		{ "Big Floating Block Button", "Bonus Type 2 Button", Bonus, Both, 0, 0, 3, "" },
		{ "Balanced Block Button", "Bonus Type 3 Button", Bonus, Both, 0, 0, 3, "" },
		{ "Color Picker Button", "Deco Button", Bonus, Both, 0, 0, 0, "c" },
		{ "Small Flag Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Large Flag Pole Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Banner Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Big Flag Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Window Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Tiled Window Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Tall Banner Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Door Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Grass Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Fire Button", "Deco Button", Bonus, Both, 0, 0, 0, "" },
		{ "Garland Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Clock Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Large Garland Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Chain Of Lights Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Ivy Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Branch Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Chimney Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Telescope Button", "Deco Button", Bonus, 1, 0, 0, 0, "" },
		{ "Cloth Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Large Cloth Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Ornament Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Sphere Pole Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Thorns Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Flower Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Hut Button", "Deco Button", Bonus, 2, 0, 0, 0, "" },
		{ "Funnel Button", "Deco Button", Bonus, 2, 0, 0, 0, "" }
	};

	// Buttons that take part in the world-1 tutorial get an arrow of their own
	static readonly string[] tutorialButtons = { "Standard Button", "Half Block Button", "Medium Pillar Button", "Large Double Pillar Button", "Medium Roof Button", "Big Floating Block Button" };

	static InGameMenuLogic logic;	// the handlers of the UI buttons, set once "Scripts" exists (the buttons call it later)
	/// <summary>
	/// Created anew on every Build and handed to TimerLogic near the end of Build; MenuEntry gives
	/// each button its own texture instead.
	/// </summary>
	static Texture2D lockTexture, presentTexture, decoTexture;

	public static void Build(int world)
	{
		// Named returns the same texture it was given, so the name can be set and the result
		// stored in one expression.
		lockTexture = Named(Make.Texture(), "Lock");
		presentTexture = Named(Make.Texture(), "Present");
		decoTexture = Named(Make.Texture(), "Deco");
		// Many objects below are placed relative to this x, so the two worlds differ mostly by
		// this one value.
		float cameraX = world == 2 ? -236f : -2f;

		WorldDataHandler worldData = Make.Obj("World Data Handler").AddComponent<WorldDataHandler>();
		worldData.currentWorld = world;
		SoundLogic sound = Make.Sounds();

		// The camera with music, borders and parallax layers
		Camera camera = Make.MainCamera(new Vector3(cameraX, 37f, -10f), 80f);
		// The camera's zoom and its left and right borders depend on the world. World 2 gets the
		// wider range, -450 to 250, against -300 to 300 in world 1.
		TouchReadyCamera touchCamera = camera.gameObject.AddComponent<TouchReadyCamera>();
		touchCamera.startingSize = 80f;
		touchCamera.minZoom = 4f;
		touchCamera.leftCameraBorder = world == 2 ? -450f : -300f;
		touchCamera.rightCameraBorder = world == 2 ? 250f : 300f;
		touchCamera.maxZoomPercentage = world == 2 ? 0.98f : 0.84f;	// its search from 200 keeps 199 for these borders; 195 / 167 fit them
		touchCamera.parallaxBackground = Parallax("Parallax Background", cameraX, 20f, "Mountains", "Hills");
		touchCamera.parallaxForeground = Parallax("Parallax Foreground", cameraX, -5f, "Bushes");
		// The line below reads index 0, so it relies on this list being empty before this Add.
		touchCamera.finalBackgroundElements.Add(Make.SpriteObj("Space", null, 400f, 200f, null, false).gameObject);
		touchCamera.finalBackgroundElements[0].transform.position = new Vector3(cameraX, 1400f, 30f);

		// Scenery: graphics containers, water, wind, the zone that removes fallen blocks, lightning layer, sorcerer
		GameObject high = Make.Obj("High Graphics");
		// Only the right reset border is set here; any other movement settings keep the
		// component's own defaults.
		AutomatedMovement clouds = Make.Obj("Clouds", high.transform).AddComponent<AutomatedMovement>();
		clouds.rightResetBorder = 300;
		for (int i = 0; i < 2; i++)
		{
			// The two clouds sit 40 units apart at the same height: i = 0 at cameraX and i = 1 at
			// cameraX - 40.
			Make.SpriteObj("Cloud " + (i + 1), clouds.transform, 30f, 8f).transform.position = new Vector3(cameraX - 40f * i, 90f, 25f);
		}
		GameObject low = Make.Obj("Low Graphics");
		Make.SpriteObj("Sky", low.transform, 400f, 200f).transform.position = new Vector3(cameraX, 37f, 40f);
		// The flag is not parented to either graphics container. TimerLogic gets it separately
		// through graphicsLevelRemovalObjects.
		GameObject flag = Make.SpriteObj("Waving Flag", null, 1f, 1f).gameObject;
		flag.transform.position = new Vector3(cameraX - 10f, 2f, 1f);
		flag.AddComponent<Animator>();
		flag.AddComponent<AnimationRandomStarter>();

		ReactiveWater water = Make.Obj("Water").AddComponent<ReactiveWater>();
		water.splash = (GameObject)Resources.Load(WorldPrefabs.Splash);
		water.waterMesh = (GameObject)Resources.Load(WorldPrefabs.WaterMesh);
		water.waterMaterial = new Material(Shader.Find("Sprites/Default"));
		// The water zone is marked as water and does not restore the blocks it removes. The
		// forbidden zone below is the reverse, and only that one is kept and passed to TimerLogic.
		Zone("Water Zone", new Vector3(-197.5f, -50f, 0f), new Vector2(405f, 4f), false, true);
		GameObject forbiddenZone = Zone("Forbidden Zone", new Vector3(0f, -280f, 0f), new Vector2(1000f, 200f), true, false);
		List<GameObject> windAreas = new List<GameObject>();
		for (int i = 0; i < 2; i++)
		{
			GameObject wind = Make.Obj("Wind Area " + (i + 1));
			// With i = 0 and 1 the areas are 10 units apart in x and 150 apart in height. In world
			// 1 they are at (-78, 450) and (-68, 600).
			wind.transform.position = new Vector3((world == 2 ? -160f : -78f) + 10f * i, 450f + 150f * i, 1f);
			wind.AddComponent<BoxCollider2D>().size = new Vector2(30f, 40f);
			wind.GetComponent<BoxCollider2D>().isTrigger = true;
			// The two areas push in opposite horizontal directions, +0.5 for the lower one and
			// -0.5 for the upper one.
			wind.AddComponent<WindArea>().windForce = new Vector2(i == 0 ? 0.5f : -0.5f, 0f);
			Make.SpriteObj("Wind", wind.transform, 30f, 40f);
			windAreas.Add(wind);
		}
		Make.Obj("Lightning Layer", null, "Lightning Layer").transform.position = new Vector3(0f, 0f, 30f);

		GameObject sorcererObject = Make.SpriteObj("Sorcerer", null, 2f, 3f).gameObject;
		sorcererObject.transform.position = new Vector3(cameraX + 12f, 2f, 0.5f);
		sorcererObject.AddComponent<Animator>();
		sorcererObject.AddComponent<Sorcerer>();
		// The sorcerer's lightning runs straight up through x = cameraX + 12, from y 4 to y 14.
		// The Lightning on "Scripts" later gets the same look but no points.
		Lightning sorcererLightning = sorcererObject.AddComponent<Lightning>();
		sorcererLightning.startPoint = new Vector3(cameraX + 12f, 4f, 0f);
		sorcererLightning.endPoint = new Vector3(cameraX + 12f, 14f, 0f);
		LightningLook(sorcererLightning);
		GameObject photoFrame = Make.SpriteObj("Photo Frame", null, 400f, 300f).gameObject;
		photoFrame.transform.position = new Vector3(cameraX, 100f, -4f);
		photoFrame.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

		// Tutorial objects: the world arrow, the UI pointer, two hints, the text and the counter
		GameObject tutorialArrow = Make.SpriteObj("Tutorial Arrow", null, 1f, 1f, "Tutorial", false).gameObject;	// tagged for `show`
		GameObject tutorialPointer = Make.Image("Tutorial Pointer", null, false).gameObject;
		tutorialPointer.AddComponent<RectTransform>();
		// The final argument is true only in world 1, for both hints. They sit 6 units apart, one
		// on each side of x = 0.
		GameObject thirdHint = Make.SpriteObj("Tutorial Hint 1", null, 1f, 1f, "Tutorial", world == 1).gameObject;
		thirdHint.transform.position = new Vector3(-3f, 8f, -3f);
		GameObject fourthHint = Make.SpriteObj("Tutorial Hint 2", null, 1f, 1f, "Tutorial", world == 1).gameObject;
		fourthHint.transform.position = new Vector3(3f, 8f, -3f);
		Text tutorialText = Make.Text("Tutorial Text", null, "", false);
		GameObject tutorialCounter = Make.Image("Tutorial Counter", null, false).gameObject;
		Make.Text("Tutorial Counter Text", tutorialCounter.transform);

		// The border and the "Forbidden Area" strip under it are placed around x = 0, not cameraX.
		// The strip's centre is 3 units below the border line.
		GameObject minimalHeightBorder = Make.SpriteObj("Minimal Height Border", null, 60f, 0.3f, null, false).gameObject;
		minimalHeightBorder.transform.position = new Vector3(0f, 15f, -2.5f);
		Make.SpriteObj("Forbidden Area", minimalHeightBorder.transform, 60f, 6f).transform.localPosition = new Vector3(0f, -3f, 0f);

		// The HUD: info display, countdown, danger display, headline
		GUIText info = Make.GuiText("Info Display", null, new Vector3(0.15f, 0.97f, 0f));
		info.enabled = false;
		GUIText countdown = Make.GuiText("Countdown", null, new Vector3(0.5f, 0.6f, 0f), "5");
		countdown.enabled = false;
		DangerDisplay danger = Make.GuiTexture("Danger Display", null, new Vector3(0.05f, 0.07f, 0f), new Vector2(0.06f, 0.1f)).gameObject.AddComponent<DangerDisplay>();
		// The array length comes from DangerDisplay itself. Each slot gets a texture named "Danger
		// 1", "Danger 2" and so on, one per index.
		for (int i = 0; i < danger.dangerTextures.Length; i++)
		{
			danger.dangerTextures[i] = Named(Make.Texture(), "Danger " + (i + 1));
		}
		GameObject headline = Make.Obj("Chapter Headline", null, null, false);
		headline.AddComponent<HeadlineDisplay>();
		Make.Text("Headline Title", headline.transform);
		Make.Text("Headline Subtitle", headline.transform);

		// The HUD buttons: master menu, block and bonus menus with their pages, play, photo, undo, photo load
		GameObject masterObject = Gui("Master Menu Button", null, new Vector3(0.5f, 0.93f, 0f)).gameObject;
		MenuButton blockMenu = Menu("Menu Button", 0.05f);
		MenuButton bonusMenu = Menu("Bonus Menu Button", 0.95f);
		GameObject playObject = Gui("Play Button", null, new Vector3(0.5f, 0.07f, 0f), false).gameObject;
		PlayButton play = playObject.AddComponent<PlayButton>();
		play.firstTutorialObject = Make.Image("Play Arrow", null, false).gameObject;
		UndoButton undo = Gui("Undo Button", null, new Vector3(0.42f, 0.07f, 0f), false).gameObject.AddComponent<UndoButton>();
		undo.tutorialObject = Make.Image("Undo Arrow", null, false).gameObject;
		GameObject photoArrow = Make.Image("Photo Arrow", null, false).gameObject;
		GameObject photoHint = Make.Image("Photo Hint", null, false).gameObject;
		PhotoButton photo = Photo("Photo Button", 0.58f, photoArrow, photoHint, false);
		Photo("Master Photo Button", 0.9f, photoArrow, photoHint, true);

		MasterMenuButton master = masterObject.AddComponent<MasterMenuButton>();
		master.activeTexture = Named(Make.Texture(), "Menu Open");
		master.inactiveTexture = Named(Make.Texture(), "Menu Closed");
		master.menuButtonGameObject = blockMenu.gameObject;
		master.bonusMenuButtonGameObject = bonusMenu.gameObject;
		master.infoDisplay = info.gameObject;
		master.firstTutorialObject = Make.Image("Master Menu Arrow", null, false).gameObject;
		// These are the three buttons created with enabled false just above.
		master.masterMenuObjectList.AddRange(new[] { playObject, photo.gameObject, undo.gameObject });

		MasterPhotoLoadButton photoLoad = Gui("Master Photo Load Button", null, new Vector3(0.1f, 0.07f, 0f)).gameObject.AddComponent<MasterPhotoLoadButton>();
		photoLoad.activeTexture = Named(Make.Texture(), "Photo Load Open");
		photoLoad.inactiveTexture = Named(Make.Texture(), "Photo Load Closed");
		photoLoad.highlightColor = Color.yellow;
		for (int i = 0; i < 6; i++)
		{
			// Six chapter buttons are placed in a row under photoLoad, 0.07 apart: x runs 0.18,
			// 0.25, ... 0.53, and linkedChapter runs 1 to 6. Being children, they get Gui's scale
			// compensation.
			SimplePhotoLoadButton chapterButton = Gui("Chapter " + (i + 1) + " Photo Button", photoLoad.transform, new Vector3(0.18f + 0.07f * i, 0.07f, 0f)).gameObject.AddComponent<SimplePhotoLoadButton>();
			chapterButton.masterPhotoLoadButton = photoLoad;
			chapterButton.linkedChapter = i + 1;
			chapterButton.lockedColor = new Color(0.25f, 0.25f, 0.25f);
			chapterButton.loadedColor = Color.white;
			chapterButton.unloadedColor = new Color(0.5f, 0.5f, 0.5f);
		}

		// Debug and legacy buttons: freeze the active blocks (blackened or not), choose the half block; square on any screen
		GameObject[] debugButtons = { Gui("Test Button", null, new Vector3(0.75f, 0.2f, 0f)).gameObject, Gui("Instant Lightning Button", null, new Vector3(0.82f, 0.2f, 0f)).gameObject, Gui("Basic Block Button", null, new Vector3(0.89f, 0.2f, 0f)).gameObject };
		debugButtons[0].AddComponent<TestButton>();
		debugButtons[1].AddComponent<InstantLightningScript>();
		// This button uses the same prefab as the "Half Block Button" row of the table.
		debugButtons[2].AddComponent<BasicBuildingBlockButton>().blockPrefab = Prefabs.ForButton("Half Block Button");
		foreach (GameObject debugButton in debugButtons)
		{
			debugButton.AddComponent<ResizableGUIObject>().desiredAspectRatio = new Vector2(0.05f, 0.05f);
		}

		// The colour field of the colour picker (opened by its button)
		GUITexture colorSpaceBackground = Gui("Color Space Background", null, new Vector3(0.75f, 0.5f, -1f));
		colorSpaceBackground.transform.localScale = new Vector3(0.24f, 0.4f, 1f);
		colorSpaceBackground.gameObject.SetActive(false);
		GUITexture colorField = Gui("Color Space", null, new Vector3(0.75f, 0.5f, 0f));
		colorField.gameObject.SetActive(false);
		colorField.transform.localScale = new Vector3(0.2f, 0.35f, 1f);
		colorField.texture = ColorField();

		// The menu buttons of the table
		List<AdvancedBuildingBlockButton> bonusButtons = new List<AdvancedBuildingBlockButton>();
		List<AdvancedBuildingBlockButton> decoButtons = new List<AdvancedBuildingBlockButton>();
		AdvancedBuildingBlockButton colorPicker = null;
		// Rows are read in table order, so entries are created in that order. Bonus and deco lists
		// keep that order too.
		for (int i = 0; i < buttons.GetLength(0); i++)
		{
			// Example: in world 2 a row with worlds 1 gives 1 & 2 = 0 and is skipped, and a row
			// with Both gives 3 & 2 = 2 and is kept.
			if (((int)buttons[i, 3] & world) == 0)
			{
				continue;
			}
			MenuButton menu = (int)buttons[i, 2] == Block ? blockMenu : bonusMenu;
			AdvancedBuildingBlockButton button = MenuEntry(i, world, menu);
			// Tags like "Bonus Type 1 Button" go to the bonus list and "Deco Button" to the deco
			// list. Block tags such as "Basic Button" or "Needed Button" go to neither. The colour
			// picker is tagged "Deco Button" and so lands in the deco list too.
			if (button.tag.Contains("Bonus"))
			{
				bonusButtons.Add(button);
			}
			else if (button.tag.Contains("Deco"))
			{
				decoButtons.Add(button);
			}
			if (button.isColorPickerButton)
			{
				colorPicker = button;
			}
		}
		// The "Color Picker Button" row has worlds Both and the flag "c", so for world 1 or 2 the
		// loop always sets colorPicker before this line.
		colorPicker.colorSpace = colorField.gameObject;
		colorPicker.colorSpaceBackground = colorSpaceBackground.gameObject;
		ColorSpace colorSpace = colorField.gameObject.AddComponent<ColorSpace>();
		colorSpace.colorPickerButtonPrefab = colorPicker.gameObject;
		// Child 0 of the picker is the "Chosen Color" display, because MenuEntry creates it before
		// the count text.
		colorSpace.colorDisplay = colorPicker.transform.GetChild(0).gameObject;

		// The 26 in-game menus, and the screenshot holder the photo buttons fill
		Menus(world);
		// menus[14] is the screenshot screen. Its child 0 is the background made by Panel, and
		// that background's child 0 is the "Screenshot" raw image, the first object placed in it.
		GameObject screenshotHolder = menus[14].transform.GetChild(0).GetChild(0).gameObject;
		photo.screenshotHolder = screenshotHolder;
		GameObject.Find("Master Photo Button").GetComponent<PhotoButton>().screenshotHolder = screenshotHolder;

		// "Scripts": the level's controllers with their inspector values
		GameObject scripts = Make.Obj("Scripts");
		// Scripts is created after every menu button exists. TimerLogic, added first, then
		// receives references to the objects built above.
		TimerLogic timer = scripts.AddComponent<TimerLogic>();
		timer.stageBorderPrefab = (GameObject)Resources.Load(WorldPrefabs.StageBorder);
		timer.infoDisplay = info.gameObject;
		timer.countdown = countdown.gameObject;
		timer.firstTutorialObject = tutorialArrow;
		timer.secondTutorialObject = tutorialPointer;
		timer.thirdTutorialObject = thirdHint;
		timer.fourthTutorialObject = fourthHint;
		timer.tutorialText = tutorialText.gameObject;
		timer.tutorialCounter = tutorialCounter;
		timer.minimalHeightBorder = minimalHeightBorder;
		foreach (string path in new[] { WorldPrefabs.Leaf, WorldPrefabs.Present, WorldPrefabs.Bush })
		{
			timer.bonusItemPrefabs.Add((GameObject)Resources.Load(path));
		}
		timer.allBonusItemButtonsList = bonusButtons;
		timer.allDecoItemButtonsList = decoButtons;
		timer.windAreaList = windAreas;
		timer.forbiddenZone = forbiddenZone;
		timer.colorPickerButton = colorPicker.gameObject;
		timer.lockTexture = lockTexture;
		timer.presentTexture = presentTexture;
		timer.decoTexture = decoTexture;
		timer.graphicsLevelHighContainer = high;
		timer.graphicsLevelLowContainer = low;
		timer.graphicsLevelRemovalObjects.Add(flag);
		timer.soundLogic = sound;

		// Both the reference and the active block start as the "Standard Button" prefab, the only
		// row flagged standard.
		ObjectCreationLogic creation = scripts.AddComponent<ObjectCreationLogic>();
		creation.referenceBlockPrefab = Prefabs.ForButton("Standard Button");
		creation.activeBlockPrefab = creation.referenceBlockPrefab;
		creation.shootingStarPrefab = Load(WorldPrefabs.ShootingStar);
		creation.acidDropPrefab = Load(WorldPrefabs.AcidDrop);
		creation.fallingRockPrefab = Load(WorldPrefabs.Rock);
		creation.fireflyPrefab = Load(WorldPrefabs.Firefly);
		// The inactive colour is the active grey at half the brightness and half the opacity:
		// 0.375 is half of 0.75.
		creation.inactiveColor = new Color(0.375f, 0.375f, 0.375f, 0.5f);
		creation.activeColor = new Color(0.75f, 0.75f, 0.75f, 1f);
		creation.soundLogic = sound;

		logic = scripts.AddComponent<InGameMenuLogic>();
		// This order must match the menus indices. Entry i is stored from menus[i], so
		// "screenshotScreen" at 14 gets the Panel(14) menu. Every one of the 26 slots is filled by
		// Menus. A name with no public field makes GetField return null and the call throw.
		string[] fields = { "pauseMenu", "stageClearedMenu", "stageFailedMenu", "skipMenu", "bonusItemScreen", "redBlocksScreen", "insertionScreen", "flyingBlocksScreen", "pointsScreen", "bonusPointsScreen", "pointsMenu", "symbolScreen", "loadingMenu", "savegameMenu", "screenshotScreen", "choiceMenu", "chapterSwitchMenu", "tipsMenu", "dangerScreen", "textScreen", "lastChapterScreen", "photoLoadScreen", "ratingMenu", "decoChoiceMenu", "exampleMenu", "tutorialCompletedMenu" };
		for (int i = 0; i < fields.Length; i++)
		{
			typeof(InGameMenuLogic).GetField(fields[i]).SetValue(logic, menus[i]);	// the menu of each type id
		}
		logic.chapterHeadlineDisplay = headline;
		logic.tutorialObjectsContainer = Make.Obj("Tutorial Objects");

		// A second Lightning on "Scripts", separate from the sorcerer's. It gets the shared
		// segment, thickness and colour, but no start or end point here.
		Lightning lightning = scripts.AddComponent<Lightning>();
		LightningLook(lightning);
		scripts.AddComponent<PhotoModeLogic>().photoModeObjects.Add(photoFrame);
		scripts.AddComponent<UnityAdsLogic>().masterMenuButton = master;
		scripts.AddComponent<ChartboostLogic>();
		scripts.AddComponent<AppodealLogic>();
	}

	// One menu button of the table, hidden until its menu opens; child 0 its count text
	// (the colour picker's child 0 is the chosen-colour display, without a text, so that the game's writes
	// to the button's first GUIText land on the count text, child 1, whether the display is shown or not)
	static AdvancedBuildingBlockButton MenuEntry(int i, int world, MenuButton menu)
	{
		// Columns: 0 name, 1 tag, 2 menu, 3 worlds, 4 and 5 start limits, 6 maximal limit, 7
		// flags.
		string name = (string)buttons[i, 0];
		string flags = (string)buttons[i, 7];
		// Every entry starts at its menu button's position; placing the entries is left to the
		// components.
		GUITexture texture = Gui(name, null, menu.transform.position);
		texture.texture = Named(Make.Texture(), name);
		texture.gameObject.tag = (string)buttons[i, 1];
		AdvancedBuildingBlockButton button = texture.gameObject.AddComponent<AdvancedBuildingBlockButton>();
		button.menuButtonGameObject = menu.gameObject;
		// The position is the row index in the whole table, not a count of created entries. In
		// world 2 "Cloth Button" gets 39, although rows 31 to 38 are skipped.
		button.menuPosition = i;
		button.blockPrefab = Prefabs.ForButton(name);
		// Column 5 in world 2, column 4 otherwise. For example "Medium Block Button" starts with 6
		// in world 2 and 0 in world 1.
		button.blockLimit = (int)buttons[i, world == 2 ? 5 : 4];
		button.maximalBlockLimit = (int)buttons[i, 6];
		// Each flag is a single character test on column 7. "u∞s" sets unlocked, unlimitedUse and
		// standardButton, and an empty string leaves all five false.
		button.unlocked = flags.Contains("u");
		button.unlimitedUse = flags.Contains("∞");
		button.standardButton = flags.Contains("s");
		button.isNeededBlockButton = flags.Contains("n");
		button.isColorPickerButton = flags.Contains("c");
		if (button.isColorPickerButton)
		{
			GUITexture display = Gui("Chosen Color", texture.transform, menu.transform.position + new Vector3(0f, 0f, -0.5f));
			// This replaces the compensating scale Gui set, so the display ends at half of its
			// button's size rather than full button size.
			display.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		}
		// "Standard Button" gives "Standard Count". The arrow below follows the same rule, giving
		// "Standard Arrow".
		Make.GuiText(name.Replace("Button", "Count"), texture.transform, menu.transform.position);
		if (System.Array.IndexOf(tutorialButtons, name) >= 0)
		{
			button.firstTutorialObject = Make.Image(name.Replace("Button", "Arrow"), null, false).gameObject;
		}
		return button;
	}

	// A block or bonus menu button at the top, with its page button, background and tutorial arrows, closed
	static MenuButton Menu(string name, float x)
	{
		// Created with enabled false and shown the closed texture. The page button and background
		// are also created disabled.
		GUITexture texture = Gui(name, null, new Vector3(x, 0.93f, 0f), false);
		MenuButton menu = texture.gameObject.AddComponent<MenuButton>();
		menu.menuOffsetY = 0.05f;
		menu.activeTexture = Named(Make.Texture(), name + " Open");
		menu.inactiveTexture = Named(Make.Texture(), name + " Closed");
		texture.texture = menu.inactiveTexture;
		// "Menu Button" has no leading space, so only the second Replace applies and the prefix is
		// "Block". "Bonus Menu Button" loses " Menu Button" and becomes "Bonus". This gives names
		// like "Block Page Button" and "Bonus Menu Background".
		string prefix = name.Replace(" Menu Button", "").Replace("Menu Button", "Block");
		GUITexture page = Gui(prefix + " Page Button", null, new Vector3(x, 0.1f, 0f), false);
		page.gameObject.AddComponent<PageButton>().menuButton = menu.gameObject;
		// The page text starts as "1/1" and disabled.
		Make.GuiText("Page Text", page.transform, page.transform.position, "1/1").enabled = false;
		menu.pageButton = page.gameObject;
		menu.menuBackground = Gui(prefix + " Menu Background", null, new Vector3(x, 0.5f, -1f), false).gameObject;
		menu.firstTutorialObject = Make.Image(prefix + " Menu Arrow", null, false).gameObject;
		menu.secondTutorialObject = Make.Image(prefix + " Present Arrow", null, false).gameObject;
		return menu;
	}

	// A photo button; the one of the master menu starts hidden with it, the photo-mode one is shown by activation
	static PhotoButton Photo(string name, float x, GameObject arrow, GameObject hint, bool enabled)
	{
		// The enabled flag only switches the GUITexture's rendering; the object itself stays
		// active either way.
		PhotoButton photo = Gui(name, null, new Vector3(x, 0.07f, 0f), enabled).gameObject.AddComponent<PhotoButton>();
		photo.firstTutorialObject = arrow;
		photo.secondTutorialObject = hint;
		return photo;
	}

	// A GUITexture of the usual button size; under a scaled parent its scale is set so that its size stays
	static GUITexture Gui(string name, Transform parent, Vector3 position, bool enabled = true)
	{
		// Every button here has the same size, 0.06 by 0.1, and differs only by position.
		GUITexture texture = Make.GuiTexture(name, parent, position, new Vector2(0.06f, 0.1f));
		if (parent != null)
		{
			Vector3 parentScale = parent.lossyScale;
			// Dividing by the parent's world scale cancels it. Example: a parent at lossy scale
			// (0.06, 0.1) gives the child local scale (1, 1), so its world scale stays 0.06 by
			// 0.1.
			texture.transform.localScale = new Vector3(0.06f / parentScale.x, 0.1f / parentScale.y, 1f);
		}
		texture.enabled = enabled;
		return texture;
	}

	/// <summary>
	/// Each layer moves more the later it is listed. Layer i gets x factor 0.2·(i+1) and y factor
	/// 0.1·(i+1), so "Mountains" gets 0.2/0.1 and "Hills" gets 0.4/0.2.
	/// </summary>
	static ParallaxBackground Parallax(string name, float x, float z, params string[] layers)
	{
		GameObject parallax = Make.Obj(name);
		parallax.transform.position = new Vector3(x, 0f, z);
		for (int i = 0; i < layers.Length; i++)
		{
			ParallaxLayer layer = Make.SpriteObj(layers[i], parallax.transform, 300f, 40f).gameObject.AddComponent<ParallaxLayer>();
			layer.parallaxFactorX = 0.2f * (i + 1);
			layer.parallaxFactorY = 0.1f * (i + 1);
		}
		return parallax.AddComponent<ParallaxBackground>();
	}

	/// <summary>
	/// A trigger box with a ForbiddenZone. Restore and isWater are passed straight to the
	/// component.
	/// </summary>
	static GameObject Zone(string name, Vector3 position, Vector2 size, bool restore, bool isWater)
	{
		GameObject zone = Make.Obj(name);
		zone.transform.position = position;
		BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = true;
		ForbiddenZone forbidden = zone.AddComponent<ForbiddenZone>();
		forbidden.restoreDeletedBlocks = restore;
		forbidden.isWaterZone = isWater;
		return zone;
	}

	static void LightningLook(Lightning lightning)
	{
		// Both Lightning components share this one segment prefab, thickness and pale blue colour.
		lightning.lightningSegment = (GameObject)Resources.Load(WorldPrefabs.LightningSegment);
		lightning.thickness = 0.1f;
		lightning.lineColor = new Color(0.8f, 0.9f, 1f);
	}

	static Transform Load(string path)
	{
		// If nothing loads at the path, the cast gives null and reading transform throws.
		return ((GameObject)Resources.Load(path)).transform;
	}

	static Texture2D Named(Texture2D texture, string name)
	{
		texture.name = name;
		return texture;
	}

	// A readable colour field: red rises to the right, green upwards, blue falls to the right
	static Texture2D ColorField()
	{
		// At x = 0 a pixel is (0, y/15, 1), and at x = 15 it is (1, y/15, 0). Corners: (0,0) blue,
		// (15,0) red, (15,15) yellow. Apply uploads the set pixels so the texture shows them.
		Texture2D texture = Named(new Texture2D(16, 16), "Color Field");
		for (int x = 0; x < 16; x++)
		{
			for (int y = 0; y < 16; y++)
			{
				texture.SetPixel(x, y, new Color(x / 15f, y / 15f, 1f - x / 15f));
			}
		}
		texture.Apply();
		return texture;
	}

	// ---- the in-game menus, in InGameMenuLogic's type order; a UI button runs its handler as the scene's OnClick ----

	static GameObject[] menus;

	static void Menus(int world)
	{
		// 26 slots, one per type id from 0 to 25, matching the 26 field names Build assigns from.
		menus = new GameObject[26];

		Transform pause = Panel(0, "Pause Menu");
		// The handlers need explicit UnityAction casts because Buttons takes params object[], and
		// a lambda has no type to convert to object without one.
		Buttons(pause, "Resume", (UnityAction)(() => logic.ResumeButtonClicked(0)), "Reset Level", (UnityAction)(() => logic.ResetLevelButtonClicked(0)),
			"Reset Chapter", (UnityAction)(() => logic.ResetChapterButtonClicked(0)), "Reset World", (UnityAction)(() => logic.ResetWorldButtonClicked(0)),
			"Load", (UnityAction)(() => logic.MainLoadButtonClicked(0)), "Save", (UnityAction)(() => logic.MainSaveButtonClicked(0)),
			"Switch Chapter", (UnityAction)(() => logic.MainSwitchChapterButtonClicked(0)), "Main Menu", (UnityAction)(() => logic.MainMenuButtonClicked(0)));

		// Stage cleared: icons 0..2, background 3 (texts and buttons at the indices UpdateStageClearedMenu reads), look button 4
		GameObject cleared = Make.Image("Stage Cleared Menu", null, false).gameObject;
		menus[1] = cleared;
		foreach (string icon in new[] { "Deco Icon", "Bonus Blocks Icon", "New Blocks Icon" })
		{
			Make.Image(icon, cleared.transform);
		}
		Transform clearedBackground = Make.Image("Stage Cleared Background", cleared.transform).transform;
		// Texts come first, so the background's children are 0 to 7 for these eight texts, 8 to 12
		// for the five buttons below, and 13 and 14 for the two texts after them.
		Texts(clearedBackground, "Points Text", "", "Points Label", "points", "New Blocks Text", "", "New Blocks Label", "new blocks",
			"Bonus Blocks Text", "", "Bonus Blocks Label", "bonus blocks", "New Deco Text", "", "New Deco Label", "new deco items");
		Buttons(clearedBackground, "Points Info", (UnityAction)(() => logic.InfoButtonClicked(1)), "Reset Level", (UnityAction)(() => logic.ResetLevelButtonClicked(1)),
			"Continue", (UnityAction)(() => logic.ResumeButtonClicked(1)), "Retry", (UnityAction)(() => logic.RetryButtonClicked(1)),
			"Main Menu", (UnityAction)(() => logic.MainMenuButtonClicked(1)));
		Texts(clearedBackground, "Next Deco Label", "next deco items at", "Next Deco Text", "");
		// Make.Button takes a UnityAction parameter, so this lambda needs no cast.
		Make.Button("Look Button", cleared.transform, () => logic.LookButtonClicked(), "Look");

		// Stage failed: the reason, six hints, then its buttons
		Transform failed = Panel(2, "Stage Failed Menu");
		// The failed background holds seven texts as children 0 to 6, then the five buttons as 7
		// to 11.
		Texts(failed, "Failure Reason", "", "Hint Tower", "check your tower", "Hint Energy", "touch a blue energy item", "Hint Red Roof", "red numbered roofs",
			"Hint Red Line", "place them above the red line", "Hint Line", "the line is your goal", "Hint Reach", "build up to it");
		Buttons(failed, "Try Again", (UnityAction)(() => logic.RetryButtonClicked(2)), "Reset Level", (UnityAction)(() => logic.ResetLevelButtonClicked(2)),
			"Tips", (UnityAction)(() => logic.TipsButtonClicked(2)), "Examples", (UnityAction)(() => logic.ExampleButtonClicked(2)),
			"Main Menu", (UnityAction)(() => logic.MainMenuButtonClicked(2)));

		Transform skip = Panel(3, "Skip Menu");
		Texts(skip, "Skip Text", "Skip the tutorial?");
		Buttons(skip, "Skip", (UnityAction)(() => logic.SkipButtonClicked(3)), "Resume", (UnityAction)(() => logic.ResumeButtonClicked(3)),
			"Main Menu", (UnityAction)(() => logic.MainMenuButtonClicked(3)));

		// The information screens: a text and a close button
		string[,] screens =
		{
			{ "4", "Bonus Item Screen", "Green items give bonus blocks." },
			{ "5", "Red Blocks Screen", "Place red numbered blocks above the red line." },
			{ "6", "Insertion Screen", "Squeeze blocks into gaps." },
			{ "7", "Flying Blocks Screen", "Flying blocks float where you put them." },
			{ "8", "Points Screen", "Fewer blocks, more points." },
			{ "9", "Bonus Points Screen", "Items give bonus points." },
			{ "11", "Symbol Screen", "The symbols of the items." },
			{ "18", "Danger Screen", "Danger ahead!" },
			{ "19", "Text Screen", "Nice, you are getting the hang of this!" },
			{ "20", "Last Chapter Screen", "The last chapter." },
			{ "21", "Photo Load Screen", "Load the towers of earlier chapters for a photo." }
		};
		for (int i = 0; i < screens.GetLength(0); i++)
		{
			// The type id is stored as text in the table and parsed here; for example "18" puts
			// the Danger Screen at menus[18]. It is declared inside the loop, so each Close lambda
			// captures its own value.
			int type = int.Parse(screens[i, 0]);
			Transform screen = Panel(type, screens[i, 1]);
			Texts(screen, "Screen Text", screens[i, 2]);
			Buttons(screen, "Close", (UnityAction)(() => logic.ResumeButtonClicked(type)));
		}

		Transform points = Panel(10, "Points Menu");
		// Twelve texts (children 0 to 11), then the Close button as child 12.
		Texts(points, "World Points Text", "", "World Points Label", "world points", "Points Formula Text", "", "Formula Label", "points this stage",
			"Next Deco Points Text", "", "Next Deco Label", "next deco items at", "Items Label", "items", "Blank 1", "", "Blank 2", "",
			"Energy Items Text", "", "Bonus Items Label", "bonus", "Bonus Items Text", "");
		Buttons(points, "Close", (UnityAction)(() => logic.ResumeButtonClicked(10)));

		// Loading and savegame menus: title, close, a label, then one slot button a save slot (children 3..8)
		for (int m = 0; m < 2; m++)
		{
			bool loading = m == 0;
			// Declared inside the loop so each Close lambda keeps its own 12 or 13.
			int type = loading ? 12 : 13;
			Transform slots = Panel(type, loading ? "Loading Menu" : "Savegame Menu");
			Texts(slots, "Title", loading ? "Load" : "Save");
			Buttons(slots, "Close", (UnityAction)(() => logic.ResumeButtonClicked(type)));
			Texts(slots, "Slots Label", "slots");
			for (int slot = 1; slot <= 6; slot++)
			{
				// A copy is needed because the for variable is shared by all iterations, and
				// lambdas capturing slot itself would all see 7 after the loop.
				int k = slot;
				// Only the first branch is cast. That gives the conditional its UnityAction type,
				// and the second lambda converts to it.
				Make.Button((loading ? "Load Slot " : "Save Slot ") + k, slots, loading ? (UnityAction)(() => logic.SimpleLoadButtonClicked(k)) : () => logic.SimpleSaveButtonClicked(k), "Empty");
			}
		}

		// Screenshot screen: the picture, close, gallery, the save/share group (3), the first-photo hint (4), the group after saving (5)
		Transform shot = Panel(14, "Screenshot Screen");
		Make.RawImage("Screenshot", shot);
		Buttons(shot, "Close", (UnityAction)(() => logic.ResumeButtonClicked(14)), "Gallery", (UnityAction)(() => logic.ScreenshotGalleryButtonClicked()));
		Transform saveGroup = Make.Obj("Save Buttons", shot).transform;
		Buttons(saveGroup, "Save Photo", (UnityAction)(() => logic.ScreenshotSaveButton()), "Share Photo", (UnityAction)(() => logic.ScreenshotShareButton()));
		Make.Text("First Photo Hint", shot, "Save your photo to the gallery.", world == 1);	// only world 1's code hides it after the first photo
		Transform savedGroup = Make.Obj("Saved Buttons", shot, null, false).transform;
		Buttons(savedGroup, "Share Saved Photo", (UnityAction)(() => logic.ScreenshotShareButton()));

		// Built without Panel: the box is child 0 and holds the texts and buttons. "Next Chapter"
		// resumes with type 15, and "Stay" calls the abort handler.
		GameObject choice = Make.Image("Chapter Menu", null, false).gameObject;
		menus[15] = choice;
		Transform choiceBox = Make.Image("Chapter Menu Box", choice.transform).transform;
		Texts(choiceBox, "Chapter Title", "Chapter complete!", "Chapter Text", "Congratulations!\n\nAll collected energy (   ) will be\nstored for the last chapter.");
		Buttons(choiceBox, "Next Chapter", (UnityAction)(() => logic.ResumeButtonClicked(15)), "Stay", (UnityAction)(() => logic.AbortLevelSwitchButtonClicked(15)));

		GameObject chapters = Make.Image("Chapter Switch Menu", null, false).gameObject;
		menus[16] = chapters;
		Transform chapterButtons = Make.Obj("Chapter Buttons", chapters.transform).transform;
		for (int c = 1; c <= 6; c++)
		{
			// A per-iteration copy, for the same reason as k above; chapters run 1 to 6.
			int chapter = c;
			Make.Button("Chapter " + c, chapterButtons, () => logic.SimpleSwitchChapterButtonClicked(chapter), "Chapter " + c);
		}
		Make.Button("Close Chapters", chapters.transform, () => logic.ResumeButtonClicked(16), "Close");

		Transform tips = Panel(17, "Tips Menu");
		Make.RawImage("Tip Picture", tips);
		Texts(tips, "Tip Text", "");
		// The Previous button passes true and the Next button false to the same iterate handler;
		// the Example menu below does the same.
		Buttons(tips, "Previous Tip", (UnityAction)(() => logic.IterateTipsButton(true)), "Next Tip", (UnityAction)(() => logic.IterateTipsButton(false)),
			"Try Again", (UnityAction)(() => logic.ResumeButtonClicked(17)));

		Transform rating = Panel(22, "Rating Menu");
		Texts(rating, "Rating Title", "", "Rating Text", "Are you enjoying the game?");
		Buttons(rating, "No", (UnityAction)(() => logic.RatingNoButton()), "It's okay", (UnityAction)(() => logic.RatingMaybeButton()),
			"Yes", (UnityAction)(() => logic.RatingYesButton()));

		GameObject deco = Make.Image("Deco Choice Menu", null, false).gameObject;
		menus[23] = deco;
		Transform decoBox = Make.Image("Deco Choice Box", deco.transform).transform;
		Texts(decoBox, "Deco Title", "", "Deco Text", "Some more deco items?");
		Buttons(decoBox, "Watch Video", (UnityAction)(() => logic.DecoVideoButton()), "Shop", (UnityAction)(() => logic.DecoShopButton()),
			"Close", (UnityAction)(() => logic.ResumeButtonClicked(23)));

		Transform example = Panel(24, "Example Menu");
		Make.RawImage("Example Picture", example);
		Texts(example, "Example Text", "");
		Buttons(example, "Previous Example", (UnityAction)(() => logic.IterateExampleButton(true)), "Next Example", (UnityAction)(() => logic.IterateExampleButton(false)),
			"Close", (UnityAction)(() => logic.ResumeButtonClicked(24)));

		Transform completed = Panel(25, "Tutorial Completed Menu");
		Texts(completed, "Completed Text", "Tutorial completed!");
		Buttons(completed, "Continue", (UnityAction)(() => logic.ResumeButtonClicked(25)), "Examples", (UnityAction)(() => logic.ExampleButtonClicked(25)),
			"Restart World", (UnityAction)(() => logic.ResetWorldButtonClicked(25)));
	}

	// A closed menu of a type id, with its background (child 0), which holds the rest
	static Transform Panel(int type, string name)
	{
		// Created inactive and stored at its type id. A later Panel call with the same id would
		// overwrite the entry.
		GameObject menu = Make.Image(name, null, false).gameObject;
		menus[type] = menu;
		// Removes "Menu" and "Screen" and trims the space left over: "Pause Menu" gives "Pause
		// Background", and "Bonus Item Screen" gives "Bonus Item Background".
		return Make.Image(name.Replace("Menu", "").Replace("Screen", "").Trim() + " Background", menu.transform).transform;
	}

	// Texts under a parent: name, text, name, text ...
	static void Texts(Transform parent, params string[] namesAndTexts)
	{
		// Arguments must come in pairs. An odd count makes the last i + 1 run past the array and
		// throw.
		for (int i = 0; i < namesAndTexts.Length; i += 2)
		{
			Make.Text(namesAndTexts[i], parent, namesAndTexts[i + 1]);
		}
	}

	// Buttons under a parent: label, handler, label, handler ...; each named "<label> Button", its child 0 the label
	static void Buttons(Transform parent, params object[] labelsAndHandlers)
	{
		for (int i = 0; i < labelsAndHandlers.Length; i += 2)
		{
			string label = (string)labelsAndHandlers[i];
			// Each handler slot must hold a UnityAction, or the cast throws; this is why every
			// call site casts its lambdas. "Close" becomes "Close Button".
			Make.Button(label + " Button", parent, (UnityAction)labelsAndHandlers[i + 1], label);
		}
	}
}

/*
 * Builds the intro scene's objects and hands them to IntroLogic, IntroCamera, IntroPlayButton and
 * IntroDataHandler through their public fields. Build makes the shared lightning segment first,
 * then the world: parallax layers, the foreground camera and mask, the sorcerer and the story
 * bubble. It then makes the logic object, the main camera and the GUI and UI elements. The wiring
 * block at the end passes every earlier object to IntroLogic, so it must stay after them. Parallax
 * and AddLightning are helpers that Build calls more than once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Scene 1: the intro. The story bubbles, the tutorial that builds the towers of introData1..5 with its play button,
// the intro camera with its borders and parallax layers, and the quit menu.
public static class IntroScene
{
	// What the intro texts 1 to 12 say, one for each step of the story and the tutorial
	static readonly string[] introTexts =
	{
		"Once upon a time, the sorcerer Egbert lived in a tower high above the clouds.",
		"One night a storm tore his tower apart, stone by stone.",
		"Now Egbert needs a new tower, and you are going to build it for him.",
		"Press Play to see how building works.",
		"Here is a tower. Press Play: it has to stand while the countdown runs.",
		"Blocks still standing at the end are frozen by lightning. Press Play again.",
		"Frozen blocks turn black. Press Play to clear a few of them.",
		"Frozen blocks can be removed too. Press Play.",
		"Roofs close a stage: they shine red on your tower.",
		"Colour your tower as you like.",
		"And decorate it with flags, windows and fire.",
		"Now it is your turn: build the tallest tower!"
	};

	public static void Build()
	{
		// The lightning segment prefab of both Lightning components
		Engine.prefabMode = true;
		GameObject segment = Make.SpriteObj("Lightning Segment", null, 0.64f, 0.16f).gameObject;
		// Switching prefabMode off right after the segment means only the segment is made under
		// it; the scene objects after it are made with the flag off.
		Engine.prefabMode = false;

		// Sounds: one AudioSource each
		SoundLogic soundLogic = Make.Sounds();

		// The world: parallax layers behind and in front, the foreground camera and mask, the sorcerer, the story bubble
		ParallaxBackground background = Parallax("Parallax Background", new float[] { 0.9f, 0.6f, 0.3f }, 10);
		// A negative factor and z -5 put this layer in front of the background at z 10 and behind
		// the main camera at z -10.
		ParallaxBackground foreground = Parallax("Parallax Foreground", new float[] { -0.25f }, -5);

		GameObject foregroundCamera = Make.Obj("Foreground Camera");
		foregroundCamera.transform.position = new Vector3(0, 0, -10);
		Camera foregroundView = foregroundCamera.AddComponent<Camera>();
		foregroundView.orthographic = true;
		// Size 5 shows a view 10 units high; at 16:9 that is about 17.8 wide, the size of the mask
		// sprites below.
		foregroundView.orthographicSize = 5;

		// A 17.8 by 10 sprite gets 4 / 10 = 0.4 pixels per unit, so a 7 by 4 pixel texture.
		List<Sprite> masks = new List<Sprite> { Make.Sprite(17.8f, 10f), Make.Sprite(17.8f, 10f) };
		SpriteRenderer foregroundMask = Make.SpriteObj("Foreground Mask", null);
		foregroundMask.sprite = masks[0];
		foregroundMask.transform.position = new Vector3(0, 0, -4);

		SpriteRenderer sorcerer = Make.SpriteObj("Sorcerer", null, 3f, 5f);
		sorcerer.transform.position = new Vector3(-14, 26, 0);
		sorcerer.gameObject.AddComponent<Animator>();
		sorcerer.gameObject.AddComponent<Sorcerer>();
		Lightning sorcererLightning = AddLightning(sorcerer.gameObject, segment);
		sorcererLightning.startPoint = new Vector3(-14, 29, 0);
		// The sorcerer sprite is 5 high and centred at y 26, so its top is at 28.5; the bolt
		// starts half a unit above it and runs to y 110.
		sorcererLightning.endPoint = new Vector3(-14, 110, 0);

		GameObject storyBubble = Make.Obj("Story Bubble");
		storyBubble.transform.position = new Vector3(-2, 5, -3);
		Make.SpriteObj("Story Picture", storyBubble.transform, 80f, 50f, null, false);
		List<GameObject> bubbles = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			SpriteRenderer bubble = Make.SpriteObj("Bubble " + (i + 1), storyBubble.transform, 3f + i * 2, 3f + i * 2);
			// Bubbles 1 to 3 grow 3, 5 and 7 units wide and sit at (-30, -35), (-24, -29) and
			// (-18, -23) inside the story bubble.
			bubble.transform.localPosition = new Vector3(-30 + i * 6, -35 + i * 6, 0);
			bubbles.Add(bubble.gameObject);
		}
		List<Sprite> stories = new List<Sprite> { Make.Sprite(80f, 50f), Make.Sprite(80f, 50f), Make.Sprite(80f, 50f), Make.Sprite(80f, 50f) };

		// The logic: IntroLogic, its Lightning and the IntroDataHandler on one object
		GameObject scripts = Make.Obj("Scripts");
		IntroLogic introLogic = scripts.AddComponent<IntroLogic>();
		// This Lightning is not kept; IntroLogic gets no reference to it here.
		AddLightning(scripts, segment);
		IntroDataHandler dataHandler = scripts.AddComponent<IntroDataHandler>();
		dataHandler.constructionDelayed = true;
		dataHandler.constructionTime = 5;

		// The camera with its music, at the story 40 below the tutorial's home view (-2, 37) size 80;
		// the borders hold every scripted view
		Camera camera = Make.MainCamera(new Vector3(-2, -3, -10), 80);
		IntroCamera introCamera = camera.gameObject.AddComponent<IntroCamera>();
		introCamera.introLogic = introLogic;
		introCamera.parallaxBackground = background;
		introCamera.parallaxForeground = foreground;
		introCamera.startingSize = 80;
		introCamera.minZoom = 10;
		introCamera.maxZoom = 80;
		introCamera.leftCameraBorder = -150;
		introCamera.rightCameraBorder = 150;
		introCamera.topCameraBorder = 160;
		introCamera.bottomCameraBorder = -85;
		introCamera.movementAllowed = true;
		introCamera.zoomingAllowed = true;

		// GUI: the countdown and the intro play button, in viewport coordinates
		GUIText countdown = Make.GuiText("Countdown", null, new Vector3(0.5f, 0.85f, 1));
		countdown.enabled = false;
		countdown.color = Color.red;

		// Height 0.1778 is 0.1 × 16/9, which makes the button square on a 16:9 screen.
		GUITexture playTexture = Make.GuiTexture("Intro Play Button", null, new Vector3(0.92f, 0.12f, 1), new Vector2(0.1f, 0.1778f));
		// The half-transparent grey equals the GUITexture default in Player.Show, so `show` prints
		// no colour for the button until it changes.
		playTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		IntroPlayButton introPlayButton = playTexture.gameObject.AddComponent<IntroPlayButton>();
		introPlayButton.introLogic = introLogic;
		introPlayButton.activeColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);
		dataHandler.introPlayButton = playTexture.gameObject;

		// UI: menu elements, story button, tutorial hints, intro texts 1 to 12, quit menu
		GameObject menuElements = Make.Obj("Menu Elements");

		// The button has no label, so it gets no Text child, and it starts inactive.
		Button storyButton = Make.Button("Story Button", null, () => introLogic.IterateBubbleStory(), null, false);
		RectTransform storyRect = storyButton.GetComponent<RectTransform>();
		storyRect.anchorMin = new Vector2(0.5f, 0.1f);
		storyRect.anchorMax = new Vector2(0.5f, 0.1f);

		GameObject tutorialContainer = Make.Obj("Tutorial Container");
		Make.Image("Tutorial Arrow Play", tutorialContainer.transform, false);
		Make.Image("Tutorial Arrow Tower", tutorialContainer.transform, false);
		Make.Image("Sorcerer Hint", tutorialContainer.transform, false);

		GameObject textContainer = Make.Obj("Intro Text Container");
		for (int i = 0; i < introTexts.Length; i++)
		{
			// Texts are named Intro Text 1 to 12 from index i + 1 and all start inactive.
			Make.Text("Intro Text " + (i + 1), textContainer.transform, introTexts[i], false);
		}

		GameObject quitMenu = Make.Obj("Quit Menu");
		Make.Image("Quit Menu Background", quitMenu.transform);
		Make.Text("Quit Menu Text", quitMenu.transform, "Back to the main menu?");
		Make.Button("Quit Yes Button", quitMenu.transform, () => introLogic.QuitButtonClicked(), "Yes");
		Make.Button("Quit No Button", quitMenu.transform, () => introLogic.CloseButtonClicked(1), "No");
		// The menu is switched off after its children are made; the children stay active in
		// themselves and show once the menu is switched on.
		quitMenu.SetActive(false);

		introLogic.countdown = countdown.gameObject;
		introLogic.quitMenu = quitMenu;
		introLogic.menuElements = menuElements;
		introLogic.storyBubble = storyBubble;
		introLogic.foregroundMask = foregroundMask.gameObject;
		introLogic.iterateStoryButton = storyButton.gameObject;
		introLogic.playButton = playTexture.gameObject;
		introLogic.tutorialContainer = tutorialContainer;
		introLogic.foregroundCamera = foregroundCamera;
		// A default 1 by 1 sprite: 4 pixels per unit, a 4 by 4 texture.
		introLogic.closeButtonSprite = Make.Sprite();
		introLogic.introTextContainer = textContainer;
		introLogic.storyTexturesList = stories;
		introLogic.foregroundMaskTexturesList = masks;
		introLogic.bubbleList = bubbles;
		introLogic.soundLogic = soundLogic;
	}

	/// <summary>
	/// Both Lightning components share one segment prefab. The component is returned so that the
	/// caller can set its start and end points.
	/// </summary>
	static Lightning AddLightning(GameObject owner, GameObject segment)
	{
		Lightning lightning = owner.AddComponent<Lightning>();
		lightning.lightningSegment = segment;
		lightning.thickness = 1;
		lightning.lineColor = new Color(0.8f, 0.9f, 1f);
		return lightning;
	}

	// A ParallaxBackground with one ParallaxLayer child a factor
	static ParallaxBackground Parallax(string name, float[] factors, float z)
	{
		GameObject parallax = Make.Obj(name);
		// (-2, 37) is the tutorial's home view, so the layers are centred on it.
		parallax.transform.position = new Vector3(-2, 37, z);
		for (int i = 0; i < factors.Length; i++)
		{
			SpriteRenderer layer = Make.SpriteObj(name + " Layer", parallax.transform, 400f, 80f);
			// For the background, the layers land at y 37, 17 and -3 and z 10, 11 and 12, each one
			// lower and further back.
			layer.transform.localPosition = new Vector3(0, -20 * i, i);
			ParallaxLayer parallaxLayer = layer.gameObject.AddComponent<ParallaxLayer>();
			parallaxLayer.parallaxFactorX = factors[i];
			parallaxLayer.parallaxFactorY = factors[i];
		}
		// The ParallaxBackground is added last, after all its layers are children.
		return parallax.AddComponent<ParallaxBackground>();
	}
}

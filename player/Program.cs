using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The start: plays Unity's part. Builds a scene, runs frames and turns typed commands into input.
public static class Player
{
	const string commands = "click NAME | tap X Y | drag X1 Y1 X2 Y2 | scroll D | key NAME | wait S | show | quit";

	// A fresh start at scene i, as the game would start there; one frame runs
	public static void Start(int scene)
	{
		Engine.Reset();
		Engine.sceneBuilder = Build;
		Prefabs.Register();
		WorldPrefabs.Register();
		if (scene != 0)
		{
			Scenes.Persistent();
		}
		Engine.LoadSceneNow(scene);
		Engine.Frame();
	}

	// One typed command; returns what `show` prints, an error line for a harmless mistake, else ""
	public static string Run(string line)
	{
		sceneLoaded = false;
		string result = Command(line);
		if (sceneLoaded)
		{
			// Unity goes on running frames: the scene just loaded gets its first one (Start, first Update)
			Engine.Frame();
		}
		return result;
	}

	static bool sceneLoaded;

	// Scenes.Build, noting that a scene was loaded
	static void Build(int scene)
	{
		sceneLoaded = true;
		Scenes.Build(scene);
	}

	static string Command(string line)
	{
		line = line.Trim();
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = Numbers(args);

		switch (command.ToLowerInvariant())
		{
			case "":
			case "quit":
				return "";
			case "show":
				return Show();
			case "click":
				return Click(rest);
			case "tap":
				if (numbers == null || numbers.Length != 2)
				{
					return "usage: tap X Y";
				}
				Press(new Vector3(numbers[0], numbers[1], 0f));
				return "";
			case "drag":
				if (numbers == null || numbers.Length != 4)
				{
					return "usage: drag X1 Y1 X2 Y2";
				}
				Drag(new Vector3(numbers[0], numbers[1], 0f), new Vector3(numbers[2], numbers[3], 0f));
				return "";
			case "scroll":
				if (numbers == null || numbers.Length != 1)
				{
					return "usage: scroll D";
				}
				Engine.scroll = numbers[0];
				Engine.Frame();
				return "";
			case "key":
				KeyCode key;
				if (!Enum.TryParse(rest, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
				{
					return "no key " + rest;
				}
				Engine.PressKey(key);
				Engine.Frame();
				return "";
			case "wait":
				if (numbers == null || numbers.Length != 1 || numbers[0] < 0f)
				{
					return "usage: wait S";
				}
				Engine.Wait(numbers[0]);
				return "";
			default:
				return "unknown command " + command + " (" + commands + ")";
		}
	}

	// The screen: active, enabled UI elements, the camera, and the tagged objects of the world (not the tagged HUD buttons)
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject gameObject in Engine.sceneObjects)
		{
			if (!gameObject.activeInHierarchy)
			{
				continue;
			}
			GUITexture guiTexture = gameObject.GetComponent<GUITexture>();
			if (guiTexture != null && guiTexture.enabled)
			{
				Rect r = guiTexture.GetScreenRect();
				text.AppendLine("GUITexture " + gameObject.name + Named(guiTexture.texture) + " at " + F(r.center.x) + " " + F(r.center.y) + Colour(guiTexture.color, guiTextureGrey));
			}
			GUIText guiText = gameObject.GetComponent<GUIText>();
			if (guiText != null && guiText.enabled)
			{
				text.AppendLine("GUIText " + gameObject.name + ": " + Quote(guiText.text) + Colour(guiText.color, Color.white));
			}
			Image image = gameObject.GetComponent<Image>();
			if (image != null && image.enabled)
			{
				Button button = gameObject.GetComponent<Button>();
				text.AppendLine((button == null ? "Image " : button.interactable ? "Button " : "Button (off) ") + gameObject.name + Named(image.sprite) + Label(button));
			}
			RawImage rawImage = gameObject.GetComponent<RawImage>();
			if (rawImage != null && rawImage.enabled)
			{
				text.AppendLine("RawImage " + gameObject.name + Named(rawImage.texture));
			}
			Text label = gameObject.GetComponent<Text>();
			if (label != null && label.enabled && Label(gameObject.transform.parent == null ? null : gameObject.transform.parent.GetComponent<Button>()) == "")
			{
				text.AppendLine("Text " + gameObject.name + ": " + Quote(label.text));
			}
		}
		Camera camera = Camera.main;
		if (camera != null)
		{
			AudioSource music = camera.GetComponent<AudioSource>();
			text.AppendLine("Camera at " + F(camera.transform.position) + " size " + F(camera.orthographicSize) + (music == null ? "" : music.isPlaying ? ", music playing" : ", music stopped"));
		}
		foreach (GameObject gameObject in Engine.sceneObjects)
		{
			if (gameObject.activeInHierarchy && gameObject.tag != "Untagged" && gameObject.GetComponent<GUITexture>() == null)
			{
				SpriteRenderer sprite = gameObject.GetComponentInChildren<SpriteRenderer>();
				text.AppendLine("[" + gameObject.tag + "] " + gameObject.name + " at " + F(gameObject.transform.position) + (sprite == null ? "" : Colour(sprite.color, Color.white)));
			}
		}
		return text.ToString().TrimEnd();
	}

	static void Main(string[] args)
	{
		int scene = 0;
		if (args.Length > 0 && !int.TryParse(args[0], out scene))
		{
			Console.WriteLine("usage: player [scene 0..4]");
			return;
		}
		Start(scene);
		Console.WriteLine("Scene " + scene + ". Commands: " + commands);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().ToLowerInvariant() == "quit")
			{
				break;
			}
			string result = Run(line);
			if (result.Length > 0)
			{
				Console.WriteLine(result);
			}
		}
	}

	// A UI button runs its onClick; a GUITexture or collider gets a tap at its place on the screen
	static string Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			return "no active object " + name;
		}
		Button button = target.GetComponent<Button>();
		if (button != null)
		{
			if (!button.interactable)
			{
				return "button " + name + " is not interactable";
			}
			try
			{
				button.onClick.Invoke();
			}
			catch (Exception e)
			{
				// Unity logs an exception of a listener and goes on
				Debug.LogError(e);
			}
			Engine.Frame();
			return "";
		}
		GUITexture guiTexture = target.GetComponent<GUITexture>();
		Collider2D collider = target.GetComponent<Collider2D>();
		Vector3 point;
		if (guiTexture != null && guiTexture.enabled)
		{
			Rect r = guiTexture.GetScreenRect();
			point = new Vector3(r.center.x, r.center.y, 0f);
		}
		else if (guiTexture == null && collider != null && Camera.main != null)
		{
			point = Camera.main.WorldToScreenPoint(collider.bounds.center);
			point.z = 0f;
		}
		else
		{
			return name + (guiTexture != null ? " is not shown" : " can't be clicked");
		}
		if (point.x < 0f || point.x > Screen.width || point.y < 0f || point.y > Screen.height)
		{
			return name + " is not shown";
		}
		// the press goes through the same hit test as a tap
		Press(point);
		return "";
	}

	// Press in one frame, release in the next
	static void Press(Vector3 point)
	{
		Engine.mousePosition = point;
		Engine.mouseHeld = true;
		Engine.Frame();
		Engine.mouseHeld = false;
		Engine.Frame();
	}

	// Press at the start, move over ten frames, release at the end
	static void Drag(Vector3 from, Vector3 to)
	{
		Engine.mousePosition = from;
		Engine.mouseHeld = true;
		Engine.Frame();
		for (int i = 1; i <= 10; i++)
		{
			Engine.mousePosition = Vector3.Lerp(from, to, i / 10f);
			Engine.Frame();
		}
		Engine.mouseHeld = false;
		Engine.Frame();
	}

	static float[] Numbers(string[] args)
	{
		float[] numbers = new float[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			if (!float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
			{
				return null;
			}
		}
		return numbers;
	}

	// " LABEL" of a button whose child 0 is an active text (shown on the button's line), else nothing
	static string Label(Button button)
	{
		if (button == null || button.transform.childCount == 0)
		{
			return "";
		}
		Text label = button.transform.GetChild(0).GetComponent<Text>();
		return label == null || !label.enabled || !label.gameObject.activeInHierarchy ? "" : " " + Quote(label.text);
	}

	// ": NAME" of a named asset, else nothing
	static string Named(UnityEngine.Object asset)
	{
		return asset == null || string.IsNullOrEmpty(asset.name) ? "" : ": " + asset.name;
	}

	// a GUITexture's colour until the game sets another
	static readonly Color guiTextureGrey = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	// ", colour (R, G, B, A)" where the game has changed it from the usual, else nothing
	static string Colour(Color colour, Color usual)
	{
		return colour == usual ? "" : ", colour (" + F(colour.r) + ", " + F(colour.g) + ", " + F(colour.b) + ", " + F(colour.a) + ")";
	}

	static string Quote(string text)
	{
		return "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
	}

	static string F(float f)
	{
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string F(Vector3 v)
	{
		return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
	}
}

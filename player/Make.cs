using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small builders the scene files share: objects, blank art, UI and GUITexture buttons
public static class Make
{
	// An object with a name, under a parent (null: the scene root), with a tag (null: untagged), active or not
	public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
		{
			gameObject.transform.SetParent(parent, false);
		}
		if (tag != null)
		{
			gameObject.tag = tag;
		}
		if (!active)
		{
			gameObject.SetActive(false);
		}
		return gameObject;
	}

	// A blank white texture
	public static Texture2D Texture(int width = 4, int height = 4)
	{
		Texture2D texture = new Texture2D(width, height);
		Color[] pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = Color.white;
		}
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}

	// A blank sprite of width x height world units (its shorter side 4 pixels)
	public static Sprite Sprite(float width = 1f, float height = 1f)
	{
		float pixelsPerUnit = 4f / Mathf.Min(width, height);
		int w = Mathf.Max(1, Mathf.RoundToInt(width * pixelsPerUnit));
		int h = Mathf.Max(1, Mathf.RoundToInt(height * pixelsPerUnit));
		return UnityEngine.Sprite.Create(Texture(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), pixelsPerUnit);
	}

	// An object with a SpriteRenderer showing a blank sprite of that size
	public static SpriteRenderer SpriteObj(string name, Transform parent, float width = 1f, float height = 1f, string tag = null, bool active = true)
	{
		SpriteRenderer renderer = Obj(name, parent, tag, active).AddComponent<SpriteRenderer>();
		renderer.sprite = Sprite(width, height);
		return renderer;
	}

	// A UI panel or picture: an Image with a blank sprite
	public static Image Image(string name, Transform parent, bool active = true)
	{
		Image image = Ui(name, parent, active).AddComponent<Image>();
		image.sprite = Sprite();
		return image;
	}

	// A UI picture showing a texture
	public static RawImage RawImage(string name, Transform parent, bool active = true)
	{
		RawImage image = Ui(name, parent, active).AddComponent<RawImage>();
		image.texture = Texture();
		return image;
	}

	// A UI text
	public static Text Text(string name, Transform parent, string text = "", bool active = true)
	{
		Text label = Ui(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// A UI button (Image + Button) running onClick, as the scene's OnClick list would; with a label, its child 0 is a Text "NAME Text"
	public static Button Button(string name, Transform parent, UnityAction onClick, string label = null, bool active = true)
	{
		Image image = Image(name, parent, active);
		Button button = image.gameObject.AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		if (label != null)
		{
			Text(name + " Text", image.transform, label);
		}
		return button;
	}

	// A legacy GUITexture (a button when a script with OnMouse* is added) at a viewport position, scale in screen fractions
	public static GUITexture GuiTexture(string name, Transform parent, Vector3 viewportPosition, Vector2 size, string tag = null, bool active = true)
	{
		GameObject gameObject = Obj(name, parent, tag, active);
		gameObject.transform.position = viewportPosition;
		gameObject.transform.localScale = new Vector3(size.x, size.y, 1f);
		GUITexture guiTexture = gameObject.AddComponent<GUITexture>();
		guiTexture.texture = Texture();
		return guiTexture;
	}

	// A legacy GUIText at a viewport position
	public static GUIText GuiText(string name, Transform parent, Vector3 viewportPosition, string text = "", bool active = true)
	{
		GameObject gameObject = Obj(name, parent, null, active);
		gameObject.transform.position = viewportPosition;
		GUIText guiText = gameObject.AddComponent<GUIText>();
		guiText.text = text;
		return guiText;
	}

	// The orthographic main camera, tagged MainCamera, with an AudioSource for the music
	public static Camera MainCamera(Vector3 position, float orthographicSize, string name = "Main Camera")
	{
		GameObject gameObject = Obj(name, null, "MainCamera");
		gameObject.transform.position = position;
		Camera camera = gameObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = orthographicSize;
		gameObject.AddComponent<AudioSource>();
		return camera;
	}

	// The scene's SoundLogic: each AudioSource on a child named for its field
	public static SoundLogic Sounds()
	{
		SoundLogic sound = Obj("Sound Logic").AddComponent<SoundLogic>();
		string[] fields = { "thunderSource", "levelFailedSource", "lightningSource", "blockDestructionSource", "menuClickSource", "splashSource", "blopSource" };
		foreach (string field in fields)
		{
			typeof(SoundLogic).GetField(field).SetValue(sound, Obj(field, sound.transform).AddComponent<AudioSource>());
		}
		return sound;
	}

	// A UI object: its Transform is a RectTransform
	static GameObject Ui(string name, Transform parent, bool active)
	{
		GameObject gameObject = Obj(name, parent, null, active);
		gameObject.AddComponent<RectTransform>();
		return gameObject;
	}
}

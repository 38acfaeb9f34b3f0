// Stand-in for the Unity engine: a sprite is a rectangle of a texture with a size in world units.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite.rect = rect;
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}
	}
}

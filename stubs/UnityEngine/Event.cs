// Stand-in for the Unity engine: the GUI event that OnGUI reads.
namespace UnityEngine
{
	public class Event
	{
		// Pointer in GUI coordinates: pixels from the top left corner
		public Vector2 mousePosition;

		public static Event current
		{
			get
			{
				Event e = new Event();
				e.mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				return e;
			}
		}
	}
}

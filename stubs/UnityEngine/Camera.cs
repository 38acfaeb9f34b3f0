// Stand-in for the Unity engine: Camera (orthographic conversions between screen, viewport and world; the camera looks along +z unrotated)
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static int cachedVersion = -1;
		static Camera cachedMain;
		float aspectValue = -1f;

		public bool orthographic = true;
		public float orthographicSize = 5f;

		// The first active, enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				if (cachedVersion != Runtime.version || cachedMain == null)
				{
					cachedMain = null;
					foreach (GameObject go in Runtime.LiveObjects())
					{
						if (go.tag == "MainCamera" && go.activeInHierarchy)
						{
							Camera c = go.GetComponent<Camera>();
							if (c != null && c.enabled)
							{
								cachedMain = c;
								break;
							}
						}
					}
					cachedVersion = Runtime.version;
				}
				return cachedMain;
			}
		}

		public float aspect
		{
			get { return aspectValue > 0f ? aspectValue : (float)Screen.width / Screen.height; }
			set { aspectValue = value; }
		}

		float HalfHeight { get { return orthographicSize; } }
		float HalfWidth { get { return orthographicSize * aspect; } }

		/// <summary>
		/// Uses the orthographic mapping even when orthographic is false, unlike Unity, which then
		/// applies a perspective projection.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * HalfWidth, p.y + (v.y - 0.5f) * 2f * HalfHeight, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * HalfWidth) + 0.5f, (w.y - p.y) / (2f * HalfHeight) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }

		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
	}
}

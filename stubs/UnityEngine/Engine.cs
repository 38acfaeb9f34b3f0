// Stand-in for the Unity engine: the runtime that plays Unity's player loop, driven by the console player and the tests
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Stand-in runtime: plays Unity's player loop; driven by the console player and the tests.
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by exactly this, scaled by Time.timeScale, unlike Unity, where
		/// frame length follows the real clock.
		/// </summary>
		public const float frameTime = 0.02f;
		public static Action<int> sceneBuilder;
		public static bool quitRequested;
		public static bool prefabMode;

		// input, fed by the player each frame
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static float scroll;

		public static IEnumerable<GameObject> sceneObjects { get { return Runtime.LiveObjects(); } }

		public static void PressKey(KeyCode key) { Runtime.pendingKeys.Add(key); }

		public static void RegisterAsset(string path, Object asset) { Resources.Register(path, asset); }

		public static void LoadSceneNow(int i) { Runtime.LoadSceneNow(i); }

		public static void Reset() { Runtime.Reset(); }

		public static void Frame() { Runtime.Frame(); }

		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / frameTime - 1e-4));
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}
	}

	// The engine's state and the loop itself
	static class Runtime
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<(Object target, double time)> timedDestroy = new List<(Object, double)>();
		static readonly Dictionary<long, (Collider2D a, Collider2D b)> triggerPairs = new Dictionary<long, (Collider2D, Collider2D)>();
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

		internal static int version;
		internal static bool loading;
		internal static int suspended;   // while Instantiate builds a copy
		internal static int pendingScene = -1;
		internal static int activeScene;
		static bool objectsDirty;
		static readonly GameObject[] pressed = new GameObject[2];
		static readonly GameObject[] lastHit = new GameObject[2];

		// time
		internal static double time, unscaledTime, fixedTime, fixedAccumulator;
		internal static int frameCount;
		internal static bool inFixedStep;

		// input of the current frame
		internal static bool mouseHeld, mouseDown, mouseUp, lastMouseHeld;
		internal static float frameScroll;
		internal static readonly Touch[] frameTouches = new Touch[0];	// the player has no touch screen

		internal static void Register(GameObject go)
		{
			(go.isAsset ? assets : objects).Add(go);
			version++;
		}

		internal static List<GameObject> LiveObjects()
		{
			if (objectsDirty)
			{
				objects.RemoveAll(o => o.destroyed);
				objectsDirty = false;
			}
			return new List<GameObject>(objects);
		}

		internal static void LogException(Exception e)
		{
			Console.Error.WriteLine(e);
		}

		// ---- Awake / OnEnable / OnDisable as active and enabled states change ----

		internal static void Refresh(GameObject root)
		{
			if (root.isAsset || loading || suspended > 0 || root.destroyed)
			{
				return;
			}
			foreach (Component c in root.components.ToArray())
			{
				if (c is MonoBehaviour b)
				{
					Refresh(b);
				}
			}
			foreach (Transform child in root.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.gameObject;
			if (go.isAsset || loading || suspended > 0 || b.destroyed)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				b.Send("Awake");
				active = go.activeInHierarchy;
			}
			bool shouldBeEnabled = b.awoken && active && b.enabled && !b.destroyed;
			if (shouldBeEnabled != b.enabledState)
			{
				b.enabledState = shouldBeEnabled;
				b.Send(shouldBeEnabled ? "OnEnable" : "OnDisable");
			}
			if (!go.activeInHierarchy)
			{
				StopCoroutines(b, c => true);
			}
		}

		// After Instantiate: messages for the copy
		internal static void Activated(GameObject root) { Refresh(root); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour b)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}

		static void SendAll(string message, bool needsStart)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.destroyed && b.awoken && (b.started || !needsStart) && b.isActiveAndEnabled)
				{
					b.Send(message);
				}
			}
		}

		// A message to every behaviour of an object (mouse and trigger messages reach disabled behaviours too, as in Unity)
		internal static void SendTo(GameObject go, string message, object argument = null)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken && !b.destroyed)
				{
					b.Send(message, argument);
				}
			}
		}

		// ---- the frame ----

		internal static void Frame()
		{
			frameCount++;
			float dt = Engine.frameTime * Time.timeScale;
			time += dt;
			unscaledTime += Engine.frameTime;

			mouseHeld = Engine.mouseHeld;
			mouseDown = mouseHeld && !lastMouseHeld;
			mouseUp = !mouseHeld && lastMouseHeld;
			lastMouseHeld = mouseHeld;
			frameScroll = Engine.scroll;
			frameKeys.Clear();
			frameKeys.UnionWith(pendingKeys);
			pendingKeys.Clear();

			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					b.Send("Start");
				}
			}

			fixedAccumulator += dt;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				FixedStep();
			}

			MouseMessages();
			SendAll("Update", true);
			RunCoroutines(c => (c.wait == Coroutine.Wait.Frame && c.frame < frameCount)
				|| (c.wait == Coroutine.Wait.Seconds && c.frame < frameCount && time >= c.until - 1e-5)
				|| (c.wait == Coroutine.Wait.Routine && c.other.done));
			SendAll("LateUpdate", true);
			// Sent once per frame, unlike Unity, which calls OnGUI at least twice per frame, for
			// layout and repaint, and again for each input event.
			SendAll("OnGUI", true);
			RunCoroutines(c => c.wait == Coroutine.Wait.EndOfFrame);

			DestroyPending();
			if (pendingScene >= 0)
			{
				int scene = pendingScene;
				pendingScene = -1;
				LoadSceneNow(scene);
			}

			frameKeys.Clear();
			Engine.scroll = 0f;
		}

		static void FixedStep()
		{
			fixedTime += Time.fixedDeltaTime;
			inFixedStep = true;
			try
			{
				SendAll("FixedUpdate", true);
				foreach (GameObject go in LiveObjects())
				{
					Rigidbody2D body = go.GetComponent<Rigidbody2D>();
					if (body != null && go.activeInHierarchy)
					{
						body.Step(Time.fixedDeltaTime);
					}
				}
				CheckTriggers();
			}
			finally
			{
				inFixedStep = false;
			}
			RunCoroutines(c => c.wait == Coroutine.Wait.Fixed);
		}

		// ---- triggers: bounds that start or stop overlapping ----

		static void CheckTriggers()
		{
			// Only OnTriggerEnter2D and OnTriggerExit2D come out of this, unlike Unity, which also
			// sends OnTriggerStay2D while a pair overlaps and OnCollision messages for contacts
			// between non-trigger colliders.
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (c is Collider2D col && col.enabled && !col.destroyed)
					{
						colliders.Add(col);
					}
				}
			}
			Bounds[] bounds = new Bounds[colliders.Count];
			Rigidbody2D[] bodies = new Rigidbody2D[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}

			Dictionary<long, (Collider2D a, Collider2D b)> now = new Dictionary<long, (Collider2D, Collider2D)>();
			List<long> order = new List<long>();
			for (int i = 0; i < colliders.Count; i++)
			{
				if (!colliders[i].isTrigger)
				{
					continue;
				}
				for (int j = 0; j < colliders.Count; j++)
				{
					if (i == j || (colliders[j].isTrigger && j < i) || ReferenceEquals(colliders[i].gameObject, colliders[j].gameObject))
					{
						continue;
					}
					if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])))
					{
						continue;
					}
					if (Overlap(bounds[i], bounds[j]))
					{
						long key = PairKey(colliders[i], colliders[j]);
						if (!now.ContainsKey(key))
						{
							now[key] = (colliders[i], colliders[j]);
							order.Add(key);
						}
					}
				}
			}

			List<(Collider2D a, Collider2D b)> exits = new List<(Collider2D, Collider2D)>();
			foreach (KeyValuePair<long, (Collider2D a, Collider2D b)> pair in triggerPairs)
			{
				if (!now.ContainsKey(pair.Key))
				{
					exits.Add(pair.Value);
				}
			}
			List<(Collider2D a, Collider2D b)> enters = new List<(Collider2D, Collider2D)>();
			foreach (long key in order)
			{
				if (!triggerPairs.ContainsKey(key))
				{
					enters.Add(now[key]);
				}
			}
			triggerPairs.Clear();
			foreach (long key in order)
			{
				triggerPairs[key] = now[key];
			}

			foreach ((Collider2D a, Collider2D b) in exits)
			{
				TriggerMessage(a, b, "OnTriggerExit2D");
			}
			foreach ((Collider2D a, Collider2D b) in enters)
			{
				TriggerMessage(a, b, "OnTriggerEnter2D");
			}
		}

		static long PairKey(Collider2D a, Collider2D b)
		{
			long lo = Math.Min(a.id, b.id), hi = Math.Max(a.id, b.id);
			return (lo << 32) | hi;
		}

		/// <summary>
		/// Compares axis-aligned bounding boxes, unlike Unity, which tests the colliders' actual
		/// shapes, so a circle or rotated box can count as overlapping here before its shape
		/// touches.
		/// </summary>
		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
		}

		// to each side's object, and to its rigidbody's object when that is another one
		static void TriggerMessage(Collider2D a, Collider2D b, string message)
		{
			SendTrigger(a, b, message);
			SendTrigger(b, a, message);
		}

		static void SendTrigger(Collider2D self, Collider2D other, string message)
		{
			if (self == null || self.gameObject == null)
			{
				return;
			}
			SendTo(self.gameObject, message, other);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, self.gameObject))
			{
				SendTo(body.gameObject, message, other);
			}
		}

		// ---- mouse: hit test at the pointer ----

		// As Unity's SendMouseEvents: the GUI hit and the 2D collider hit each get their own messages
		static void MouseMessages()
		{
			SendMouseEvents(0, HitGui(Engine.mousePosition));
			SendMouseEvents(1, HitCollider(Engine.mousePosition));
		}

		static void SendMouseEvents(int channel, GameObject hit)
		{
			if (mouseDown)
			{
				if (hit != null)
				{
					pressed[channel] = hit;
					SendTo(hit, "OnMouseDown");
				}
			}
			else if (!mouseHeld)
			{
				GameObject released = pressed[channel];
				pressed[channel] = null;
				if (released != null)
				{
					if (released == hit)
					{
						SendTo(released, "OnMouseUpAsButton");
					}
					SendTo(released, "OnMouseUp");
				}
			}
			else if (pressed[channel] != null)
			{
				SendTo(pressed[channel], "OnMouseDrag");
			}

			if (hit == lastHit[channel])
			{
				if (hit != null)
				{
					SendTo(hit, "OnMouseOver");
				}
			}
			else
			{
				if (lastHit[channel] != null)
				{
					SendTo(lastHit[channel], "OnMouseExit");
				}
				if (hit != null)
				{
					SendTo(hit, "OnMouseEnter");
					SendTo(hit, "OnMouseOver");
				}
			}
			lastHit[channel] = hit;
		}

		// The enabled GUITexture under the pointer; the highest z wins
		static GameObject HitGui(Vector3 screenPoint)
		{
			GameObject best = null;
			float bestZ = 0f;
			foreach (GameObject go in LiveObjects())
			{
				if (go.isAsset || !go.activeInHierarchy)
				{
					continue;
				}
				GUITexture gui = go.GetComponent<GUITexture>();
				if (gui != null && gui.enabled && gui.GetScreenRect().Contains(screenPoint))
				{
					float z = go.transform.position.z;
					if (best == null || z >= bestZ)
					{
						best = go;
						bestZ = z;
					}
				}
			}
			return best;
		}

		// The 2D collider under the pointer in the world; the lowest z wins, the later-created on ties
		static GameObject HitCollider(Vector3 screenPoint)
		{
			GameObject best = null;
			float bestZ = 0f;
			Camera camera = Camera.main;
			if (camera == null)
			{
				return null;
			}
			Vector3 world = camera.ScreenToWorldPoint(screenPoint);
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (c is Collider2D col && col.enabled && !col.destroyed)
					{
						Bounds b = col.bounds;
						// The pointer is tested against the bounding box, not against the
						// collider's shape as in Unity.
						if (world.x >= b.min.x && world.x <= b.max.x && world.y >= b.min.y && world.y <= b.max.y)
						{
							float z = go.transform.position.z;
							if (best == null || z <= bestZ)
							{
								best = go;
								bestZ = z;
							}
							break;
						}
					}
				}
			}
			return best;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner) && !c.done && which(c))
				{
					c.done = true;
				}
			}
		}

		static void RunCoroutines(Predicate<Coroutine> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if (ready(c))
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Runs the coroutine up to its next yield; a nested enumerator runs on top of it
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					c.done = true;
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						ResumeWaitingOn(c);
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.frame = frameCount;
				if (yielded is WaitForSeconds seconds)
				{
					c.wait = Coroutine.Wait.Seconds;
					c.until = time + seconds.seconds;
				}
				else if (yielded is WaitForFixedUpdate)
				{
					c.wait = Coroutine.Wait.Fixed;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					c.wait = Coroutine.Wait.EndOfFrame;
				}
				else if (yielded is Coroutine other && !other.done)
				{
					c.wait = Coroutine.Wait.Routine;
					c.other = other;
				}
				else
				{
					// null, 0, a finished coroutine, a WWW (done at once): the next frame
					c.wait = Coroutine.Wait.Frame;
				}
				return;
			}
		}

		// Whoever yielded this coroutine goes on at once, as in Unity
		static void ResumeWaitingOn(Coroutine finished)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.wait == Coroutine.Wait.Routine && ReferenceEquals(c.other, finished))
				{
					Step(c);
				}
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
			{
				timedDestroy.Add((obj, time + delay));
			}
			else if (!pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		static void DestroyPending()
		{
			for (int i = 0; i < timedDestroy.Count; i++)
			{
				if (timedDestroy[i].time <= time + 1e-5)
				{
					if (!pendingDestroy.Contains(timedDestroy[i].target))
					{
						pendingDestroy.Add(timedDestroy[i].target);
					}
					timedDestroy.RemoveAt(i);
					i--;
				}
			}
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			version++;
			if (obj is GameObject go)
			{
				List<GameObject> subtree = new List<GameObject>();
				CollectSubtree(go, subtree);
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour b && b.enabledState)
						{
							b.enabledState = false;
							b.Send("OnDisable");
						}
					}
				}
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour b && b.awoken && !go.isAsset)
						{
							b.Send("OnDestroy");
						}
					}
				}
				Transform parent = go.transform.parentTransform;
				if (!ReferenceEquals(parent, null))
				{
					parent.children.Remove(go.transform);
				}
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.components)
					{
						if (c is MonoBehaviour b)
						{
							StopCoroutines(b, x => true);
						}
						c.destroyed = true;
					}
					g.destroyed = true;
				}
				objectsDirty = true;
				assets.RemoveAll(a => a.destroyed);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour b)
				{
					if (b.enabledState)
					{
						b.enabledState = false;
						b.Send("OnDisable");
					}
					if (b.awoken)
					{
						b.Send("OnDestroy");
					}
					StopCoroutines(b, x => true);
				}
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void CollectSubtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children)
			{
				CollectSubtree(child.gameObject, into);
			}
		}

		// ---- scenes ----

		internal static void LoadSceneNow(int index)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null) && !go.persistent)
				{
					DestroyNow(go);
				}
			}
			Array.Clear(pressed);
			Array.Clear(lastHit);
			activeScene = index;
			loading = true;
			try
			{
				if (Engine.sceneBuilder != null)
				{
					Engine.sceneBuilder(index);
				}
			}
			finally
			{
				loading = false;
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				Refresh(b);
			}
		}

		internal static void Reset()
		{
			// as on quit: the scene's behaviours get OnDisable and OnDestroy
			foreach (GameObject go in LiveObjects())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null))
				{
					DestroyNow(go);
				}
			}
			foreach (GameObject go in objects.ToArray())
			{
				Forget(go);
			}
			foreach (GameObject go in assets.ToArray())
			{
				Forget(go);
			}
			objects.Clear();
			assets.Clear();
			objectsDirty = false;
			coroutines.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			triggerPairs.Clear();
			Resources.Clear();
			pendingScene = -1;
			activeScene = 0;
			loading = false;
			Array.Clear(pressed);
			Array.Clear(lastHit);
			version++;

			time = unscaledTime = fixedTime = fixedAccumulator = 0;
			frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			suspended = 0;

			Engine.mousePosition = Vector3.zero;
			Engine.mouseHeld = false;
			Engine.scroll = 0f;
			Engine.quitRequested = false;
			Engine.prefabMode = false;
			mouseHeld = mouseDown = mouseUp = lastMouseHeld = false;
			frameScroll = 0f;
			pendingKeys.Clear();
			frameKeys.Clear();
		}

		// Gone without messages
		static void Forget(GameObject go)
		{
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			go.destroyed = true;
		}
	}
}

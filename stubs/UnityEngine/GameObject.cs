// Stand-in for the Unity engine: GameObject, Component and Behaviour
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool persistent;
		Transform transformComponent;
		string tagValue = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.prefabMode;
			Type transformType = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform);
			transformComponent = (Transform)Component.Create(transformType, this);
			this.components.Add(transformComponent);
			Runtime.Register(this);
			foreach (Type type in components)
			{
				if (type != typeof(Transform) && type != typeof(RectTransform))
				{
					AddComponent(type);
				}
			}
		}

		public Transform transform { get { return transformComponent; } }

		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return tagValue; }
			set
			{
				// Any string is accepted here, unlike Unity, which throws for a tag not defined in
				// the tag manager; lookups by such a tag likewise find nothing here instead of
				// throwing.
				tagValue = value;
				Runtime.version++;
			}
		}

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformComponent; !ReferenceEquals(t, null); t = t.parentTransform)
				{
					if (!t.gameObject.activeSelfFlag)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
			{
				return;
			}
			activeSelfFlag = value;
			Runtime.version++;
			Runtime.Refresh(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return transformComponent;
			}
			if (componentType == typeof(RectTransform))
			{
				return MakeRectTransform();
			}
			Component c = AddComponentQuiet(componentType);
			Runtime.version++;
			if (c is MonoBehaviour b)
			{
				Runtime.Refresh(b);
			}
			return c;
		}

		internal Component AddComponentQuiet(Type componentType)
		{
			Component c = Component.Create(componentType, this);
			components.Add(c);
			return c;
		}

		// Unity swaps the Transform for a RectTransform, keeping its place, parent and children
		RectTransform MakeRectTransform()
		{
			if (transformComponent is RectTransform existing)
			{
				return existing;
			}
			Transform old = transformComponent;
			RectTransform rect = (RectTransform)Component.Create(typeof(RectTransform), this);
			rect.localPosition = old.localPosition;
			rect.localRotation = old.localRotation;
			rect.localScale = old.localScale;
			rect.parentTransform = old.parentTransform;
			if (!ReferenceEquals(old.parentTransform, null))
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = rect;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = rect;
				rect.children.Add(child);
			}
			components[components.IndexOf(old)] = rect;
			transformComponent = rect;
			old.destroyed = true;
			return rect;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found, true);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), includeInactive, found, false);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = (T)(object)found[i];
			}
			return result;
		}

		// depth first: this object, then each child in order
		void Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					found.Add(c);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in transformComponent.children.ToArray())
			{
				child.gameObject.Collect(type, includeInactive, found, firstOnly);
				if (firstOnly && found.Count > 0)
				{
					return;
				}
			}
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformComponent; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (t.gameObject.activeInHierarchy)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		// ---- finding ----

		// Active scene objects only; "A/B" names a child B of an object A
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in Runtime.LiveObjects())
			{
				if (go.name == parts[parts.Length - 1] && go.activeInHierarchy && PathMatches(go, parts, rooted))
				{
					return go;
				}
			}
			return null;
		}

		static bool PathMatches(GameObject go, string[] parts, bool rooted)
		{
			Transform t = go.transform;
			for (int i = parts.Length - 2; i >= 0; i--)
			{
				t = t.parentTransform;
				if (ReferenceEquals(t, null) || t.gameObject.name != parts[i])
				{
					return false;
				}
			}
			return !rooted || ReferenceEquals(t.parentTransform, null);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Runtime.LiveObjects())
			{
				if (go.tagValue == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

	}

	public class Component : Object
	{
		[ThreadStatic] static GameObject creating;
		internal GameObject owner;

		public Component()
		{
			owner = creating;
		}

		internal static Component Create(Type type, GameObject go)
		{
			creating = go;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.owner = go;
				return c;
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				throw e.InnerException;
			}
			finally
			{
				creating = null;
			}
		}

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
				{
					return;
				}
				enabledFlag = value;
				Runtime.version++;
				if (this is MonoBehaviour b)
				{
					Runtime.Refresh(b);
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && owner.activeInHierarchy; } }
	}
}

// Stand-in for the Unity engine: Object (names, null once destroyed, Instantiate, Destroy, DontDestroyOnLoad)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		internal int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// The label uses the short type name, giving "Cube (GameObject)", while Unity prints the
		/// namespace-qualified name, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Unity's fake null: a destroyed object equals null
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null || other is Object)
			{
				return this == (Object)other;
			}
			return false;
		}

		public override int GetHashCode() { return id; }

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Clone(original, position, rotation, parent);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Clone(original, null, null, parent, instantiateInWorldSpace);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		// ---- Destroy ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			Runtime.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// Given a child object or one of its components, this stub marks the whole root hierarchy
		/// as persistent; Unity accepts only root objects and their components here and warns for
		/// any other.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c)
			{
				go = c.gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.persistent = true;
			}
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			copy.destroyed = false;
			return copy;
		}
	}

	// Instantiate: a deep copy of a GameObject hierarchy with its components, or a copy of an asset
	static class Cloner
	{
		internal static Transform TransformOf(Object o)
		{
			if (o is GameObject go)
			{
				return go.transform;
			}
			if (o is Component c)
			{
				return c.transform;
			}
			return null;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace = false)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceGo = original as GameObject;
			if (sourceGo == null && original is Component comp)
			{
				sourceGo = comp.gameObject;
			}
			if (sourceGo == null)
			{
				// An asset (texture, material, ...): a copy of its fields
				Object copyAsset = original.ShallowCopy();
				CopyEngineFields(original, copyAsset, original.GetType(), typeof(Object), new Dictionary<object, object>());
				copyAsset.name = original.name + "(Clone)";
				return copyAsset;
			}

			GameObject root;
			Dictionary<object, object> map = new Dictionary<object, object>();
			Runtime.suspended++;
			try
			{
				root = CopyObjects(sourceGo, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component from && !(from is Transform && from.GetType() == typeof(Transform)))
					{
						CopyComponent(from, (Component)pair.Value, map);
					}
				}

				root.name = sourceGo.name + "(Clone)";
				Transform source = sourceGo.transform;
				if (position.HasValue)
				{
					root.transform.SetParent(parent, false);
					root.transform.position = position.Value;
					root.transform.rotation = rotation.Value;
				}
				else if (parent == null || worldSpace)
				{
					// at the original's place in the world
					root.transform.position = source.position;
					root.transform.rotation = source.rotation;
					root.transform.SetParent(parent, true);
				}
				else
				{
					root.transform.SetParent(parent, false);
				}
			}
			finally
			{
				Runtime.suspended--;
			}

			Runtime.Activated(root);
			if (original is Component)
			{
				return (Object)map[original];
			}
			return root;
		}

		static GameObject CopyObjects(GameObject from, Transform parent, Dictionary<object, object> map)
		{
			GameObject to = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			to.tag = from.tag;
			to.layer = from.layer;
			to.activeSelfFlag = from.activeSelf;
			map[from] = to;

			Transform ft = from.transform, tt = to.transform;
			tt.localPosition = ft.localPosition;
			tt.localRotation = ft.localRotation;
			tt.localScale = ft.localScale;
			if (parent != null)
			{
				tt.SetParent(parent, false);
			}
			map[ft] = tt;

			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				map[c] = to.AddComponentQuiet(c.GetType());
			}
			for (int i = 0; i < ft.childCount; i++)
			{
				CopyObjects(ft.GetChild(i).gameObject, tt, map);
			}
			return to;
		}

		static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour fb)
			{
				((Behaviour)to).enabledFlag = fb.enabledFlag;
			}
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == engine)
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map, true, 0));
					}
					else if (IsSerialized(f))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map, false, 0));
					}
				}
			}
		}

		static void CopyEngineFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(to, CopyValue(f.GetValue(from), map, true, 0));
				}
			}
		}

		// Unity copies the fields its serializer keeps: public or [SerializeField], not [NonSerialized]
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
			{
				return false;
			}
			if (!f.IsPublic && !HasSerializeField(f))
			{
				return false;
			}
			return IsSerializableType(f.FieldType, true);
		}

		static bool HasSerializeField(FieldInfo f)
		{
			foreach (object a in f.GetCustomAttributes(true))
			{
				if (a.GetType().Name == "SerializeField" || a.GetType().Name == "SerializeFieldAttribute")
				{
					return true;
				}
			}
			return false;
		}

		static bool IsSerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			return t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<object, object> map, bool engine, int depth)
		{
			// A null field value stays null in the clone; Unity's serializer instead fills a null
			// field of a plain [Serializable] class type with a new instance.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			if (value is Object o)
			{
				// inside the copied hierarchy: its copy; otherwise (assets, other scene objects): shared
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					array.SetValue(CopyValue(source.GetValue(i), map, engine, depth + 1), i);
				}
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map, engine, depth + 1));
				}
				return list;
			}
			if (engine || depth > 7)
			{
				return value;
			}
			// a [Serializable] class or struct of the game: copied by value, field by field
			object copy = t.IsValueType ? value : CreateInstance(t);
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
			{
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(f))
					{
						f.SetValue(copy, CopyValue(f.GetValue(value), map, false, depth + 1));
					}
				}
			}
			return copy;
		}

		static object CreateInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(t, true);
			}
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}

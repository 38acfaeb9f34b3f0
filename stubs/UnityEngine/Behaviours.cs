// Stand-in for the Unity engine: MonoBehaviour (messages by name, coroutines) and the yield instructions
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledState;   // OnEnable delivered, OnDisable not yet

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!owner.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Runtime.StartCoroutine(this, routine);
		}

		// Runs the message if this behaviour's class (or a base class) declares it, private or public
		internal void Send(string message, object argument = null)
		{
			object[] arguments = argument == null ? null : new[] { argument };
			MethodInfo m = Messages.Find(GetType(), message, argument == null ? 0 : 1);
			if (m == null && argument != null)
			{
				// a message may leave out its argument
				m = Messages.Find(GetType(), message, 0);
				arguments = null;
			}
			if (m == null)
			{
				return;
			}
			object result;
			try
			{
				result = m.Invoke(this, arguments);
			}
			catch (TargetInvocationException e)
			{
				Runtime.LogException(e.InnerException);
				return;
			}
			if (result is IEnumerator routine && owner.activeInHierarchy)
			{
				Runtime.StartCoroutine(this, routine);
			}
		}
	}

	// Message methods by name, looked up once per class
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int parameters)
		{
			if (cache.TryGetValue((type, name, parameters), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			cache[(type, name, parameters)] = found;
			return found;
		}
	}

	public class YieldInstruction
	{
	}

	// Waits in scaled time
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A running coroutine: a stack of enumerators (nested ones on top) and what it waits for
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Wait wait;
		internal int frame;
		internal double until;
		internal Coroutine other;
		internal bool done;
	}

	// Loads file:// URLs at once, when made
	public class WWW : IDisposable
	{
		readonly byte[] data;

		/// <summary>
		/// Only local paths are read, and at once. Any other URL, or a file that cannot be read,
		/// gives empty bytes and no error, unlike Unity's WWW, which downloads and reports failures
		/// in error.
		/// </summary>
		public WWW(string url)
		{
			string path = url;
			if (path.StartsWith("file://"))
			{
				path = path.Substring("file://".Length);
				if (path.StartsWith("//"))
				{
					path = path.Substring(1);
				}
			}
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
				data = new byte[0];
			}
		}

		public byte[] bytes { get { return data; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(data);
				return t;
			}
		}

		public void Dispose()
		{
		}
	}
}

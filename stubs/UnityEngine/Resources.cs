// Stand-in for the Unity engine: Resources, answered from the assets the player registers and from the files under src/Assets/Resources
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static string folder;
		static bool searched;
		static List<KeyValuePair<string, string>> files;

		internal static void Register(string path, Object asset) { registered[Normalize(path)] = asset; }

		internal static void Clear()
		{
			registered.Clear();
			loaded.Clear();
		}

		static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Normalize(path);
			if (registered.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			foreach (KeyValuePair<string, string> file in Files())
			{
				if (string.Equals(file.Key, path, StringComparison.OrdinalIgnoreCase))
				{
					Object o = FromFile(file.Key, file.Value);
					if (o != null && systemTypeInstance.IsInstanceOfType(o))
					{
						return o;
					}
				}
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		// Every asset in the folder (and below it), sorted by name
		static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string prefix = Normalize(path);
			prefix = prefix.Length == 0 ? "" : prefix + "/";
			SortedDictionary<string, Object> found = new SortedDictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
			foreach (KeyValuePair<string, Object> pair in registered)
			{
				if (pair.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && systemTypeInstance.IsInstanceOfType(pair.Value))
				{
					found[pair.Key] = pair.Value;
				}
			}
			foreach (KeyValuePair<string, string> file in Files())
			{
				if (file.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && !found.ContainsKey(file.Key))
				{
					Object o = FromFile(file.Key, file.Value);
					if (o != null && systemTypeInstance.IsInstanceOfType(o))
					{
						found[file.Key] = o;
					}
				}
			}
			List<Object> result = new List<Object>(found.Values);
			result.Sort((a, b) => string.Compare(a.name, b.name, StringComparison.OrdinalIgnoreCase));
			return result.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					loaded.Remove(pair.Key);
				}
			}
		}

		/// <summary>
		/// Nothing is unloaded: the cache of files already read stays as it is and the returned
		/// operation carries no work, while Unity frees the assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		// ---- files: resource path (no extension) -> file ----

		static List<KeyValuePair<string, string>> Files()
		{
			if (files != null)
			{
				return files;
			}
			files = new List<KeyValuePair<string, string>>();
			string root = Folder();
			if (root == null)
			{
				return files;
			}
			foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
			{
				string extension = Path.GetExtension(file).ToLowerInvariant();
				// Only .png, .bytes and .txt files count as resources here; Unity also loads other
				// text files such as .json or .csv, as well as prefabs and other imported assets.
				if (extension != ".png" && extension != ".bytes" && extension != ".txt")
				{
					continue;
				}
				string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
				files.Add(new KeyValuePair<string, string>(relative.Substring(0, relative.Length - extension.Length), file));
			}
			return files;
		}

		static Object FromFile(string key, string file)
		{
			if (loaded.TryGetValue(key, out Object cached))
			{
				return cached;
			}
			Object asset;
			if (Path.GetExtension(file).ToLowerInvariant() == ".png")
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(File.ReadAllBytes(file));
				asset = texture;
			}
			else
			{
				asset = new TextAsset(File.ReadAllBytes(file));
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			loaded[key] = asset;
			return asset;
		}

		// src/Assets/Resources, found by walking up from the program's folder and from the current folder
		static string Folder()
		{
			if (!searched)
			{
				searched = true;
				folder = Search(AppContext.BaseDirectory) ?? Search(Directory.GetCurrentDirectory());
			}
			return folder;
		}

		static string Search(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "src", "Assets", "Resources");
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			return null;
		}
	}
}

// Stand-in for the Unity engine: Application (a desktop player; data folder from PERSISTENT_DATA_PATH)
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					path = Path.Combine(home, ".config", "unity3d", "TowerStudio", "TheTowerOfEgbert");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Always the Linux player, unlike Unity, which reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static bool isEditor { get { return false; } }

		/// <summary>
		/// Prints the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { Engine.quitRequested = true; }

		// The screen is never drawn: a PNG of a blank (black) screen
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

		public static void CaptureScreenshot(string filename, int superSize)
		{
			int factor = Math.Max(1, superSize);
			PngBuilder builder = PngBuilder.Create(Screen.width * factor, Screen.height * factor, false);
			using (FileStream file = File.Create(filename))
			{
				builder.Save(file);
			}
		}
	}
}

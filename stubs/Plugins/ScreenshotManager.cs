// Stand-in for the Screenshot Manager plugin (the phone's photo gallery): the PNG goes to persistentDataPath/<album>/<name>.png.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static IEnumerator SaveExisting(byte[] bytes, string fileName, string albumName, bool callback)
	{
		string albumPath = Path.Combine(Application.persistentDataPath, albumName);
		Directory.CreateDirectory(albumPath);
		File.WriteAllBytes(Path.Combine(albumPath, fileName + ".png"), bytes);
		yield return null;
	}
}

// Stand-in for the Unity engine: a text or binary file asset.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text)
		{
			data = System.Text.Encoding.UTF8.GetBytes(text);
		}

		// Made by the stand-in Resources from a file's bytes
		public TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public byte[] bytes { get { return data; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}
}

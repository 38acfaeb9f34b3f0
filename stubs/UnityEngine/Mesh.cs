// Stand-in for the Unity engine: meshes and materials hold their values; nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue = 2000;

		/// <summary>
		/// The shader is ignored, unlike Unity.
		/// </summary>
		public Material(Shader shader) { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Renderer
	{
	}
}

using UnityEngine;

// Scenes 2 and 3: world 1 and world 2
public static class WorldScene
{
	public static void Build(int world)
	{
	}
}

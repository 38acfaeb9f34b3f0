using UnityEngine;

// Scene 4: the trailer scene of VideoLogic
public static class TrailerScene
{
	public static void Build()
	{
	}
}

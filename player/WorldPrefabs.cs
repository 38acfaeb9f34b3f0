using UnityEngine;

// The prefabs only the worlds load: bonus items, stage border, effects and hazards
public static class WorldPrefabs
{
	public static void Register()
	{
	}
}

using UnityEngine;

// The scenes of the build settings, as the player builds them: 0 main menu, 1 intro, 2 world 1, 3 world 2, 4 trailer
public static class Scenes
{
	public static void Build(int index)
	{
		switch (index)
		{
			case 0: MainMenuScene.Build(); break;
			case 1: IntroScene.Build(); break;
			case 2: WorldScene.Build(1); break;
			case 3: WorldScene.Build(2); break;
			case 4: TrailerScene.Build(); break;
		}
	}

	// What scene 0 would have made and kept, for a start at another scene
	public static void Persistent()
	{
		PersistentObjects.Build();
	}
}

using UnityEngine;

// Scene 4: the trailer scene of VideoLogic, a close-up on the sorcerer that zooms out
public static class TrailerScene
{
	public static void Build()
	{
		Make.MainCamera(new Vector3(1.5f, 2f, -10f), 2f);
		SpriteRenderer sorcerer = Make.SpriteObj("Sorcerer", null, 1f, 2f);
		sorcerer.transform.position = new Vector3(1.5f, 2f, 0f);
		sorcerer.gameObject.AddComponent<Animator>();
		Make.Obj("Scripts").AddComponent<VideoLogic>().sorcerer = sorcerer.gameObject;
	}
}

using UnityEngine;

// The prefabs only the worlds load: bonus items, stage border, effects and hazards.
// Bonus items sit under "Prefabs/BonusItems/<name>", the path WorldDataHandler reloads them from;
// the others are inspector references of the world scenes, registered so that WorldScene finds them.
public static class WorldPrefabs
{
	public const string Leaf = "Prefabs/BonusItems/Leaf";
	public const string Present = "Prefabs/BonusItems/Present";
	public const string Bush = "Prefabs/BonusItems/Bush";
	public const string StageBorder = "Prefabs/StageBorder";
	public const string LightningSegment = "Prefabs/Effects/LightningSegment";
	public const string ShootingStar = "Prefabs/Effects/ShootingStar";
	public const string AcidDrop = "Prefabs/Effects/AcidDrop";
	public const string Rock = "Prefabs/Effects/Rock";
	public const string Firefly = "Prefabs/Effects/Firefly";
	public const string Splash = "Prefabs/Effects/Splash";
	public const string WaterMesh = "Prefabs/Effects/WaterMesh";

	// Bonus items: path, BonusItem.bonusType (0 energy, 1 currency, 2 special), bonusPoints, active colour
	static readonly object[,] bonusItems =
	{
		{ Leaf, 0, 500, Color.cyan },
		{ Present, 1, 1000, Color.yellow },
		{ Bush, 2, 500, Color.green }
	};

	public static void Register()
	{
		bool wasPrefabMode = Engine.prefabMode;
		Engine.prefabMode = true;

		for (int i = 0; i < bonusItems.GetLength(0); i++)
		{
			string path = (string)bonusItems[i, 0];
			GameObject item = Sprited(path, 4f, 4f, "Bonus Item");
			item.transform.position = new Vector3(0f, 0f, -1f);
			item.AddComponent<BoxCollider2D>().isTrigger = true;
			BonusItem bonusItem = item.AddComponent<BonusItem>();
			bonusItem.bonusType = (int)bonusItems[i, 1];
			bonusItem.bonusPoints = (int)bonusItems[i, 2];
			bonusItem.activeColor = (Color)bonusItems[i, 3];
			bonusItem.inactiveColor = new Color(0.5f, 0.5f, 0.5f);
			Engine.RegisterAsset(path, item);
		}

		// The line to reach: a trigger bar across both worlds' camera borders (-450 to 300); child 0 its upper part; a world-space canvas with the stage texts
		GameObject border = Sprited(StageBorder, 900f, 0.4f, "Stage Border");	// tagged so that `show` lists the line
		border.transform.position = new Vector3(0f, 0f, -2.75f);
		border.AddComponent<BoxCollider2D>().isTrigger = true;
		border.AddComponent<StageBorder>();
		Make.SpriteObj("Upper Border", border.transform, 900f, 0.2f).transform.localPosition = new Vector3(0f, 0.3f, 0f);
		Make.Text("Stage Text", Make.Obj("Stage Texts", border.transform).transform);
		Engine.RegisterAsset(StageBorder, border);

		Engine.RegisterAsset(LightningSegment, Sprited(LightningSegment, 1f, 0.1f, null));

		GameObject star = Sprited(ShootingStar, 1f, 1f, "Hazard");	// hazards and splashes tagged so that `show` lists them
		star.AddComponent<Rigidbody2D>().isKinematic = true;
		star.AddComponent<global::ShootingStar>();
		Engine.RegisterAsset(ShootingStar, star);

		GameObject drop = Sprited(AcidDrop, 0.3f, 0.5f, "Hazard");
		drop.AddComponent<BoxCollider2D>().isTrigger = true;
		drop.AddComponent<Rigidbody2D>().velocity = new Vector2(0f, -5f);
		drop.AddComponent<global::AcidDrop>();
		Engine.RegisterAsset(AcidDrop, drop);

		GameObject rock = Sprited(Rock, 1f, 1f, "Hazard");
		rock.AddComponent<BoxCollider2D>();
		rock.AddComponent<Rigidbody2D>().velocity = new Vector2(0f, -9.81f);
		Engine.RegisterAsset(Rock, rock);

		SpriteRenderer firefly = Sprited(Firefly, 0.5f, 0.5f, "Hazard").GetComponent<SpriteRenderer>();
		firefly.color = new Color(1f, 1f, 0.5f, 0f);
		Engine.RegisterAsset(Firefly, firefly.gameObject);

		GameObject splash = Make.Obj(Name(Splash), null, "Splash");
		splash.AddComponent<ParticleSystem>();
		Engine.RegisterAsset(Splash, splash);

		GameObject waterMesh = Make.Obj(Name(WaterMesh));
		waterMesh.AddComponent<MeshFilter>();
		waterMesh.AddComponent<MeshRenderer>();
		Engine.RegisterAsset(WaterMesh, waterMesh);

		Engine.prefabMode = wasPrefabMode;
	}

	// A prefab named after the last part of its path, with a blank sprite of that size in world units
	static GameObject Sprited(string path, float width, float height, string tag)
	{
		return Make.SpriteObj(Name(path), null, width, height, tag).gameObject;
	}

	static string Name(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}

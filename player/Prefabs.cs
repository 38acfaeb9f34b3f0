using System.Collections.Generic;
using UnityEngine;

// The block and decoration prefabs, registered under the Resources paths the code loads:
// "Prefabs/Blocks/<name>" (WorldDataHandler, IntroDataHandler) and "Prefabs/Blocks/Decoration/<name>".
// The same prefabs are the blockPrefab of the world's menu buttons (ForButton) and the blocks of introData1..5.
// Names carry the tokens the code reads: Roof, Limited (LimitedBuildingBlock), Needed, Lantern (children 0 and 2),
// Floating, Wedge, Shifted, Quadratic, LeftHalfArch, LargePillar, Fixed, Stable; Deco, Particle, Clock for decorations.
public static class Prefabs
{
	// Building blocks: menu button (empty: intro only), prefab name, sprite size in world units
	static readonly object[,] blocks =
	{
		{ "Standard Button", "StandardBlock", 1.69f, 1.69f },
		{ "Half Block Button", "HalfBlockShifted", 0.85f, 1.69f },
		{ "Medium Block Button", "MediumBlock", 3.38f, 1.69f },
		{ "Long Block Button", "LongBlock", 5.07f, 1.69f },
		{ "Quadratic Block Button", "QuadraticBlock", 3.38f, 3.38f },
		{ "Medium Pillar Button", "MediumPillar", 0.85f, 3.38f },
		{ "Large Pillar Button", "LargePillar", 1.69f, 5.07f },
		{ "Large Double Pillar Button", "LargeDoublePillar", 3.38f, 5.07f },
		{ "Left Half Arch Button", "LeftHalfArch", 1.69f, 1.69f },
		{ "Right Half Arch Button", "RightHalfArch", 1.69f, 1.69f },
		{ "Left Wedge Block Button", "LeftWedgeBlock", 1.69f, 1.69f },
		{ "Right Wedge Block Button", "RightWedgeBlock", 1.69f, 1.69f },
		{ "Little Roof Button", "LittleRoof", 1.69f, 0.85f },
		{ "Small Roof Button", "SmallRoofLimitedNeeded", 1.69f, 1.27f },
		{ "Medium Roof Button", "MediumRoofLimitedNeeded", 3.38f, 1.69f },
		{ "Large Roof Button", "LargeRoofLimitedNeeded", 5.07f, 2.54f },
		{ "Lantern Block Button", "LanternBlock", 1.69f, 1.69f },
		{ "Floating Block Button", "FloatingBlock", 1.69f, 0.85f },
		{ "Big Floating Block Button", "BigFloatingBlock", 3.38f, 0.85f },
		{ "Balanced Block Button", "BalancedBlock", 3.38f, 0.85f },
		{ "", "FoundationFixed", 6.76f, 1.69f },
		{ "", "StableBlock", 1.69f, 1.69f }
	};

	// Decorations: menu button, prefab name, sprite size in world units, DecorationBlock.blockType
	static readonly object[,] decorations =
	{
		{ "Small Flag Button", "SmallFlagDeco", 0.85f, 1.69f, 0 },
		{ "Large Flag Pole Button", "LargeFlagPoleDeco", 0.85f, 5.07f, 2 },
		{ "Banner Button", "BannerDeco", 0.85f, 2.54f, 0 },
		{ "Big Flag Button", "BigFlagDeco", 2.54f, 1.69f, 0 },
		{ "Garland Button", "GarlandDeco", 3.38f, 0.85f, 0 },
		{ "Window Button", "WindowDeco", 0.85f, 1.27f, 0 },
		{ "Tiled Window Button", "TiledWindowDeco", 1.27f, 1.27f, 0 },
		{ "Tall Banner Button", "TallBannerDeco", 0.85f, 3.38f, 0 },
		{ "Door Button", "DoorDeco", 1.27f, 1.69f, 0 },
		{ "Clock Button", "ClockDeco", 1.27f, 1.27f, 0 },
		{ "Large Garland Button", "LargeGarlandDeco", 5.07f, 1.27f, 0 },
		{ "Chain Of Lights Button", "ChainOfLightsLanternDeco", 3.38f, 0.85f, 4 },
		{ "Ivy Button", "IvyDeco", 1.69f, 1.69f, 8 },
		{ "Grass Button", "GrassDeco", 1.69f, 0.85f, 6 },
		{ "Branch Button", "BranchDeco", 1.69f, 0.85f, 9 },
		{ "Chimney Button", "ChimneyDeco", 0.85f, 1.69f, 0 },
		{ "Telescope Button", "TelescopeDeco", 1.69f, 1.27f, 13 },
		{ "Fire Button", "FireParticleDeco", 0.85f, 1.27f, 0 },
		{ "Cloth Button", "ClothDeco", 1.69f, 1.27f, 0 },
		{ "Large Cloth Button", "LargeClothDeco", 3.38f, 1.69f, 0 },
		{ "Ornament Button", "OrnamentDeco", 0.85f, 0.85f, 14 },
		{ "Sphere Pole Button", "SpherePoleDeco", 0.85f, 3.38f, 3 },
		{ "Thorns Button", "ThornsDeco", 1.69f, 0.85f, 10 },
		{ "Flower Button", "FlowerDeco", 0.85f, 0.85f, 5 },
		{ "Hut Button", "HutDeco", 3.38f, 2.54f, 0 },
		{ "Funnel Button", "FunnelDeco", 1.27f, 1.69f, 0 }
	};

	static Dictionary<string, string> buttonPaths = new Dictionary<string, string>();

	// The prefab a world menu button places (its blockPrefab); null for the colour picker and unknown names
	public static Transform ForButton(string buttonName)
	{
		string path;
		if (!buttonPaths.TryGetValue(buttonName, out path))
		{
			return null;
		}
		return ((GameObject)Resources.Load(path)).transform;
	}

	public static void Register()
	{
		bool wasPrefabMode = Engine.prefabMode;
		Engine.prefabMode = true;
		buttonPaths.Clear();

		for (int i = 0; i < blocks.GetLength(0); i++)
		{
			string buttonName = (string)blocks[i, 0];
			string name = (string)blocks[i, 1];
			GameObject block = Block(name, (float)blocks[i, 2], (float)blocks[i, 3], buttonName);
			Engine.RegisterAsset("Prefabs/Blocks/" + name, block);
			if (buttonName != "")
			{
				buttonPaths[buttonName] = "Prefabs/Blocks/" + name;
			}
		}

		for (int i = 0; i < decorations.GetLength(0); i++)
		{
			string name = (string)decorations[i, 1];
			GameObject decoration = Decoration(name, (float)decorations[i, 2], (float)decorations[i, 3], (int)decorations[i, 4]);
			Engine.RegisterAsset("Prefabs/Blocks/Decoration/" + name, decoration);
			buttonPaths[(string)decorations[i, 0]] = "Prefabs/Blocks/Decoration/" + name;
		}

		Engine.prefabMode = wasPrefabMode;
	}

	// A building block: root sprite, box collider and rigidbody, BasicBuildingBlock (it tags the block in Awake)
	static GameObject Block(string name, float width, float height, string buttonName)
	{
		GameObject block = Make.SpriteObj(name, null, width, height, "Active Building Block").gameObject;
		block.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		block.AddComponent<Rigidbody2D>().freezeRotation = true;
		block.AddComponent<BasicBuildingBlock>();

		if (name.Contains("Limited"))
		{
			block.AddComponent<LimitedBuildingBlock>().matchingButtonName = buttonName;
		}
		if (name.Contains("Lantern"))
		{
			AddGlowChildren(block, width, height);
		}
		return block;
	}

	// A decoration: root sprite, trigger collider, DecorationBlock; tagged as a new decoration, in front of the blocks
	static GameObject Decoration(string name, float width, float height, int blockType)
	{
		GameObject decoration = Make.SpriteObj(name, null, width, height, "New Decoration Block").gameObject;
		decoration.transform.position = new Vector3(0, 0, -1);
		BoxCollider2D box = decoration.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		decoration.AddComponent<DecorationBlock>().blockType = blockType;

		if (name.Contains("Lantern"))
		{
			AddGlowChildren(decoration, width, height);
		}
		if (name.Contains("Clock"))
		{
			Make.SpriteObj("Clock Case", decoration.transform, width, height);
			Make.SpriteObj("Clock Surface", decoration.transform, width * 0.75f, height * 0.75f);
			Make.SpriteObj("Clock Pointer", decoration.transform, width * 0.1f, height * 0.4f);
		}
		if (name.Contains("Particle"))
		{
			Make.Obj("Sparks", decoration.transform).AddComponent<ParticleSystem>().Play();
		}
		return decoration;
	}

	// Lantern children: 0 the glow background, 1 the light, 2 the glow
	static void AddGlowChildren(GameObject parent, float width, float height)
	{
		Make.SpriteObj("Glow Background", parent.transform, width * 2, height * 2).color = new Color(1f, 1f, 1f, 0.9375f);
		Make.SpriteObj("Light", parent.transform, width * 0.25f, height * 0.25f).transform.localPosition = new Vector3(0, 0, -0.1f);
		Make.SpriteObj("Glow", parent.transform, width, height);
	}
}

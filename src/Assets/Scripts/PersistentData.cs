using System;

// One savegame of a world, written by WorldDataHandler with the BinaryFormatter.
// Public fields of primitives, strings and primitive arrays only: the savegame binder accepts nothing else.
[Serializable]
public class PersistentData
{
	// World state
	public int dataVersion;
	public int currentChapter;
	public int reachedChapter;
	public int worldPoints;
	public float worldTopCameraBorder;
	public int lastLevelHadRed;
	public int lastDecoLimitReached;
	public int[] localMultiPurposeStorage;
	public string menuButtonsString;

	// Chapter points
	public int chapter1Points;
	public int chapter2Points;
	public int chapter3Points;
	public int chapter4Points;
	public int chapter5Points;
	public int chapter6Points;

	// Chapter stages
	public int chapter1CurrentStage;
	public int chapter2CurrentStage;
	public int chapter3CurrentStage;
	public int chapter4CurrentStage;
	public int chapter5CurrentStage;
	public int chapter6CurrentStage;

	// Bonus items left over per chapter
	public int chapter1BonusItemOverflow;
	public int chapter2BonusItemOverflow;
	public int chapter3BonusItemOverflow;
	public int chapter4BonusItemOverflow;
	public int chapter5BonusItemOverflow;
	public int chapter6BonusItemOverflow;

	// Bonus items per chapter
	public string chapter1BonusItemsString;
	public string chapter2BonusItemsString;
	public string chapter3BonusItemsString;
	public string chapter4BonusItemsString;
	public string chapter5BonusItemsString;
	public string chapter6BonusItemsString;

	// Building blocks per chapter
	public string chapter1BuildingBlocksString;
	public string chapter2BuildingBlocksString;
	public string chapter3BuildingBlocksString;
	public string chapter4BuildingBlocksString;
	public string chapter5BuildingBlocksString;
	public string chapter6BuildingBlocksString;

	// Decoration blocks per chapter
	public string chapter1DecorationBlocksString;
	public string chapter2DecorationBlocksString;
	public string chapter3DecorationBlocksString;
	public string chapter4DecorationBlocksString;
	public string chapter5DecorationBlocksString;
	public string chapter6DecorationBlocksString;
}

/*
 * Saves and restores a world's progress, keeping the placed building blocks, decoration blocks,
 * bonus items and menu button states of six chapters as delimited text strings.
 * StoreChapterInformation turns the scene objects of one chapter into strings, and
 * LoadChapterInformation rebuilds the scene from them, placing building blocks in a coroutine that
 * can add delays. SaveDataToFile stores the current chapter first, copies every field into a
 * PersistentData object and writes it through ReviseData. LoadDataFromFile reads that object back,
 * clears the scene, copies the fields back and rebuilds one chapter. Most work goes through the
 * TimerLogic and ObjectCreationLogic components on the "Scripts" object found in Start, so Start
 * must run before any save or load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// A singleton MonoBehaviour holding the live chapter state. Its chapter strings stay in memory
/// between chapter switches and go to disk only through SaveDataToFile.
/// </summary>
public class WorldDataHandler : MonoBehaviour {

	// Data Version control
	public int dataVersion = 1;

	// Persistent Gameobject parameter
	private GameObject scriptsGameObject;
	/// <summary>
	/// Holds the PersistentData last read by LoadDataFromFile; ReviseData mode 4 returns a new
	/// object that replaces it.
	/// </summary>
	private PersistentData gameData;
	/// <summary>
	/// Set by the first Awake and never cleared here, so later instances destroy themselves and
	/// leave this one in place.
	/// </summary>
	public static WorldDataHandler worldDataHandler;

	// Import data parameters
	public bool takeScreenshots = false;

	// Exportable data parameters
	public float constructionTime = 5.0f;
	/// <summary>
	/// When true, the next StringToBuildingBlocks run places blocks with visible pauses; that
	/// coroutine sets it back to false when its placement loop ends.
	/// </summary>
	public bool constructionDelayed = false;
	public int worldPoints = 0;
	public int currentStage = 1;
	public int lastLevelHadRed = 0;
	public int chapter1Points = 0;
	public int chapter2Points = 0;
	public int chapter3Points = 0;
	public int chapter4Points = 0;
	public int chapter5Points = 0;
	public int chapter6Points = 0;
	/// <summary>
	/// The default stages are spaced 20 apart per chapter (1, 21, 41, 61, 81, 101), so each chapter
	/// starts in its own range of stage numbers.
	/// </summary>
	public int chapter1CurrentStage = 1;
	public int chapter2CurrentStage = 21;
	public int chapter3CurrentStage = 41;
	public int chapter4CurrentStage = 61;
	public int chapter5CurrentStage = 81;
	public int chapter6CurrentStage = 101;
	/// <summary>
	/// These counters are only copied to and from PersistentData here; nothing else in this class
	/// reads them.
	/// </summary>
	public int chapter1BonusItemOverflow = 0;
	public int chapter2BonusItemOverflow = 0;
	public int chapter3BonusItemOverflow = 0;
	public int chapter4BonusItemOverflow = 0;
	public int chapter5BonusItemOverflow = 0;
	public int chapter6BonusItemOverflow = 0;
	/// <summary>
	/// Filled by StoreChapterInformation and read by LoadChapterInformation. Each entry has the
	/// form "name,x|y|z,qx|qy|qz|qw,sx|sy|sz;".
	/// </summary>
	private string chapter1BonusItemsString = string.Empty;
	private string chapter2BonusItemsString = string.Empty;
	private string chapter3BonusItemsString = string.Empty;
	private string chapter4BonusItemsString = string.Empty;
	private string chapter5BonusItemsString = string.Empty;
	private string chapter6BonusItemsString = string.Empty;
	/// <summary>
	/// Each entry has the form "name,tag,x|y|z,qx|qy|qz|qw,sx|sy|sz,r|g|b|a;", as written by
	/// DecorationBlocksToString.
	/// </summary>
	public string chapter1DecorationBlocksString = string.Empty;
	public string chapter2DecorationBlocksString = string.Empty;
	public string chapter3DecorationBlocksString = string.Empty;
	public string chapter4DecorationBlocksString = string.Empty;
	public string chapter5DecorationBlocksString = string.Empty;
	public string chapter6DecorationBlocksString = string.Empty;
	/// <summary>
	/// Each entry has the form "name,tag,x|y|z,qx|qy|qz|qw,freezeRotation,r|g|b|a;". Unlike
	/// decoration entries, it carries no scale.
	/// </summary>
	public string chapter1BuildingBlocksString = string.Empty;
	public string chapter2BuildingBlocksString = string.Empty;
	public string chapter3BuildingBlocksString = string.Empty;
	public string chapter4BuildingBlocksString = string.Empty;
	public string chapter5BuildingBlocksString = string.Empty;
	public string chapter6BuildingBlocksString = string.Empty;
	public int blocksLeftInStage = 0;
	/// <summary>
	/// These are the lists the *ToString methods serialize. StringToBuildingBlocks clears and
	/// refills the building list, and ClearScene empties both lists.
	/// </summary>
	public List<GameObject> completeBuildingBlockList = new List<GameObject>();
	public List<GameObject> completeDecorationBlockList = new List<GameObject>();

	// Virtual data containers
	public List<GameObject> chapter1BuildingBlockList = new List<GameObject>();
	public List<GameObject> chapter2BuildingBlockList = new List<GameObject>();
	public List<GameObject> chapter3BuildingBlockList = new List<GameObject>();
	public List<GameObject> chapter4BuildingBlockList = new List<GameObject>();
	public List<GameObject> chapter5BuildingBlockList = new List<GameObject>();
	public List<GameObject> chapter6BuildingBlockList = new List<GameObject>();
	/// <summary>
	/// The per-chapter lists only receive objects when StringToBuildingBlocks or
	/// StringToDecorationBlocks run with populateSubLists true. A chapter outside 1 to 6 falls back
	/// to the chapter 1 list.
	/// </summary>
	public List<GameObject> chapter1DecorationBlockList = new List<GameObject>();
	public List<GameObject> chapter2DecorationBlockList = new List<GameObject>();
	public List<GameObject> chapter3DecorationBlockList = new List<GameObject>();
	public List<GameObject> chapter4DecorationBlockList = new List<GameObject>();
	public List<GameObject> chapter5DecorationBlockList = new List<GameObject>();
	public List<GameObject> chapter6DecorationBlockList = new List<GameObject>();
	/// <summary>
	/// StringToBuildingBlocks and StringToDecorationBlocks add blocks that get the "Fixed Building
	/// Block" or "Old Decoration Block" tag here, but only when called with enlistBlocksToDelete
	/// true.
	/// </summary>
	public List<GameObject> blocksToDeleteList = new List<GameObject>();

	// Local variable for savegame
	public int activeSavegameId = 0;
	/// <summary>
	/// activeSavegameId and currentWorld together build the file name, for example id 2 in world 1
	/// gives "/gameData2World1.dat". An id of -1 makes the load modes read "/autoSaveWorld1.dat"
	/// instead.
	/// </summary>
	public int currentWorld = 1;
	public int currentChapter = 1;
	public int reachedChapter = 1;
	/// <summary>
	/// Saved and restored as one whole array, with 20 slots by default.
	/// </summary>
	public int[] localMultiPurposeStorage = new int[20];

	// Autosave and world | player position variables for savegames
	public float worldTopCameraBorder = 0.0f;
	public int lastDecoLimitReached = 0;

	// Only lets the savegame data resolve to the game's own types
	private sealed class SaveDataBinder : SerializationBinder {
		/// <summary>
		/// Ignores assemblyName and looks typeName up only in the assembly that defines
		/// PersistentData. If the type is not found there, it throws SerializationException, which
		/// ends Deserialize before any object of that type is built.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName) {
			System.Type type = typeof(PersistentData).Assembly.GetType(typeName);
			if (type == null) {
				throw new SerializationException("Unexpected type in savegame: " + typeName);
			}
			return type;
		}
	}


	/// <summary>
	/// The first instance becomes the static handle. Any later instance destroys its whole
	/// GameObject, not just this component.
	/// </summary>
	void Awake () {
		// Singleton pattern
		if (worldDataHandler == null) {
			worldDataHandler = this;
		} else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Every method that uses scriptsGameObject needs this lookup to have run. The camera border
	/// starts from TimerLogic's offset and is later overwritten by LoadDataFromFile.
	/// </summary>
	void Start () {
		// Set persistent gameobject
		scriptsGameObject = GameObject.Find("Scripts");
		worldTopCameraBorder = scriptsGameObject.GetComponent<TimerLogic>().topCameraBorderOffset;
	}

	private string Vector3ToString(Vector3 inputVector) {
		return inputVector.x.ToString(CultureInfo.InvariantCulture) + "|" + inputVector.y.ToString(CultureInfo.InvariantCulture) + "|" + inputVector.z.ToString(CultureInfo.InvariantCulture);
	}

	private Vector3 StringToVector3(string inputString) {
		string[] parts = inputString.Split('|');
		return new Vector3(System.Convert.ToSingle(parts[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Writes one "name,blockLimit,blocksLeft,limitReached,unlocked,unlimitedUse,usedAfterUnlock;"
	/// entry per button. Bools are written as "True" or "False", which Convert.ToBoolean reads back
	/// in StringToMenuButtons.
	/// </summary>
	public string MenuButtonsToString(List<AdvancedBuildingBlockButton> buttonList) {
		string outputString = string.Empty;
		foreach (AdvancedBuildingBlockButton button in buttonList) {
			outputString += button.name + "," + button.blockLimit + "," + button.blocksLeft + "," + button.limitReached + ","
				+ button.unlocked + "," + button.unlimitedUse + "," + button.usedAfterUnlock + ";";
		}
		return outputString;
	}

	/// <summary>
	/// Applies the stored values to the scene object whose name matches each entry, not to
	/// buttonList by index. Afterwards, every button in buttonList gets its menu visibility
	/// refreshed.
	/// </summary>
	public void StringToMenuButtons(string input, List<AdvancedBuildingBlockButton> buttonList) {
		string[] singleButtonAttributes = input.Split(';');
		// Each Block Button's block limit has to be reset before loadings the data
		foreach (AdvancedBuildingBlockButton button in buttonList) {
			button.blockLimit = 0;
		}
		// Because every limit was zeroed first, a button with no entry in the string ends up with
		// blockLimit 0 while its other fields stay as they were.
		foreach (string attributesString in singleButtonAttributes) {
			string[] buttonAttributes = attributesString.Split(',');
			// The trailing ';' leaves an empty last piece after Split, which has only one part and
			// is skipped here.
			if (buttonAttributes.Length > 1) {
				string name = buttonAttributes[0];
				int blockLimit = System.Convert.ToInt32(buttonAttributes[1]);
				int blocksLeft = System.Convert.ToInt32(buttonAttributes[2]);
				bool limitReached = System.Convert.ToBoolean(buttonAttributes[3]);
				bool unlocked = System.Convert.ToBoolean(buttonAttributes[4]);
				bool unlimitedUse = System.Convert.ToBoolean(buttonAttributes[5]);
				bool usedAfterUnlock = System.Convert.ToBoolean(buttonAttributes[6]);
				// Unity appends "(Clone)" to instantiated objects, so the name is stripped to
				// match the scene object or prefab name used in the lookup.
				if (name.Contains("(Clone)")) {
					name = name.Replace("(Clone)", "");
				}
				// GameObject.Find matches active scene objects by name, so the target button must
				// be active when this runs.
				AdvancedBuildingBlockButton newBlockButton = GameObject.Find(name).GetComponent<AdvancedBuildingBlockButton>();
				if (newBlockButton != null) {
					newBlockButton.blockLimit = blockLimit;
					newBlockButton.blocksLeft = blocksLeft;
					newBlockButton.limitReached = limitReached;
					newBlockButton.unlocked = unlocked;
					newBlockButton.unlimitedUse = unlimitedUse;
					newBlockButton.usedAfterUnlock = usedAfterUnlock;

					// The IAP Deco Menu Item overwrites if active
					if (newBlockButton.tag.Contains("Deco") && IAPHandler.iapHandler != null && IAPHandler.iapHandler.IsIAPUnlocked(2)) {
						newBlockButton.unlimitedUse = true;
						newBlockButton.limitReached = false;
					}
				}
			}
		}
		// The minimal height is written onto the blockPrefab's LimitedBuildingBlock component, not
		// onto placed blocks. Only prefabs whose name contains "Limited" are touched, and color
		// picker buttons are skipped entirely.
		foreach (AdvancedBuildingBlockButton button in buttonList) {
			button.HandleMenuVisibility(false);
			if (!button.isColorPickerButton) {
				if (!button.GetComponent<AdvancedBuildingBlockButton>().blockPrefab.name.Contains("Limited"))
					continue;
				button.GetComponent<AdvancedBuildingBlockButton>().blockPrefab.GetComponent<LimitedBuildingBlock>().minimalHeight = scriptsGameObject.GetComponent<TimerLogic>().currentMinimalHeight;
			}
		}
	}

	/// <summary>
	/// Floats are formatted with the invariant culture so the decimal point is always '.'. A locale
	/// that uses a decimal comma would turn 1.5 into "1,5" and break the ',' field separator.
	/// </summary>
	private string BonusItemsToString(List<GameObject> bonusItemList) {
		string outputString = string.Empty;
		foreach (GameObject bonusItem in bonusItemList) {
			outputString += bonusItem.name + "," +  
			bonusItem.transform.position.x.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.position.y.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.position.z.ToString(CultureInfo.InvariantCulture) + "," + // position
			bonusItem.transform.rotation.x.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.rotation.y.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.rotation.z.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.rotation.w.ToString(CultureInfo.InvariantCulture) + "," + // rotation
			bonusItem.transform.localScale.x.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.localScale.y.ToString(CultureInfo.InvariantCulture) + "|" + bonusItem.transform.localScale.z.ToString(CultureInfo.InvariantCulture) + ";"; // local scale
		}	
		return outputString;
	}

	/// <summary>
	/// Each entry instantiates a new bonus item from its prefab and appends it to
	/// TimerLogic.bonusItemList. Existing items are not cleared here, so callers rely on ClearScene
	/// having run first.
	/// </summary>
	private void StringToBonusItems(string input) {
		string[] singleBonusItem = input.Split(';');
		foreach (string bonusItemString in singleBonusItem) {
			string[] bonusItemParts = bonusItemString.Split(',');
			if (bonusItemParts.Length > 1) {
				string name = bonusItemParts[0];
				string[] bonusItemPositionPart = bonusItemParts[1].Split('|');
				string[] bonusItemRotationPart = bonusItemParts[2].Split('|');
				string[] bonusItemLocalScalePart = bonusItemParts[3].Split('|');
				Vector3 position = new Vector3(System.Convert.ToSingle(bonusItemPositionPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemPositionPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemPositionPart[2], CultureInfo.InvariantCulture));
				Quaternion rotation = new Quaternion(System.Convert.ToSingle(bonusItemRotationPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemRotationPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemRotationPart[2], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemRotationPart[3], CultureInfo.InvariantCulture));
				Vector3 localScale = new Vector3(System.Convert.ToSingle(bonusItemLocalScalePart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemLocalScalePart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(bonusItemLocalScalePart[2], CultureInfo.InvariantCulture));
				if (name.Contains("(Clone)")) {
					name = name.Replace("(Clone)", "");
				}
				// The prefab path is "Prefabs/BonusItems/" plus the stripped name, for example
				// "Star(Clone)" loads "Prefabs/BonusItems/Star". The prefab has to exist under a
				// Resources folder.
				GameObject reloadedBonusItem = (GameObject) Instantiate(Resources.Load("Prefabs/BonusItems/" + name), position, rotation);
				reloadedBonusItem.transform.localScale = localScale;
				scriptsGameObject.GetComponent<TimerLogic>().bonusItemList.Add(reloadedBonusItem);
			}
		}
	}

	/// <summary>
	/// Serializes completeDecorationBlockList, not whatever is currently in the scene. The color
	/// comes from the first SpriteRenderer found in the block or its children.
	/// </summary>
	public string DecorationBlocksToString() {
		string outputString = string.Empty;
		foreach (GameObject decorationBlock in completeDecorationBlockList) {
			Color blockColor = decorationBlock.GetComponentInChildren<SpriteRenderer>().color;
			outputString += decorationBlock.name + "," + decorationBlock.tag + "," +
			decorationBlock.transform.position.x.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.position.y.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.position.z.ToString(CultureInfo.InvariantCulture) + "," + // Position
			decorationBlock.transform.rotation.x.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.rotation.y.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.rotation.z.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.rotation.w.ToString(CultureInfo.InvariantCulture) + "," + // Rotation
			decorationBlock.transform.localScale.x.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.localScale.y.ToString(CultureInfo.InvariantCulture) + "|" + decorationBlock.transform.localScale.z.ToString(CultureInfo.InvariantCulture) + "," + // Local scale
			blockColor.r.ToString(CultureInfo.InvariantCulture) + "|" + blockColor.g.ToString(CultureInfo.InvariantCulture) + "|" + blockColor.b.ToString(CultureInfo.InvariantCulture) + "|" + blockColor.a.ToString(CultureInfo.InvariantCulture) + ";"; // Block Color
		}
		return outputString;
	}

	/// <summary>
	/// Parses the six comma fields written by DecorationBlocksToString. The loaded blocks are not
	/// added to completeDecorationBlockList here; they only go to a chapter list when
	/// populateSubLists is true.
	/// </summary>
	private void StringToDecorationBlocks(string input, int activeChapter, bool populateSubLists, bool enlistBlocksToDelete)  {
		string[] singleDecorationBlockEntries = input.Split(';');
		foreach (string decorationBlockEntry in singleDecorationBlockEntries) {
			string[] entryParts = decorationBlockEntry.Split(',');
			if (entryParts.Length > 1) {
				string blockName = entryParts[0];
				string blockTag = entryParts[1];
				string[] positionPart = entryParts[2].Split('|');
				string[] rotationPart = entryParts[3].Split('|');
				string[] localScalePart = entryParts[4].Split('|');
				string[] colorPart = entryParts[5].Split('|');
				Vector3 position = new Vector3(System.Convert.ToSingle(positionPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(positionPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(positionPart[2], CultureInfo.InvariantCulture));
				Quaternion rotation = new Quaternion(System.Convert.ToSingle(rotationPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(rotationPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(rotationPart[2], CultureInfo.InvariantCulture), System.Convert.ToSingle(rotationPart[3], CultureInfo.InvariantCulture));
				Vector3 localScale = new Vector3(System.Convert.ToSingle(localScalePart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(localScalePart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(localScalePart[2], CultureInfo.InvariantCulture));
				Color blockColor = new Color(System.Convert.ToSingle(colorPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(colorPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(colorPart[2], CultureInfo.InvariantCulture), System.Convert.ToSingle(colorPart[3], CultureInfo.InvariantCulture));
				if (blockName.Contains("(Clone)")) {
					blockName = blockName.Replace("(Clone)", "");
				}
				GameObject decorationBlock = (GameObject) Instantiate(Resources.Load("Prefabs/Blocks/Decoration/" + blockName), position, rotation);
				// Only the "Old Decoration Block" tag is written back; any other stored tag leaves
				// the tag that the prefab already carries.
				if (blockTag.Equals("Old Decoration Block")) {
					decorationBlock.tag = "Old Decoration Block";
					if (enlistBlocksToDelete)  {
						blocksToDeleteList.Add(decorationBlock);
					}
				}
				decorationBlock.transform.localScale = localScale;
				// Color is applied after instantiation because the prefab only carries its default
				// color.
				decorationBlock.GetComponentInChildren<SpriteRenderer>().color = blockColor;

				// Particle Systems need a restart to take the loaded color value
				if (decorationBlock.name.Contains("Particle")) {
					ParticleSystem particle = decorationBlock.GetComponentInChildren<ParticleSystem>();
					particle.Stop();
					particle.startColor   = blockColor;
					particle.Play();
				}
				// activeChapter picks the target list, and any value outside 1 to 6 goes to
				// chapter 1.
				if (populateSubLists) {
					switch (activeChapter) {
					case 1:
						chapter1DecorationBlockList.Add(decorationBlock);
						break;
					case 2:
						chapter2DecorationBlockList.Add(decorationBlock);
						break;
					case 3:
						chapter3DecorationBlockList.Add(decorationBlock);
						break;
					case 4:
						chapter4DecorationBlockList.Add(decorationBlock);
						break;
					case 5:
						chapter5DecorationBlockList.Add(decorationBlock);
						break;
					case 6:
						chapter6DecorationBlockList.Add(decorationBlock);
						break;
					default:
						chapter1DecorationBlockList.Add(decorationBlock);
						break;
					}
				}
			}
		}
	}

	// Mode: 1 => Save Binary, 2 => Load Binary, 3 => Save Encrypted, 4 => Load Encrypted (Encryption Type: AES)
	private PersistentData ReviseData(int mode, PersistentData gameData) {
		// Hardcoded 256 bit AES key
		byte[] aesKey = System.Text.Encoding.ASCII.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");

		// Modes 3 and 4 share this cipher setup. Writing and reading must use the same key, CBC
		// mode, PKCS7 padding and IV, or a stored file cannot be read back.
		RijndaelManaged aesCryptography = new RijndaelManaged();
		aesCryptography.Key = aesKey;
		aesCryptography.Mode = CipherMode.CBC;
		aesCryptography.Padding = PaddingMode.PKCS7;
		aesCryptography.IV = new byte[16]; // one fixed IV, so that a save reads back

		// Modes 1 and 3 write a file and return the gameData they were given. Modes 2 and 4 return
		// the deserialized object. Any other mode touches no file and returns the input unchanged.
		if (mode == 1) {
			// Save Binay Data
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// File.Create overwrites an existing save of the same id and world.
			FileStream fileStream = File.Create(Application.persistentDataPath + "/gameData" + activeSavegameId + "World" + currentWorld + ".dat");
			binaryFormatter.Serialize(fileStream, gameData);
			fileStream.Close();
		} else if (mode == 2) {
			// Load Binary Data
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// The binder restricts the types the formatter may create to those in the
			// PersistentData assembly.
			binaryFormatter.Binder = new SaveDataBinder();
			FileStream fileStream;
			// An id of -1 selects the world's autosave file. File.Open with FileMode.Open throws
			// if the chosen file does not exist.
			if (activeSavegameId == -1) {
				// Load AutoSave File
				fileStream = File.Open(Application.persistentDataPath + "/autoSaveWorld" + currentWorld + ".dat", FileMode.Open);
			} else {
				// Load Savegame File
				fileStream = File.Open(Application.persistentDataPath + "/gameData" + activeSavegameId + "World" + currentWorld + ".dat", FileMode.Open);
			}
			// Update game data
			gameData = (PersistentData)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
		} else if (mode == 3) {
			// Save Encrypted Data
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			FileStream fileStream = File.Create(Application.persistentDataPath + "/gameData" + activeSavegameId + "World" + currentWorld + ".dat");
			// The serializer writes into the CryptoStream, which encrypts the bytes block by block
			// on their way to fileStream.
			ICryptoTransform encryptor = aesCryptography.CreateEncryptor();
			CryptoStream encryptionStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write);
			// Serialize through the encryptionStream directly into the fileStream
			binaryFormatter.Serialize(encryptionStream, gameData);
			// FlushFinalBlock pads and writes the last cipher block. Without it the file would end
			// in a partial block and decryption would fail.
			encryptionStream.FlushFinalBlock();
			fileStream.Close();
			encryptionStream.Close();
		} else if (mode == 4) {
			// Load Encrypted Data
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Binder = new SaveDataBinder();
			FileStream fileStream;
			// The load source follows the same -1 autosave rule as mode 2, and the data is
			// decrypted while it is read.
			ICryptoTransform decryptor = aesCryptography.CreateDecryptor();
			if (activeSavegameId == -1) {
				// Load AutoSave File
				fileStream= File.Open(Application.persistentDataPath + "/autoSaveWorld" + currentWorld + ".dat", FileMode.Open);
			} else {
				// Load Savegame File
				fileStream= File.Open(Application.persistentDataPath + "/gameData" + activeSavegameId + "World" + currentWorld + ".dat", FileMode.Open);
			}
			// Deserializing through the decrypting stream means the plain data never appears as a
			// file; the finally block closes both streams even if decryption or deserialization
			// throws.
			CryptoStream decryptionStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read); 
			try {
				gameData = (PersistentData)binaryFormatter.Deserialize(decryptionStream);
			} finally {
				decryptionStream.Close(); // before its file: .NET flushes the file on closing
				fileStream.Close();
			}
		}
		// For the load modes this is the freshly read object. The caller must assign it, because
		// the parameter is only a local copy of the reference.
		return gameData;
	}

	/// <summary>
	/// Serializes completeBuildingBlockList. Instead of a scale it stores
	/// Rigidbody2D.freezeRotation, so each block needs a Rigidbody2D and a SpriteRenderer in itself
	/// or its children.
	/// </summary>
	public string BuildingBlocksToString() {
		string outputString = string.Empty;
		foreach (GameObject buildingBlock in completeBuildingBlockList) {
			Color blockColor = buildingBlock.GetComponentInChildren<SpriteRenderer>().color;
			outputString += buildingBlock.name + "," + buildingBlock.tag + "," +
			buildingBlock.transform.position.x.ToString(CultureInfo.InvariantCulture) + "|" + buildingBlock.transform.position.y.ToString(CultureInfo.InvariantCulture) + "|" + buildingBlock.transform.position.z.ToString(CultureInfo.InvariantCulture) + "," + // Position
			buildingBlock.transform.rotation.x.ToString(CultureInfo.InvariantCulture) + "|" + buildingBlock.transform.rotation.y.ToString(CultureInfo.InvariantCulture) + "|" + buildingBlock.transform.rotation.z.ToString(CultureInfo.InvariantCulture) + "|" + buildingBlock.transform.rotation.w.ToString(CultureInfo.InvariantCulture) + "," + // Rotation
			buildingBlock.GetComponent<Rigidbody2D>().freezeRotation + "," +  // Freeze Rotation
			blockColor.r.ToString(CultureInfo.InvariantCulture) + "|" + blockColor.g.ToString(CultureInfo.InvariantCulture) + "|" + blockColor.b.ToString(CultureInfo.InvariantCulture) + "|" + blockColor.a.ToString(CultureInfo.InvariantCulture) + ";"; // Block Color
		}
		return outputString;
	}

	/// <summary>
	/// A coroutine that rebuilds building blocks from a string, then decoration blocks, and finally
	/// resumes the game. Callers start it with StartCoroutine, and the first yield makes all its
	/// work begin a frame later than the caller's following lines.
	/// </summary>
	public IEnumerator StringToBuildingBlocks(string input, string decorationBlocksString, int activeChapter, bool populateSubLists, bool enlistBlocksToDelete)  {
		// Needed to activate IEnumerator
		yield return 0;

		// Delays only make visual sense in the main chapter loadings (not when comparing savegames)
		int iterationsCount = 1;
		// blocksPerIteration says how many entries are placed between pauses when the computed
		// delay would fall below the 0.01 second minimum.
		int blocksPerIteration = 1;

		// Prepare Loading
		completeBuildingBlockList.Clear();
		string[] singleBuildingBlockEntries = input.Split(';');
		// The entry count includes the empty piece after the final ';'. With constructionTime 5
		// and 50 blocks, 5 / 51 ≈ 0.098 is clamped to 0.05 seconds per block.
		float waitingTime = constructionTime / singleBuildingBlockEntries.Length;
		if (waitingTime > 0.05f) {
			waitingTime = 0.05f;
		} else if (waitingTime < 0.01f) {
			// No delay when below 0.01 so determine how many blocks could be placed per iteration and attach
			waitingTime = 0.01f;
			// The division is done in floats. With 1000 blocks there are 1001 entries, so 5 / 1001
			// ≈ 0.005 is raised to 0.01, and CeilToInt(1001 / 500) = CeilToInt(2.002) = 3 blocks
			// are placed per pause.
			blocksPerIteration = Mathf.CeilToInt(singleBuildingBlockEntries.Length / (constructionTime / waitingTime));
		}
		int screenshotCounter = 1;
		// Trigger events are switched off while blocks are spawned one by one and switched back on
		// only after decorations are restored.
		scriptsGameObject.GetComponent<TimerLogic>().ignoreTriggerEvents = true;
		foreach (string buildingBlockEntry in singleBuildingBlockEntries) {
			if(constructionDelayed) {
				// Only delay if there's something to delay. Delays should be visible for whole level loadings but not when toggling chapters
				if (blocksPerIteration > 1) {
					// iterationsCount starts at 1, so with blocksPerIteration 3 the pauses happen
					// before the 3rd, 6th, 9th entry and so on. Without constructionDelayed, no
					// pause happens at all.
					if (iterationsCount % blocksPerIteration == 0) {
						yield return new WaitForSeconds(waitingTime);
					}
				} else {
					yield return new WaitForSeconds(waitingTime);
				}
				iterationsCount++;
			}
			// Captures one screenshot per entry, numbered from 1, at twice the screen resolution
			// (Unity's superSize factor 2).
			if (takeScreenshots) {
				Application.CaptureScreenshot(Application.persistentDataPath + "/screenshot" + screenshotCounter + ".png", 2);
				screenshotCounter++;
			}
			string[] entryParts = buildingBlockEntry.Split(',');
			if (entryParts.Length > 1) {
				string blockName = entryParts[0];
				string blockTag = entryParts[1];
				string[] positionPart = entryParts[2].Split('|');
				string[] rotationPart = entryParts[3].Split('|');
				bool freezeRotation = System.Convert.ToBoolean(entryParts[4]);
				string[] colorPart = entryParts[5].Split('|');
				Vector3 position = new Vector3(System.Convert.ToSingle(positionPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(positionPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(positionPart[2], CultureInfo.InvariantCulture));
				Quaternion rotation = new Quaternion(System.Convert.ToSingle(rotationPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(rotationPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(rotationPart[2], CultureInfo.InvariantCulture), System.Convert.ToSingle(rotationPart[3], CultureInfo.InvariantCulture));
				Color blockColor = new Color(System.Convert.ToSingle(colorPart[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(colorPart[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(colorPart[2], CultureInfo.InvariantCulture), System.Convert.ToSingle(colorPart[3], CultureInfo.InvariantCulture));
				if (blockName.Contains("(Clone)")) {
					blockName = blockName.Replace("(Clone)", "");
				}
				// Create the corresponding block
				GameObject buildingBlock = (GameObject) Instantiate(Resources.Load("Prefabs/Blocks/" + blockName), position, rotation);
				if (blockTag.Equals("Fixed Building Block")) {
					buildingBlock.tag = "Fixed Building Block";
					if (enlistBlocksToDelete)  {
						blocksToDeleteList.Add(buildingBlock);
					}
				}
				buildingBlock.GetComponentInChildren<SpriteRenderer>().color = blockColor;
				// Lantern blocks tint child 0 with the saved color at alpha 0.9375 and child 2
				// with the full color, so they need at least three children.
				if (buildingBlock.name.Contains("Lantern")) {
					Color fadedColor = new Color(blockColor.r, blockColor.g, blockColor.b, 0.9375f);
					buildingBlock.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = fadedColor;
					buildingBlock.transform.GetChild(2).GetComponentInChildren<SpriteRenderer>().color = blockColor;
				}
				buildingBlock.GetComponent<Rigidbody2D>().freezeRotation = freezeRotation;
				// Every block is kinematic while the rest are still spawning, so physics cannot
				// move blocks before the whole structure exists.
				buildingBlock.GetComponent<Rigidbody2D>().isKinematic = true;
				completeBuildingBlockList.Add(buildingBlock);
				if (populateSubLists) {
					switch(activeChapter) {
					case 1:
						chapter1BuildingBlockList.Add(buildingBlock);
						break;
					case 2:
						chapter2BuildingBlockList.Add(buildingBlock);
						break;
					case 3:
						chapter3BuildingBlockList.Add(buildingBlock);
						break;
					case 4:
						chapter4BuildingBlockList.Add(buildingBlock);
						break;
					case 5:
						chapter5BuildingBlockList.Add(buildingBlock);
						break;
					case 6:
						chapter6BuildingBlockList.Add(buildingBlock);
						break;
					default:
						chapter1BuildingBlockList.Add(buildingBlock);
						break;
					}
				}	
			}
		}
		// Resetting this here means later loads, such as chapter switches, place blocks without
		// pauses unless a caller sets it again first.
		constructionDelayed = false;
		// Activate single building blocks
		foreach(GameObject buildingBlock in completeBuildingBlockList) {
			// Only blocks tagged "Active Building Block" whose name does not contain "Fixed" get
			// physics back; fixed ones stay kinematic.
			if ((buildingBlock != null) && buildingBlock.tag.Equals("Active Building Block") && !buildingBlock.name.Contains("Fixed")) {
				buildingBlock.GetComponent<Rigidbody2D>().isKinematic = false;
			}
		}
		// Once the objects are restored one should restore the decoration blocks
		StringToDecorationBlocks(decorationBlocksString, activeChapter, populateSubLists, enlistBlocksToDelete);
		// Decorations are restored first and trigger events re-enabled after, so their placement
		// also raises no trigger events; the stage border is then rechecked against the rebuilt
		// scene.
		scriptsGameObject.GetComponent<TimerLogic>().ignoreTriggerEvents = false;
		scriptsGameObject.GetComponent<TimerLogic>().HandleStageBorderStatus();

		// External scripts set pause due to loading and save information and need a restart
		scriptsGameObject.GetComponent<TimerLogic>().ContinueGame(); 
	}

	// Checks the scene for blocks to delete
	public void ClearScene() {
		// Objects with these five tags are destroyed. Unity's Destroy takes effect at the end of
		// the frame, so the objects still exist until then even though the lists below are already
		// empty.
		string[] tagsToClear = {"Active Building Block", "Fixed Building Block", "Bonus Item", "New Decoration Block", "Old Decoration Block"};
		for (int j = 0; j < tagsToClear.Length; j++) {
			GameObject[] blockArray = GameObject.FindGameObjectsWithTag(tagsToClear[j]);
			for (int i = 0; i < blockArray.Length; i++) {
				if (blockArray[i] != null) {
					scriptsGameObject.GetComponent<TimerLogic>().ClearValues();
					Destroy(blockArray[i]);
				}
			}
		}
		// Make sure the relevant lists are cleared as well
		scriptsGameObject.GetComponent<TimerLogic>().activeBuildingBlockList.Clear();
		// Emptying these lists keeps the *ToString methods from serializing objects that are about
		// to be destroyed.
		completeBuildingBlockList.Clear();
		completeDecorationBlockList.Clear();
	}

	/// <summary>
	/// Captures the scene into the string fields of the given chapter and records currentStage for
	/// it. Any value outside 1 to 6 overwrites chapter 1's data.
	/// </summary>
	public void StoreChapterInformation(int chapter) {
		switch(chapter) {
		case 1:
			chapter1BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter1DecorationBlocksString = DecorationBlocksToString();
			chapter1BuildingBlocksString = BuildingBlocksToString();
			chapter1CurrentStage = currentStage;
			break;
		case 2:
			chapter2BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter2DecorationBlocksString = DecorationBlocksToString();
			chapter2BuildingBlocksString = BuildingBlocksToString();
			chapter2CurrentStage = currentStage;
			break;
		case 3:
			chapter3BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter3DecorationBlocksString = DecorationBlocksToString();
			chapter3BuildingBlocksString = BuildingBlocksToString();
			chapter3CurrentStage = currentStage;
			break;
		case 4:
			chapter4BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter4DecorationBlocksString = DecorationBlocksToString();
			chapter4BuildingBlocksString = BuildingBlocksToString();
			chapter4CurrentStage = currentStage;
			break;
		case 5:
			chapter5BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter5DecorationBlocksString = DecorationBlocksToString();
			chapter5BuildingBlocksString = BuildingBlocksToString();
			chapter5CurrentStage = currentStage;
			break;
		case 6:
			chapter6BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter6DecorationBlocksString = DecorationBlocksToString();
			chapter6BuildingBlocksString = BuildingBlocksToString();
			chapter6CurrentStage = currentStage;
			break;
		default:
			chapter1BonusItemsString = BonusItemsToString(scriptsGameObject.GetComponent<TimerLogic>().bonusItemList);
			chapter1DecorationBlocksString = DecorationBlocksToString();
			chapter1BuildingBlocksString = BuildingBlocksToString();
			chapter1CurrentStage = currentStage;
			break;
		}
	}	

	/// <summary>
	/// Bonus items are rebuilt at once, while building and decoration blocks come a frame later
	/// from the coroutine. As a result, currentStage and the stage border position below are set
	/// before any block exists, and chapter lists are never filled on this path.
	/// </summary>
	public void LoadChapterInformation(int chapter, bool performedFullLoad) {
		switch(chapter) {
		case 1:
			StringToBonusItems(chapter1BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter1BuildingBlocksString, chapter1DecorationBlocksString, 1, false, false));
			currentStage = chapter1CurrentStage;
			break;
		case 2:
			StringToBonusItems(chapter2BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter2BuildingBlocksString, chapter2DecorationBlocksString, 2, false, false));
			currentStage = chapter2CurrentStage;
			break;
		case 3:
			StringToBonusItems(chapter3BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter3BuildingBlocksString, chapter3DecorationBlocksString, 3, false, false));
			currentStage = chapter3CurrentStage;
			break;
		case 4:
			StringToBonusItems(chapter4BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter4BuildingBlocksString, chapter4DecorationBlocksString, 4, false, false));
			currentStage = chapter4CurrentStage;
			break;
		case 5:
			StringToBonusItems(chapter5BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter5BuildingBlocksString, chapter5DecorationBlocksString, 5, false, false));
			currentStage = chapter5CurrentStage;
			break;
		case 6:
			StringToBonusItems(chapter6BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter6BuildingBlocksString, chapter6DecorationBlocksString, 6, false, false));
			currentStage = chapter6CurrentStage;
			break;
		default:
			StringToBonusItems(chapter1BonusItemsString);
			StartCoroutine(StringToBuildingBlocks(chapter1BuildingBlocksString, chapter1DecorationBlocksString, 1, false, false));
			currentStage = chapter1CurrentStage;
			break;
		}
		// performedFullLoad is passed through to TimerLogic so it can tell a full file load apart
		// from a chapter switch.
		scriptsGameObject.GetComponent<TimerLogic>().HandleStageBorderPosition(currentStage, performedFullLoad);
	}

	/// <summary>
	/// Builds a new PersistentData from the in-memory fields and writes it in encrypted form to the
	/// file for activeSavegameId and currentWorld. When useAutoSave is true, that file is then
	/// copied over the world's autosave file.
	/// </summary>
	public void SaveDataToFile(bool useAutoSave) {
		// Create outgoing gamedata object with correct assets
		PersistentData outgoingGameData = new PersistentData();
		// The stored version is this handler's dataVersion field, which LoadDataFromFile
		// overwrites with the version read from the file.
		outgoingGameData.dataVersion = dataVersion;
		outgoingGameData.currentChapter = currentChapter;
		outgoingGameData.reachedChapter = reachedChapter;
		outgoingGameData.worldPoints = worldPoints;
		outgoingGameData.worldTopCameraBorder = worldTopCameraBorder; // Position of the border where the camera has to be limited
		outgoingGameData.lastLevelHadRed = lastLevelHadRed;
		outgoingGameData.lastDecoLimitReached = lastDecoLimitReached;
		outgoingGameData.localMultiPurposeStorage = localMultiPurposeStorage;
		outgoingGameData.menuButtonsString = MenuButtonsToString(scriptsGameObject.GetComponent<ObjectCreationLogic>().buttonList);
		// Store current chapter information
		StoreChapterInformation(currentChapter);
		// StoreChapterInformation has to run before these copies, otherwise the active chapter
		// would be saved with its strings from the last chapter switch instead of the current
		// scene.
		outgoingGameData.chapter1Points = chapter1Points;
		outgoingGameData.chapter2Points = chapter2Points;
		outgoingGameData.chapter3Points = chapter3Points;
		outgoingGameData.chapter4Points = chapter4Points;
		outgoingGameData.chapter5Points = chapter5Points;
		outgoingGameData.chapter6Points = chapter6Points;
		outgoingGameData.chapter1CurrentStage = chapter1CurrentStage;
		outgoingGameData.chapter2CurrentStage = chapter2CurrentStage;
		outgoingGameData.chapter3CurrentStage = chapter3CurrentStage;
		outgoingGameData.chapter4CurrentStage = chapter4CurrentStage;
		outgoingGameData.chapter5CurrentStage = chapter5CurrentStage;
		outgoingGameData.chapter6CurrentStage = chapter6CurrentStage;
		outgoingGameData.chapter1BonusItemOverflow = chapter1BonusItemOverflow;
		outgoingGameData.chapter2BonusItemOverflow = chapter2BonusItemOverflow;
		outgoingGameData.chapter3BonusItemOverflow = chapter3BonusItemOverflow;
		outgoingGameData.chapter4BonusItemOverflow = chapter4BonusItemOverflow;
		outgoingGameData.chapter5BonusItemOverflow = chapter5BonusItemOverflow;
		outgoingGameData.chapter6BonusItemOverflow = chapter6BonusItemOverflow;
		outgoingGameData.chapter1BonusItemsString = chapter1BonusItemsString;
		outgoingGameData.chapter2BonusItemsString = chapter2BonusItemsString;
		outgoingGameData.chapter3BonusItemsString = chapter3BonusItemsString;
		outgoingGameData.chapter4BonusItemsString = chapter4BonusItemsString;
		outgoingGameData.chapter5BonusItemsString = chapter5BonusItemsString;
		outgoingGameData.chapter6BonusItemsString = chapter6BonusItemsString;
		outgoingGameData.chapter1BuildingBlocksString = chapter1BuildingBlocksString;
		outgoingGameData.chapter2BuildingBlocksString = chapter2BuildingBlocksString;
		outgoingGameData.chapter3BuildingBlocksString = chapter3BuildingBlocksString;
		outgoingGameData.chapter4BuildingBlocksString = chapter4BuildingBlocksString;
		outgoingGameData.chapter5BuildingBlocksString = chapter5BuildingBlocksString;
		outgoingGameData.chapter6BuildingBlocksString = chapter6BuildingBlocksString;
		outgoingGameData.chapter1DecorationBlocksString = chapter1DecorationBlocksString;
		outgoingGameData.chapter2DecorationBlocksString = chapter2DecorationBlocksString;
		outgoingGameData.chapter3DecorationBlocksString = chapter3DecorationBlocksString;
		outgoingGameData.chapter4DecorationBlocksString = chapter4DecorationBlocksString;
		outgoingGameData.chapter5DecorationBlocksString = chapter5DecorationBlocksString;
		outgoingGameData.chapter6DecorationBlocksString = chapter6DecorationBlocksString;
		// Save gamedata object in encrypted mode, mode 1 => "Save Binary Data", mode 3 => "Save Encrypted Data"
		ReviseData(3, outgoingGameData);

		// Save Autosave File separately
		if (useAutoSave) {
			// The copy reads the file just written by ReviseData. Passing true lets it replace an
			// existing autosave, and any failure leaves the old autosave as it was.
			try {
				File.Copy(Application.persistentDataPath + "/gameData" + activeSavegameId + "World" + currentWorld + ".dat", Application.persistentDataPath + "/autoSaveWorld" + currentWorld + ".dat", true);
			} catch (System.Exception) {
				// Do nothing
			}
		}
	}

	/// <summary>
	/// Reads the encrypted save, clears the scene, restores every field and rebuilds one chapter. A
	/// chapterToLoad of 0 means the chapter that was active when the file was saved.
	/// </summary>
	public void LoadDataFromFile(int chapterToLoad) {
		// Load gamedata object in encrypted mode, mode 2 => "Load Binary Data", mode 4 => "Load Encrypted Data"
		gameData = ReviseData(4, gameData);
		// The scene is cleared only after the file has been read, so a failed read throws before
		// anything is destroyed.
		ClearScene();

		// Every value below comes from the file, so the in-memory chapter strings of unsaved
		// chapter switches are replaced.
		dataVersion = gameData.dataVersion;
		currentChapter = gameData.currentChapter;
		reachedChapter = gameData.reachedChapter;
		worldPoints = gameData.worldPoints;
		worldTopCameraBorder = gameData.worldTopCameraBorder;
		lastLevelHadRed = gameData.lastLevelHadRed;
		lastDecoLimitReached = gameData.lastDecoLimitReached;
		localMultiPurposeStorage = gameData.localMultiPurposeStorage;
		// The substitution uses currentChapter as just read from the file, not the value in memory
		// before the load.
		if (chapterToLoad == 0) {
			chapterToLoad = currentChapter; // If default parameter is set then the current chapter will be loaded
		}
		// A delayed construction calls for a stage border check now, before the blocks are placed;
		// the coroutine checks again once loading is done.
		if (constructionDelayed) {
			scriptsGameObject.GetComponent<TimerLogic>().HandleStageBorderStatus();
		}
		// Restore Chapter related informations
		chapter1Points = gameData.chapter1Points;
		chapter2Points = gameData.chapter2Points;
		chapter3Points = gameData.chapter3Points;
		chapter4Points = gameData.chapter4Points;
		chapter5Points = gameData.chapter5Points;
		chapter6Points = gameData.chapter6Points;
		chapter1CurrentStage = gameData.chapter1CurrentStage;
		chapter2CurrentStage = gameData.chapter2CurrentStage;
		chapter3CurrentStage = gameData.chapter3CurrentStage;
		chapter4CurrentStage = gameData.chapter4CurrentStage;
		chapter5CurrentStage = gameData.chapter5CurrentStage;
		chapter6CurrentStage = gameData.chapter6CurrentStage;
		chapter1BonusItemOverflow = gameData.chapter1BonusItemOverflow;
		chapter2BonusItemOverflow = gameData.chapter2BonusItemOverflow;
		chapter3BonusItemOverflow = gameData.chapter3BonusItemOverflow;
		chapter4BonusItemOverflow = gameData.chapter4BonusItemOverflow;
		chapter5BonusItemOverflow = gameData.chapter5BonusItemOverflow;
		chapter6BonusItemOverflow = gameData.chapter6BonusItemOverflow;
		chapter1BonusItemsString = gameData.chapter1BonusItemsString;
		chapter2BonusItemsString = gameData.chapter2BonusItemsString;
		chapter3BonusItemsString = gameData.chapter3BonusItemsString;
		chapter4BonusItemsString = gameData.chapter4BonusItemsString;
		chapter5BonusItemsString = gameData.chapter5BonusItemsString;
		chapter6BonusItemsString = gameData.chapter6BonusItemsString;
		chapter1BuildingBlocksString = gameData.chapter1BuildingBlocksString;
		chapter2BuildingBlocksString = gameData.chapter2BuildingBlocksString;
		chapter3BuildingBlocksString = gameData.chapter3BuildingBlocksString;
		chapter4BuildingBlocksString = gameData.chapter4BuildingBlocksString;
		chapter5BuildingBlocksString = gameData.chapter5BuildingBlocksString;
		chapter6BuildingBlocksString = gameData.chapter6BuildingBlocksString;
		chapter1DecorationBlocksString = gameData.chapter1DecorationBlocksString;
		chapter2DecorationBlocksString = gameData.chapter2DecorationBlocksString;
		chapter3DecorationBlocksString = gameData.chapter3DecorationBlocksString;
		chapter4DecorationBlocksString = gameData.chapter4DecorationBlocksString;
		chapter5DecorationBlocksString = gameData.chapter5DecorationBlocksString;
		chapter6DecorationBlocksString = gameData.chapter6DecorationBlocksString;
		// All chapter strings have to be restored before this call, because it reads the fields of
		// the chosen chapter.
		LoadChapterInformation(chapterToLoad, true);
		// Restore Menu Block's informations
		StringToMenuButtons(gameData.menuButtonsString, scriptsGameObject.GetComponent<ObjectCreationLogic>().buttonList);
		// Runs after StringToMenuButtons has applied limits and visibility, and the refresh flag
		// makes the master menu rebuild its child menus from the new button states.
		scriptsGameObject.GetComponent<ObjectCreationLogic>().ResetActiveButton();
		scriptsGameObject.GetComponent<TimerLogic>().masterMenuButton.refreshChildMenus = true;
	}
}

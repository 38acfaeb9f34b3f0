using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

// Settings, progress and achievements that outlive a scene: made in scene 0 and kept with DontDestroyOnLoad
public class ConsistentDataHandler : MonoBehaviour
{
	public static ConsistentDataHandler consistentDataHandler;

	// Inspector settings
	public int currentPlatform = 1;		// 1 Google Play
	public int firstAdPlatform = 1;		// 1 Chartboost first, 2 Unity Ads first, 3 Appodeal
	public bool testingMode = false;

	// Settings
	public bool musicActive = true;
	public bool soundActive = true;
	public int graphicsLevel = 2;		// 1 low, 2 high

	// Progress
	public int[] worldsUnlocked = new int[6];		// [0] world 1 (the intro opens it), [1] world 2 (150000 points), ...
	public int[] globalMultiPurposeStorage = new int[10];	// 0 photos taken, 1 blocks placed, 2 first colouring, 3 first photo load, 4 world-1 failures, 5 shop text shown, 6 interstitial on return
	public string[] savegameLabelsWorld1 = new string[] {"Empty", "Empty", "Empty", "Empty", "Empty", "Empty"};	// one per save slot
	public string[] savegameLabelsWorld2 = new string[] {"Empty", "Empty", "Empty", "Empty", "Empty", "Empty"};
	public int ratingQuestionState = 1;	// 1 ask "enjoying?", 2 ask for a rating, 3 never again
	public bool firstScreenshotTaken = false;

	// Game services
	public bool gameServicesActive = true;		// the player wants to be signed in
	public bool gameServicesActivated = false;	// the platform was activated in this launch
	public bool gameServicesMenuActive = false;
	public bool userSignedInToGameServices = false;

	// Scene switches
	public bool openSettingsOnFirstUpdate = false;
	public bool openShopOnFirstUpdate = false;
	public bool triggerBatchRestore = true;		// restore purchases once a launch

	// Achievements and best scores, remembered until the services take them
	private bool[] achievementsUnlocked = new bool[27];
	private int[] bestScores = new int[2];

	// What SaveData writes
	[Serializable]
	private class ConsistentData
	{
		public bool musicActive, soundActive, firstScreenshotTaken, gameServicesActive;
		public int graphicsLevel, ratingQuestionState;
		public int[] worldsUnlocked, globalMultiPurposeStorage, bestScores;
		public string[] savegameLabelsWorld1, savegameLabelsWorld2;
		public bool[] achievementsUnlocked;
	}

	private string DataPath
	{
		get { return Application.persistentDataPath + "/consistentData.dat"; }
	}

	void Awake()
	{
		// Singleton pattern: the first one is kept across scenes
		if (consistentDataHandler == null)
		{
			consistentDataHandler = this;
			DontDestroyOnLoad(gameObject);
			LoadData();
			triggerBatchRestore = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void SaveData()
	{
		ConsistentData data = new ConsistentData();
		data.musicActive = musicActive;
		data.soundActive = soundActive;
		data.graphicsLevel = graphicsLevel;
		data.worldsUnlocked = worldsUnlocked;
		data.globalMultiPurposeStorage = globalMultiPurposeStorage;
		data.savegameLabelsWorld1 = savegameLabelsWorld1;
		data.savegameLabelsWorld2 = savegameLabelsWorld2;
		data.ratingQuestionState = ratingQuestionState;
		data.firstScreenshotTaken = firstScreenshotTaken;
		data.gameServicesActive = gameServicesActive;
		data.achievementsUnlocked = achievementsUnlocked;
		data.bestScores = bestScores;

		using (FileStream file = File.Create(DataPath))
		{
			new BinaryFormatter().Serialize(file, data);
		}
	}

	void LoadData()
	{
		if (!File.Exists(DataPath))
		{
			return;
		}
		ConsistentData data;
		try
		{
			using (FileStream file = File.OpenRead(DataPath))
			{
				data = (ConsistentData)new BinaryFormatter().Deserialize(file);
			}
		}
		catch (Exception)
		{
			// Unreadable file: keep the defaults
			return;
		}
		musicActive = data.musicActive;
		soundActive = data.soundActive;
		graphicsLevel = data.graphicsLevel;
		worldsUnlocked = data.worldsUnlocked;
		globalMultiPurposeStorage = data.globalMultiPurposeStorage;
		savegameLabelsWorld1 = data.savegameLabelsWorld1;
		savegameLabelsWorld2 = data.savegameLabelsWorld2;
		ratingQuestionState = data.ratingQuestionState;
		firstScreenshotTaken = data.firstScreenshotTaken;
		gameServicesActive = data.gameServicesActive;
		achievementsUnlocked = data.achievementsUnlocked;
		bestScores = data.bestScores;
	}

	// Remembers the achievement and reports it when signed in; alreadyRemembered only reports it again
	public void UnlockAchievement(int id, bool alreadyRemembered)
	{
		if (!alreadyRemembered && !achievementsUnlocked[id])
		{
			achievementsUnlocked[id] = true;
			SaveData();
		}
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress("achievement_" + id, 100.0, (bool success) => { });
		}
	}

	// Remembers the best points of a world (0 based) and reports them when signed in
	public void UpdateLeaderboard(int world, int points)
	{
		if (points > bestScores[world])
		{
			bestScores[world] = points;
		}
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(points, "leaderboard_world_" + (world + 1), (bool success) => { });
		}
	}

	// Reports everything remembered, after a sign-in
	public void UpdateGameServicesStates()
	{
		for (int i = 0; i < achievementsUnlocked.Length; i++)
		{
			if (achievementsUnlocked[i])
			{
				UnlockAchievement(i, true);
			}
		}
		for (int i = 0; i < bestScores.Length; i++)
		{
			if (bestScores[i] > 0)
			{
				UpdateLeaderboard(i, bestScores[i]);
			}
		}
	}
}

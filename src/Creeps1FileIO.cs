using UnityEngine;

/// <summary>
/// The save store: unlocks, scores, badges, settings and lifetime stats, kept in PlayerPrefs and
/// written out on every change. Badge flags hold 10 bits per difficulty (easy, normal, hard).
/// </summary>
public static class Creeps1FileIO
{
	// packs handled by GlobalData.SetLevelPack
	const int NUM_LEVEL_PACKS = 6;
	const uint BADGE_FLAGS_EARNED_GOLD_STAR = (1 << 6);

	delegate void LevelListVisitor(int[] levelIDs, LEVEL_TYPE levelType);

	// Walks the level lists of every pack, then sets the current pack again.
	static void VisitLevelPacks(LevelListVisitor visit)
	{
		int currentLevelPack = GlobalData._currentLevelPack;
		for (int pack = 0; pack < NUM_LEVEL_PACKS; ++pack)
		{
			GlobalData.SetLevelPack(pack);
			visit(GlobalData.GetSurvivalIDs(), LEVEL_TYPE.LEVEL_TYPE_NORMAL);
			visit(GlobalData.GetEnduranceIDs(), LEVEL_TYPE.LEVEL_TYPE_ENDLESS);
			visit(GlobalData.GetDoorbusterIDs(), LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
		}
		GlobalData.SetLevelPack(currentLevelPack);
	}

	static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	// ------- level packs and levels

	// Pack 0 comes unlocked; the others are bought.
	public static bool IsLevelPackUnlocked(int levelPackID)
	{
		return GetInt("LevelPackUnlocked_" + levelPackID, levelPackID == 0 ? 1 : 0) != 0;
	}

	public static void UnlockLevelPack(int levelPackID)
	{
		SetInt("LevelPackUnlocked_" + levelPackID, 1);
	}

	public static void LockLevelPack(int levelPackID)
	{
		SetInt("LevelPackUnlocked_" + levelPackID, 0);
	}

	// The first survival and the first doorbuster level of each pack come unlocked; winning a
	// level unlocks the next ones.
	public static bool IsLevelUnlocked(int levelID)
	{
		bool unlockedAtStart = false;
		VisitLevelPacks(delegate(int[] levelIDs, LEVEL_TYPE levelType)
		{
			if (levelIDs != null && levelType != LEVEL_TYPE.LEVEL_TYPE_ENDLESS && levelIDs[0] == levelID)
			{
				unlockedAtStart = true;
			}
		});
		return GetInt("LevelUnlocked_" + levelID, unlockedAtStart ? 1 : 0) != 0;
	}

	public static void UnlockLevel(int levelID)
	{
		SetInt("LevelUnlocked_" + levelID, 1);
	}

	// ------- scores and badges

	public static int GetHighScoreForLevel(int levelID)
	{
		return GetInt("HighScore_" + levelID, 0);
	}

	public static void SetHighScoreForLevel(int levelID, int score)
	{
		SetInt("HighScore_" + levelID, score);
	}

	public static uint GetBadgeFlagsForLevel(int levelID)
	{
		return (uint)GetInt("BadgeFlags_" + levelID, 0);
	}

	public static void SetBadgeFlagsForLevel(int levelID, uint badgeFlags)
	{
		SetInt("BadgeFlags_" + levelID, (int)badgeFlags);
	}

	/// <summary>
	/// Over the levels of all packs: with countPossible, the gold stars there are to earn on one
	/// difficulty (one per level); otherwise the gold stars earned on all three difficulties.
	/// </summary>
	public static int GetGrandTotalGoldStars(bool countPossible)
	{
		int total = 0;
		VisitLevelPacks(delegate(int[] levelIDs, LEVEL_TYPE levelType)
		{
			if (levelIDs == null)
			{
				return;
			}
			if (countPossible)
			{
				total += levelIDs.Length;
				return;
			}
			foreach (int levelID in levelIDs)
			{
				uint badgeFlags = GetBadgeFlagsForLevel(levelID);
				for (int shift = 0; shift <= 20; shift += 10)
				{
					if (((badgeFlags >> shift) & BADGE_FLAGS_EARNED_GOLD_STAR) != 0)
					{
						++total;
					}
				}
			}
		});
		return total;
	}

	// ------- settings and state

	public static bool GetIsGameInProgress()
	{
		return GetInt("GameInProgress", 0) != 0;
	}

	public static void SetIsGameInProgress(bool isGameInProgress)
	{
		SetInt("GameInProgress", isGameInProgress ? 1 : 0);
	}

	// 1 on, 0 off; on until the player turns it off
	public static int GetSFXEnabled()
	{
		return GetInt("SFXEnabled", 1);
	}

	public static void SetSFXEnabled(int enabled)
	{
		SetInt("SFXEnabled", enabled);
	}

	public static uint GetGamesWon()
	{
		return (uint)GetInt("GamesWon", 0);
	}

	public static void SetGamesWon(uint gamesWon)
	{
		SetInt("GamesWon", (int)gamesWon);
	}

	public static int GetLastSeenNewsID()
	{
		return GetInt("LastSeenNewsID", 0);
	}

	public static void SetLastSeenNewsID(int newsID)
	{
		SetInt("LastSeenNewsID", newsID);
	}

	// ------- lifetime stats

	public static int GetCreepsKilled() { return GetInt("CreepsKilled", 0); }
	public static void AddToCreepsKilled(int count) { SetInt("CreepsKilled", GetCreepsKilled() + count); }

	public static int GetBossesKilled() { return GetInt("BossesKilled", 0); }
	public static void AddToBossesKilled(int count) { SetInt("BossesKilled", GetBossesKilled() + count); }

	public static int GetTowersBuilt() { return GetInt("TowersBuilt", 0); }
	public static void AddToTowersBuilt(int count) { SetInt("TowersBuilt", GetTowersBuilt() + count); }

	public static int GetTowerUpgrades() { return GetInt("TowerUpgrades", 0); }
	public static void AddToTowerUpgrades(int count) { SetInt("TowerUpgrades", GetTowerUpgrades() + count); }

	public static int GetTowersSold() { return GetInt("TowersSold", 0); }
	public static void AddToTowersSold(int count) { SetInt("TowersSold", GetTowersSold() + count); }

	public static int GetTerrainDestroyed() { return GetInt("TerrainDestroyed", 0); }
	public static void AddToTerrainDestroyed(int count) { SetInt("TerrainDestroyed", GetTerrainDestroyed() + count); }

	public static int GetSparksCollected() { return GetInt("SparksCollected", 0); }
	public static void AddToSparksCollected(int count) { SetInt("SparksCollected", GetSparksCollected() + count); }
}

/*
 * Runs one match in a Unity scene: it builds a grid of tile objects, lays out a level from a
 * definition, and on every frame advances timers that start waves, spawn creeps from wave tables,
 * save progress and end the game. Taps on tiles go through editor or play handling to build and
 * sell menus, doodad targeting, and a breadth-first distance flood that creeps follow toward the
 * destination tile. Play state can be written to a binary file and read back. The writer and
 * reader must keep the same field order, including fields written only for certain tower or doodad
 * types. Unity runs Awake before Start, and the level construction and loading in Start index into
 * the tile grid that Awake creates.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Values are cast to int when a game in progress is saved, so reordering or inserting members
/// changes how existing save files are read. Glue is 0, Shuriken is 3, Flashlight is 4 and
/// NumTowerTypes is 16.
/// </summary>
public enum TowerType
{
	Glue,
	Blaster,
	Boomerang,
	Shuriken,
	/// <summary>
	/// An alias with the same value as Shuriken (3). The next member, Flashlight, continues from it
	/// as 4, so Superball adds no slot.
	/// </summary>
	Superball = Shuriken,
	Flashlight,
	PiggyBank,
	Battery,
	Crossbow,
	PotOGold,
	JackOBlaster,
	UFO,
	Spider,
	Whirlwind,
	Oil,
	PunchingGlove,
	None,
	/// <summary>
	/// Used as an array length in Start, so numTowersBuilt gets one slot per value from Glue
	/// through None.
	/// </summary>
	NumTowerTypes,
	numTypes = NumTowerTypes
}

/// <summary>
/// Only ePlayGame routes taps to gameplay in TilePressed. The other three modes make a tap set the
/// spawn tile, set the destination tile or toggle a small doodad.
/// </summary>
public enum EditorMode
{
	eSpawn,
	eDest,
	eDoodad,
	ePlayGame
}

/// <summary>
/// Holds all match state as public fields that other components read and write, and drives the
/// match from Update through RunCreeps1Game.
/// </summary>
public class GameManager : MonoBehaviour 
{
	public int numCoins = 0;
	public int numSparks = 0;
	
	public LevelDef def;
	
	public int currentScore = 0;
	public Difficulty currentGameDifficulty;
	
	private static uint BADGE_FLAGS_YOU_WON = 0x80; // mask is B10000000
	
	public bool soldSomething = false;
	
	public int defaultLevelID = 0;
	
	public float youWinGloryTime = 2.0f;
	public float youLoseShameTime = 2.0f;
	
	public float showGameOverDialogDelay = 0;
	
	/// <summary>
	/// Countdown for the doorbuster score drain. Each time it reaches zero it is reset to 10/60 of
	/// a second and 200 points are removed.
	/// </summary>
	private float timeTillDecrementScore = 0;
	
	public Camera mainCamera;
	public GameObject gameTilePrefab;
	/// <summary>
	/// World size of one tile before tileScale is applied. Awake spaces tiles by gameTileWH *
	/// tileScale, about 0.853 with these defaults.
	/// </summary>
	public float gameTileWH = 1.024f;
	
	public int mapW = 12;
	public int mapH = 10;
	
	public float tileScale = 0.8333f;
	
	/// <summary>
	/// Indexed [i, j], with i the column (0..mapW-1) and j the row (0..mapH-1). The tile ID is i +
	/// j * mapW, and the code turns IDs back into coordinates with % and / by mapW.
	/// </summary>
	public GameObject[,] theMap;
	
	public int	Clicked_i = -1;
	public int	Clicked_j = -1;
	
	/// <summary>
	/// -1 means no spawn or destination has been set. CalculatePathing returns early while Dest_i
	/// or Dest_j is negative.
	/// </summary>
	public int	Spawn_i = -1;
	public int	Spawn_j = -1;
	
	public int   Dest_i = -1;
	public int   Dest_j = -1;
	
	public GameObject poofWhitePrefab;
	public GameObject fullFloaterPrefab;
	public GameObject sparkFloaterPrefab;
	public GameObject healthBarPrefab;
	public GameObject noSmokingPrefab;
	public GameObject explosionPrefab;
	public GameObject beamStrengthBarPrefab;
	
	public AudioClip spawnCreepSound;
	public AudioClip poofOutSound;
	
	public EditorMode editorMode = EditorMode.eSpawn;

	// creep prefabs:
	public GameObject creepSlowPrefab;
	public GameObject creepNormal1Prefab;
	public GameObject creepNormal2Prefab;
	public GameObject creepNormal3Prefab;
	public GameObject creepFastPrefab;
	
	public GameObject creepBossSlowPrefab;
	public GameObject creepBossNormal1Prefab;
	public GameObject creepBossNormal2Prefab;
	public GameObject creepBossNormal3Prefab;
	public GameObject creepBossFastPrefab;
	
	public GameObject creepMegabossPrefab;
	
	public bool showPathDebug = false;
	
	public GameObject creepsGroup;
	public GameObject gameTilesGroup;
	public GameObject buildMenuPrefab;
	public GameObject sellUpgradeMenuPrefab;
	
	/// <summary>
	/// While this is non-null, ShowSellUpgradeMenu refuses to open another menu, so only one sell
	/// or upgrade menu exists at a time.
	/// </summary>
	public GameObject mySellUpgradeMenuObj = null;
	
	/// <summary>
	/// currentDoodadTarget is the object the player has selected for towers to attack. Its arrow
	/// sprite is reparented onto the selected object so that it follows it.
	/// </summary>
	public GameObject currentCreepTarget = null;
	public GameObject currentDoodadTarget = null;
	public tk2dSprite currentCreepTargetArrow = null;
	public tk2dSprite currentDoodadTargetArrow = null;
	
	// ----------- UI elements --------------
	
	public tk2dTextMesh coinText;
	public tk2dTextMesh sparkText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh waveText;
	public tk2dTextMesh debugText;
	
	public GameObject playButton;
	public GameObject pauseButton;
	public GameObject menuButton;
	public GameObject x1Button;
	public GameObject x2Button;
	
	public GameObject pauseMenuDialog;
	public GameObject restartConfirmationDialog;
	public GameObject gameOverSummaryDialog;

	/// <summary>
	/// The speed that is restored on unpause (1 or 2). Time2.timeScale itself is 0 while the game
	/// is paused.
	/// </summary>
	public float runningTimeScale = 1.0f;
	
	// -------------------------------
	
	public GameObject theDoorPrefab = null;
	public GameObject fancyBedPrefab = null;
	
	public GameObject doodadPrefab_smashedPiggyBank = null;
	public GameObject doodadPrefab_S1 = null;
	public GameObject doodadPrefab_S2 = null;
	public GameObject doodadPrefab_S3 = null;
	public GameObject doodadPrefab_L1 = null;
	public GameObject doodadPrefab_L2 = null;
	public GameObject doodadPrefab_Plate_L_Flat = null;
	public GameObject doodadPrefab_Plate_S_Flat = null;
	public GameObject doodadPrefab_Plate_S_Raised = null;
	public GameObject doodadPrefab_Present = null;
	public GameObject doodadPrefab_Present_Boomerang = null;
	public GameObject doodadPrefab_Present_Crossbow = null;
	public GameObject doodadPrefab_Present_Flashlight = null;
	public GameObject doodadPrefab_Present_JackOBlaster = null;
	public GameObject doodadPrefab_Present_PotOGold = null;
	public GameObject doodadPrefab_Present_Shuriken = null;
	public GameObject doodadPrefab_Present_Sparks = null;
	public GameObject doodadPrefab_Present_UFO = null;
	public GameObject doodadPrefab_Present_Whirlwind = null;
	public GameObject doodadPrefab_Sweater = null;
	
	public GameObject backdropGroup = null;
	public GameObject backdropPrefab = null;
	
	public GameObject pathPrefab = null;
	public GameObject splatFlashlightPrefab = null;
	public GameObject splatFlashlightPrefab2 = null;
	
	public GameObject sparkDisplay;
	
	// ------ game state:
	
	public float startGameTimer = 0;
	/// <summary>
	/// All three count down by Time2.deltaTime in RunCreeps1Game. startGameTimer delays the first
	/// wave, waveTimer is the gap between waves and nextCreepTimer is the gap between spawns.
	/// </summary>
	public float waveTimer = 0;
	public float nextCreepTimer = 0;
	
	public int currentWave = 0;
	
	public int bedHP = 0;
	
	public int currentWaveDefID = 0;
	
	/// <summary>
	/// RunCreeps1Game only starts the next wave when this list is empty and no creeps remain to
	/// spawn. Awake creates the list, and nothing in this class adds to it.
	/// </summary>
	public List<Creep> activeCreeps;
	
	public int totalNumWaves = 30;
	
	/// <summary>
	/// Set from the wave type in GetWaveDefInfo and decremented on each spawn. GetNextCreepPrefab
	/// also uses it to find the position in the wave table.
	/// </summary>
	public int numCreepsLeftToSpawnThisWave = 0;
	
	public bool gameOver = false;
	
	/// <summary>
	/// Remembers whether the game was already paused when the pause menu opened, so that closing
	/// the menu does not unpause a game the player had paused.
	/// </summary>
	public bool wasPausedWhenMenuDialogOpened = false;
	
	/// <summary>
	/// The door object on the spawn tile. SetSpawnTile creates it once and reuses it, and both the
	/// save and load code read its Obstacle health.
	/// </summary>
	private GameObject myDoor = null;
	
	public FancyBed myFancyBed = null;
	
	public float secondsBetweenPresentSelfDestruct = 10.0f;
	/// <summary>
	/// Countdown to the next forced present removal. It is reset to
	/// secondsBetweenPresentSelfDestruct each time KillAPresent runs.
	/// </summary>
	private float secondsUntilNextPresentDies = 0.0f;
	
	/// <summary>
	/// Phase of the sine that drives the glow alpha on battery-powered tiles. It keeps growing by
	/// lightningPulseSpeedPerSecond per second.
	/// </summary>
	private float lightningAlphaNumber = 0.0f;
	public float lightningPulseSpeedPerSecond = 1.0f;
	
	public float maxActiveTime = 7.0f;
	/// <summary>
	/// Seconds left for the active power tower. When it reaches zero, RunCreeps1Game removes the
	/// summoned object and deactivates every power tower.
	/// </summary>
	public float activeTimeRemaining = 0;
	public bool powerTowerIsActive = false;

	public GameObject backdropsGroup = null;
	public float rechargeSpeedPerSecond = 14.285f;

	/// <summary>
	/// Despite the name, this holds whichever object a power tower summoned: the spider, the UFO or
	/// the tornado. Oil has no summoned object.
	/// </summary>
	public GameObject mySpider = null;
	public GameObject splatUFOPrefab = null;
	public TowerType activePowerTowerType;

	/// <summary>
	/// Static, and found by its scene path in Awake. Both level construction methods parent the new
	/// path object under it.
	/// </summary>
	private static GameObject pathGroup = null;

	public GameObject creepHookPrefab = null;
	
	/// <summary>
	/// Sized in Start to one counter per tower type. It is separate from numTowersBuiltx, which is
	/// the counter flushed to stored statistics.
	/// </summary>
	public int[] numTowersBuilt;
	
	public Color[] specialSplosionColors;
	
	public GameObject largeScorchPrefab = null;
	public GameObject smallScorchPrefab = null;
	
	public GameObject SpiderPrefab = null;
	public GameObject TornadoPrefab = null;
	public GameObject UFOPrefab = null;
	
	public GameObject newbieTutorial;
	public GameObject doorbusterTutorial;
	public GameObject potOGoldTutorial;
	public GameObject piggyBankTutorial;
	public GameObject batteryTutorial;
	public GameObject ufoTutorial;
	public GameObject whirlwindTutorial;
	public GameObject oilTutorial;
	public GameObject spiderTutorial;

	// ------ GameObject pools

	public GameObjectPool explosionPool;
	public GameObjectPool pinkPoofPool;
	public GameObjectPool coinfloaterPool;
	public GameObjectPool sparkfloaterPool;
	public GameObjectPool fullfloaterPool;
	public GameObjectPoolManager splatPoolManager;
	public GameObjectPoolManager projectilePoolManager;
	public GameObjectPoolManager creepPoolManager;
	public GameObject newsPanelObj;

	// ------- after-game stats:
	public uint badgeFlags = 0;
	/// <summary>
	/// Chosen at random in Start and read in QuitGame to decide what follows a finished game when
	/// no rating prompt is shown.
	/// </summary>
	enum WhatToShowAfterWinning {
		eNothing,
		eNews,
		eRevMobAd
	}
	WhatToShowAfterWinning whatToShow;
	/// <summary>
	/// These counters gather totals for the current session only. SavePendingGameStats adds the
	/// nonzero ones to stored totals and zeroes them, so repeated flushes never count anything
	/// twice.
	/// </summary>
	public int numCreepsKilled = 0;
	public int numBossesKilled = 0;
	public int numTowersBuiltx = 0;
	public int numTowerUpgrades = 0;
	public int numTowersSold = 0;
	public int numTerrainDestroyed = 0;
	public int numSparksCollected = 0;

	// ------------------------------

	public GameManager()
	{
	}

	public void AddToCreepsKilled()
	{
		++numCreepsKilled;
	}
	public void AddToBossesKilled()
	{
		++numBossesKilled;
	}
	public void AddToTowersBuilt()
	{
		++numTowersBuiltx;
	}
	public void AddToTowerUpgrades()
	{
		++numTowerUpgrades;
	}
	public void AddToTowersSold()
	{
		++numTowersSold;
	}
	public void AddToTerrainDestroyed()
	{
		++numTerrainDestroyed;
	}
	public void AddToSparksCollected(int count)
	{
		numSparksCollected += count;
	}

	/// <summary>
	/// Writes the whole match in a fixed order: header, doodads, large scorches, small scorches,
	/// creeps, next creep ID, towers, projectiles, then power-tower state. LoadGameInProgress reads
	/// the same sequence. Any field added here must be added at the same position there, or every
	/// later value is misread.
	/// </summary>
	private void SaveGameInProgress()
	{
		// FileMode.Create replaces any earlier save, so only the latest snapshot is kept. The
		// ".txt" extension is only a name; the contents are binary.
		FileStream fileStream = new FileStream(Application.persistentDataPath + "/gip_u.txt", FileMode.Create); 
    	BinaryWriter bw = new BinaryWriter(fileStream);
		
		// Header:
		bw.Write(def.levelID);
		bw.Write((int)currentGameDifficulty);
	    bw.Write(currentScore);
		bw.Write(numCoins);
		bw.Write(numSparks);
	    bw.Write(currentWave);
	    bw.Write(startGameTimer);
	    bw.Write(waveTimer);
	    bw.Write(nextCreepTimer);
	    bw.Write(numCreepsLeftToSpawnThisWave);
	    bw.Write(currentWaveDefID);
		bw.Write(GlobalData._currentLevelPack);
		bw.Write(GlobalData._currentLevelIndex);
		bw.Write((int)GlobalData._currentLevelType);
		bw.Write(bedHP);
		Debug.Log("myDoor = " + myDoor);
		// The door's health is stored apart from the doodad list, because the loader sets it
		// directly on the door that level construction creates.
		Obstacle obs = myDoor.GetComponent<Obstacle>();
		bw.Write(obs.health);
	    bw.Write(gameOver);
		bw.Write(showGameOverDialogDelay);
		bw.Write(GlobalData._levelSelectPreviewAnchorOffset);
		
		// Doodads:
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
		// Each section begins with an element count, so the reader knows how many records follow.
		// An empty scene writes 0.
		bw.Write(obstacles != null ? obstacles.Length : 0);
		foreach (GameObject g in obstacles) {
			Obstacle obs2 = g.GetComponent<Obstacle>();
			// The tile ID is turned back into grid coordinates. With mapW 12, ID 27 gives i = 3
			// and j = 2.
			int i = obs2.myGameTileID % mapW;
			int j = obs2.myGameTileID / mapW;
			bw.Write(i);
			bw.Write(j);
			bw.Write((int)obs2.doodadType);
			bw.Write(obs2.health);
			// One flag per record marks the selected object. The loader uses it to restore
			// currentDoodadTarget and its arrow.
			if (currentDoodadTarget == g) {
				bw.Write(true);
			} else {
				bw.Write(false);
			}
			// Only sweaters carry an extra float, so the loader must test the same doodad type
			// before reading it.
			if (obs2.doodadType == DoodadType.eSweater) {
				Sweater s = g.GetComponent<Sweater>();
				bw.Write(s.secondsUntilNextRub);
			}
		}
		
		// Large scorches
		GameObject[] scorchesL = GameObject.FindGameObjectsWithTag("Scorch L");
		bw.Write(scorchesL != null ? scorchesL.Length : 0);
		foreach (GameObject g in scorchesL) {
			float x = g.transform.position.x;
			float y = g.transform.position.y;
			float z = g.transform.position.z;
			bw.Write(x);
			bw.Write(y);
			bw.Write(z);
		}
		// Small scorches
		GameObject[] scorchesS = GameObject.FindGameObjectsWithTag("Scorch S");
		bw.Write(scorchesS != null ? scorchesS.Length : 0);
		foreach (GameObject g in scorchesS) {
			float x = g.transform.position.x;
			float y = g.transform.position.y;
			float z = g.transform.position.z;
			bw.Write(x);
			bw.Write(y);
			bw.Write(z);
		}
		
		// Creeps:
		GameObject[] creeps = GameObject.FindGameObjectsWithTag("Creep");
		bw.Write(creeps != null ? creeps.Length : 0);
		foreach (GameObject g in creeps) {
			Creep c = g.GetComponent<Creep>();
			bw.Write((int)c.creepType);
			bw.Write(g.transform.position.x);
			bw.Write(g.transform.position.y);
			bw.Write(g.transform.position.z);
			bw.Write(c.parentTile_i);
			bw.Write(c.parentTile_j);
			bw.Write(c.ID);
			bw.Write(c.HP);
			bw.Write(c.secondsOld);
			bw.Write(c.slowAmount);
			bw.Write(c.stunTimeRemaining);
			// This flag is also compared with currentDoodadTarget. The loader, on reading true,
			// makes that creep the current doodad target.
			if (currentDoodadTarget == g) {
				bw.Write(true);
			} else {
				bw.Write(false);
			}
		}
		// Saved after the creeps so that, once loaded, newly spawned creeps continue numbering
		// past the restored IDs.
		bw.Write(Creep.nextCreepID);
		
		// Towers:
		GameObject[] towers = GameObject.FindGameObjectsWithTag("Tower");
		bw.Write(towers != null ? towers.Length : 0);
		foreach (GameObject t in towers) {
			TowerBrain tb = t.GetComponent<TowerBrain>();
			// The tower must be a direct child of its GameTile object, because its grid position
			// comes from the parent tile's ID.
			GameTile gameTile = t.transform.parent.gameObject.GetComponent<GameTile>();
			int i = gameTile.ID % mapW;
			int j = gameTile.ID / mapW;
			bw.Write(i);
			bw.Write(j);
			bw.Write((int)tb.towerType);
			bw.Write(tb.towerLevel);
			// Extra fields depend on tower type. Batteries add power, piggy banks add coins,
			// flashlights add lock and beam damage, and the four power towers add charge, ready
			// and active state.
			if (tb.towerType == TowerType.Battery) {
				Battery bat = t.GetComponent<Battery>();
				bw.Write(bat.power);
			}
			if (tb.towerType == TowerType.PiggyBank) {
				PiggyBank pig = t.GetComponent<PiggyBank>();
				bw.Write(pig.currentCoins);
			}
			if (tb.towerType == TowerType.Flashlight) {
				bw.Write(tb.myTurret.targetLockedOn);
				bw.Write(tb.myTurret.currentBeamDamageAmount);
			}
			if (tb.towerType == TowerType.UFO
				|| tb.towerType == TowerType.Whirlwind
				|| tb.towerType == TowerType.Oil
				|| tb.towerType == TowerType.Spider) {
				bw.Write(tb.currentChargePercentage);
				bw.Write(tb.activateIsReady);
				bw.Write(tb.isActive);
			}
			// Towers with a turret also store its z rotation and cooldown. The loader checks the
			// rebuilt tower's myTurret for null in the same way.
			if (tb.myTurret != null) {
				bw.Write(tb.myTurret.transform.eulerAngles.z);
				bw.Write(tb.myTurret.currentCooldownTimeInSeconds);
			}
		}
		
		// Projectiles
		GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
		bw.Write(projectiles != null ? projectiles.Length : 0);
		foreach (GameObject p in projectiles) {
			Projectile proj = p.GetComponent<Projectile>();
			bw.Write((int)proj.towerType);
			bw.Write(proj.towerLevel);
			bw.Write(proj.transform.position.x);
			bw.Write(proj.transform.position.y);
			bw.Write(proj.transform.position.z);
			bw.Write(proj.transform.eulerAngles.z);
			bw.Write(proj.damageMult);
			bw.Write(proj.acquireRange);
			// A null hit list is written as a count of 0, and the loader then adds nothing to the
			// projectile's list.
			int count = proj.creepsAlreadyHit != null ? proj.creepsAlreadyHit.Count : 0;
			bw.Write(count);
			for (int i = 0; i < count; ++i) {
				bw.Write(proj.creepsAlreadyHit[i]);
			}
			count = proj.doodadsAlreadyHit != null ? proj.doodadsAlreadyHit.Count : 0;
			bw.Write(count);
			for (int i = 0; i < count; ++i) {
				bw.Write(proj.doodadsAlreadyHit[i]);
			}
			// -1 stands for no creep target. On load, a value of 0 or more is matched against the
			// IDs of the restored creeps.
			Creep c = proj.targetObj ? proj.targetObj.GetComponent<Creep>() : null;
			if (c) {
				bw.Write(c.ID);
			} else {
				bw.Write(-1);
			}
		}
		
		// Power towers
		bw.Write(maxActiveTime);
		bw.Write(activeTimeRemaining);
		bw.Write(powerTowerIsActive);
		bw.Write(rechargeSpeedPerSecond);
		bw.Write((int)activePowerTowerType);
		if (powerTowerIsActive) {
			// Oil summons no object, so no position is written for it. The Whirlwind additionally
			// writes the tornado's two tile coordinate pairs.
			if (activePowerTowerType != TowerType.Oil) {
				GameObject superTowerThing = GameObject.FindGameObjectWithTag("SuperTowerSummonedThing");
				bw.Write(superTowerThing.transform.position.x);
				bw.Write(superTowerThing.transform.position.y);
				bw.Write(superTowerThing.transform.position.z);
				if (activePowerTowerType == TowerType.Whirlwind) {
					Tornado t = superTowerThing.GetComponent<Tornado>();
					print("Saving Tornado! (" + t.tile1_X + ", " + t.tile1_Y + ") (" + t.tile2_X + ", " + t.tile2_Y + ")");
					bw.Write(t.tile1_X);
					bw.Write(t.tile1_Y);
					bw.Write(t.tile2_X);
					bw.Write(t.tile2_Y);
				}
			}
		}

		bw.Close();
		fileStream.Close();
	}

	/// <summary>
	/// Each stored total is updated only for a nonzero count, and every counter is zeroed
	/// afterwards.
	/// </summary>
	private void SavePendingGameStats()
	{
		if (numCreepsKilled > 0) {
			Creeps1FileIO.AddToCreepsKilled(numCreepsKilled);
		}
		numCreepsKilled = 0;
		
		if (numBossesKilled > 0) {
			Creeps1FileIO.AddToBossesKilled(numBossesKilled);
		}
		numBossesKilled = 0;
		
		if (numTowersBuiltx > 0) {
			Creeps1FileIO.AddToTowersBuilt(numTowersBuiltx);
		}
		numTowersBuiltx = 0;
		
		if (numTowerUpgrades > 0) {
			Creeps1FileIO.AddToTowerUpgrades(numTowerUpgrades);
		}
		numTowerUpgrades = 0;
		
		if (numTowersSold > 0) {
			Creeps1FileIO.AddToTowersSold(numTowersSold);
		}
		numTowersSold = 0;
		
		if (numTerrainDestroyed > 0) {
			Creeps1FileIO.AddToTerrainDestroyed(numTerrainDestroyed);
		}
		numTerrainDestroyed = 0;

		if (numSparksCollected > 0) {
			Creeps1FileIO.AddToSparksCollected(numSparksCollected);
		}
		numSparksCollected = 0;
	}
	 
	/// <summary>
	/// Mirrors SaveGameInProgress read for read. FileMode.Open throws if the file does not exist,
	/// so callers rely on a save having been written first.
	/// </summary>
	private void LoadGameInProgress()
	{
		FileStream fileStream = new FileStream(Application.persistentDataPath + "/gip_u.txt", FileMode.Open); 
    	BinaryReader br = new BinaryReader(fileStream);
		
		// Header:
		int levelDefID = br.ReadInt32();
		// The level is rebuilt before anything else is read. Doodads, towers and the door all need
		// the tile grid and the level definition in place.
		ConstructLevelFromDef_ForResumeGIP(levelDefID);
		currentGameDifficulty = (Difficulty)br.ReadInt32();
	    currentScore = br.ReadInt32();
		numCoins = br.ReadInt32();
		numSparks = br.ReadInt32();
	    currentWave = br.ReadInt32();
	    startGameTimer = br.ReadSingle();
	    waveTimer = br.ReadSingle();
	    nextCreepTimer = br.ReadSingle();
	    numCreepsLeftToSpawnThisWave = br.ReadInt32();
	    currentWaveDefID = br.ReadInt32();
		// The level pack goes through GlobalData.SetLevelPack rather than a direct field
		// assignment. Index and type are assigned directly.
		GlobalData.SetLevelPack(br.ReadInt32());
		GlobalData._currentLevelIndex = br.ReadInt32();
		GlobalData._currentLevelType = (LEVEL_TYPE)br.ReadInt32();
		bedHP = br.ReadInt32();
		// myDoor must already exist here. In this class only SetSpawnTile creates it, so level
		// construction is expected to have set the spawn tile by this point.
		Obstacle obs = myDoor.GetComponent<Obstacle>();
		obs.health = br.ReadSingle();
	    gameOver = br.ReadBoolean();
		showGameOverDialogDelay = br.ReadSingle();
		GlobalData._levelSelectPreviewAnchorOffset = br.ReadSingle();
		
		// Doodads:
		int numDoodads = br.ReadInt32();
		for (int i = 0; i < numDoodads; ++i) {
			int obst_i = br.ReadInt32();
			int obst_j = br.ReadInt32();
			DoodadType doodadType = (DoodadType)br.ReadInt32();
			float health = br.ReadSingle();
			// AddRemoveDoodad destroys an existing obstacle and returns null if the tile is
			// occupied, so this relies on the tile being empty when it is restored.
			GameObject doodadGO = AddRemoveDoodad(obst_i, obst_j, doodadType, health);
			Boolean isSelected = br.ReadBoolean();
			// The arrow is parented to the selected object and raised by a fraction of the
			// object's x scale, the same placement GameModeTilePressed uses for a tap.
			if (isSelected) {
				currentDoodadTarget = doodadGO;
				currentDoodadTargetArrow.gameObject.active = true;
				currentDoodadTargetArrow.transform.parent = doodadGO.transform;
				currentDoodadTargetArrow.transform.position = doodadGO.transform.position;
				currentDoodadTargetArrow.transform.Translate(0, Mathf.Abs(currentDoodadTarget.transform.localScale.x * 0.115f), -0.07f, Space.Self);
			}
			// The extra sweater float is read only for the sweater type, matching the conditional
			// write in the save.
			if (doodadType == DoodadType.eSweater) {
				Sweater sweater = doodadGO.GetComponent<Sweater>();
				sweater.secondsUntilNextRub = br.ReadSingle();
			}
		}
		
		// Large scorches:
		int numScorchesL = br.ReadInt32();
		for (int i = 0; i < numScorchesL; ++i) {
			float x = br.ReadSingle();
			float y = br.ReadSingle();
			float z = br.ReadSingle();
			// Scorches are plain instances placed at their saved position. They are not parented
			// or registered anywhere.
			GameObject scorch = (GameObject)(Instantiate(largeScorchPrefab));
			scorch.transform.position = new Vector3(x, y, z);
		}
		// Small scorches:
		int numScorchesS = br.ReadInt32();
		for (int i = 0; i < numScorchesS; ++i) {
			float x = br.ReadSingle();
			float y = br.ReadSingle();
			float z = br.ReadSingle();
			GameObject scorch = (GameObject)(Instantiate(smallScorchPrefab));
			scorch.transform.position = new Vector3(x, y, z);
		}
		
		// Creeps:
		int numCreeps = br.ReadInt32();
		for (int i = 0; i < numCreeps; ++i) {
			CreepType creepType = (CreepType)br.ReadInt32();
			float x = br.ReadSingle();
			float y = br.ReadSingle();
			float z = br.ReadSingle();
			int parentTileX = br.ReadInt32();
			int parentTileY = br.ReadInt32();
			int creepID = br.ReadInt32();
			float hp = br.ReadSingle();
			float age = br.ReadSingle();
			float slow = br.ReadSingle();
			float stunTime = br.ReadSingle();
			// ReSpawnCreep calls Init, and the saved ID, health, age, slow and stun are assigned
			// after it, so they override whatever Init set.
			Creep creep = ReSpawnCreep(creepType, x, y, z, parentTileX, parentTileY);
			creep.ID = creepID;
			creep.HP = hp;
			creep.secondsOld = age;
			creep.slowAmount = slow;
			creep.stunTimeRemaining = stunTime;
			Boolean isSelected = br.ReadBoolean();
			if (isSelected) {
				currentDoodadTarget = creep.gameObject;
				currentDoodadTargetArrow.gameObject.active = true;
				currentDoodadTargetArrow.transform.parent = creep.gameObject.transform;
				currentDoodadTargetArrow.transform.position = creep.gameObject.transform.position;
				currentDoodadTargetArrow.transform.Translate(0, Mathf.Abs(currentDoodadTarget.transform.localScale.x * 0.115f), -0.07f, Space.Self);
			}
		}
		// Restored after the creeps so the next spawned creep gets an ID above the loaded ones.
		Creep.nextCreepID = br.ReadInt32();
		
		// Towers:
		int numTowers = br.ReadInt32();
		for (int i = 0; i < numTowers; ++i) {
			int gameTileX = br.ReadInt32();
			int gameTileY = br.ReadInt32();
			TowerType towerType = (TowerType)br.ReadInt32();
			int towerLevel = br.ReadInt32();
			
			// The tile grid is indexed [column, row], matching the i and j written in the save.
			GameTile gameTile = theMap[gameTileX, gameTileY].GetComponent<GameTile>();
			GameObject towerObj = gameTile.RebuildTower(towerType, towerLevel);
			TowerBrain tb = towerObj.GetComponent<TowerBrain>();
			// The battery's progress bar is synced to the restored power. For example, power 30 of
			// maxPower 60 gives 0.5.
			if (towerType == TowerType.Battery) {
				Battery p = towerObj.GetComponent<Battery>();
				p.power = br.ReadSingle();
				tk2dUIProgressBar powerBar = towerObj.GetComponent<tk2dUIProgressBar>();
				powerBar.Value = p.power / p.maxPower;
			}
			if (tb.towerType == TowerType.PiggyBank) {
				PiggyBank pig = towerObj.GetComponent<PiggyBank>();
				pig.currentCoins = br.ReadInt32();
			}
			if (tb.towerType == TowerType.Flashlight) {
				tb.myTurret.targetLockedOn = br.ReadBoolean();
				tb.myTurret.currentBeamDamageAmount = br.ReadSingle();
			}
			if (tb.towerType == TowerType.UFO
				|| tb.towerType == TowerType.Whirlwind
				|| tb.towerType == TowerType.Oil
				|| tb.towerType == TowerType.Spider) {
				tb.currentChargePercentage = br.ReadSingle();
				tb.activateIsReady = br.ReadBoolean();
				tb.isActive = br.ReadBoolean();
				// The ready sprite is shown or hidden to match the restored ready flag.
				tb.readySprite.SetActiveRecursively(tb.activateIsReady);
			}
			// The turret's rotation is restored about z only, the axis used for rotation in this
			// 2D view.
			if (tb.myTurret != null) {
				float angle = br.ReadSingle();
				tb.myTurret.transform.eulerAngles = new Vector3(0, 0, angle);
				tb.myTurret.currentCooldownTimeInSeconds = br.ReadSingle();
			}
		}
		
		// Projectiles
		int numProjectiles = br.ReadInt32();
		for (int i = 0; i < numProjectiles; ++i) {
			TowerType towerType = (TowerType)br.ReadInt32();
			int towerLevel = br.ReadInt32();
			float x = br.ReadSingle();
			float y = br.ReadSingle();
			float z = br.ReadSingle();
			float theta = br.ReadSingle();
			float damageMult = br.ReadSingle();
			float acquireRange = br.ReadSingle();
			// The prefab is found from the tower type and level by walking the upgrade chain in
			// GetProjectilePrefab.
			Projectile projectile = RespawnProjectile(towerType, towerLevel, x, y, z, theta);
			projectile.damageMult = damageMult;
			// A damage multiplier above 1 swaps to the second sprite, but only when the prefab has
			// one.
			if (damageMult > 1f && projectile.mySpriteAnim2) {
				projectile.mySpriteAnim.SetActiveRecursively(false);
				projectile.mySpriteAnim2.SetActiveRecursively(true);
			}
			projectile.acquireRange = acquireRange;
			int numCreepsAlreadyHit = br.ReadInt32();
			for (int j = 0; j < numCreepsAlreadyHit; ++j) {
				projectile.creepsAlreadyHit.Add(br.ReadInt32());
			}
			int numDoodadsAlreadyHit = br.ReadInt32();
			for (int j = 0; j < numDoodadsAlreadyHit; ++j) {
				projectile.doodadsAlreadyHit.Add(br.ReadInt32());
			}
			// Only creeps restored earlier in this load can match, which is why creeps are read
			// before projectiles.
			int targetID = br.ReadInt32();
			if (targetID >= 0) {
				GameObject[] creeps = GameObject.FindGameObjectsWithTag("Creep");
				foreach (GameObject c in creeps) {
					Creep creep = c.GetComponent<Creep>();
					if (creep.ID == targetID) {
						projectile.targetObj = c;
						break;
					}
				}
			}
		}

		maxActiveTime = br.ReadSingle();
		activeTimeRemaining = br.ReadSingle();
		powerTowerIsActive = br.ReadBoolean();
		rechargeSpeedPerSecond = br.ReadSingle();
		activePowerTowerType = (TowerType)br.ReadInt32();

		// While a power tower is active, Oil re-shows the oil sprite on every tile and reads no
		// position. The other types read a position and rebuild their summoned object.
		if (powerTowerIsActive) {
			if (activePowerTowerType == TowerType.Oil) {
				// show oil on tiles:
				GameObject bgo = GameObject.Find("_Managers/GameManager/GameTilesGroup");
				bgo.BroadcastMessage("ShowOilSprite", SendMessageOptions.DontRequireReceiver);
			} else {
				// Has a "Game Object":
				float x = br.ReadSingle();
				float y = br.ReadSingle();
				float z = br.ReadSingle();
				// The summoned object is stored in mySpider whatever its type, so
				// OnDeactivatePowerTower can remove it later. Types other than these three read no
				// further data.
				switch (activePowerTowerType) {
				case TowerType.Spider:
					mySpider = (GameObject)(Instantiate(SpiderPrefab));
					mySpider.transform.position = new Vector3(x, y, z);
					mySpider.transform.localScale = Vector3.one;
					break;
				case TowerType.UFO:
					mySpider = (GameObject)(Instantiate(UFOPrefab));
					mySpider.transform.position = new Vector3(x, y, z);
					mySpider.transform.localScale = Vector3.one;
					break;
				case TowerType.Whirlwind:
					mySpider = (GameObject)(Instantiate(TornadoPrefab));
					mySpider.transform.localScale = Vector3.one;
					int currTornTile1_X = br.ReadInt32();
					int currTornTile1_Y = br.ReadInt32();
					int currTornTile2_X = br.ReadInt32();
					int currTornTile2_Y = br.ReadInt32();
					Tornado tornado = mySpider.GetComponent<Tornado>();
					tornado.RespawnAt(currTornTile1_X, currTornTile1_Y, currTornTile2_X, currTornTile2_Y, x, y, z);
					print("Loaded Tornado! (" + tornado.tile1_X + ", " + tornado.tile1_Y + ") (" + tornado.tile2_X + ", " + tornado.tile2_Y + ")");
					break;
				default:
					break;
				}
			}
		}
		
		br.Close();
		fileStream.Close();
	}
	
	/// <summary>
	/// Listener for the rating pop-up. It unregisters itself, then returns to level select.
	/// Answering "REMIND" resets the stored counter to 0, so QuitGame's check can fire again after
	/// more finished games.
	/// </summary>
	void OnRatePopUpClose(CEvent e)
	{
		(e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", OnRatePopUpClose);
		string res = e.data.ToString();
		if (res == "REMIND") {
			Creeps1FileIO.SetGamesWon(0);
		}
		Application.LoadLevel("LevelSelectScene");
	} 
	
	/// <summary>
	/// Leaving a finished game clears the in-progress flag, flushes statistics and then shows one
	/// follow-up. Leaving an unfinished game saves it, marks it in progress and goes to the main
	/// menu.
	/// </summary>
	private void QuitGame()
	{
		if (gameOver) {
			Creeps1FileIO.SetIsGameInProgress(false);
			GlobalData._resumeLevelSelect = true;
			SavePendingGameStats();
			Debug.Log("XXXXX Quit Game, Game Over");
			uint gamesWon = Creeps1FileIO.GetGamesWon();
			Creeps1FileIO.SetGamesWon(gamesWon + 1);
			// gamesWon is read before it is incremented, so the rating prompt appears when the
			// stored count was 5, that is on the sixth game-over quit. The other branches pick
			// between loading level select with an ad flag and showing the news panel.
			if (gamesWon == 5) {
				Debug.Log("XXXXX Rating reminder");
				AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(
					"Rate Us",
					"Having fun? Help us by leaving a rating!",
					"market://details?id=com.example.thecreeps");
				popUp.addEventListener("complete", OnRatePopUpClose);
			} else if (whatToShow == WhatToShowAfterWinning.eRevMobAd) {
				Debug.Log("XXXXXX RevMob Ad, Load level select");
				GlobalData._showAdAfterLoadingLevelSelectScene = true;
				Application.LoadLevel("LevelSelectScene");
			} else if (whatToShow == WhatToShowAfterWinning.eNews) {
				Debug.Log("XXXXXX News");
				gameOverSummaryDialog.SetActive(false);
				newsPanelObj.SetActive(true);
			}
		} else {
			// The save happens before the in-progress flag is set, so the flag never points to a
			// file that has not been written yet.
			SaveGameInProgress();
			Creeps1FileIO.SetIsGameInProgress(true);
			SavePendingGameStats();
			Application.LoadLevel("MainMenuScene");
		}
	}
	
	private void QuitFromNews()
	{
		Application.LoadLevel("LevelSelectScene");
	}

	/// <summary>
	/// Restores normal speed before reloading, because Time2.timeScale is not reset by the scene
	/// load itself.
	/// </summary>
	private void RestartLevel()
	{
		Time2.timeScale = 1.0f;
		Application.LoadLevel(GlobalData._sceneToLoad);
	}
	
	private void OpenRestartConfirmationDialog()
	{
		pauseMenuDialog.SetActiveRecursively(false);
		restartConfirmationDialog.SetActiveRecursively(true);
	}
	
	private void BackToPauseMenu()
	{
		pauseMenuDialog.SetActiveRecursively(true);
		restartConfirmationDialog.SetActiveRecursively(false);
	}
	
	private void OpenPauseMenu()
	{
		// Records whether the game was already paused before PauseGame forces it, so
		// ClosePauseMenu can leave it paused.
		wasPausedWhenMenuDialogOpened = (Time2.timeScale <= 0.0f);
		PauseGame();
		pauseMenuDialog.SetActiveRecursively(true);
	}
	
	private void ClosePauseMenu()
	{
		// Unpauses only if the game was running when the menu opened.
		if (!wasPausedWhenMenuDialogOpened) {
			UnpauseGame();
		}
		pauseMenuDialog.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Searches every AudioSource in the scene and sets mute only on looping ones. A loop stays
	/// muted while SFX is off, while pausing, or while Time2.timeScale is 0.
	/// </summary>
	private void PauseAllLoopingSounds(bool pause)
	{
		AudioSource[] asArray = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource a in asArray) {
			if (a.loop) {
				Debug.Log("Mute loop! " + pause);
				a.mute = !SoundManager.IsSFXEnabled() || (pause || Time2.timeScale == 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Has no effect once the game is over. The score label is reused to show "Paused", and
	/// UnpauseGame restores it.
	/// </summary>
	public void PauseGame()
	{
		if (gameOver) {
			return;
		}
		scoreText.text = "Paused";
		scoreText.Commit();
		playButton.SetActiveRecursively(true);
		pauseButton.SetActiveRecursively(false);
		Time2.timeScale = 0.0f;
		PauseAllLoopingSounds(true);
	}
	
	public void UnpauseGame()
	{	
		// Adding 0 only rewrites the score label, replacing the "Paused" text.
		AddToScore(0);
		playButton.SetActiveRecursively(false);
		pauseButton.SetActiveRecursively(true);
		Time2.timeScale = runningTimeScale;
		PauseAllLoopingSounds(false);
	}

	/// <summary>
	/// If the game is paused, only runningTimeScale changes, and the new speed takes effect on the
	/// next unpause.
	/// </summary>
	private void SetGameSpeed1x()
	{
		runningTimeScale = 1.0f;
		x1Button.SetActiveRecursively(true);
		x2Button.SetActiveRecursively(false);
		if (Time2.timeScale > 0.0f) {
			Time2.timeScale = runningTimeScale;
		}
	}
	
	private void SetGameSpeed2x()
	{
		runningTimeScale = 2.0f;
		x1Button.SetActiveRecursively(false);
		x2Button.SetActiveRecursively(true);
		if (Time2.timeScale > 0.0f) {
			Time2.timeScale = runningTimeScale;
		}
	}

	/// <summary>
	/// Scans the grid row by row and removes the first obstacle flagged isSweaterPresent. At most
	/// one is removed per call.
	/// </summary>
	private void KillAPresent()
	{
		for (int i = 0; i < mapH; ++i) {
			for (int j = 0; j < mapW; ++j) {
				GameTile tile = theMap[j, i].GetComponent<GameTile>();
				if (tile.myObstacle != null) {
					Obstacle obs = tile.myObstacle.GetComponent<Obstacle>();
					if (obs.isSweaterPresent) {
						obs.KillMeNow();
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears whatever a power tower summoned. Passengers are dropped before the object is
	/// destroyed, and a randomly rotated white poof is left where it was. For Oil, the oil sprites
	/// on all tiles are hidden instead.
	/// </summary>
	void OnDeactivatePowerTower()
	{
		if (mySpider) {
			mySpider.gameObject.BroadcastMessage("OnDropPassengers", SendMessageOptions.DontRequireReceiver);
			GameObject poofObj = (GameObject)(Instantiate(poofWhitePrefab));
			poofObj.transform.position = mySpider.transform.position;
			poofObj.transform.localScale = this.transform.localScale * 1.5f;
			poofObj.transform.Rotate(0, 0, UnityEngine.Random.Range(0.0f, 360.0f), Space.Self);
			poofObj.transform.Translate(0, 0, -0.65f, Space.Self);
			
			GameObject.DestroyObject(mySpider);
			mySpider = null;
		}// end if spider

		if (activePowerTowerType == TowerType.Oil) {
			// hide oil on tiles:
			GameObject bgo = GameObject.Find("_Managers/GameManager/GameTilesGroup");
			bgo.BroadcastMessage("HideOilSprite", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Per-frame match logic, in order: power-tower timer, game-over dialog delay, glow pulse,
	/// present removal, doorbuster score drain, start delay, wave change, creep spawn. Each early
	/// return skips every later step for that frame.
	/// </summary>
	private void RunCreeps1Game()
	{
		// Screen autorotation is locked while a power tower is active and unlocked otherwise. This
		// step runs even after the game is over.
		if (powerTowerIsActive) {
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			activeTimeRemaining -= Time2.deltaTime;
			if (activeTimeRemaining <= 0.0f) {
				OnDeactivatePowerTower();
				powerTowerIsActive = false;
				gameTilesGroup.BroadcastMessage("DeactivateAllPowerTowers", SendMessageOptions.DontRequireReceiver);
				backdropsGroup.BroadcastMessage("HideSuperTimerBar");
			}
		} else {
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}
		
		// After game over, only the summary countdown runs. When it crosses zero, the summary
		// dialog is shown once, because the delay then stays at or below zero.
		if (gameOver) {
			if (showGameOverDialogDelay > 0.0f) {
				showGameOverDialogDelay -= Time2.deltaTime;
				if (showGameOverDialogDelay <= 0.0f) {
					gameOverSummaryDialog.SetActiveRecursively(true);
					gameOverSummaryDialog.SendMessage("UpdateDisplay");
				}
			}
			return;
		}
		
		MakeLightningBoltsPulsate();
		
		// Every secondsBetweenPresentSelfDestruct seconds (10 by default), one present is removed.
		secondsUntilNextPresentDies -= Time2.deltaTime;
		if (secondsUntilNextPresentDies <= 0.0f) {
			secondsUntilNextPresentDies = secondsBetweenPresentSelfDestruct;
			KillAPresent();
		}
		
		// On doorbuster levels, 200 points are removed every 1/6 second, which is 1200 per second.
		// From the 1,000,000 starting score in Start, this reaches zero after about 833 seconds,
		// and reaching zero ends the game.
		if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER) {
			timeTillDecrementScore -= Time2.deltaTime;
			if (timeTillDecrementScore <= 0.0f) {
				timeTillDecrementScore = (10.0f/60.0f);
				currentScore -= 200;
				if (currentScore <= 0) {
					currentScore = 0;
				}
				AddToScore(0);
				if (currentScore == 0) {
					showGameOverDialogDelay = youLoseShameTime;
					gameOver = true;
					bedHP = 0;	// out of time: the summary reads the game as lost
					return;
				}
			}
		} // if doorbuster
		
		// The first wave is not set up until the start delay, 6 seconds from Awake, has run out.
		// Until then the frame ends here.
		if (startGameTimer > 0.0f) {
			startGameTimer -= Time2.deltaTime;
			if (startGameTimer > 0.0f) {
				return;
			}
			GetWaveDefInfo();
			currentWave = 1;
			UpdateWaveText();
		}
		
		// A new wave begins only after the board is clear, nothing is left to spawn and the 2.5
		// second gap has run out. AddInterest is sent down this object's hierarchy first.
		if (activeCreeps.Count == 0 && numCreepsLeftToSpawnThisWave == 0) {
			waveTimer -= Time2.deltaTime;
			if (waveTimer > 0.0f) {
				return;
			}
			this.gameObject.BroadcastMessage("AddInterest", SendMessageOptions.DontRequireReceiver);
			++currentWave;
			GetWaveDefInfo();
			UpdateWaveText();
			waveTimer = 2.5f;
			
			// On glory levels, moving past the last wave ends the game. The wave counter is pulled
			// back so the label reads, for example, "Wave 30/30".
			if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_GLORY && currentWave > totalNumWaves) {
				currentWave = totalNumWaves;
				UpdateWaveText();
				showGameOverDialogDelay = youLoseShameTime;
				gameOver = true;
				return;
			}
			
			// The game is saved automatically at the start of every fourth wave: waves 4, 8, 12
			// and so on.
			if (currentWave % 4 == 0) {
				SaveGameInProgress();
				Creeps1FileIO.SetIsGameInProgress(true);
				SavePendingGameStats();
			}
		}
		
		// At most one creep spawns per frame, then 0.9 seconds must pass before the next.
		if (numCreepsLeftToSpawnThisWave > 0) {
			nextCreepTimer -= Time2.deltaTime;
			if (nextCreepTimer <= 0.0f) {
				SpawnCreep();
				nextCreepTimer = 0.9f;
				--numCreepsLeftToSpawnThisWave;
				return;
			}
		}
	}
	
	/// <summary>
	/// Resets the match state and creates the mapW by mapH tile grid. Start relies on this grid,
	/// and both target arrows must be assigned, since they are hidden here.
	/// </summary>
	void Awake()
	{
		if (backdropsGroup == null) {
			backdropsGroup = GameObject.Find("backdrops");
		}
		pathGroup = GameObject.Find("_Managers/GameManager/PathGroup");
		currentScore = 0;
		runningTimeScale = 1.0f;
		gameOver = false;
		activeCreeps = new List<Creep>();
		currentWave = 1;
		UpdateWaveText();
		totalNumWaves = 30;
		startGameTimer = 6.0f;
		nextCreepTimer = 0.0f;
		waveTimer = 2.5f;
		currentCreepTarget = null;
		currentDoodadTarget = null;
		currentDoodadTargetArrow.gameObject.active = false;
		currentCreepTargetArrow.gameObject.active = false;
		
		bedHP = 10;
		
		secondsUntilNextPresentDies = secondsBetweenPresentSelfDestruct;
		
		// The grid is centred on the group's origin. With 12 columns and a spacing of about 0.853,
		// column 0 sits at about -4.69 and column 11 at about +4.69.
		float whWithScale = (gameTileWH * tileScale);
		theMap = new GameObject[mapW,mapH];
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {
				theMap[i,j] = (GameObject)Instantiate(gameTilePrefab);
				theMap[i,j].transform.parent = gameTilesGroup.transform;
				Vector3 tp;
				tp.x = -((float)mapW/2.0f)*whWithScale+whWithScale*0.5f+((float)i)*whWithScale;
				tp.y = -((float)mapH/2.0f)*whWithScale+whWithScale*0.5f+((float)j)*whWithScale;
				tp.z = 0;
				theMap[i,j].transform.localPosition = tp;
				
				theMap[i,j].transform.localScale = new Vector3(tileScale, tileScale, tileScale);
				GameTile gt = theMap[i,j].GetComponent<GameTile>();
				// The ID packs the coordinates as i + j * mapW. Obstacles and taps decode it back
				// with % and /.
				gt.ID = i + (j * mapW);
			}
		}
		editorMode = EditorMode.eSpawn;
		
		Spawn_i = -1;
		Spawn_j = -1;
		
		Dest_i = -1;
		Dest_j = -1;
	}
	
	/// <summary>
	/// Builds a fresh level from GlobalData.levelDefs: the road path, the doodads, the starting
	/// coins, the wave count, the backdrop and any preplaced towers.
	/// </summary>
	private void ConstructLevelFromDef(int levelID)
	{
		def = GlobalData.levelDefs[levelID];
		
		GameObject pathobj = (GameObject)(Instantiate(pathPrefab));
		CreepsPath pathScript = pathobj.GetComponent<CreepsPath>();
		pathobj.transform.parent = pathGroup.transform;
		pathScript.pathDirections.Clear();
		
		pathScript.x = def.doorX;
		pathScript.y = def.doorY;
		// A road of numRoadTiles tiles has one fewer step between tiles, so only numRoadTiles - 1
		// directions are copied.
		for (int i = 0; i < (def.numRoadTiles-1); ++i) {
			pathScript.pathDirections.Add(def.roadDirections[i]);
		}
		int newSpawn_i = 0;
		int newSpawn_j = 0;
		GameTile.Direction newSpawnDirection = GameTile.Direction.eInvalid;
		// Init returns a spawn position and direction through ref parameters. This method does not
		// use them.
		pathScript.Init(ref newSpawn_i, ref newSpawn_j, ref newSpawnDirection);
		
		// Level definitions are fixed 12 by 8 grids indexed [i, j], independent of mapW and mapH.
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				// Without a health array, -1 is passed, and AddRemoveDoodad then keeps the
				// prefab's own health and maximum.
				float doodadHealth = (def.doodadHealthArray != null) ? def.doodadHealthArray[i,j] : -1.0f;
				switch (def.doodadArray[i,j]) {
				case DOODAD.DOODAD_SMALL1:
					AddRemoveDoodad(i, j, DoodadType.eS1, doodadHealth, doodadHealth);
					break;
				case DOODAD.DOODAD_SMALL2:
					AddRemoveDoodad(i, j, DoodadType.eS2, doodadHealth, doodadHealth);
					break;
				case DOODAD.DOODAD_SMALL3:
					AddRemoveDoodad(i, j, DoodadType.eS3, doodadHealth, doodadHealth);
					break;
				case DOODAD.DOODAD_BIG1:
					AddRemoveDoodad(i, j, DoodadType.eL1, doodadHealth, doodadHealth);
					break;
				case DOODAD.DOODAD_BIG2:
					AddRemoveDoodad(i, j, DoodadType.eL2, doodadHealth, doodadHealth);
					break;
					
				// Indestructible plates and presents always get -1, so they keep their prefab
				// health values.
				case DOODAD.DOODAD_BIG_INDESTRUCTIBLE1:
					AddRemoveDoodad(i, j, DoodadType.ePlate_L_Flat, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE1_RAISED:
					AddRemoveDoodad(i, j, DoodadType.ePlate_S_Raised, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE2:
					AddRemoveDoodad(i, j, DoodadType.ePlate_S_Flat, -1.0f, -1.0f);
					break;
					
				case DOODAD.DOODAD_PRESENT:
					AddRemoveDoodad(i, j, DoodadType.ePresent, -1.0f, -1.0f);
					break;
					
				case DOODAD.DOODAD_XMASPRESENT_BOOMERANG:
					AddRemoveDoodad(i, j, DoodadType.ePresent_Boomerang, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_FLASHLIGHT:
					AddRemoveDoodad(i, j, DoodadType.ePresent_Flashlight, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_JACKOBLASTER:
					AddRemoveDoodad(i, j, DoodadType.ePresent_JackOBlaster, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_POTOGOLD:
					AddRemoveDoodad(i, j, DoodadType.ePresent_PotOGold, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_SHURIKEN:
					AddRemoveDoodad(i, j, DoodadType.ePresent_Shuriken, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_SPARKS:
					AddRemoveDoodad(i, j, DoodadType.ePresent_Sparks, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_UFO:
					AddRemoveDoodad(i, j, DoodadType.ePresent_UFO, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_WHIRLWIND:
					AddRemoveDoodad(i, j, DoodadType.ePresent_Whirlwind, -1.0f, -1.0f);
					break;
				case DOODAD.DOODAD_XMASPRESENT_XBOW:
					AddRemoveDoodad(i, j, DoodadType.ePresent_Crossbow, -1.0f, -1.0f);
					break;
					
				}
			}
		}
		
		numCoins = def.startingCoins;
		
		// The wave count is capped at 100.
		totalNumWaves = Mathf.Min(100, def.numWaves);
		
		GameObject bdobj = (GameObject)(Instantiate(backdropPrefab));
		bdobj.transform.parent = backdropGroup.transform;
		
		// Preplaced towers are built through a message to the tile, after old tower codes are
		// mapped to TowerType.
		for (int i = 0; i < 12; ++i) {
			for (int j = 0; j < 8; ++j) {
				if (def.preplacedTowerArray[i,j] != TOWER_TYPE.TOWER_TYPE_NONE) {
					TowerType tt = ConvertOldTowerTypeToNewTowerType(def.preplacedTowerArray[i,j]);
					theMap[i,j].SendMessage("BuildPrePlacedTower", tt);
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds only the path, the wave count and the backdrop. Doodads, coins and towers come from
	/// the save file in LoadGameInProgress instead.
	/// </summary>
	private void ConstructLevelFromDef_ForResumeGIP(int levelID)
	{
		def = GlobalData.levelDefs[levelID];
		
		GameObject pathobj = (GameObject)(Instantiate(pathPrefab));
		CreepsPath pathScript = pathobj.GetComponent<CreepsPath>();
		pathobj.transform.parent = pathGroup.transform;
		pathScript.pathDirections.Clear();
		
		pathScript.x = def.doorX;
		pathScript.y = def.doorY;
		for (int i = 0; i < (def.numRoadTiles-1); ++i) {
			pathScript.pathDirections.Add(def.roadDirections[i]);
		}
		int newSpawn_i = 0;
		int newSpawn_j = 0;
		GameTile.Direction newSpawnDirection = GameTile.Direction.eInvalid;
		pathScript.Init(ref newSpawn_i, ref newSpawn_j, ref newSpawnDirection);
		
		totalNumWaves = Mathf.Min(100, def.numWaves);
		
		GameObject bdobj = (GameObject)(Instantiate(backdropPrefab));
		bdobj.transform.parent = backdropGroup.transform;
	}
	
	/// <summary>
	/// Maps the level format's tower codes to TowerType.
	/// </summary>
	private TowerType ConvertOldTowerTypeToNewTowerType(TOWER_TYPE typeToConvert)
	{
		switch (typeToConvert) {
			
		case TOWER_TYPE.TOWER_TYPE_BOOMERANG:
			return TowerType.Boomerang;
		case TOWER_TYPE.TOWER_TYPE_CUPIDSXBOW:
			return TowerType.Crossbow;
		case TOWER_TYPE.TOWER_TYPE_DOODLEBLASTER:
			return TowerType.Blaster;
		case TOWER_TYPE.TOWER_TYPE_FLASHLIGHT:
			return TowerType.Flashlight;
		case TOWER_TYPE.TOWER_TYPE_GLUE:
			return TowerType.Glue;
		case TOWER_TYPE.TOWER_TYPE_JACK_O_BLASTER:
			return TowerType.JackOBlaster;
		// Two different old codes both map to Blaster.
		case TOWER_TYPE.TOWER_TYPE_PEWPEW:
			return TowerType.Blaster;
		case TOWER_TYPE.TOWER_TYPE_PIGGYBANK:
			return TowerType.PiggyBank;
		case TOWER_TYPE.TOWER_TYPE_POTOGOLD:
			return TowerType.PotOGold;
		case TOWER_TYPE.TOWER_TYPE_POWERTOWER_OIL:
			return TowerType.Oil;
		case TOWER_TYPE.TOWER_TYPE_POWERTOWER_SPIDER:
			return TowerType.Spider;
		case TOWER_TYPE.TOWER_TYPE_POWERTOWER_TORNADO:
			return TowerType.Whirlwind;
		case TOWER_TYPE.TOWER_TYPE_POWERTOWER_UFO:
			return TowerType.UFO;
		case TOWER_TYPE.TOWER_TYPE_SHURIKEN:
			return TowerType.Shuriken;
		case TOWER_TYPE.TOWER_TYPE_PUNCHINGGLOVE:
			return TowerType.PunchingGlove;
		}
		// Any code without a case, including none, falls back to Blaster.
		return TowerType.Blaster;
	}

	/// <summary>
	/// True if the level enables the tower, or if it places the tower or a present for it anywhere
	/// on the 12 by 8 grid. Start uses these checks to pick a tutorial.
	/// </summary>
	private bool LevelHasPotOGold()
	{
		if (def.enablePotOGold) {
			return true;
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.preplacedTowerArray[i,j] == TOWER_TYPE.TOWER_TYPE_POTOGOLD) {
					return true;
				}
			}
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.doodadArray[i,j] == DOODAD.DOODAD_XMASPRESENT_POTOGOLD) {
					return true;
				}
			}
		}
		return false;
	}

	private bool LevelHasPiggyBank()
	{
		if (def.enablePiggyBank) {
			return true;
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.preplacedTowerArray[i,j] == TOWER_TYPE.TOWER_TYPE_PIGGYBANK) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike the other checks, battery availability depends only on the enable flag.
	/// </summary>
	private bool LevelHasBattery()
	{
		return def.enableBattery;
	}

	private bool LevelHasUFO()
	{
		if (def.enableUFO) {
			return true;
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.preplacedTowerArray[i,j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_UFO) {
					return true;
				}
			}
		}
		return false;
	}

	private bool LevelHasWhirlwind()
	{
		if (def.enableWhirlwind) {
			return true;
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.preplacedTowerArray[i,j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_TORNADO) {
					return true;
				}
			}
		}
		return false;
	}

	private bool LevelHasOil()
	{
		if (def.enableOil) {
			return true;
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.preplacedTowerArray[i,j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_OIL) {
					return true;
				}
			}
		}
		return false;
	}

	private bool LevelHasSpider()
	{
		if (def.enableSpider) {
			return true;
		}
		for (int j = 0; j < 8; ++j) {
			for (int i = 0; i < 12; ++i) {
				if (def.preplacedTowerArray[i,j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_SPIDER) {
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Chooses the follow-up shown after winning, then either resumes a saved game (and pauses it)
    /// or builds a new level, refreshes every label and shows at most one tutorial.
    /// </summary>
    void Start()
    {
	    badgeFlags = 0;
		SoundManager.StopMenuMusic();
		SoundManager.StartGameMusic();
		// Range(0, 10) gives an integer from 0 to 9, so values 0 and 1 select news: 2 cases in 10.
		int rnd = UnityEngine.Random.Range(0,10);
		if (rnd <= 1) {	// 20% chance to show news:
			whatToShow = WhatToShowAfterWinning.eNews;
		} else {		// 80% chance to show RevMob ad
			whatToShow = WhatToShowAfterWinning.eRevMobAd;
		}
		switch (whatToShow) {
		case WhatToShowAfterWinning.eNothing:
			break;
		case WhatToShowAfterWinning.eNews:
			break;
		case WhatToShowAfterWinning.eRevMobAd:
			// If there is no RevMob object on this scene, then
			// add it now:
			if(!GlobalData._revMobObj) {
				GlobalData._revMobObj = new GameObject("_RevMobObj");
				GlobalData._revMobObj.AddComponent<RevMobTest>();
			}
			break;
		}
		// This array holds one counter per TowerType value up to NumTowerTypes.
		numTowersBuilt = new int[(int)TowerType.NumTowerTypes];
		Time2.timeScale = 1.0f;
		soldSomething = false;
		timeTillDecrementScore = (10.0f/60.0f);
		int[] currentLevelsArray = GlobalData.GetCurrentLevelIDArray();
		// Without a current level list, defaultLevelID is used as a one-entry list at index 0.
		if (currentLevelsArray == null) {
			currentLevelsArray = new int[1] { defaultLevelID };
			GlobalData._currentLevelIndex = 0;
		}
		// On resume, the bed display is updated from the loaded bedHP, because loading only sets
		// the field.
		if (GlobalData._resumeGIP) {
			LoadGameInProgress();
			myFancyBed.SetHealth(bedHP);
		} else {
			ConstructLevelFromDef(currentLevelsArray[GlobalData._currentLevelIndex]);
			// Doorbuster levels start at 1,000,000 points, which RunCreeps1Game drains over time.
			// Other levels start at 0.
			if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER) {
				currentScore = 1000000;
			} else {
				currentScore = 0;
			}
			currentGameDifficulty = GlobalData._currentGameDifficulty;
		}
		editorMode = EditorMode.ePlayGame;
		AddToScore(0);
		AddToCoins(0);
		AddToSparks(0);
		UpdateWaveText();

		if (def.enableBattery) {
			sparkDisplay.SetActiveRecursively(true);
		} else {
			sparkDisplay.SetActiveRecursively(false);
		}

		// Tutorials are skipped on resume. The newbie tutorial takes priority on level 0.
		// Otherwise, unless the difficulty is hard, the first unseen tutorial in this order is
		// shown and marked as seen.
		if (!GlobalData._resumeGIP) {
			if (def.levelID == 0 && !GlobalData._alreadySeenNewbieTutorial) {
				GlobalData._alreadySeenNewbieTutorial = true;
				newbieTutorial.SetActive(true);
			} else if (currentGameDifficulty != Difficulty.hard) {
				if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER && !GlobalData._alreadySeenDoorbusterTutorial) {
					GlobalData._alreadySeenDoorbusterTutorial = true;
					doorbusterTutorial.SetActive(true);
				} else if (LevelHasPotOGold() && !GlobalData._alreadySeenPotOGoldTutorial) {
					GlobalData._alreadySeenPotOGoldTutorial = true;
					potOGoldTutorial.SetActive(true);
				} else if (LevelHasPiggyBank() && !GlobalData._alreadySeenPiggyBankTutorial) {
					GlobalData._alreadySeenPiggyBankTutorial = true;
					piggyBankTutorial.SetActive(true);
				} else if (LevelHasBattery() && !GlobalData._alreadySeenBatteryTutorial) {
					GlobalData._alreadySeenBatteryTutorial = true;
					batteryTutorial.SetActive(true);
				} else if (LevelHasUFO() && !GlobalData._alreadySeenUFOTutorial) {
					GlobalData._alreadySeenUFOTutorial = true;
					ufoTutorial.SetActive(true);
				} else if (LevelHasWhirlwind() && !GlobalData._alreadySeenWhirlwindTutorial) {
					GlobalData._alreadySeenWhirlwindTutorial = true;
					whirlwindTutorial.SetActive(true);
				} else if (LevelHasOil() && !GlobalData._alreadySeenOilTutorial) {
					GlobalData._alreadySeenOilTutorial = true;
					oilTutorial.SetActive(true);
				} else if (LevelHasSpider() && !GlobalData._alreadySeenSpiderTutorial) {
					GlobalData._alreadySeenSpiderTutorial = true;
					spiderTutorial.SetActive(true);
				}
			}
		}

		// A resumed game starts paused. The resume flag is then cleared so the next scene load
		// builds a fresh level.
		if (GlobalData._resumeGIP) {
			PauseGame();
		}
		GlobalData._resumeGIP = false;
    }
    
    /// <summary>
    /// Glory levels show progress against the total, such as "Wave 5/30". Other levels show only
    /// the current wave.
    /// </summary>
    void UpdateWaveText()
    {
		if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_GLORY) {
			waveText.text = "Wave " + currentWave + "/" + totalNumWaves;
		} else {
			waveText.text = "Wave " + currentWave;
		}
		waveText.Commit();
    }

	void Update () 
	{
		// Keeps at least 1.5 world units of width visible. At a 16:9 aspect, 1.5 / 1.78 gives
		// 0.84, so the floor of 1.0 wins; at 4:3 the size is 1.125.
		mainCamera.orthographicSize = Mathf.Max(1.5f/mainCamera.aspect, 1.0f);
		RunCreeps1Game();
	}
	
	/// <summary>
	/// Clamps the score at zero and refreshes the label. Passing 0 just redraws the current value.
	/// </summary>
	public void AddToScore(int pointsToAdd)
	{
		currentScore += pointsToAdd;
		if (currentScore < 0) {
			currentScore = 0;
		}
		scoreText.text = "Score " + currentScore;
		scoreText.Commit();
	}
		
	/// <summary>
	/// Same pattern as AddToScore: the coin total never drops below zero, and adding 0 only
	/// refreshes the text.
	/// </summary>
	public void AddToCoins(int numCoinsToAdd)
	{
		numCoins += numCoinsToAdd;
		if (numCoins < 0) {
			numCoins = 0;
		}
		coinText.text = "" + numCoins;
		coinText.Commit();
	}
	
	public void AddToSparks(int numSparksToAdd)
	{
		numSparks += numSparksToAdd;
		if (numSparks < 0) {
			numSparks = 0;
		}
		sparkText.text = "" + numSparks;
		sparkText.Commit();
	}

	/// <summary>
	/// Makes tile (i, j) the single spawn tile. It clears the destination if it was the same tile,
	/// unmarks every other spawn, and moves the shared door there with full door health.
	/// </summary>
	public void SetSpawnTile(int i, int j, GameTile.Direction openDirection)
	{
		if (i == Dest_i && j == Dest_j) {
			Dest_i = -1;
			Dest_j = -1;
		}
		
		GameTile gt;
		for (int a = 0; a < mapW; ++a) {
			for (int b = 0; b < mapH; ++b) {
				gt = theMap[a,b].GetComponent<GameTile>();
				if (i == a && j == b) {
					gt.SetIsSpawn(true);
					gt.SetIsDest(false, GameTile.Direction.eInvalid);
				} else {
					gt.SetIsSpawn(false);
				}
			}
		}
		Spawn_i = i;
		Spawn_j = j;
		
		gt = theMap[Spawn_i, Spawn_j].GetComponent<GameTile>();
		// Only the open direction stays passable. Passing eInvalid blocks all four sides.
		gt.blockUp = (openDirection != GameTile.Direction.eUp);
		gt.blockDown = (openDirection != GameTile.Direction.eDown);
		gt.blockLeft = (openDirection != GameTile.Direction.eLeft);
		gt.blockRight = (openDirection != GameTile.Direction.eRight);
		
		// The door is created once and then moved. Its health is reset to def.doorHP each time it
		// is placed, and it becomes this tile's obstacle.
		if (myDoor == null) { 
			myDoor = (GameObject)Instantiate(theDoorPrefab);
		}
		myDoor.transform.parent = theMap[Spawn_i, Spawn_j].transform;
		myDoor.transform.localPosition = Vector3.zero;
		Obstacle doorObstacle = myDoor.GetComponent<Obstacle>();
		doorObstacle.SetHealth(def.doorHP);
		gt.myObstacle = myDoor;
	}

	/// <summary>
	/// Makes tile (i, j) the single destination, clearing every other destination flag and the
	/// spawn flag on this tile.
	/// </summary>
	public void SetDestTile(int i, int j, GameTile.Direction incomingDirection)
	{
		GameTile gt;
		for (int a = 0; a < mapW; ++a) {
			for (int b = 0; b < mapH; ++b) {
				gt = theMap[a,b].GetComponent<GameTile>();
				if (i == a && j == b) {
					gt.SetIsSpawn(false);
					gt.SetIsDest(true, incomingDirection);
				} else {
					gt.SetIsDest(false, GameTile.Direction.eInvalid);
				}
			}
		}
		Dest_i = i;
		Dest_j = j;
		
		// The side left open is the one creeps arrive through, opposite their direction of travel.
		// An incoming eUp leaves only the down side open.
		GameTile.Direction newDir = incomingDirection;
		if (incomingDirection == GameTile.Direction.eUp) {
			newDir = GameTile.Direction.eDown;
		} else if (incomingDirection == GameTile.Direction.eDown) {
			newDir = GameTile.Direction.eUp;
		} else if (incomingDirection == GameTile.Direction.eLeft) {
			newDir = GameTile.Direction.eRight;
		} else if (incomingDirection == GameTile.Direction.eRight) {
			newDir = GameTile.Direction.eLeft;
		}
		gt = theMap[Dest_i, Dest_j].GetComponent<GameTile>();
		gt.blockUp = (newDir != GameTile.Direction.eUp);
		gt.blockDown = (newDir != GameTile.Direction.eDown);
		gt.blockLeft = (newDir != GameTile.Direction.eLeft);
		gt.blockRight = (newDir != GameTile.Direction.eRight);
	}
	
	/// <summary>
	/// Clears the spawn and destination flags on the tile. Since Dest_i is reset to -1 first, the
	/// CalculatePathing call returns at its first check.
	/// </summary>
	private void ToggleWallTile(int i, int j)
	{
		if (i == Dest_i && j == Dest_j) {
			Dest_i = -1;
			Dest_j = -1;
			CalculatePathing();
		}
		
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		gt.SetIsSpawn(false);
		gt.SetIsDest(false, GameTile.Direction.eInvalid);
	}
	
	/// <summary>
	/// One step of the distance flood. Each open, passable neighbour that has not been reached yet
	/// (distance -1) gets distance next. Sides blocked on this tile are not crossed.
	/// </summary>
	private void SetAdjacentDist(int i, int j, int next)
	{
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		// left
		if (i > 0 && gt.blockLeft == false) {
			GameTile adj = theMap[i-1,j].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest == -1) {
				adj.distFromDest = next;
			}
		}
		// right
		if (i < (mapW-1) && gt.blockRight == false) {
			GameTile adj = theMap[i+1,j].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest == -1) {
				adj.distFromDest = next;
			}
		}
		// down
		if (j > 0 && gt.blockDown == false) {
			GameTile adj = theMap[i,j-1].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest == -1) {
				adj.distFromDest = next;
			}
		}
		// up
		if (j < (mapH-1) && gt.blockUp == false) {
			GameTile adj = theMap[i,j+1].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest == -1) {
				adj.distFromDest = next;
			}
		}
		
	}
	
	/// <summary>
	/// Finds every tile at distance curr and gives its unreached neighbours curr + 1. It returns
	/// curr + 1 if any tile was at curr, or -1 when that ring was empty, which stops the flood.
	/// </summary>
	private int Flood(int curr)
	{
		int next = -1;
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {
				GameTile gt = theMap[i,j].GetComponent<GameTile>();
				if (gt.distFromDest == curr) {
					next = curr + 1;
					SetAdjacentDist(i, j, next);
				}
			}
		}
		return next;
	}
	
	/// <summary>
	/// Returns the first open neighbour, checked left, right, down, up, that
	/// Creep.IsValidDestination accepts and that has a smaller distance than this tile. It returns
	/// eInvalid if none qualifies.
	/// </summary>
	public GameTile.Direction GetDirectionTowardDest(int i, int j)
	{
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		int myDist = gt.distFromDest;
		// left
		if (i > 0 && gt.blockLeft == false) {
			GameTile adj = theMap[i-1,j].GetComponent<GameTile>();
			if (Creep.IsValidDestination(adj) && adj.distFromDest < myDist) {
				return GameTile.Direction.eLeft;
			}
		}
		// right
		if (i < (mapW-1) && gt.blockRight == false) {
			GameTile adj = theMap[i+1,j].GetComponent<GameTile>();
			if (Creep.IsValidDestination(adj) && adj.distFromDest < myDist) {
				return GameTile.Direction.eRight;
			}
		}
		// down
		if (j > 0 && gt.blockDown == false) {
			GameTile adj = theMap[i,j-1].GetComponent<GameTile>();
			if (Creep.IsValidDestination(adj) && adj.distFromDest < myDist) {
				return GameTile.Direction.eDown;
			}
		}
		// up
		if (j < (mapH-1) && gt.blockUp == false) {
			GameTile adj = theMap[i,j+1].GetComponent<GameTile>();
			if (Creep.IsValidDestination(adj) && adj.distFromDest < myDist) {
				return GameTile.Direction.eUp;
			}
		}
		return GameTile.Direction.eInvalid;
	}
	
	/// <summary>
	/// Takes one step along the shown path by the same left, right, down, up rule. The arrow is
	/// drawn on the tile being left, except on the spawn tile, and i and j are updated in place.
	/// </summary>
	private bool ShowPath_Explore(ref int i, ref int j)
	{
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		int myDist = gt.distFromDest;
		
		// left
		if (i > 0 && gt.blockLeft == false) {
			GameTile adj = theMap[i-1,j].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest < myDist) {
				if (!(i == Spawn_i && j == Spawn_j)) {
					gt.ShowPathSprite(true, GameTile.Direction.eLeft);
				}
				i = i-1;
				return true;
			}
		}
		// right
		if (i < (mapW-1) && gt.blockRight == false) {
			GameTile adj = theMap[i+1,j].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest < myDist) {
				if (!(i == Spawn_i && j == Spawn_j)) {
					gt.ShowPathSprite(true, GameTile.Direction.eRight);
				}
				i = i+1;
				return true;
			}
		}
		// down
		if (j > 0 && gt.blockDown == false) {
			GameTile adj = theMap[i,j-1].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest < myDist) {
				if (!(i == Spawn_i && j == Spawn_j)) {
					gt.ShowPathSprite(true, GameTile.Direction.eDown);
				}
				j = j-1;
				return true;
			}
		}
		// up
		if (j < (mapH-1) && gt.blockUp == false) {
			GameTile adj = theMap[i,j+1].GetComponent<GameTile>();
			if (!adj.IsImpassable() && adj.distFromDest < myDist) {
				if (!(i == Spawn_i && j == Spawn_j)) {
					gt.ShowPathSprite(true, GameTile.Direction.eUp);
				}
				j = j+1;
				return true;
			}
		}
		return false;
		
	}
	
	/// <summary>
	/// Walks from the spawn until it reaches the destination or no step is found. The second
	/// condition prevents an endless loop where no route exists.
	/// </summary>
	private void ShowPath()
	{
		bool found = true;
		int i = Spawn_i;
		int j = Spawn_j;
		while(found && !(i == Dest_i && j == Dest_j)) {
			found = ShowPath_Explore(ref i, ref j);
		}
	}
	
	/// <summary>
	/// Rebuilds every tile's distance to the destination by breadth-first flooding, then redraws
	/// the distances and the path.
	/// </summary>
	public void CalculatePathing()
	{
		if (Dest_i < 0 || Dest_j < 0) {
			return;
		}
		
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {
				GameTile gt = theMap[i,j].GetComponent<GameTile>();
				gt.distFromDest = -1;
				gt.ShowPathSprite(false, GameTile.Direction.eUp);
				// Impassable tiles get 999. That is neither -1 nor a ring value, so the flood
				// never reaches or expands them.
				if (gt.IsImpassable()) {
					gt.distFromDest = 999;
				}
			}
		}
		
		GameTile dest = theMap[Dest_i, Dest_j].GetComponent<GameTile>();
		dest.distFromDest = 0;
		int next = 0;
		// Flooding continues ring by ring until Flood reports an empty ring, and is capped at the
		// tile count (120 on a 12 by 10 grid).
		while(next >= 0 && next < (mapW * mapH)) {
			next = Flood(next);
		}
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {	
				GameTile gt = theMap[i,j].GetComponent<GameTile>();	
				gt.ShowDistance();
			}
		}
		// The path is drawn only if a spawn is set and the flood reached it. An unreached spawn
		// keeps distance -1.
		if (Spawn_i >= 0 && Spawn_j >= 0) {
			GameTile spawnt = theMap[Spawn_i, Spawn_j].GetComponent<GameTile>();
			if (spawnt.distFromDest >= 0) {
				ShowPath();
			}
		}
	}
	
	/// <summary>
	/// Places the menu in front of the tile with a -0.9 z offset and parents it to the tile. Both
	/// the menu and the tile keep references to each other.
	/// </summary>
	private void ShowSellUpgradeMenu(int i, int j)
	{
		if (mySellUpgradeMenuObj) {
			return;
		}
		mySellUpgradeMenuObj = (GameObject)(Instantiate(sellUpgradeMenuPrefab));
		mySellUpgradeMenuObj.transform.position = theMap[i,j].transform.position;
		mySellUpgradeMenuObj.transform.Translate(0, 0, -0.9f);
		mySellUpgradeMenuObj.transform.parent = theMap[i,j].transform;
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		SellUpgradeMenu sumenu = mySellUpgradeMenuObj.GetComponent<SellUpgradeMenu>();
		sumenu.myTower = gt.myTower;
		sumenu.myGameTile = gt;
		
		mySellUpgradeMenuObj.SendMessage("Show");
		gt.mySellUpgradeMenu = mySellUpgradeMenuObj;
	}
	
	/// <summary>
	/// Unlike the sell menu, this has no guard against an existing build menu. The tile just
	/// records the newest one.
	/// </summary>
	private void ShowBuildMenu(int i, int j)
	{
		GameObject buildMenuObj = (GameObject)(Instantiate(buildMenuPrefab));
		buildMenuObj.transform.position = theMap[i,j].transform.position;
		buildMenuObj.transform.Translate(0, 0, -0.9f);
		buildMenuObj.transform.parent = theMap[i,j].transform;
		buildMenuObj.SendMessage("Show");
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		gt.myBuildMenu = buildMenuObj;
	}
	
	/// <summary>
	/// Works as a toggle. An occupied tile has its obstacle destroyed and null is returned. An
	/// empty tile gets a new doodad of the given type, or null if that type has no prefab.
	/// </summary>
	public GameObject AddRemoveDoodad(int i, int j, DoodadType eDoodadType, float healthOverride = -1, float maxHealthOverride = -1)
	{
		GameObject tile = theMap[i, j];
		GameTile gameTile = tile.GetComponent<GameTile>();
		// For a large obstacle, any of its four tiles refers to the same object, so pressing any
		// of them removes it.
		if (gameTile.myObstacle) {
			GameObject.DestroyObject(gameTile.myObstacle.gameObject);
			return null;
		}
		GameObject doodadPrefab = null;
		switch (eDoodadType) {
		case DoodadType.eSmashedPiggyBank:
			doodadPrefab = doodadPrefab_smashedPiggyBank;
			break;
		case DoodadType.eS1:
			doodadPrefab = doodadPrefab_S1;
			break;
		case DoodadType.eS2:
			doodadPrefab = doodadPrefab_S2;
			break;
		case DoodadType.eS3:
			doodadPrefab = doodadPrefab_S3;
			break;
		case DoodadType.eL1:
			doodadPrefab = doodadPrefab_L1;
			break;
		case DoodadType.eL2:
			doodadPrefab = doodadPrefab_L2;
			break;
		case DoodadType.ePlate_L_Flat:
			doodadPrefab = doodadPrefab_Plate_L_Flat;
			break;
		case DoodadType.ePlate_S_Flat:
			doodadPrefab = doodadPrefab_Plate_S_Flat;
			break;
		case DoodadType.ePlate_S_Raised:
			doodadPrefab = doodadPrefab_Plate_S_Raised;
			break;
		case DoodadType.ePresent:
			doodadPrefab = doodadPrefab_Present;
			break;
		case DoodadType.ePresent_Boomerang:
			doodadPrefab = doodadPrefab_Present_Boomerang;
			break;
		case DoodadType.ePresent_Crossbow:
			doodadPrefab = doodadPrefab_Present_Crossbow;
			break;
		case DoodadType.ePresent_Flashlight:
			doodadPrefab = doodadPrefab_Present_Flashlight;
			break;
		case DoodadType.ePresent_JackOBlaster:
			doodadPrefab = doodadPrefab_Present_JackOBlaster;
			break;
		case DoodadType.ePresent_PotOGold:
			doodadPrefab = doodadPrefab_Present_PotOGold;
			break;
		case DoodadType.ePresent_Shuriken:
			doodadPrefab = doodadPrefab_Present_Shuriken;
			break;
		case DoodadType.ePresent_Sparks:
			doodadPrefab = doodadPrefab_Present_Sparks;
			break;
		case DoodadType.ePresent_UFO:
			doodadPrefab = doodadPrefab_Present_UFO;
			break;
		case DoodadType.ePresent_Whirlwind:
			doodadPrefab = doodadPrefab_Present_Whirlwind;
			break;
		case DoodadType.eSweater:
			doodadPrefab = doodadPrefab_Sweater;
			break;

		}
		if (doodadPrefab == null) {
			return null;
		}
		gameTile.myObstacle = (GameObject)(Instantiate(doodadPrefab));
		gameTile.myObstacle.transform.position = gameTile.transform.position;
		gameTile.myObstacle.transform.parent = gameTile.transform;
		Obstacle obstacleInfo = gameTile.myObstacle.GetComponent<Obstacle>();
		obstacleInfo.myGameTileID = gameTile.ID;
		// Only positive overrides are applied, so -1 (the default) keeps the prefab's health and
		// maximum.
		if (healthOverride > 0.0f) {
			obstacleInfo.health = healthOverride;
		}
		if (maxHealthOverride > 0.0f) {
			obstacleInfo.maxHP = maxHealthOverride;
		}
		
		// Large doodads cover a 2 by 2 block to the right and above (i + 1, j + 1), so they need i
		// < mapW - 1 and j < mapH - 1. They are shifted 0.125 to sit over the block, and all three
		// extra tiles point to the same obstacle.
		if (obstacleInfo.isLarge) {
			obstacleInfo.transform.Translate(0.125f, 0.125f, 0);
			GameObject g1 = theMap[i+1,j];
			GameTile gt1  = g1.GetComponent<GameTile>();
			gt1.myObstacle = obstacleInfo.gameObject;
			
			GameObject g2 = theMap[i,  j+1];
			GameTile gt2  = g2.GetComponent<GameTile>();
			gt2.myObstacle = obstacleInfo.gameObject;
			
			GameObject g3 = theMap[i+1,j+1];
			GameTile gt3  = g3.GetComponent<GameTile>();
			gt3.myObstacle = obstacleInfo.gameObject;
		}
		return gameTile.myObstacle;
	}

	/// <summary>
	/// Decodes the tile ID into coordinates: with mapW 12, ID 27 gives (3, 2). It dispatches on
	/// editorMode and always recalculates pathing afterwards.
	/// </summary>
	private void TilePressed(int tileID)
	{
		Clicked_i = tileID % mapW;
		Clicked_j = tileID / mapW;
		
		switch (editorMode) {
		case EditorMode.eSpawn:
			SetSpawnTile(Clicked_i, Clicked_j, GameTile.Direction.eInvalid);
			break;
		case EditorMode.eDest:
			SetDestTile(Clicked_i, Clicked_j, GameTile.Direction.eInvalid);
			break;
		case EditorMode.eDoodad:
			AddRemoveDoodad(Clicked_i, Clicked_j, DoodadType.eS1);
			break;
		case EditorMode.ePlayGame:
			GameModeTilePressed(Clicked_i, Clicked_j);
			break;
		}
		CalculatePathing();
	}
	
	/// <summary>
	/// Drops the current target of every projectile that can pick a new one and of every turret.
	/// Projectiles with canAcquireNewTargets false keep theirs.
	/// </summary>
	public void ClearTargets()
	{
		GameObject[] projGOs = GameObject.FindGameObjectsWithTag("Projectile");
		foreach (GameObject pgo in projGOs) {
			Projectile p = pgo.GetComponent<Projectile>();
			if (p.canAcquireNewTargets) {
				p.targetObj = null;
			}
		}
		GameObject[] towerGOs = GameObject.FindGameObjectsWithTag("Tower");
		foreach (GameObject tgo in towerGOs) {
			TowerBrain t = tgo.GetComponent<TowerBrain>();
			if (t.myTurret) {
				t.myTurret.targetObj = null;
			}
		}
	}
	
	/// <summary>
	/// Handles a tap during play, in priority order: road or bed tiles show a no-smoking sign,
	/// obstacles are selected or refused, tower tiles open the sell menu and empty tiles open the
	/// build menu.
	/// </summary>
	private void GameModeTilePressed(int i, int j)
	{
		GameTile gt = theMap[i,j].GetComponent<GameTile>();
		
		// HACK...
		if (mapH == 8 && j == 7) {
			return;
		}
		
		// The earlier sign is destroyed first, so each tile shows at most one sign.
		if (gt.myRoadTile != null || gt.myFancyBed != null) {
			if(gt.myNoSmokingSign)
			{
				Destroy(gt.myNoSmokingSign);
			}
			gt.myNoSmokingSign = (GameObject)(Instantiate(noSmokingPrefab));
			gt.myNoSmokingSign.transform.parent = gt.transform;
			gt.myNoSmokingSign.transform.localPosition = Vector3.zero;
			gt.myNoSmokingSign.transform.Translate(0, 0, -0.1f);
			return;
		}
		
		if (gt.myObstacle) {
			Obstacle obs = gt.myObstacle.GetComponent<Obstacle>();
			// The door can only be targeted on doorbuster levels. Refused obstacles get the sign
			// parented to the obstacle rather than the tile.
			if (obs.notTargetable ||  (obs.isTheDoor && def.levelType != LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)) {
				if(gt.myNoSmokingSign)
				{
					Destroy(gt.myNoSmokingSign);
				}
				gt.myNoSmokingSign = (GameObject)(Instantiate(noSmokingPrefab));
				gt.myNoSmokingSign.transform.parent = obs.transform;
				gt.myNoSmokingSign.transform.localPosition = Vector3.zero;
				gt.myNoSmokingSign.transform.Translate(0, 0, -0.1f);
			} else {
				ClearTargets();
				// Tapping the selected obstacle again deselects it. Any other tap moves the
				// selection and the arrow to the new obstacle.
				if (gt.myObstacle == currentDoodadTarget) {
					currentDoodadTarget = null;
					currentDoodadTargetArrow.gameObject.active = false;
				} else {
					currentDoodadTarget = gt.myObstacle;
					currentDoodadTargetArrow.gameObject.active = true;
					currentDoodadTargetArrow.transform.parent = gt.myObstacle.transform;
					currentDoodadTargetArrow.transform.position = gt.myObstacle.transform.position;
					currentDoodadTargetArrow.transform.Translate(0, Mathf.Abs(currentDoodadTarget.transform.localScale.x * 0.115f), -0.07f, Space.Self);
				}
			}
		} else if (gt.myTowerObj != null) {
			ShowSellUpgradeMenu(i, j);
		} else if (gt.myTowerObj == null && gt.myObstacle == null) {
			ShowBuildMenu(i, j);
		}
	}
	
	private void SetSpawnMode()
	{
		editorMode = EditorMode.eSpawn;
	}
	
	private void SetDestMode()
	{
		editorMode = EditorMode.eDest;
	}
	
	/// <summary>
	/// Out-of-range coordinates return the zero vector instead of throwing.
	/// </summary>
	public Vector3 GetGameTilePos(int i, int j)
	{
		Vector3 retInvalid = new Vector3(0,0,0);
		if (i < 0 || i >= mapW || j < 0 || j >= mapH) {
			return retInvalid;
		}
		return theMap[i, j].transform.position;
	}
	
	/// <summary>
	/// Out-of-range coordinates return the tile at (0, 0) instead of throwing.
	/// </summary>
	public GameTile GetGameTile(int i, int j)
	{
		if (i < 0 || i >= mapW || j < 0 || j >= mapH) {
			return theMap[0,0].GetComponent<GameTile>();
		}
		return theMap[i, j].GetComponent<GameTile>();
	}
	
	/// <summary>
	/// Picks the next entry of the wave table from how many creeps are left, wrapping every table
	/// length. For a 10-entry table: 20 left gives 0, adjusted to 10, offset 0; 13 left gives 3,
	/// offset 7; 1 left gives offset 9.
	/// </summary>
	private GameObject GetNextCreepPrefab()
	{
		int numWaveDefs = GlobalData.waveDefs[currentWaveDefID].Length;
		int numToSpawn_minusOffset = numCreepsLeftToSpawnThisWave % numWaveDefs;
		if (numToSpawn_minusOffset == 0) {
			numToSpawn_minusOffset += numWaveDefs;
		}
		int offset = numWaveDefs - numToSpawn_minusOffset;
		CreepType whatCreepToSpawn = GlobalData.waveDefs[currentWaveDefID][offset];
		
		switch (whatCreepToSpawn) {
		case CreepType.eSlow: return creepSlowPrefab;
		case CreepType.eFast: return creepFastPrefab;
		case CreepType.eNormal1: return creepNormal1Prefab;
		case CreepType.eNormal2: return creepNormal2Prefab;
		case CreepType.eNormal3: return creepNormal3Prefab;
		case CreepType.eBossSlow: return creepBossSlowPrefab;
		case CreepType.eBossFast: return creepBossFastPrefab;
		case CreepType.eBossNormal1: return creepBossNormal1Prefab;
		case CreepType.eBossNormal2: return creepBossNormal2Prefab;
		case CreepType.eBossNormal3: return creepBossNormal3Prefab;
		case CreepType.eMegaboss: return creepMegabossPrefab;
		}
		return null;
	}
	
	/// <summary>
	/// Spawns at the spawn tile with the prefab's own scale, then plays the spawn sound. A missing
	/// prefab skips the spawn.
	/// </summary>
	private void SpawnCreep()
	{
		GameObject creepPrefab = GetNextCreepPrefab();
		if (creepPrefab == null) {
			return;
		}
		GameObject newCreep = (GameObject)(Instantiate(creepPrefab));
		newCreep.transform.parent = creepsGroup.transform;
		newCreep.transform.position = GetGameTilePos(Spawn_i, Spawn_j);
		Creep creep = newCreep.GetComponent<Creep>();
		creep.SetParentTile(Spawn_i, Spawn_j);
		newCreep.transform.localScale = new Vector3(creep.myScale, creep.myScale, creep.myScale);
		creep.Init();
		SoundManager.PlayOneShot(spawnCreepSound, 1.0f, 1.0f, null, null, 0.12f);
	}
	
	/// <summary>
	/// Rebuilds a saved creep at its exact position and parent tile. The caller overwrites the
	/// runtime values Init sets.
	/// </summary>
	private Creep ReSpawnCreep(CreepType creepType, float x, float y, float z, int parentTileX, int parentTileY)
	{
		GameObject creepPrefab = null;
		switch (creepType) {
		case CreepType.eSlow: creepPrefab = creepSlowPrefab; break;
		case CreepType.eFast: creepPrefab = creepFastPrefab; break;
		case CreepType.eNormal1: creepPrefab = creepNormal1Prefab; break;
		case CreepType.eNormal2: creepPrefab = creepNormal2Prefab; break;
		case CreepType.eNormal3: creepPrefab = creepNormal3Prefab; break;
		case CreepType.eBossSlow: creepPrefab = creepBossSlowPrefab; break;
		case CreepType.eBossFast: creepPrefab = creepBossFastPrefab; break;
		case CreepType.eBossNormal1: creepPrefab = creepBossNormal1Prefab; break;
		case CreepType.eBossNormal2: creepPrefab = creepBossNormal2Prefab; break;
		case CreepType.eBossNormal3: creepPrefab = creepBossNormal3Prefab; break;
		case CreepType.eMegaboss: creepPrefab = creepMegabossPrefab; break;
		}
		GameObject go = (GameObject)(Instantiate(creepPrefab));
		go.transform.parent = creepsGroup.transform;
		go.transform.position = new Vector3(x, y, z);
		Creep newCreepCreep = go.GetComponent<Creep>();
		newCreepCreep.SetParentTile(parentTileX, parentTileY);
		newCreepCreep.transform.localScale = new Vector3(newCreepCreep.myScale, newCreepCreep.myScale, newCreepCreep.myScale);
		newCreepCreep.Init();
		
		return newCreepCreep;
	}
	
	/// <summary>
	/// Starts from the level-1 prefab and follows upgradeToThisTowerPrefab once per level above 1.
	/// Level 3 takes two hops. The projectile comes from that prefab's turret.
	/// </summary>
	private GameObject GetProjectilePrefab(TowerType towerType, int towerLevel)
	{
		TowerData td = GameTile.towerData;
		GameObject towerPrefab = null;
		switch (towerType) {
		case TowerType.Blaster:
			towerPrefab = td.towerPrefab_Blaster1;
			break;
		case TowerType.Glue:
			towerPrefab = td.towerPrefab_Glue1;
			break;
		case TowerType.Boomerang:
			towerPrefab = td.towerPrefab_Boomerang1;
			break;
		case TowerType.Shuriken:
			towerPrefab = td.towerPrefab_Shuriken1;
			break;
		case TowerType.Flashlight:
			towerPrefab = td.towerPrefab_Flashlight1;
			break;
		case TowerType.PiggyBank:
			towerPrefab = td.towerPrefab_PiggyBank1;
			break;
		case TowerType.Crossbow:
			towerPrefab = td.towerPrefab_Crossbow1;
			break;
		case TowerType.PotOGold:
			towerPrefab = td.towerPrefab_PotOGold1;
			break;
		case TowerType.JackOBlaster:
			towerPrefab = td.towerPrefab_JackOBlaster1;
			break;
		case TowerType.Battery:
			towerPrefab = td.towerPrefab_Battery1;
			break;
		case TowerType.Spider:
			towerPrefab = td.towerPrefab_Spider;
			break;
		case TowerType.UFO:
			towerPrefab = td.towerPrefab_UFO;
			break;
		case TowerType.Oil:
			towerPrefab = td.towerPrefab_Oil;
			break;
		case TowerType.Whirlwind:
			towerPrefab = td.towerPrefab_Whirlwind;
			break;
		}
		// A level of 1 or less makes no hops.
		for (int i = 1; i < towerLevel; ++i) {
			TowerBrain tb = towerPrefab.GetComponent<TowerBrain>();
			towerPrefab = tb.upgradeToThisTowerPrefab;
		}
		TowerBrain towerScript = towerPrefab.GetComponent<TowerBrain>();
		TowerTurret turret = towerScript.myTurret;
		return turret.projectilePrefab;
	}
	
	/// <summary>
	/// Creates the shared projectile group lazily if no turret has yet, then places the projectile
	/// at the saved position and z rotation.
	/// </summary>
	private Projectile RespawnProjectile(TowerType towerType, int towerLevel, float x, float y, float z, float theta)
	{
		GameObject projectilePrefab = GetProjectilePrefab(towerType, towerLevel);
		GameObject po = (GameObject)(Instantiate(projectilePrefab));
		if (!TowerTurret.projectileGroup) {
			TowerTurret.projectileGroup = new GameObject("_ProjectileGroup");
		}
		po.transform.parent = TowerTurret.projectileGroup.transform;
		po.transform.position = new Vector3(x, y, z);
		po.transform.rotation = Quaternion.identity;
		po.transform.eulerAngles = new Vector3(0, 0, theta);
		Projectile projectile = po.GetComponent<Projectile>();
		projectile.towerType = towerType;
		projectile.towerLevel = towerLevel;
		
		return projectile;
	}

	/// <summary>
	/// Spawns 10 creeps, each on a random tile that is not the spawn, not the destination and not
	/// impassable.
	/// </summary>
	private void SpawnCreepRandomLocation()
	{
		for (int i = 0; i < 10; ++i) {
			int random_i = -1;
			int random_j = -1;
			// Rejected tiles reset both coordinates to -1, which keeps the loop drawing new ones.
			while (random_i < 0 && random_j < 0) {
				random_i = UnityEngine.Random.Range(0, mapW);
				random_j = UnityEngine.Random.Range(0, mapH);
				GameTile checkForValidTile = theMap[random_i, random_j].GetComponent<GameTile>();
				if (checkForValidTile.isDest || checkForValidTile.isSpawn || checkForValidTile.IsImpassable()) {
					random_i = -1;
					random_j = -1;
				}
			}
			GameObject newcreep = (GameObject)(Instantiate(GetNextCreepPrefab()));
			newcreep.transform.parent = creepsGroup.transform;
			newcreep.transform.localScale = new Vector3(1, 1, 1);
			newcreep.transform.position = GetGameTilePos(random_i, random_j);
			Creep c = newcreep.GetComponent<Creep>();
			c.SetParentTile(random_i, random_j);
		}
	}
	
	private void ToggleShowPathDebug()
	{
		showPathDebug = !showPathDebug;
		CalculatePathing();
	}
	
	private void TogglePause()
	{
		
	}
	
	private void StartRecording()
	{
		
	}
	
	private void StopRecording()
	{
		
	}
	
	private void WatchLastVideo()
	{
		
	}

	/// <summary>
	/// Wave types cycle through the level's list. With 3 types and 30 waves, wave 5 uses index (5 -
	/// 1) % 3 = 1. The type sets the spawn count and draws a random wave table from the matching
	/// group.
	/// </summary>
	private void GetWaveDefInfo()
	{
		// Never cycles over more types than there are waves.
		int numDifferentWaveTypes = Mathf.Min(def.waveTypes.Length, def.numWaves);
		int curWaveTypeIDOffset = (currentWave - 1) % numDifferentWaveTypes;
		WAVETYPE waveType = def.waveTypes[curWaveTypeIDOffset];
		switch (waveType) {
		case WAVETYPE.WAVETYPE_NORMAL:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
			break;
		case WAVETYPE.WAVETYPE_NORMAL20:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
			break;
		case WAVETYPE.WAVETYPE_NORMAL30:
			numCreepsLeftToSpawnThisWave = 30;
			currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
			break;
		case WAVETYPE.WAVETYPE_NORMAL40:
			numCreepsLeftToSpawnThisWave = 40;
			currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
			break;
		case WAVETYPE.WAVETYPE_FAST:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
			break;
		case WAVETYPE.WAVETYPE_FAST20:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
			break;
		case WAVETYPE.WAVETYPE_FAST30:
			numCreepsLeftToSpawnThisWave = 30;
			currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
			break;
		case WAVETYPE.WAVETYPE_FAST40:
			numCreepsLeftToSpawnThisWave = 40;
			currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
			break;
		case WAVETYPE.WAVETYPE_SLOW:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
			break;
		case WAVETYPE.WAVETYPE_SLOW20:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
			break;
		case WAVETYPE.WAVETYPE_SLOW30:
			numCreepsLeftToSpawnThisWave = 30;
			currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
			break;
		case WAVETYPE.WAVETYPE_SLOW40:
			numCreepsLeftToSpawnThisWave = 40;
			currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
			break;
		case WAVETYPE.WAVETYPE_MIXED_SPEED:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
			break;
		case WAVETYPE.WAVETYPE_MIXED20:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
			break;
		case WAVETYPE.WAVETYPE_MIXED30:
			numCreepsLeftToSpawnThisWave = 30;
			currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
			break;
		case WAVETYPE.WAVETYPE_MIXED40:
			numCreepsLeftToSpawnThisWave = 40;
			currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
			break;
		case WAVETYPE.WAVETYPE_BOSS:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_Boss_10();
			break;
		case WAVETYPE.WAVETYPE_BOSS_X2:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_Megaboss_10();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS_X2_BOSS_X2:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_MegabossX2BossX2_10();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS_X2:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_MegabossX2_10();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS_X3:
			numCreepsLeftToSpawnThisWave = 10;
			currentWaveDefID = GlobalData.GetRandomWave_MegabossX3_10();
			break;
		case WAVETYPE.WAVETYPE_BOSS_X4:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
			break;
		case WAVETYPE.WAVETYPE_BOSS_X6:
			numCreepsLeftToSpawnThisWave = 30;
			currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
			break;
		case WAVETYPE.WAVETYPE_BOSS_X8:
			numCreepsLeftToSpawnThisWave = 40;
			currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS_X4_BOSS_X2:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_MegabossX4BossX2_20();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS_X6_BOSS_X3:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_MegabossX6BossX3_20();
			break;
		case WAVETYPE.WAVETYPE_MEGABOSS_X8:
			numCreepsLeftToSpawnThisWave = 20;
			currentWaveDefID = GlobalData.GetRandomWave_MegabossX8_20();
			break;
		// An unlisted wave type sets 999 creeps using a normal table.
		default:
			numCreepsLeftToSpawnThisWave = 999;
			currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
			break;
		}
	}
	
	/// <summary>
	/// Clamps bedHP at zero. Reaching zero ends the game and, on doorbuster levels, also zeroes the
	/// score. The bed display is updated either way.
	/// </summary>
	private void DamageBed(int bedPoints)
	{
		bedHP -= bedPoints;
		if (bedHP <= 0) {
			bedHP = 0;
			// end the game.
			showGameOverDialogDelay = youLoseShameTime;
			gameOver = true;
			if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER) {
				currentScore = 0;
				AddToScore(0);
			}
		}
		myFancyBed.SetHealth(bedHP);
	}
	
	/// <summary>
	/// Ignores obstacles flagged doesntCountAsDoodad. A large doodad is seen from all four of its
	/// tiles, but any one sighting already returns false.
	/// </summary>
	public bool AllDoodadsAreDestroyed()
	{
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {
				GameTile gt = theMap[i, j].GetComponent<GameTile>();
				if (gt.myObstacle != null) {
					Obstacle o = gt.myObstacle.GetComponent<Obstacle>();
					if (!o.doesntCountAsDoodad) {
						return false;
					}
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Each orthogonally adjacent battery adds 2 to a base of 1 and has baseDamage drained from it.
	/// Two neighbouring batteries give 1 + 2 + 2 = 5.
	/// </summary>
	public float Battery_GetDamageMultiplier(int gameTileX, int gameTileY, float baseDamage)
	{
		float ret = 1.0f;
		float boost = 2.0f;
		
		if (gameTileX > 0) {
			GameTile gt = theMap[gameTileX-1, gameTileY].GetComponent<GameTile>();
			Battery b = gt.myTowerObj ? gt.myTowerObj.GetComponent<Battery>() : null;
			if (b) {
				b.DrainPower(baseDamage);
				ret += boost;
			}
		}
		if (gameTileX < mapW-1) {
			GameTile gt = theMap[gameTileX+1, gameTileY].GetComponent<GameTile>();
			Battery b = gt.myTowerObj ? gt.myTowerObj.GetComponent<Battery>() : null;
			if (b) {
				b.DrainPower(baseDamage);
				ret += boost;
			}
		}
		if (gameTileY > 0) {
			GameTile gt = theMap[gameTileX, gameTileY-1].GetComponent<GameTile>();
			Battery b = gt.myTowerObj ? gt.myTowerObj.GetComponent<Battery>() : null;
			if (b) {
				b.DrainPower(baseDamage);
				ret += boost;
			}
		}
		if (gameTileY < mapH-1) {
			GameTile gt = theMap[gameTileX, gameTileY+1].GetComponent<GameTile>();
			Battery b = gt.myTowerObj ? gt.myTowerObj.GetComponent<Battery>() : null;
			if (b) {
				b.DrainPower(baseDamage);
				ret += boost;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Passes zero as the drain amount, so this only tests each tile for an adjacent battery and
	/// shows or hides its glow sprite.
	/// </summary>
	public void RecalcWhichTilesAreBatteryPowered()
	{
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {
				GameTile gt = theMap[i, j].GetComponent<GameTile>();
				float dmgMult = Battery_GetDamageMultiplier(i, j, 0.0f);
				if (dmgMult > 1.0f) {
					gt.myBatteryPoweredSprite.gameObject.SetActiveRecursively(true);
				} else {
					gt.myBatteryPoweredSprite.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}

	/// <summary>
	/// Road, door, sweater and battery tiles always have their glow hidden. Other tiles whose glow
	/// is visible get an alpha that follows the sine.
	/// </summary>
	private void MakeLightningBoltsPulsate()
	{
		lightningAlphaNumber += lightningPulseSpeedPerSecond*Time.deltaTime;
		float sineValue = Mathf.Sin(lightningAlphaNumber);
		for (int i = 0; i < mapW; ++i) {
			for (int j = 0; j < mapH; ++j) {
				GameTile gt = theMap[i, j].GetComponent<GameTile>();
				Obstacle obs = gt.myObstacle ? gt.myObstacle.GetComponent<Obstacle>() : null;
				Battery towerBat = gt.myTower ? gt.myTower.GetComponent<Battery>() : null;
				
				Sweater sweater = obs ? obs.GetComponent<Sweater>() : null;
				
				if (gt.myRoadTile || (obs && obs.isTheDoor) || sweater != null || towerBat != null) {
					gt.myBatteryPoweredSprite.gameObject.SetActiveRecursively(false);
					continue;
				}
				if (gt.myBatteryPoweredSprite.gameObject.active) {
					Color c = gt.myBatteryPoweredSprite.color;
					// Maps the sine from -1..1 to 0.5..1.0, and the next line scales that by 0.65,
					// giving an alpha between 0.325 and 0.65.
					float newAlpha = (0.5f + 0.5f*((1.0f/2.0f)*(sineValue + 1.0f)));
					c.a = newAlpha * 0.65f; // dim it a little bit
					gt.myBatteryPoweredSprite.color = c;
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the score only when it beats the saved high score, and merges badge bits into the
	/// saved ones.
	/// </summary>
	public void ReportScoreForLevel(int levelID, int score, uint badgeFlags)
	{
		// high score:
		int highScore = Creeps1FileIO.GetHighScoreForLevel(levelID);
		if (highScore < score) {
			Creeps1FileIO.SetHighScoreForLevel(levelID, score);
		}
		
		// badges:
		uint existingBadgeFlags = Creeps1FileIO.GetBadgeFlagsForLevel(levelID);
		// Badges accumulate and are never cleared. For example, saved bits 0x01 merged with 0x80
		// give 0x81, which differs from 0x01 and is written.
		uint adjustedBadgeFlags = existingBadgeFlags | badgeFlags;
		if (adjustedBadgeFlags != existingBadgeFlags) {
			Creeps1FileIO.SetBadgeFlagsForLevel(levelID, adjustedBadgeFlags);
		}
	}
	
	void OnApplicationPause(bool isPaused)
	{
		// When the app is sent to the background, the game is saved and marked in progress unless
		// it is over. The pause menu opens unless the game-over summary is showing.
		if (isPaused) {
			SaveGameInProgress();
			Creeps1FileIO.SetIsGameInProgress(!gameOver);
			SavePendingGameStats();
			// The restart confirmation is closed so that only the pause menu is open on return.
			restartConfirmationDialog.SetActive(false);
			if (!gameOverSummaryDialog.activeSelf) {
				OpenPauseMenu();
			}
		}
	}
	
	/// <summary>
	/// If the connection to the game services failed earlier, the user is notified instead of the
	/// leaderboard being opened.
	/// </summary>
	private void ShowGameCenterLeaderboard()
	{
		if (GlobalData._googlePlayServicesConnectionFailed) {
			GlobalData.NotifyUserToUpdateGooglePlayServices();
		} else {
			Singletone<GooglePlayManager>.instance.showLeaderBoardsUI();
		}
	}
	
	/// <summary>
	/// Replaces the news message with a fallback text, but only while the news panel is showing.
	/// </summary>
	public void NewsFailedToLoad()
	{
		if (newsPanelObj && newsPanelObj.activeSelf) {
			AfterGameNewsPanel agnp = newsPanelObj.GetComponent<AfterGameNewsPanel>();
			agnp.myMessageText.text = "Thanks for playing!";
			agnp.myMessageText.Commit();
		}
	}

}

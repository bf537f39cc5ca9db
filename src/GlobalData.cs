/*
 * Holds game-wide data in one persistent component and fills it on first use. Init reads binary
 * level files from Resources into a 300-slot array indexed by level ID, then builds a table of
 * creep wave patterns stored group after group, recording where each group starts. Static
 * properties forward to the instance fields, so any access creates the object and runs Init if
 * that has not happened yet. SetLevelPack fills the survival, endurance and doorbuster ID lists
 * that GetCurrentLevelIDArray picks from using _currentLevelType. The class also shows an Android
 * update dialog and runs a Facebook chain of init, then login, then a POST request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The instance fields hold level and wave data behind the static properties, while most other
/// state is in static fields that exist before any instance does.
/// </summary>
public class GlobalData : MonoBehaviour
  {
  /// <summary>
  /// Set by Start or by the Instance getter before either calls Init. Once it is non-null, the
  /// static properties return it and no second GameObject is created.
  /// </summary>
  private static GlobalData _instance;
  /// <summary>
  /// Indexed by level ID, not by file name. Init allocates 300 slots, and any slot it loads no file
  /// into stays null, for example 30, 31 and 63.
  /// </summary>
  public LevelDef[]			_levelDefs;
  /// <summary>
  /// One creep-type array per wave. Init allocates 100 slots, and the InitWaveDefs methods fill
  /// slots 0 to 38 contiguously in call order.
  /// </summary>
  public CreepType[][]		_waveDefs;
  /// <summary>
  /// Each count is both the size of its group and the write cursor within it. InitWaveDefs_*
  /// post-increments it as each wave is stored. Init resets all of them to 0 first, so the computed
  /// offsets start from an empty table.
  /// </summary>
  public int				_numWaves_Normal_10;
  public int				_numWaves_Fast_10;
  public int				_numWaves_Slow_10;
  public int				_numWaves_Mixed_10;
  public int				_numWaves_Boss_10;
  public int				_numWaves_BossX2_10;
  public int				_numWaves_Megaboss_10;
  public int				_numWaves_MegabossX2BossX2_10;
  public int				_numWaves_MegabossX2_10;
  public int				_numWaves_MegabossX3_10;
  public int				_numWaves_MegabossX4BossX2_20;
  public int				_numWaves_MegabossX6BossX3_20;
  public int				_numWaves_MegabossX8_20;

  /// <summary>
  /// Start index of each group in waveDefs, equal to the sum of the counts of all groups
  /// initialized before it. For Mixed that is 6 Normal + 1 Fast + 1 Slow = 8. Normal starts at 0,
  /// so it has no offset field.
  /// </summary>
  public static int			_offset_Fast_10;
  public static int			_offset_Slow_10;
  public static int			_offset_Mixed_10;
  public static int			_offset_Boss_10;
  public static int			_offset_BossX2_10;
  public static int			_offset_Megaboss_10;
  public static int			_offset_MegabossX2BossX2_10;
  public static int			_offset_MegabossX2_10;
  public static int			_offset_MegabossX3_10;
  public static int			_offset_MegabossX4BossX2_20;
  public static int			_offset_MegabossX6BossX3_20;
  public static int			_offset_MegabossX8_20;


  /// <summary>
  /// Set only by SetLevelPack in the code here.
  /// </summary>
  public static int				_currentLevelPack;
  /// <summary>
  /// Decides which of the three ID arrays GetCurrentLevelIDArray returns.
  /// </summary>
  public static LEVEL_TYPE		_currentLevelType;
  public static int				_currentLevelIndex;
  public static Difficulty		_currentGameDifficulty;
  /// <summary>
  /// Filled by SetLevelPack with the levelDefs slot IDs of the chosen pack. An array is null when
  /// the pack has no levels of that kind.
  /// </summary>
  public static int[]			_survivalLevelIDs;
  public static int[]			_enduranceLevelIDs;
  public static int[]			_doorbusterLevelIDs;

  public bool					_triedToAutoShowNews;
  /// <summary>
  /// Becomes true only inside OnInitComplete, so CallFBInit returns early only after initialization
  /// has completed once.
  /// </summary>
  private bool					isInit;
  /// <summary>
  /// Graph path that CallFBAPI posts to.
  /// </summary>
  public string					ApiQuery = "/me/og.likes";

  static public GameObject		_revMobObj;


  static public bool			_showAdAfterLoadingLevelSelectScene;
  static public bool			_resumeGIP;
  static public bool			_resumeLevelSelect;

  /// <summary>
  /// Init sets every one of these flags to false, so each Init run clears them.
  /// </summary>
  static public bool			_alreadySeenNewbieTutorial;
  static public bool			_alreadySeenDoorbusterTutorial;
  static public bool			_alreadySeenPotOGoldTutorial;
  static public bool			_alreadySeenPiggyBankTutorial;
  static public bool			_alreadySeenBatteryTutorial;
  static public bool			_alreadySeenUFOTutorial;
  static public bool			_alreadySeenWhirlwindTutorial;
  static public bool			_alreadySeenOilTutorial;
  static public bool			_alreadySeenSpiderTutorial;
  
  static public float			_levelSelectPreviewAnchorOffset;
  static public float			_levelPackSelectPreviewAnchorOffset;
  
  static public MotherBrain_MainMenu	_motherBrainMainMenu;
  static public MotherBrain_LevelSelect	_motherBrainLevelSelect;

  static public bool					_googlePlayServicesConnectionFailed;
  static public string					_sceneToLoad;

  /// <summary>
  /// Only records the failure in _googlePlayServicesConnectionFailed.
  /// </summary>
  static public void					OnGooglePlayServicesConnectionFailed()
	{
	_googlePlayServicesConnectionFailed = true;
	}
  /// <summary>
  /// Shows a two-button dialog and returns immediately. The player's answer arrives later in
  /// OnDialogClose through the "complete" listener.
  /// </summary>
  static public void NotifyUserToUpdateGooglePlayServices()
	{
	AndroidDialog myDialog = AndroidDialog.Create("Update Required", 
	                                              "This feature requires an updated version of Google Play Services. Update now?", 
	                                              "Update Now", 
	                                              "No Thanks");
	myDialog.addEventListener("complete", OnDialogClose);
	}
  
  static void OnDialogClose(CEvent e) 
	{ 
	// The dialog that raised the event is taken from the dispatcher, so the handler does not need
	// a stored reference to it.
	var dialog = (AndroidDialog)e.dispatcher; 
	
	// The listener is removed before the result is handled, so this static handler stays attached
	// to the dialog for only one "complete" event.
	dialog.removeEventListener("complete", OnDialogClose); 
	// YES opens the URL and then quits the application. NO does nothing. Any other result value
	// matches no case and also does nothing.
	switch((AndroidDialogResult)e.data) 
		{ 
		case AndroidDialogResult.YES: 
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.google.android.gms"); 
			
			Application.Quit();
			break; 
		case AndroidDialogResult.NO: 
			
			break; 
		} 
	} 

	
  /// <summary>
  /// These getters return the stored arrays themselves. A caller that changes an element changes
  /// the shared list until the next SetLevelPack call.
  /// </summary>
  static public int[]				GetSurvivalIDs() { return _survivalLevelIDs; }
  static public int[]				GetEnduranceIDs() { return _enduranceLevelIDs; }
  static public int[]				GetDoorbusterIDs() { return _doorbusterLevelIDs; }
  
  
  /// <summary>
  /// Replaces the current pack's level lists. The IDs are levelDefs slots loaded by Init, so a slot
  /// that Init never loads would give a null LevelDef here.
  /// </summary>
  static public void			SetLevelPack(int levelPackID)
	{
	_currentLevelPack = levelPackID;

	// The three arrays are cleared first so that lists from a previously selected pack do not
	// remain. Any kind a case does not assign stays null.
	_survivalLevelIDs = null;
	_enduranceLevelIDs = null;
	_doorbusterLevelIDs = null;

	// Cases are not in numeric order. A pack ID with no case leaves all three arrays null and only
	// updates _currentLevelPack.
	switch(levelPackID)
		{
		case 0: 
			// Survival levels use even slots and the matching endurance levels use the next odd
			// slot, for example 0 with 1 and 22 with 23.
			_survivalLevelIDs = 	new int[12] {0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22 };
			_enduranceLevelIDs = 	new int[12] {1, 3, 5, 7, 9, 11, 13, 15, 17, 19, 21, 23 };
			_doorbusterLevelIDs = 	new int[6]  {24, 25, 26, 27, 28, 29 };
			break;
		
		case 3:
			// Slots 50 to 61 are filled by the 3_VarietyPack loads in Init.
			_survivalLevelIDs =		new int[6] {50, 52, 54, 56, 58, 60 };
			_enduranceLevelIDs =	new int[6] {51, 53, 55, 57, 59, 61 };
			break;
		
		case 1:
			// Slots 32 to 43 are filled by the 1_DinosaurDanger loads in Init.
			_survivalLevelIDs =		new int[6] {32, 34, 36, 38, 40, 42 };
			_enduranceLevelIDs =	new int[6] {33, 35, 37, 39, 41, 43 };
			break;

		case 2:
			// Pack 2 defines only doorbuster levels, so GetCurrentLevelIDArray returns null for
			// the other two level types.
			_doorbusterLevelIDs =		new int[6] {44, 45, 46, 47, 48, 49 };
			break;
		
		case 4:
			// This list includes slot 275, loaded from 0_BonusLevels, and slot 251, loaded from
			// 14_XMasBonus, alongside the 12_Thanksgiving slots 213 to 219.
			_survivalLevelIDs =		new int[9] {213, 214, 215, 216, 217, 218, 219, 275, 251};
			_enduranceLevelIDs =	new int[9] {276, 277, 278, 279, 280, 281, 282, 283, 284 };
			_doorbusterLevelIDs =	new int[4] {285, 286, 287, 288}; 
			break;

		case 5:
			// Slots 220 to 241 are filled by the 13_XMas loads in Init.
			_survivalLevelIDs =		new int[9] {220, 222, 224, 226, 228, 230, 232, 234, 236};
			_enduranceLevelIDs =	new int[9] {221, 223, 225, 227, 229, 231, 233, 235, 237 };
			_doorbusterLevelIDs =	new int[4] {238, 239, 240, 241 }; 
			break;		// xmas bonus - 5
		}
	}









  /// <summary>
  /// Reads one .lev resource field by field into levelDefs[levelID] in a fixed order. A base block
  /// is followed by optional sections, and the reader stops at the end of the stream after each
  /// one, so fields not present keep their defaults. Precondition: levelDefs is allocated and
  /// levelID is below its length.
  /// </summary>
  static void LoadLevelFile(string filename, int levelID, int numDoodadTypes = 6)
	{
	// If the resource is missing or is not a TextAsset, the `as` cast yields null and reading
	// .bytes throws a NullReferenceException.
	TextAsset textAsset = Resources.Load(filename) as TextAsset;
			
	MemoryStream memStream = new MemoryStream(textAsset.bytes);
	BinaryReader binReader = new BinaryReader(memStream);
	
	// A new LevelDef replaces whatever was in the slot, so loading two files into one slot keeps
	// only the last one.
	levelDefs[levelID] = new LevelDef();
	LevelDef levelDef = levelDefs[levelID];
	levelDef.levelID = levelID;
	
	// set default map width and height (before load)
	// used to set the value in an old level that doesn't set the map width and height at all
	// may be overwritten by file data
	levelDef.mapWidth = 12;
	levelDef.mapHeight = 8;
	
	// don't know if creepHealthMult will be set at all if it's not in the file, so set a default
	levelDef.creepHealthMult = 1.0f;
	
	// actual level load
	char[] nameArray = binReader.ReadChars(64);
	// The loop stops at the first NUL character or after 63 characters, so a name is at most 63
	// characters long and the 64th character is never used.
	levelDef.name = string.Empty;
	for(int i=0;i<64-1 && nameArray[i]!=0; ++i)
		{
		levelDef.name += nameArray[i];
		}

	// BinaryReader reads each Int32 as four little-endian bytes.
	levelDef.levelType = (LEVEL_TYPE)binReader.ReadInt32();
	levelDef.startingCoins = binReader.ReadInt32();
	levelDef.numWaves = binReader.ReadInt32();
	
	// All 100 wave entries are read whatever numWaves says, which keeps every later field at its
	// fixed byte position.
	levelDef.waveTypes = new WAVETYPE[ 100 ];
	for(int i=0;i<100;++i)
		{
		levelDef.waveTypes[i] = (WAVETYPE)binReader.ReadInt32();
		}

	// The stored value is a background texture ID, and GetTilesetFromBGSpriteTexture maps it to a
	// Tileset.
	SPRITE_TEXTURE bgTexture = (SPRITE_TEXTURE)binReader.ReadInt32();
	levelDef.tileset = GetTilesetFromBGSpriteTexture(bgTexture);		// old level file format - previously contained BGSpriteTexture
	
	// Discarded reads like this one still consume bytes. Removing one would shift every field
	// after it.
	binReader.ReadInt32(); //DEAD CODE - used to be bg
	// Twelve one-byte booleans follow; the last one is read and discarded.
	levelDef.enablePiggyBank = binReader.ReadBoolean();
	levelDef.enableBlaster = binReader.ReadBoolean();
	levelDef.enableFlashlight = binReader.ReadBoolean();
	levelDef.enableGlue = binReader.ReadBoolean();
	levelDef.enableBoomerang = binReader.ReadBoolean();
	levelDef.enableShuriken = binReader.ReadBoolean();
	levelDef.enableOil = binReader.ReadBoolean();
	levelDef.enableUFO = binReader.ReadBoolean();
	levelDef.enableSpider = binReader.ReadBoolean();
	levelDef.enableWhirlwind = binReader.ReadBoolean();
	levelDef.enableBattery = binReader.ReadBoolean();
	binReader.ReadBoolean(); //DEAD CODE - used to be enableRanged
	
	levelDef.doorHP = binReader.ReadInt32();
	levelDef.doorY = binReader.ReadInt32();
	levelDef.doorX = binReader.ReadInt32();
	levelDef.numRoadTiles = binReader.ReadInt32();
	
	// The array is sized for a 16 by 12 map, but this base section fills only the first 96 entries
	// (12 by 8). The rest keep the default enum value unless the newest section overwrites all
	// 192.
	levelDef.roadDirections = new GameTile.Direction[ 192 ];
	for(int j=0;j<96;++j)
		{
		levelDef.roadDirections[j] = (GameTile.Direction)binReader.ReadInt32();
		}
					
	levelDef.bedFacingNotValidInClassicLevels = (GameTile.Direction)binReader.ReadInt32();
	
	// Indexed [x, y] with y in the outer loop. The base section fills x below 12 and y below 8 of
	// the 16 by 12 array.
	levelDef.doodadArray = new DOODAD[ 16, 12 ];
	for(int y=0;y<8;++y)
		{
		for(int x=0;x<12;++x)
			{
			levelDef.doodadArray[x,y] = (DOODAD)binReader.ReadInt32();
			}
		}
		
	// Skips numDoodadTypes times 3 ints: 18 ints for 6 types and 15 for 5. Passing the wrong count
	// for a file shifts every later field by 12 bytes or more.
	for(int i=0;i<numDoodadTypes*3;++i)		// doodad types x 3 coordinates
		{
		binReader.ReadInt32(); //DEAD CODE - spawn monument array
		}
		
	// Same 12 by 8 fill as the doodads. Each value is passed through ConvertOldTowerTypeToNew
	// before it is stored.
	levelDef.preplacedTowerArray = new TOWER_TYPE[ 16, 12 ];
	for(int y=0;y<8;++y)
		{
		for(int x=0;x<12;++x)
			{
			TOWER_TYPE oldTowerType = (TOWER_TYPE)binReader.ReadInt32();
			TOWER_TYPE newTowerType = ConvertOldTowerTypeToNew(oldTowerType);
			levelDef.preplacedTowerArray[x,y] = newTowerType;
			}
		}

	for(int y=0;y<96;++y)
		{
		binReader.ReadBoolean(); //DEAD CODE - used to be road max health array
		}
	
	// After these two ints, with one byte per name character, the reader is at byte 1844 when
	// numDoodadTypes is 6 and at byte 1832 when it is 5.
	binReader.ReadInt32();
	binReader.ReadInt32();
	// The oldest layout ends here. The crossbow, pot-of-gold and later fields keep whatever new
	// LevelDef() gave them, and the map stays at the 12 by 8 default set above.
	if( binReader.BaseStream.Position == binReader.BaseStream.Length )
		{
		// Each exit path closes both the reader and the memory stream. A new optional section
		// needs its own close on each of its exits.
		binReader.Close();
		memStream.Close();
		}
		
	else if( binReader.BaseStream.Length == 1832 )	// hardcoding the size of the oldest files
		{
		binReader.Close();
		memStream.Close();
		}
  else
		{
		// First optional field. Each later field is read only if the stream continues past the one
		// before it.
		levelDef.enableCrossbow = binReader.ReadBoolean();
		
		if( binReader.BaseStream.Position == binReader.BaseStream.Length )
			{
			binReader.Close();
			memStream.Close();
			}
		else if( binReader.BaseStream.Length == 1844 )	// hardcoding the size of the oldest files
			{
			binReader.Close();
			memStream.Close();
			}
		else
			{
			levelDef.enablePotOGold = binReader.ReadBoolean();
			
			if( binReader.BaseStream.Position == binReader.BaseStream.Length )
				{
				binReader.Close();
				memStream.Close();
				}
			else if( binReader.BaseStream.Length == 1848 )	// hardcoding the size of the oldest files
				{
				binReader.Close();
				memStream.Close();
				}
			else
				{
				// A discarded boolean follows. Then the height is read before the width, which is
				// the reverse of the order in which the defaults were set.
				levelDef.enableJackOBlaster = binReader.ReadBoolean();
				binReader.ReadBoolean();
				levelDef.mapHeight = binReader.ReadInt32();
				levelDef.mapWidth = binReader.ReadInt32();

				// The newer layout stores the full 192 road directions and overwrites the 96
				// values read by the base section.
				for(int j=0;j<192;++j)
					{
					levelDef.roadDirections[j] = (GameTile.Direction)binReader.ReadInt32();
					}
					
				// Full 16 by 12 grids replace the 12 by 8 values loaded earlier, so files with
				// this section use only this data.
				for(int y=0;y<12;++y)
					{
					for(int x=0;x<16;++x)
						{
						levelDef.doodadArray[x,y] = (DOODAD)binReader.ReadInt32();
						}
					}

				for(int y=0;y<12;++y)
					{
					for(int x=0;x<16;++x)
						{
						TOWER_TYPE oldTowerType = (TOWER_TYPE)binReader.ReadInt32();
						TOWER_TYPE newTowerType = ConvertOldTowerTypeToNew(oldTowerType);
						levelDef.preplacedTowerArray[x,y] = newTowerType;
						}
					}
					
				// another unused data array
				for(int y=0;y<192;++y)
					{
					// 192 booleans are read and dropped to keep the reader aligned with the fields
					// that follow.
					binReader.ReadBoolean(); 
					}

				// Only slowCreeps is kept from these four booleans.
				levelDef.slowCreeps = binReader.ReadBoolean();
				binReader.ReadBoolean();
				binReader.ReadBoolean();
				binReader.ReadBoolean();
				levelDef.creepDiffStartLevel = binReader.ReadInt32();
				// Replaces the 1.0 default only for files that reach this section.
				levelDef.creepHealthMult = binReader.ReadSingle();
				
				// just in case - file may not contain doodad health values at all
				levelDef.doodadHealthArray = null;
				
				// When the stream ends here, doodadHealthArray stays null, so code that reads it
				// must handle null.
				if( binReader.BaseStream.Position == binReader.BaseStream.Length )
					{
					binReader.Close();
					memStream.Close();
					}
				else
					{
					// One float per cell of the 16 by 12 grid, read with y in the outer loop like
					// the other grids.
					levelDef.doodadHealthArray = new float[16,12];
				
					for(int y=0;y<12;++y)
						{
						for(int x=0;x<16;++x)
							{
							levelDef.doodadHealthArray[x,y] = binReader.ReadSingle();
							}
						}
					
					if( binReader.BaseStream.Position == binReader.BaseStream.Length )
						{
						binReader.Close();
						memStream.Close();
						}
					else
						{
						// Last known field. Any bytes after it are ignored because the reader is
						// closed straight away.
						levelDef.enablePunchingGlove = binReader.ReadBoolean();
						binReader.Close();
						memStream.Close();
						}
					}
				}
			}
		}
	}









	

  /// <summary>
  /// Three retired tower values become TOWER_TYPE_NONE, and every other value is returned
  /// unchanged. LoadLevelFile applies this to each preplaced tower it reads.
  /// </summary>
  static TOWER_TYPE ConvertOldTowerTypeToNew(TOWER_TYPE oldTowerType)
	{
	// legacy tower values may still be in the level data and must be cleared out
	if( oldTowerType == TOWER_TYPE.TOWER_TYPE_NOTUSED
	|| oldTowerType == TOWER_TYPE.TOWER_TYPE_NOTUSED2
	|| oldTowerType == TOWER_TYPE.TOWER_TYPE_POTOGOLD )
		{
		oldTowerType = TOWER_TYPE.TOWER_TYPE_NONE;
		}
		
	return oldTowerType;
	}








  /// <summary>
  /// Maps a legacy background texture to a tileset. retVal starts as eGraveyard, so a texture that
  /// is not listed, including any unknown value, also yields eGraveyard.
  /// </summary>
  static Tileset GetTilesetFromBGSpriteTexture(SPRITE_TEXTURE bgTexture)
  	{
	Tileset retVal = Tileset.eGraveyard;
	
	switch( bgTexture)
		{
	case SPRITE_TEXTURE.SPRITE_TEXTURE_GRAVEYARD_BG:
		retVal = Tileset.eGraveyard;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_MARS_BG:
		retVal = Tileset.eMars;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_OCEAN_BG:
		retVal = Tileset.eOcean;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_JURASSICPARK_BG:
		retVal = Tileset.eJurassicPark;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_VALENTINE_BG:
		retVal = Tileset.eValentinesDay;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_PATTY_BG:
		retVal = Tileset.eStPatricksDay;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_EASTER_BG:
		retVal = Tileset.eEaster;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_JULY_BG:
		retVal = Tileset.e4thOfJuly;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_HALLOWEEN_BG:
		retVal = Tileset.eHalloween;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_TURKEY_BG:
		retVal = Tileset.eThanksgiving;
		break;
	case SPRITE_TEXTURE.SPRITE_TEXTURE_XMAS_BG:
		retVal = Tileset.eChristmas;
		break;
		
	default:
		break;
		}
		
	return retVal;
	}



  /// <summary>
  /// Path for a GlobalData placed in a scene. It becomes the singleton and loads data only if
  /// nothing has claimed _instance yet; otherwise this component does nothing more here.
  /// </summary>
  void Start()
	{
    // for the standalone scene version
    if(_instance == null)
		{
      _instance = this;
      DontDestroyOnLoad(_instance);
      Init (); 	
		}
	}
    
  /// <summary>
  /// Whichever of Start or this getter runs first sets _instance and calls Init; the other then
  /// skips Init.
  /// </summary>
  static public GlobalData Instance 
    {
    get
      {
      // for the non-standalone version that loads up the other scenes
      if (_instance == null)
        {
        // Creates the holder object on first access. When its Start runs later, _instance is
        // already set, so Init is not repeated.
        _instance = new GameObject ("_GlobalData").AddComponent<GlobalData>();
        DontDestroyOnLoad(_instance);
        // Init runs before the getter returns. Its own use of levelDefs and waveDefs goes back
        // through Instance, which now finds _instance set, so no second object is created.
        Init ();
		}
      return _instance;
      }
    } 

  // ONLY set this value in the Incentivized Install Popup, OR IF the player has already seen the appropriate popup in the AppRecommendationManagers page 
  static public bool						triedToAutoShowNews 
	{
	get { return Instance._triedToAutoShowNews; }
	set { Instance._triedToAutoShowNews = value; }
	}

  /// <summary>
  /// Like the other static properties below, this forwards to the instance field. A first access
  /// anywhere triggers creation and the full load in Init.
  /// </summary>
  static public LevelDef[]					levelDefs 
	{
	get { return Instance._levelDefs; }
	set { Instance._levelDefs = value; }
	}
	
  static public CreepType[][]				waveDefs 
	{
	get { return Instance._waveDefs; }
	set { Instance._waveDefs = value; }
	}
	
  static public int							numWaves_Normal_10 
	{
	get { return Instance._numWaves_Normal_10; }
	set { Instance._numWaves_Normal_10 = value; }
	}
	
  static public int							numWaves_Fast_10 
	{
	get { return Instance._numWaves_Fast_10; }
	set { Instance._numWaves_Fast_10 = value; }
	}

  static public int							numWaves_Slow_10 
	{
	get { return Instance._numWaves_Slow_10; }
	set { Instance._numWaves_Slow_10 = value; }
	}
	
  static public int							numWaves_Boss_10 
	{
	get { return Instance._numWaves_Boss_10; }
	set { Instance._numWaves_Boss_10 = value; }
	}
	
  static public int							numWaves_Megaboss_10 
	{
	get { return Instance._numWaves_Megaboss_10; }
	set { Instance._numWaves_Megaboss_10 = value; }
	}
	
  static public int							numWaves_Mixed_10 
	{
	get { return Instance._numWaves_Mixed_10; }
	set { Instance._numWaves_Mixed_10 = value; }
	}
	
  static public int							numWaves_BossX2_10 
	{
	get { return Instance._numWaves_BossX2_10; }
	set { Instance._numWaves_BossX2_10 = value; }
	}
	
  static public int							numWaves_MegabossX2BossX2_10 
	{
	get { return Instance._numWaves_MegabossX2BossX2_10; }
	set { Instance._numWaves_MegabossX2BossX2_10 = value; }
	}
	
  static public int							numWaves_MegabossX2_10 
	{
	get { return Instance._numWaves_MegabossX2_10; }
	set { Instance._numWaves_MegabossX2_10 = value; }
	}
	
  static public int							numWaves_MegabossX3_10 
	{
	get { return Instance._numWaves_MegabossX3_10; }
	set { Instance._numWaves_MegabossX3_10 = value; }
	}
  
  static public int							numWaves_MegabossX4BossX2_20 
	{
	get { return Instance._numWaves_MegabossX4BossX2_20; }
	set { Instance._numWaves_MegabossX4BossX2_20 = value; }
	}
  
  static public int							numWaves_MegabossX6BossX3_20 
	{
	get { return Instance._numWaves_MegabossX6BossX3_20; }
	set { Instance._numWaves_MegabossX6BossX3_20 = value; }
	}
  
  static public int							numWaves_MegabossX8_20 
	{
	get { return Instance._numWaves_MegabossX8_20; }
	set { Instance._numWaves_MegabossX8_20 = value; }
	}
	
  /// <summary>
  /// The steps run in this order: clear the tutorial flags, allocate and load levelDefs, reset the
  /// wave counters, then build waveDefs group by group. _instance must already be set, because
  /// levelDefs and waveDefs go through Instance.
  /// </summary>
  static void Init () 
	{
	_alreadySeenNewbieTutorial = false;
	_alreadySeenDoorbusterTutorial = false;
	_alreadySeenPotOGoldTutorial = false;
	_alreadySeenPiggyBankTutorial = false;
	_alreadySeenBatteryTutorial = false;
	_alreadySeenUFOTutorial = false;
	_alreadySeenWhirlwindTutorial = false;
	_alreadySeenOilTutorial = false;
	_alreadySeenSpiderTutorial = false;
	
	// 300 slots. The highest ID loaded below is 288.
	levelDefs = new LevelDef[ 300 ];
	
	// File numbers and slot IDs differ. For example, classic_24.lev goes to slot 18 and
	// classic_20.lev to slot 24, and the slots follow the pack 0 lists in SetLevelPack.
	LoadLevelFile("ClassicLevels/classic_0.lev", 0);
	LoadLevelFile("ClassicLevels/classic_2.lev", 2);
	LoadLevelFile("ClassicLevels/classic_4.lev", 4);
	LoadLevelFile("ClassicLevels/classic_6.lev", 6);
	LoadLevelFile("ClassicLevels/classic_8.lev", 8);
	LoadLevelFile("ClassicLevels/classic_10.lev", 10);
	LoadLevelFile("ClassicLevels/classic_12.lev", 12);
	LoadLevelFile("ClassicLevels/classic_14.lev", 14);
	LoadLevelFile("ClassicLevels/classic_16.lev", 16);
	LoadLevelFile("ClassicLevels/classic_24.lev", 18);
	LoadLevelFile("ClassicLevels/classic_22.lev", 20);
	LoadLevelFile("ClassicLevels/classic_18.lev", 22);
	
	LoadLevelFile("ClassicLevels/classic_1.lev", 1);
	LoadLevelFile("ClassicLevels/classic_3.lev", 3);
	LoadLevelFile("ClassicLevels/classic_5.lev", 5);
	LoadLevelFile("ClassicLevels/classic_7.lev", 7);
	LoadLevelFile("ClassicLevels/classic_9.lev", 9);
	LoadLevelFile("ClassicLevels/classic_11.lev", 11);
	LoadLevelFile("ClassicLevels/classic_13.lev", 13);
	LoadLevelFile("ClassicLevels/classic_15.lev", 15);
	LoadLevelFile("ClassicLevels/classic_17.lev", 17);
	LoadLevelFile("ClassicLevels/classic_25.lev", 19);
	LoadLevelFile("ClassicLevels/classic_23.lev", 21);
	LoadLevelFile("ClassicLevels/classic_19.lev", 23);
	
	LoadLevelFile("ClassicLevels/classic_20.lev", 24);
	LoadLevelFile("ClassicLevels/classic_28.lev", 25);
	LoadLevelFile("ClassicLevels/classic_26.lev", 26);
	
	LoadLevelFile("ClassicLevels/classic_21.lev", 27);
	LoadLevelFile("ClassicLevels/classic_27.lev", 28);
	LoadLevelFile("ClassicLevels/classic_29.lev", 29);
	
	LoadLevelFile("0_BonusLevels/Bonus1.lev", 62);
	LoadLevelFile("0_BonusLevels/zig.lev", 94);
	
	LoadLevelFile("0_BonusLevels/crossmyheart.lev", 161);
	LoadLevelFile("0_BonusLevels/pattyo.lev", 162);
	LoadLevelFile("0_BonusLevels/wall.lev", 163);
	
	LoadLevelFile("0_BonusLevels/theway.lev", 275);
	
	// Dinosaur Danger levels
	LoadLevelFile("1_DinosaurDanger/agon_33_01.lev", 32, 5);
	LoadLevelFile("1_DinosaurDanger/GoesAround.lev", 34, 5);
	LoadLevelFile("1_DinosaurDanger/MuckyMuck.lev", 36, 5);
	LoadLevelFile("1_DinosaurDanger/ThisLittlePiggy.lev", 38, 5);
	LoadLevelFile("1_DinosaurDanger/StarPower2.lev", 40, 5);
	LoadLevelFile("1_DinosaurDanger/agon_33_03.lev", 42, 5);
	
	LoadLevelFile("1_DinosaurDanger/agon_33_01e.lev", 33, 5);
	LoadLevelFile("1_DinosaurDanger/GoesAround_E.lev", 35, 5);
	LoadLevelFile("1_DinosaurDanger/MuckyMuck_E.lev", 37, 5);
	LoadLevelFile("1_DinosaurDanger/ThisLittlePiggy_E.lev", 39, 5);
	LoadLevelFile("1_DinosaurDanger/StarPower2_E.lev", 41, 5);
	LoadLevelFile("1_DinosaurDanger/agon_33_03e.lev", 43, 5);
	
	// Dino Doorbusters
	LoadLevelFile("2_DinosaurDoorbusters/surrounded.lev", 44, 5);
	LoadLevelFile("2_DinosaurDoorbusters/SixPack.lev", 45, 5);
	LoadLevelFile("2_DinosaurDoorbusters/BlackSwamp.lev", 46, 5);
	LoadLevelFile("2_DinosaurDoorbusters/DontBlink.lev", 47, 5);
	LoadLevelFile("2_DinosaurDoorbusters/SlowMo.lev", 48, 5);
	LoadLevelFile("2_DinosaurDoorbusters/Twisted.lev", 49, 5);
	
	// Variety Pack levels
	LoadLevelFile("3_VarietyPack/Fishy.lev", 50, 5);
	LoadLevelFile("3_VarietyPack/Face.lev", 52, 5);
	LoadLevelFile("3_VarietyPack/TheChevron.lev", 54, 5);
	LoadLevelFile("3_VarietyPack/UpAndDown.lev", 56, 5);
	LoadLevelFile("3_VarietyPack/Grin.lev", 58, 5);
	LoadLevelFile("3_VarietyPack/Attack.lev", 60, 5);

	LoadLevelFile("3_VarietyPack/Fishy_E.lev", 51, 5);
	LoadLevelFile("3_VarietyPack/Face_E.lev", 53, 5);
	LoadLevelFile("3_VarietyPack/TheChevron_E.lev", 55, 5);
	LoadLevelFile("3_VarietyPack/UpAndDown_E.lev", 57, 5);
	LoadLevelFile("3_VarietyPack/Grin_E.lev", 59, 5);
	LoadLevelFile("3_VarietyPack/Attack_E.lev", 61, 5);
	
	// SuperCharged
	LoadLevelFile("4_SuperCharged/intro.lev", 64);
	LoadLevelFile("4_SuperCharged/anchors.lev", 66);
	LoadLevelFile("4_SuperCharged/sparks.lev", 68);
	LoadLevelFile("4_SuperCharged/batty.lev", 70);
	LoadLevelFile("4_SuperCharged/two.lev", 72);
	LoadLevelFile("4_SuperCharged/boss.lev", 74);

	LoadLevelFile("4_SuperCharged/intro_e.lev", 65);
	LoadLevelFile("4_SuperCharged/anchors_e.lev", 67);
	LoadLevelFile("4_SuperCharged/sparks_e.lev", 69);
	LoadLevelFile("4_SuperCharged/batty_e.lev", 71);
	LoadLevelFile("4_SuperCharged/two_e.lev", 73);
	LoadLevelFile("4_SuperCharged/boss_e.lev", 75);
	
	// Assault and Batteries
	LoadLevelFile("5_AssaultAndBatteries/upgrade.lev", 76);
	LoadLevelFile("5_AssaultAndBatteries/destruction.lev", 78);
	LoadLevelFile("5_AssaultAndBatteries/fast.lev", 80);
	LoadLevelFile("5_AssaultAndBatteries/revolting.lev", 82);
	LoadLevelFile("5_AssaultAndBatteries/outeredge.lev", 84);
	LoadLevelFile("5_AssaultAndBatteries/windy.lev", 86);

	LoadLevelFile("5_AssaultAndBatteries/upgrade_e.lev", 77);
	LoadLevelFile("5_AssaultAndBatteries/destruction_e.lev", 79);
	LoadLevelFile("5_AssaultAndBatteries/fast_e.lev", 81);
	LoadLevelFile("5_AssaultAndBatteries/revolting_e.lev", 83);
	LoadLevelFile("5_AssaultAndBatteries/outeredge_e.lev", 85);
	LoadLevelFile("5_AssaultAndBatteries/windy_e.lev", 87);
	
	// Voltage Doorbusters
	LoadLevelFile("6_VoltageDoorbusters/stair.lev", 88, 6);
	LoadLevelFile("6_VoltageDoorbusters/impossible.lev", 89, 6);
	LoadLevelFile("6_VoltageDoorbusters/rock.lev", 90, 6);
	LoadLevelFile("6_VoltageDoorbusters/astar.lev", 91, 6);
	LoadLevelFile("6_VoltageDoorbusters/starfish.lev", 92, 6);
	LoadLevelFile("6_VoltageDoorbusters/hurry.lev", 93, 6);

	// Valentine Super
	LoadLevelFile("7_ValentineMegapack/diamond.lev", 95, 6);
	LoadLevelFile("7_ValentineMegapack/miles.lev", 97, 6);
	LoadLevelFile("7_ValentineMegapack/heartu.lev", 99, 6);
	LoadLevelFile("7_ValentineMegapack/long2.lev", 101, 6);
	LoadLevelFile("7_ValentineMegapack/boom.lev", 103, 6);
	LoadLevelFile("7_ValentineMegapack/rose.lev", 105, 6);
	LoadLevelFile("7_ValentineMegapack/lips.lev", 107, 6);
	LoadLevelFile("7_ValentineMegapack/rock2.lev", 109, 6);
	LoadLevelFile("7_ValentineMegapack/tango.lev", 111, 6);

	LoadLevelFile("7_ValentineMegapack/diamond_e.lev", 96, 6);
	LoadLevelFile("7_ValentineMegapack/miles_e.lev", 98, 6);
	LoadLevelFile("7_ValentineMegapack/heartu_e.lev", 100, 6);
	LoadLevelFile("7_ValentineMegapack/long2_e.lev", 102, 6);
	LoadLevelFile("7_ValentineMegapack/boom_e.lev", 104, 6);
	LoadLevelFile("7_ValentineMegapack/rose_e.lev", 106, 6);
	LoadLevelFile("7_ValentineMegapack/lips_e.lev", 108, 6);
	LoadLevelFile("7_ValentineMegapack/rock_e.lev", 110, 6);
	LoadLevelFile("7_ValentineMegapack/tango_e.lev", 112, 6);

	LoadLevelFile("7_ValentineMegapack/ziggawhat.lev", 113, 6);
	LoadLevelFile("7_ValentineMegapack/steps.lev", 114, 6);
	LoadLevelFile("7_ValentineMegapack/burnin.lev", 115, 6);
	LoadLevelFile("7_ValentineMegapack/bust.lev", 116, 6);

	// Patty
	LoadLevelFile("8_Patty/daisy.lev", 117, 6);
	LoadLevelFile("8_Patty/crossroad.lev", 119, 6);
	LoadLevelFile("8_Patty/flower.lev", 121, 6);
	LoadLevelFile("8_Patty/stone.lev", 123, 6);
	LoadLevelFile("8_Patty/emerald.lev", 125, 6);
	LoadLevelFile("8_Patty/square.lev", 127, 6);
	LoadLevelFile("8_Patty/snake.lev", 129, 6);
	LoadLevelFile("8_Patty/crash.lev", 131, 6);
	LoadLevelFile("8_Patty/threesixty.lev", 133, 6);

	LoadLevelFile("8_Patty/daisy_e.lev", 118, 6);
	LoadLevelFile("8_Patty/crossroad_e.lev", 120, 6);
	LoadLevelFile("8_Patty/flower_e.lev", 122, 6);
	LoadLevelFile("8_Patty/stone_e.lev", 124, 6);
	LoadLevelFile("8_Patty/emerald_e.lev", 126, 6);
	LoadLevelFile("8_Patty/square_e.lev", 128, 6);
	LoadLevelFile("8_Patty/snake_e.lev", 130, 6);
	LoadLevelFile("8_Patty/crash_e.lev", 132, 6);
	LoadLevelFile("8_Patty/threesixty_e.lev", 134, 6);

	LoadLevelFile("8_Patty/rocky.lev", 135, 6);
	LoadLevelFile("8_Patty/king.lev", 136, 6);
	LoadLevelFile("8_Patty/crown.lev", 137, 6);
	LoadLevelFile("8_Patty/sham.lev", 138, 6);

	// Easter
	LoadLevelFile("9_Easter/grilled.lev", 139);
	LoadLevelFile("9_Easter/greatwall.lev", 141);
	LoadLevelFile("9_Easter/hockey.lev", 143);
	LoadLevelFile("9_Easter/vortex.lev", 145);
	LoadLevelFile("9_Easter/somanystars.lev", 147);
	LoadLevelFile("9_Easter/metal.lev", 149);
	LoadLevelFile("9_Easter/bend.lev", 151);
	LoadLevelFile("9_Easter/under.lev", 153);
	LoadLevelFile("9_Easter/hole.lev", 155);

	LoadLevelFile("9_Easter/grilled_e.lev", 140);
	LoadLevelFile("9_Easter/greatwall_e.lev", 142);
	LoadLevelFile("9_Easter/hockey_e.lev", 144);
	LoadLevelFile("9_Easter/vortex_e.lev", 146);
	LoadLevelFile("9_Easter/somanystars_e.lev", 148);
	LoadLevelFile("9_Easter/metal_e.lev", 150);
	LoadLevelFile("9_Easter/bend_e.lev", 152);
	LoadLevelFile("9_Easter/under_e.lev", 154);
	LoadLevelFile("9_Easter/hole_e.lev", 156);

	LoadLevelFile("9_Easter/triple.lev", 157);
	LoadLevelFile("9_Easter/piggy.lev", 158);
	LoadLevelFile("9_Easter/lily.lev", 159);
	LoadLevelFile("9_Easter/cone.lev", 160);

	// July
	LoadLevelFile("10_July/pier3.lev", 164, 6);
	LoadLevelFile("10_July/elake.lev", 165, 6);
	LoadLevelFile("10_July/locked.lev", 166, 6);
	LoadLevelFile("10_July/wet.lev", 167, 6);
	LoadLevelFile("10_July/ez.lev", 168, 6);
	LoadLevelFile("10_July/small.lev", 169, 6);
	LoadLevelFile("10_July/boardwalk.lev", 170, 6);
	
	// Halloween
	LoadLevelFile("11_Halloween/r1.lev", 191, 6);
	LoadLevelFile("11_Halloween/d6.lev", 193, 6);
	LoadLevelFile("11_Halloween/d7.lev", 195, 6);
	LoadLevelFile("11_Halloween/d5.lev", 197, 6);
	LoadLevelFile("11_Halloween/r2.lev", 199, 6);
	LoadLevelFile("11_Halloween/d3.lev", 201, 6);
	LoadLevelFile("11_Halloween/d2.lev", 203, 6);
	LoadLevelFile("11_Halloween/r3.lev", 205, 6);
	LoadLevelFile("11_Halloween/d4.lev", 207, 6);

	LoadLevelFile("11_Halloween/r1e.lev", 192, 6);
	LoadLevelFile("11_Halloween/d6e.lev", 194, 6);
	LoadLevelFile("11_Halloween/d7e.lev", 196, 6);
	LoadLevelFile("11_Halloween/d5e.lev", 198, 6);
	LoadLevelFile("11_Halloween/r2e.lev", 200, 6);
	LoadLevelFile("11_Halloween/d3e.lev", 202, 6);
	LoadLevelFile("11_Halloween/d2e.lev", 204, 6);
	LoadLevelFile("11_Halloween/r3e.lev", 206, 6);
	LoadLevelFile("11_Halloween/d4e.lev", 208, 6);

	LoadLevelFile("11_Halloween/r4.lev", 209, 6);
	LoadLevelFile("11_Halloween/r5.lev", 210, 6);
	LoadLevelFile("11_Halloween/r6.lev", 211, 6);
	LoadLevelFile("11_Halloween/r7.lev", 212, 6);

	// Thanksgiving
	LoadLevelFile("12_Thanksgiving/tr1.lev", 213, 6);	// start here
	LoadLevelFile("12_Thanksgiving/d1.lev", 214, 6);
	LoadLevelFile("12_Thanksgiving/td2.lev", 215, 6);
	LoadLevelFile("12_Thanksgiving/td1.lev", 216, 6);
	LoadLevelFile("12_Thanksgiving/td3.lev", 217, 6);
	LoadLevelFile("12_Thanksgiving/tr3.lev", 218, 6);
	LoadLevelFile("12_Thanksgiving/tr8.lev", 219, 6);

	LoadLevelFile("12_Thanksgiving/baleout_e.lev", 276, 6);
	LoadLevelFile("12_Thanksgiving/pumpkinpath_e.lev", 277, 6);
	LoadLevelFile("12_Thanksgiving/m_e.lev", 278, 6);
	LoadLevelFile("12_Thanksgiving/leafmealone_e.lev", 279, 6);
	LoadLevelFile("12_Thanksgiving/figureeight_e.lev", 280, 6);
	LoadLevelFile("12_Thanksgiving/picketlines_e.lev", 281, 6);
	LoadLevelFile("12_Thanksgiving/fallinline_e.lev", 282, 6);
	LoadLevelFile("12_Thanksgiving/intheway_e.lev", 283, 6);
	LoadLevelFile("12_Thanksgiving/onstrong_e.lev", 284, 6);
	LoadLevelFile("12_Thanksgiving/hereapiggy.lev", 285, 6);
	LoadLevelFile("12_Thanksgiving/treetastic.lev", 286, 6);
	LoadLevelFile("12_Thanksgiving/turkeyplatter.lev", 287, 6);
	LoadLevelFile("12_Thanksgiving/scav.lev", 288, 6);

	// XMas
	LoadLevelFile("13_XMas/ch1.lev", 220, 6);	// start here
	LoadLevelFile("13_XMas/ch15.lev", 222, 6);
	LoadLevelFile("13_XMas/ch2.lev", 224, 6);
	LoadLevelFile("13_XMas/ch24.lev", 226, 6);
	LoadLevelFile("13_XMas/ch4.lev", 228, 6);
	LoadLevelFile("13_XMas/ch14.lev", 230, 6);
	LoadLevelFile("13_XMas/ch7.lev", 232, 6);
	LoadLevelFile("13_XMas/ch3.lev", 234, 6);
	LoadLevelFile("13_XMas/ch9.lev", 236, 6);

	LoadLevelFile("13_XMas/ch1_e.lev", 221, 6);
	LoadLevelFile("13_XMas/ch15_e.lev", 223, 6);
	LoadLevelFile("13_XMas/ch2_e.lev", 225, 6);
	LoadLevelFile("13_XMas/ch24_e.lev", 227, 6);
	LoadLevelFile("13_XMas/ch4_e.lev", 229, 6);
	LoadLevelFile("13_XMas/ch14_e.lev", 231, 6);
	LoadLevelFile("13_XMas/ch7_e.lev", 233, 6);
	LoadLevelFile("13_XMas/ch3_e.lev", 235, 6);
	LoadLevelFile("13_XMas/ch9_e.lev", 237, 6);

	LoadLevelFile("13_XMas/ch16.lev", 238, 6);
	LoadLevelFile("13_XMas/ch6.lev", 239, 6);
	LoadLevelFile("13_XMas/ch18.lev", 240, 6);
	LoadLevelFile("13_XMas/ch25.lev", 241, 6);

	// XMasBonus	
	LoadLevelFile("14_XMasBonus/ch17.lev", 242, 6);
	LoadLevelFile("14_XMasBonus/ch21.lev", 243, 6);
	LoadLevelFile("14_XMasBonus/ch22.lev", 244, 6);
	LoadLevelFile("14_XMasBonus/ch23.lev", 245, 6);
	LoadLevelFile("14_XMasBonus/ch11.lev", 246, 6);
	LoadLevelFile("14_XMasBonus/ch12.lev", 247, 6);
	LoadLevelFile("14_XMasBonus/ch13.lev", 248, 6);
	LoadLevelFile("14_XMasBonus/ch8.lev", 249, 6);
	LoadLevelFile("14_XMasBonus/ch20.lev", 250, 6);
	LoadLevelFile("14_XMasBonus/ch19.lev", 251, 6);
	LoadLevelFile("14_XMasBonus/ch10.lev", 252, 6);

	// New Year Megapack
	LoadLevelFile("15_NewYearMegapack/tunnel.lev", 253, 6);	// start here
	LoadLevelFile("15_NewYearMegapack/metalplated.lev", 255, 6);
	LoadLevelFile("15_NewYearMegapack/nest.lev", 257, 6);
	LoadLevelFile("15_NewYearMegapack/overpowered.lev", 259, 6);
	LoadLevelFile("15_NewYearMegapack/stonewall.lev", 261, 6);
	LoadLevelFile("15_NewYearMegapack/saver.lev", 263, 6);
	LoadLevelFile("15_NewYearMegapack/underpowered.lev", 265, 6);
	LoadLevelFile("15_NewYearMegapack/sock.lev", 267, 6);
	LoadLevelFile("15_NewYearMegapack/hayu.lev", 269, 6);
	LoadLevelFile("15_NewYearMegapack/noglue.lev", 271, 6);
	LoadLevelFile("15_NewYearMegapack/represent.lev", 273, 6);
	
	LoadLevelFile("15_NewYearMegapack/tunnel_e.lev", 254, 6);
	LoadLevelFile("15_NewYearMegapack/metalplated_e.lev", 256, 6);
	LoadLevelFile("15_NewYearMegapack/nest_e.lev", 258, 6);
	LoadLevelFile("15_NewYearMegapack/overpowered_e.lev", 260, 6);
	LoadLevelFile("15_NewYearMegapack/stonewall_e.lev", 262, 6);
	LoadLevelFile("15_NewYearMegapack/saver_e.lev", 264, 6);
	LoadLevelFile("15_NewYearMegapack/underpowered_e.lev", 266, 6);
	LoadLevelFile("15_NewYearMegapack/sock_e.lev", 268, 6);
	LoadLevelFile("15_NewYearMegapack/hayu_e.lev", 270, 6);
	LoadLevelFile("15_NewYearMegapack/noglue_e.lev", 272, 6);
	LoadLevelFile("15_NewYearMegapack/represent_e.lev", 274, 6);
	


	// wave definitions
	numWaves_Normal_10			= 0;
	numWaves_Fast_10			= 0;
	numWaves_Slow_10			= 0;
	numWaves_Mixed_10			= 0;
	numWaves_Boss_10			= 0;
	numWaves_BossX2_10			= 0;
	numWaves_Megaboss_10		= 0;
	numWaves_MegabossX2BossX2_10	= 0;
	numWaves_MegabossX2_10			= 0;
	numWaves_MegabossX3_10			= 0;
	numWaves_MegabossX4BossX2_20	= 0;
	numWaves_MegabossX6BossX3_20	= 0;
	numWaves_MegabossX8_20			= 0;
	// Only slots 0 to 38 are filled by the calls below; the rest stay null.
	waveDefs 					= new CreepType[ 100 ][];
	
	
	// The order is required. Each method computes its offset from the counts of the groups
	// initialized before it, so reordering the calls would move groups over one another.
	InitWaveDefs_Normal_10();
	InitWaveDefs_Fast_10();
	InitWaveDefs_Slow_10();
	InitWaveDefs_Mixed_10();
	InitWaveDefs_Boss_10();
	InitWaveDefs_BossX2_10();
	InitWaveDefs_Megaboss_10();
	InitWaveDefs_MegabossX2BossX2_10();
	InitWaveDefs_MegabossX2_10();
	InitWaveDefs_MegabossX3_10();
	InitWaveDefs_MegabossX4BossX2_20();
	InitWaveDefs_MegabossX6BossX3_20();
	InitWaveDefs_MegabossX8_20();
	}




  /// <summary>
  /// The Normal group starts at slot 0. Its six waves fill slots 0 to 5, leaving numWaves_Normal_10
  /// at 6.
  /// </summary>
  static void InitWaveDefs_Normal_10()
	{
	// Normal x 10
	int offset = 0;
	// The post-increment stores the first wave at slot offset + 0 and then raises the count to 1,
	// ready for the next slot.
	waveDefs[ offset + numWaves_Normal_10++ ] = 
	new CreepType[] { CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1 };
	waveDefs[ offset + numWaves_Normal_10++ ] =
	new CreepType[] { CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2 };
	waveDefs[ offset + numWaves_Normal_10++ ] =
	new CreepType[] { CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3 };
	waveDefs[ offset + numWaves_Normal_10++ ] =
	new CreepType[] { CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal2, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1 };
	waveDefs[ offset + numWaves_Normal_10++ ] =
	new CreepType[] { CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal3, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2 };
	waveDefs[ offset + numWaves_Normal_10++ ] =
	new CreepType[] { CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal1, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3 };
	}




  /// <summary>
  /// Offset = 6 Normal waves, so the single Fast wave lands in slot 6.
  /// </summary>
  static void InitWaveDefs_Fast_10()
	{
	// Speed x 10
	int	offset 		= numWaves_Normal_10;
	_offset_Fast_10	= offset;
	waveDefs[ offset + numWaves_Fast_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast };
	}




  /// <summary>
  /// Offset = 6 + 1 = 7, so the single Slow wave is slot 7.
  /// </summary>
  static void InitWaveDefs_Slow_10()
	{
	// Slow x 10
	int	offset 		= numWaves_Normal_10 + numWaves_Fast_10;
	_offset_Slow_10	= offset;
	waveDefs[ offset + numWaves_Slow_10++ ] =
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow };
	}




  /// <summary>
  /// Offset = 6 + 1 + 1 = 8. Its twelve waves fill slots 8 to 19.
  /// </summary>
  static void InitWaveDefs_Mixed_10()
	{
	// Mixed x 10
	int offset 		= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10;
	_offset_Mixed_10	= offset;
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eFast, CreepType.eNormal1, CreepType.eNormal1, CreepType.eFast, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eFast, CreepType.eNormal2, CreepType.eNormal2, CreepType.eFast, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eFast, CreepType.eNormal3, CreepType.eNormal3, CreepType.eFast, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eSlow, CreepType.eNormal2, CreepType.eNormal2, CreepType.eSlow, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1 };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eSlow, CreepType.eNormal3, CreepType.eNormal3, CreepType.eSlow, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2 };
	waveDefs[ offset + numWaves_Mixed_10++ ] =
	new CreepType[] { CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eSlow, CreepType.eNormal1, CreepType.eNormal1, CreepType.eSlow, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3 };
	}




  /// <summary>
  /// Offset = 8 + 12 = 20, giving slots 20 to 24. Each wave puts its boss type in the last of its
  /// 10 entries, with eNone in four other positions.
  /// </summary>
  static void InitWaveDefs_Boss_10()
	{
	// Boss x 10
	int	offset 		= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10;
	_offset_Boss_10	= offset;
	waveDefs[ offset + numWaves_Boss_10++ ] = 
	new CreepType[] { CreepType.eNormal1, CreepType.eNormal1, CreepType.eNone, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossNormal1 };
	waveDefs[ offset + numWaves_Boss_10++ ] = 
	new CreepType[] { CreepType.eNormal2, CreepType.eNormal2, CreepType.eNone, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossNormal2 };
	waveDefs[ offset + numWaves_Boss_10++ ] = 
	new CreepType[] { CreepType.eNormal3, CreepType.eNormal3, CreepType.eNone, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossNormal3 };
	waveDefs[ offset + numWaves_Boss_10++ ] = 
	new CreepType[] { CreepType.eFast, CreepType.eFast, CreepType.eNone, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossFast };
	waveDefs[ offset + numWaves_Boss_10++ ] = 
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eNone, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossSlow };
	}




  /// <summary>
  /// Offset = 20 + 5 = 25, giving slots 25 to 29. Each wave carries two boss entries, at positions
  /// 2 and 7.
  /// </summary>
  static void InitWaveDefs_BossX2_10()
	{
	// Boss x2

	int	offset 		= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10;
	_offset_BossX2_10	= offset;
	waveDefs[ offset + numWaves_BossX2_10++ ] = 
	new CreepType[] { CreepType.eNormal1, CreepType.eNormal1, CreepType.eBossNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1, CreepType.eBossNormal1, CreepType.eNormal1, CreepType.eNormal1 };
	waveDefs[ offset + numWaves_BossX2_10++ ] = 
	new CreepType[] { CreepType.eNormal2, CreepType.eNormal2, CreepType.eBossNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2, CreepType.eBossNormal2, CreepType.eNormal2, CreepType.eNormal2 };
	waveDefs[ offset + numWaves_BossX2_10++ ] = 
	new CreepType[] { CreepType.eNormal3, CreepType.eNormal3, CreepType.eBossNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3, CreepType.eBossNormal3, CreepType.eNormal3, CreepType.eNormal3 };
	waveDefs[ offset + numWaves_BossX2_10++ ] = 
	new CreepType[] { CreepType.eFast, CreepType.eFast, CreepType.eBossFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eBossFast, CreepType.eFast, CreepType.eFast };
	waveDefs[ offset + numWaves_BossX2_10++ ] = 
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eBossSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eBossSlow, CreepType.eSlow, CreepType.eSlow };
	}




  /// <summary>
  /// Offset = 25 + 5 = 30. One wave, which ends with eMegaboss.
  /// </summary>
  static void InitWaveDefs_Megaboss_10() 
	{
	// Megaboss Blitz
	// megaboss rushes you
	int	offset 			= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10;
	_offset_Megaboss_10	= offset;
	waveDefs[ offset + numWaves_Megaboss_10++ ] = 
	new CreepType[] { CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eFast, CreepType.eNone, CreepType.eMegaboss };
	}




  /// <summary>
  /// Offset 31, one wave.
  /// </summary>
  static void InitWaveDefs_MegabossX2BossX2_10() 
	{
	// not used anymore
	// not tested
	// Megaboss^2 Boss^2 Blitz...
	int	offset 				= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10;
	_offset_MegabossX2BossX2_10	= offset;
	waveDefs[ offset + numWaves_MegabossX2BossX2_10++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eFast, CreepType.eFast, CreepType.eBossSlow, CreepType.eFast, CreepType.eFast, CreepType.eBossSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eMegaboss };
	}




  /// <summary>
  /// Offset 32, one wave.
  /// </summary>
  static void InitWaveDefs_MegabossX2_10()
	{
	// not used anymore
	// Megaboss^2 Blitz...
	int	offset 			= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10;
	_offset_MegabossX2_10	= offset;
	waveDefs[ offset + numWaves_MegabossX2_10++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss };
	}




  /// <summary>
  /// Offset 33, one wave.
  /// </summary>
  static void InitWaveDefs_MegabossX3_10()
	{
	// not used anymore
	// not tested
	// Megaboss^3 Blitz...
	int	offset 			= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10;
	_offset_MegabossX3_10	= offset;
	waveDefs[ offset + numWaves_MegabossX3_10++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eFast, CreepType.eMegaboss, CreepType.eFast, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss };
	}




  /// <summary>
  /// Offset 34. Its single wave has 20 entries instead of 10.
  /// </summary>
  static void InitWaveDefs_MegabossX4BossX2_20() 
	{
	// not used anymore
	// not tested
	// Megaboss^4 Boss^2 Blitz...
	int	offset 				= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10 + numWaves_MegabossX3_10;
	_offset_MegabossX4BossX2_20	= offset;
	waveDefs[ offset + numWaves_MegabossX4BossX2_20++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eBossSlow, CreepType.eNone, CreepType.eNone, CreepType.eBossFast, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eMegaboss };
	}




  /// <summary>
  /// Offset 35. Three 20-entry waves fill slots 35 to 37.
  /// </summary>
  static void InitWaveDefs_MegabossX6BossX3_20()
	{
	// not used anymore
	// not tested
	// Megaboss^6 Boss^3
	int	offset 				= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10 + numWaves_MegabossX3_10 + numWaves_MegabossX4BossX2_20;
	_offset_MegabossX6BossX3_20	= offset;
	waveDefs[ offset + numWaves_MegabossX6BossX3_20++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal1, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal1, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal1, CreepType.eNone, CreepType.eMegaboss };
	waveDefs[ offset + numWaves_MegabossX6BossX3_20++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal2, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal2, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal2, CreepType.eNone, CreepType.eMegaboss };
	waveDefs[ offset + numWaves_MegabossX6BossX3_20++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal3, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal3, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal3, CreepType.eNone, CreepType.eMegaboss };
	}




  /// <summary>
  /// Offset 38, the last filled slot. Its 20-entry wave holds eight eMegaboss entries.
  /// </summary>
  static void InitWaveDefs_MegabossX8_20()
	{
	// not used anymore
	// not tested
	// Megaboss^8
	int	offset 			= numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10 + numWaves_MegabossX3_10 + numWaves_MegabossX4BossX2_20 + numWaves_MegabossX6BossX3_20;
	_offset_MegabossX8_20	= offset;
	waveDefs[ offset + numWaves_MegabossX8_20++ ] = 
	new CreepType[] { CreepType.eMegaboss, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss };
	}

	



  /// <summary>
  /// Returns a waveDefs index, not a wave. Unity's integer Random.Range excludes the upper bound,
  /// so with 6 Normal waves the result is 0 to 5.
  /// </summary>
  static public int GetRandomWave_Normal_10()
  	{
	return Random.Range(0, numWaves_Normal_10);
  	}




  static public int GetRandomWave_Fast_10()
  	{
	// Range(6, 7) can only return 6, because the group holds one wave.
	return Random.Range(_offset_Fast_10, _offset_Fast_10 + numWaves_Fast_10);
  	}




  static public int GetRandomWave_Slow_10()
  	{
	return Random.Range(_offset_Slow_10, _offset_Slow_10 + numWaves_Slow_10);
  	}




  static public int GetRandomWave_Mixed_10()
  	{
	// Range(8, 20) returns a slot from 8 to 19, which covers all twelve Mixed waves.
	return Random.Range(_offset_Mixed_10, _offset_Mixed_10 + numWaves_Mixed_10);
  	}




  static public int GetRandomWave_Boss_10()
  	{
	// Range(20, 25) gives slots 20 to 24.
	return Random.Range(_offset_Boss_10, _offset_Boss_10 + numWaves_Boss_10);
  	}




  static public int GetRandomWave_BossX2_10()
  	{
	// Range(25, 30) gives slots 25 to 29.
	return Random.Range(_offset_BossX2_10, _offset_BossX2_10 + numWaves_BossX2_10);
  	}




  static public int GetRandomWave_Megaboss_10()
  	{
	// Range(30, 31) can only return 30, the single wave in the group.
	return Random.Range(_offset_Megaboss_10, _offset_Megaboss_10 + numWaves_Megaboss_10);
  	}





  static public int GetRandomWave_MegabossX2BossX2_10()
  	{
	// Range(31, 32) can only return 31.
	return Random.Range(_offset_MegabossX2BossX2_10, _offset_MegabossX2BossX2_10 + numWaves_MegabossX2BossX2_10);
  	}





  static public int GetRandomWave_MegabossX2_10()
  	{
	// Range(32, 33) can only return 32.
	return Random.Range(_offset_MegabossX2_10, _offset_MegabossX2_10 + numWaves_MegabossX2_10);
  	}





  static public int GetRandomWave_MegabossX3_10()
  	{
	// Range(33, 34) can only return 33.
	return Random.Range(_offset_MegabossX3_10, _offset_MegabossX3_10 + numWaves_MegabossX3_10);
  	}





  static public int GetRandomWave_MegabossX4BossX2_20()
  	{
	// Range(34, 35) can only return 34.
	return Random.Range(_offset_MegabossX4BossX2_20, _offset_MegabossX4BossX2_20 + numWaves_MegabossX4BossX2_20);
  	}





  static public int GetRandomWave_MegabossX6BossX3_20()
  	{
	// Range(35, 38) gives slots 35 to 37, one of three waves.
	return Random.Range(_offset_MegabossX6BossX3_20, _offset_MegabossX6BossX3_20 + numWaves_MegabossX6BossX3_20);
  	}





  static public int GetRandomWave_MegabossX8_20()
  	{
	// Range(38, 39) can only return 38, the last filled slot.
	return Random.Range(_offset_MegabossX8_20, _offset_MegabossX8_20 + numWaves_MegabossX8_20);
  	}
	
	


  /// <summary>
  /// Returns the pack list matching _currentLevelType, as the shared array itself. It returns null
  /// for any other level type, and also when the current pack has no list of that kind.
  /// </summary>
  static public int[] GetCurrentLevelIDArray()
	{
	switch(_currentLevelType)
		{		
		case LEVEL_TYPE.LEVEL_TYPE_NORMAL:
			return _survivalLevelIDs;
		case LEVEL_TYPE.LEVEL_TYPE_ENDLESS:
			return _enduranceLevelIDs;
		case LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER:
			return _doorbusterLevelIDs;
		}
		
		return null;
	}












	
	
	/// <summary>
	/// Starts the login chain: CallFBInit, then OnInitComplete, then CallFBLogin, then CallFBAPI,
	/// with LoginCallback in between when a login is needed.
	/// </summary>
	public void CallFBInit() 
		{
		  if(isInit)
		  {
			return;
		  }
		  
		  FB.Init(OnInitComplete, OnHideUnity);
		}
	 
		/// <summary>
		/// Marks initialization done and moves straight on to login without further checks.
		/// </summary>
		void OnInitComplete()
		{
		  Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		  
		  isInit = true;
		  
		  CallFBLogin();
		}
	 
		void OnHideUnity(bool isGameShown)
		{
		  Debug.Log("Is game showing? " + isGameShown);
		}
		
		/// <summary>
		/// A user who is already logged in skips the login step and goes straight to the API call.
		/// </summary>
		public void CallFBLogin() 
		{
		  if(!FB.IsLoggedIn)
		  {
			// Requests the two permissions in this comma-separated string. LoginCallback receives
			// the result.
			FB.Login("email,publish_actions", LoginCallback);
		  }
		  else
		  {
			Debug.Log("XXXXXXXXXX Already logged in. Attempting to LIKE...");
			  CallFBAPI();
		  }
		}
	 
		/// <summary>
		/// Calls CallFBAPI whatever the result holds; the result is only logged.
		/// </summary>
		void LoginCallback(FBResult result)
		{
		  //Log results for debugging
		  Debug.Log("XXXXXXXXXX Facebook login result: " + result);
		  CallFBAPI();
		}
		
		
		void CallFBLogout() 
		{
		  FB.Logout();
		}
	 
		void Callback(FBResult result)
		{
			Debug.Log("XXXXXXXXXXXXXX Callback! result = " + result);
		}
		
		/// <summary>
		/// Builds a single "object" parameter and POSTs it to ApiQuery. The reply goes to Callback,
		/// which only logs it.
		/// </summary>
		void CallFBAPI() 
		{
		  // required: query for desired results
  
		  // optional: set parameters
		  var parameters = new Dictionary<string, string>();
		  parameters.Add("object", "YOUR_FACEBOOK_OBJECT_ID");
			
		  FB.API(ApiQuery, Facebook.HttpMethod.POST, Callback, parameters);  
		}
	
  }

using UnityEngine;
using System;

//preplaced doodads
//small maze maps for early levels
//long straight corridors for basic bed defending
//combo maps
//bonus points on clearing the map of doodads
//different beds - a level by level span that allows the player to progress from one level to the next when defending the current bed
//beds as restrictors

[Serializable]
public class LevelDef
{
    /// <summary>
    /// Identifier name; it is also sent to analytics as Level_Name.
    /// </summary>
    public string name;					    //levels identifier name
    /// <summary>
    /// Used as the key when scores and badge flags are saved for a level.
    /// </summary>
    public int levelID;			            //ideally, LEVELNAME_GLOBALGIVENNAME
    public LEVEL_TYPE levelType;			//survival, doorbuster
	public int startingCoins;				//starting coins per level
    public int numWaves;					//number of waves thrown at the bed for the level
    public WAVETYPE[] waveTypes;            //wave type for the current level

    public bool enablePiggyBank;
    public bool enableBlaster;              //these entries are filled from the tower list
    public bool enableFlashlight;           //progress.itemSelection[x][y]
    public bool enableGlue;
    public bool enableBoomerang;
    public bool enableShuriken;
    public bool enableOil;
    public bool enableUFO;
    public bool enableSpider;
    public bool enableWhirlwind;
    public bool enableBattery;
    public bool enableCrossbow;
    public bool enablePotOGold;
    public bool enableJackOBlaster;
    public bool enablePunchingGlove;

    /// <summary>
    /// Bed hit points for this level.
    /// </summary>
    public int doorHP;

    /// <summary>
    /// Both coordinates start counting at 1, not 0.
    /// </summary>
    public int doorY;                 //the spawn maze gateway - y starts counting at 1 on the bottom and increases on the way UP
    public int doorX;                 //x starts counting at 1 on the bottom and increases on the way RIGHT

    public int numRoadTiles;          //i.e. 25 tiles + 2 in endlesslevels and 25 tiles + 3 in doorbuster levels
    /// <summary>
    /// Must hold 25 entries; index 24 must not be South. For doorbuster the last entry is the goal
    /// tile.
    /// </summary>
    public GameTile.Direction[] roadDirections;     // the road for GAMELEVEL_ENDLESS "exit road" in the game manager scene [Not editable] - this stays constant for this level definition
                                      // also DOORBUSTER...however the the DOORBUSTER GOALTILE always is the last container in this array
                                      // MUST NOT TAKE THE FINAL DIRECTION OF SOUTH at ARRAY INDEX [24]
                                      //====== numRoadTiles IS NO LONGER USED ======
                                      
                                      //IT IS ASSERTED NOW THAT THESE MUST == 25 FOR EACH LEVEL AND THE numRoadTiles VARIABLE IS OBSOLETE
                                      //NOT NECCESSARY TO DELETE, JUST STAY AWARE OF THIS CHANGE FOR NOW

    public GameTile.Direction bedFacingNotValidInClassicLevels;  // so player can tell if bed is being drawn backwards when they design it...can remove when accept cardinal dir anywhere

    public Tileset tileset;           //fixed 5x5 tileset for the game maps will eventually become different hand-crafted tilesets, i.e. mountain, city, cave, dungeon, etc.

    /// <summary>
    /// Indexed by map square; a null entry means no doodad. Should match mapWidth by mapHeight.
    /// </summary>
    public DOODAD[,] doodadArray;     //null for any == NOTHING DOODAD   2-d array
    /// <summary>
    /// A preplaced TOWER_DOODAD acts as a non-upgradeable normal tower and is allowed only on
    /// doodad squares.
    /// </summary>
    public TOWER_TYPE[,] preplacedTowerArray;   //null for any == NOTHING TOWER //preplaced TOWER_TYPE.TOWER_DOODAD equals a non-upgradeable TOWER_NORMAL, for non-doodads TOWER_TYPE.TOWER_DOODAD is not allowed

    public int mapWidth;  //in maze squares
    public int mapHeight; //in maze squares

    public bool slowCreeps;

    public int creepDiffStartLevel;

    public float creepHealthMult;

    /// <summary>
    /// Health for each doodad, indexed the same way as doodadArray.
    /// </summary>
    public float[,] doodadHealthArray;
}

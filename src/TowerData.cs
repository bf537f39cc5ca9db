/*
 * Holds the tower prefab references and fills three tables indexed by (int)TowerType: cost,
 * whether the cost is paid in sparks, and the maximum number allowed. The tables are built in
 * Start, so readers must run after it. Any type that is not assigned keeps a cost of 0, false and
 * a limit of 0.
 */
using UnityEngine;

public class TowerData : MonoBehaviour {

    public GameObject towerPrefab_Blaster1;
    public GameObject towerPrefab_Glue1;
    public GameObject towerPrefab_Boomerang1;
    public GameObject towerPrefab_Shuriken1;
    public GameObject towerPrefab_Flashlight1;
    public GameObject towerPrefab_PiggyBank1;
    public GameObject towerPrefab_Battery1;
    public GameObject towerPrefab_Crossbow1;
    public GameObject towerPrefab_PotOGold1;
    public GameObject towerPrefab_JackOBlaster1;
    public GameObject towerPrefab_PunchingGlove1;
    public GameObject towerPrefab_Oil;
    public GameObject towerPrefab_Spider;
    public GameObject towerPrefab_Whirlwind;
    public GameObject towerPrefab_UFO;
    
    public GameObject buildButtonPrefab_GenericTower;
    
    public GameObject genericSellUpgradeButtonPrefab;
    /// <summary>
    /// numTypes comes last, so its value equals the count of real button types.
    /// </summary>
    public enum SellUpgradeButtonType {
        Sell, Upgrade, Activate, numTypes
    };
    
    public int[] towerCosts;
    public bool[] towerCostIsSparks;
    public int[] towerMaxAllowed;
    
    // Use this for initialization
    void Start() {
    
        // New arrays sized numTypes replace whatever the inspector held, so only the assignments
        // below count.
        towerCosts = new int[(int)TowerType.numTypes];
        towerCostIsSparks = new bool[(int)TowerType.numTypes];
        towerMaxAllowed = new int[(int)TowerType.numTypes];
        
        towerCosts[(int)TowerType.Blaster] = 180;
        towerCostIsSparks[(int)TowerType.Blaster] = false;
        
        towerCosts[(int)TowerType.Glue] = 100;
        towerCostIsSparks[(int)TowerType.Glue] = false;
    
        towerCosts[(int)TowerType.Boomerang] = 300;
        towerCostIsSparks[(int)TowerType.Boomerang] = false;
        
        towerCosts[(int)TowerType.Superball] = 300; // shuriken
        towerCostIsSparks[(int)TowerType.Superball] = false;
        
        towerCosts[(int)TowerType.Flashlight] = 600;
        towerCostIsSparks[(int)TowerType.Flashlight] = false;
    
        towerCosts[(int)TowerType.PiggyBank] = 350;
        towerCostIsSparks[(int)TowerType.PiggyBank] = false;
        
        towerCosts[(int)TowerType.Battery] = 50;
        // Battery is the only type set to true here; every other type is paid in the normal
        // currency.
        towerCostIsSparks[(int)TowerType.Battery] = true;
                
        towerCosts[(int)TowerType.Crossbow] = 550;
        towerCostIsSparks[(int)TowerType.Crossbow] = false;
        
        towerCosts[(int)TowerType.PotOGold] = 300;
        towerCostIsSparks[(int)TowerType.PotOGold] = false;
    
        towerCosts[(int)TowerType.JackOBlaster] = 320;
        towerCostIsSparks[(int)TowerType.JackOBlaster] = false;
        
        towerCosts[(int)TowerType.UFO] = 600;
        towerCostIsSparks[(int)TowerType.JackOBlaster] = false;
        
        towerMaxAllowed[(int)TowerType.Blaster] = 9999;
        towerMaxAllowed[(int)TowerType.Glue] = 9999;
        towerMaxAllowed[(int)TowerType.Boomerang] = 9999;
        towerMaxAllowed[(int)TowerType.Superball] = 9999;
        towerMaxAllowed[(int)TowerType.Flashlight] = 9999;
        // Caps: PiggyBank, PunchingGlove, Oil, Spider and Whirlwind allow one each, and PotOGold
        // and UFO allow four.
        towerMaxAllowed[(int)TowerType.PiggyBank] = 1;
        towerMaxAllowed[(int)TowerType.Battery] = 9999;
        towerMaxAllowed[(int)TowerType.Crossbow] = 9999;
        towerMaxAllowed[(int)TowerType.PotOGold] = 4;
        towerMaxAllowed[(int)TowerType.JackOBlaster] = 9999;
        towerMaxAllowed[(int)TowerType.PunchingGlove] = 1;
        towerMaxAllowed[(int)TowerType.Oil] = 1;
        towerMaxAllowed[(int)TowerType.Spider] = 1;
        towerMaxAllowed[(int)TowerType.Whirlwind] = 1;
        towerMaxAllowed[(int)TowerType.UFO] = 4;
        
        // The power tower costs are set after the caps; the order does not matter, since each
        // entry is written once.
        towerCosts[(int)TowerType.PunchingGlove] = 1000;
        towerCostIsSparks[(int)TowerType.PunchingGlove] = false;
        
        towerCosts[(int)TowerType.Oil] = 750;
        towerCostIsSparks[(int)TowerType.Oil] = false;
        
        towerCosts[(int)TowerType.Spider] = 1000;
        towerCostIsSparks[(int)TowerType.Spider] = false;
        
        towerCosts[(int)TowerType.Whirlwind] = 750;
        towerCostIsSparks[(int)TowerType.Whirlwind] = false;
    }
    
    // Update is called once per frame
    void Update() {
    
    }
}

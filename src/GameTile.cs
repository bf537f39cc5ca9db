using UnityEngine;

public class GameTile : MonoBehaviour
{
    public int ID;
    public int distFromDest;

    public bool isSpawn;
    public bool isDest;
    public bool blockUp;
    public bool blockDown;
    public bool blockLeft;
    public bool blockRight;

    public tk2dTextMesh pathDebugText;
    public tk2dSprite pathSprite;

    public tk2dSprite myBatteryPoweredSprite;
    public GameObject myOilSprite;

    public GameObject myRoadTile;
    public GameObject myFancyBed;
    public GameObject myNoSmokingSign;

    public GameObject myTowerObj;
    public TowerBrain myTower;

    public GameObject myObstacle;

    public static TowerData towerData;
	static GameManager gameManager;
	public GameObject myBuildMenu;
	public GameObject mySellUpgradeMenu;

    // Use this for initialization
    void Awake()
    {
		myBuildMenu = null;
		mySellUpgradeMenu = null;
        // Both lookups are static and shared by all tiles, so only the first tile to wake pays for
        // the Find.
        if (!towerData)
        {
            var towerDataObj = GameObject.Find("_TowerData");
            towerData = towerDataObj.GetComponent<TowerData>();
        }
		if (!gameManager)
		{
			var gameManagerObj = GameObject.Find("_Managers/GameManager");
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}

        blockUp = false;
        blockDown = false;
        blockLeft = false;
        blockRight = false;

        SetIsSpawn(false);
        SetIsDest(false, Direction.eInvalid);
        ShowPathSprite(false, Direction.eUp);
        pathDebugText.gameObject.SetActiveRecursively(false);
        distFromDest = -1;

        myTowerObj = null;
        myBatteryPoweredSprite.gameObject.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // the oil power tower's slick, shown on every tile while it is active
    void ShowOilSprite()
    {
        myOilSprite.SetActiveRecursively(true);
    }

    void HideOilSprite()
    {
        myOilSprite.SetActiveRecursively(false);
    }

    public bool IsImpassable()
    {
        // Towers and obstacles both block creeps; the pathing recalculations below rely on this.
        if ((myTowerObj) || (myObstacle))
        {
            return true;
        }
        return false;
    }

    void OnRelease()
	{
		gameManager.SendMessage("TilePressed", ID);
	}

    // place a tower at this tile.
    // is it pre-placed, or built from the play field?
    public void BuildPrePlacedTower(TowerType towerType)
    {
        BuildTower(towerType, true, 1);
    }

    public GameObject RebuildTower(TowerType towerType, int towerLevel)
    {
        return BuildTower(towerType, true, towerLevel);
    }

    public void BuildTowerNormally(TowerType towerType)
    {
        BuildTower(towerType, false, 1);
    }

    /// <summary>
    /// noCharge skips both the built counter and payment; towerLevel above 1 is reached by free
    /// upgrades after the base build.
    /// </summary>
    GameObject BuildTower(TowerType towerType, bool noCharge, int towerLevel = 1)
    {
        // do nothing if we already have a tower
        if (myTowerObj)
        {
            return null;
        }

        // Always null here, so the switch below always runs.
        GameObject towerPrefab = null;

        if (!towerPrefab)
        {
            switch (towerType)
            {
                case TowerType.Blaster:
                    towerPrefab = towerData.towerPrefab_Blaster1;
                    break;
                case TowerType.Glue:
                    towerPrefab = towerData.towerPrefab_Glue1;
                    break;
                case TowerType.Boomerang:
                    towerPrefab = towerData.towerPrefab_Boomerang1;
                    break;
                case TowerType.Shuriken:
                    towerPrefab = towerData.towerPrefab_Shuriken1;
                    break;
                case TowerType.Flashlight:
                    towerPrefab = towerData.towerPrefab_Flashlight1;
                    break;
                case TowerType.PiggyBank:
                    towerPrefab = towerData.towerPrefab_PiggyBank1;
                    break;
                case TowerType.Crossbow:
                    towerPrefab = towerData.towerPrefab_Crossbow1;
                    break;
                case TowerType.PotOGold:
                    towerPrefab = towerData.towerPrefab_PotOGold1;
                    break;
                case TowerType.JackOBlaster:
                    towerPrefab = towerData.towerPrefab_JackOBlaster1;
                    break;
                case TowerType.Battery:
                    towerPrefab = towerData.towerPrefab_Battery1;
                    break;
                case TowerType.Spider:
                    towerPrefab = towerData.towerPrefab_Spider;
                    break;
                case TowerType.UFO:
                    towerPrefab = towerData.towerPrefab_UFO;
                    break;
				case TowerType.Oil:
					towerPrefab = towerData.towerPrefab_Oil;
					break;
                case TowerType.Whirlwind:
                    towerPrefab = towerData.towerPrefab_Whirlwind;
                    break;
                case TowerType.PunchingGlove:
                    towerPrefab = towerData.towerPrefab_PunchingGlove1;
                    break;
                default:
                    break;
            }
        }

        // Unknown tower types build nothing and charge nothing.
        if (!towerPrefab)
        {
            return null;
        }

        // add to the count of towers built if charged
        if (!noCharge)
        {
            gameManager.AddToTowersBuilt();
        }

        // instantiate it
        myTowerObj = (GameObject)Object.Instantiate(towerPrefab);
        myTowerObj.transform.position = transform.position;
        myTowerObj.transform.parent = transform;

        // grab the TowerBrain component
        myTower = myTowerObj.GetComponent<TowerBrain>();

        if (towerType == TowerType.PiggyBank)
        {
            var myBank = myTowerObj.GetComponent<PiggyBank>();
            // A new piggy bank starts holding 90% of its price, cast down; e.g. cost 55 gives 49.
            myBank.AddCoins((int)(towerData.towerCosts[(int)TowerType.PiggyBank]*0.9f), false);
        }

        // Pathing is redone before payment so creep routes account for the new blocker.
        gameManager.CalculatePathing();

        if (!noCharge)
        {
            // pay the cost if charged (notify GameMgr)
            if (towerData.towerCostIsSparks[(int) towerType])
            {
                gameManager.AddToSparks(-towerData.towerCosts[(int) towerType]);
            }
            else
            {
                gameManager.AddToCoins(-towerData.towerCosts[(int) towerType]);
            }
        }

        for (int i = 1; i < towerLevel; ++i)
        {
            UpgradeTower(true);
        }

        return myTowerObj;
    }

    // upgrade this tower (if there is one)
    public void UpgradeTower(bool noCharge = false)
    {
        // do nothing if no tower exists
        if (!myTowerObj)
        {
            return;
        }

        // do nothing if no upgrade available
        if (!myTower.upgradeToThisTowerPrefab)
        {
            return;
        }

        // do nothing if charged and player can't afford
        if ((!noCharge) && (gameManager.numCoins < myTower.upgradeCost))
        {
            return;
        }

        // success (or else no charge), instantiate upgraded tower over the old one
        GameObject upgradedTowerObj =
            (GameObject) Object.Instantiate(myTower.upgradeToThisTowerPrefab);
        upgradedTowerObj.transform.position = transform.position;
        upgradedTowerObj.transform.parent = transform;

        // grab the TowerBrain component
        TowerBrain upgradedTower = upgradedTowerObj.GetComponent<TowerBrain>();

        // if old tower had a turret, copy its angle & position to the new tower's turret
        TowerTurret oldTurret = myTowerObj.GetComponentInChildren<TowerTurret>();
        if (oldTurret)
        {
            TowerTurret newTurret = upgradedTowerObj.GetComponentInChildren<TowerTurret>();
            newTurret.transform.position = oldTurret.transform.position;
            newTurret.transform.rotation = oldTurret.transform.rotation;
        }

        // check for PiggyBank, add sell value of piggy bank to the upgrade piggy, as well as 90% of the value of the new piggy
        PiggyBank oldBank = myTowerObj.GetComponent<PiggyBank>();
        if (oldBank)
        {
            PiggyBank newBank = upgradedTowerObj.GetComponent<PiggyBank>();
            // The new bank keeps the old bank's sell value plus 90% of the upgrade cost, rounded
            // half up; e.g. cost 30 and old value 49 gives 27.5+49, stored as 76.
            newBank.AddCoins((int)(myTower.upgradeCost*0.9f + 0.5f + oldBank.GetCurrentSellValue()), false);
        }

        if (!noCharge)
        {
            // for stats, bump this up
            gameManager.AddToTowerUpgrades();

            // pay the cost if charged (notify GameMgr)
            gameManager.AddToCoins(-myTower.upgradeCost);
        }

        // don't count this towertype anymore for stats
        gameManager.numTowersBuilt[(int) (myTower.towerType)]--;

        // destroy the old tower
        Object.DestroyObject(myTowerObj);

        // remember the new tower instead
        myTowerObj = upgradedTowerObj;
        myTower = upgradedTower;
    }

    // sell the tower at this tile (if there is one)
    void SellTower()
    {
        if (!myTowerObj)
        {
            return;
        }

        // instantiate poof
        GameObject poof = (GameObject)Object.Instantiate(myTower.poofPrefab);
        poof.transform.position = transform.position;
        poof.transform.localScale = transform.localScale;
        poof.transform.Rotate(0, 0, Random.Range(0f, 360f), Space.Self);
        poof.transform.Translate(0, 0, -0.1f, Space.Self);

        // notify gamemgr
        gameManager.AddToTowersSold();

        // don't count this towertype anymore for stats
        gameManager.numTowersBuilt[(int)myTower.towerType]--;

        // if PiggyBank, send coins and report value, destroy it, no smoke
        var myBank = myTowerObj.GetComponent<PiggyBank>();
        // Piggy banks refund their held value instead of sellValue and leave a smashed-bank
        // doodad.
        if (myBank)
        {
            gameManager.AddToCoins(myBank.GetCurrentSellValue());

            // Floater
            GameObject floater = gameManager.coinfloaterPool.Get();
            floater.transform.position = transform.position;
            floater.transform.Translate(0f, 0.15f, -0.4f);
            Floater myFloater = floater.GetComponent<Floater>();
            myFloater.myText.text = "+" + myBank.GetCurrentSellValue();
            myFloater.myText.Commit();
            floater.SendMessage("PoolPostInit");


            Object.DestroyObject(myTowerObj);
            myTowerObj = null;
            myTower = null;

            // ID is row-major: e.g. mapW 10 and ID 23 give column 3, row 2.
            int c = ID % gameManager.mapW;
            int r = ID / gameManager.mapW;
            gameManager.AddRemoveDoodad(c, r, DoodadType.eSmashedPiggyBank, -1f, -1f);
            gameManager.CalculatePathing();
            return;
        }

		var myBattery = myTowerObj.GetComponent<Battery>();
		// Batteries refund sparks, and removing one changes which neighbours are powered, so that
		// is recalculated before pathing.
		if (myBattery)
		{
			gameManager.soldSomething = true;
			gameManager.AddToSparks(myBattery.GetCurrentSellValue());

            // Floater
            GameObject floater = gameManager.sparkfloaterPool.Get();
            floater.transform.position = transform.position;
            floater.transform.Translate(0f, 0.15f, -0.4f);
            Floater myFloater = floater.GetComponent<Floater>();
            myFloater.myText.text = "+" + myBattery.GetCurrentSellValue();
            myFloater.myText.Commit();
            floater.SendMessage("PoolPostInit");



			Object.DestroyObject(myTowerObj);
			myTowerObj = null;
			myTower = null;

			gameManager.RecalcWhichTilesAreBatteryPowered();
			gameManager.CalculatePathing();
			return;
		}

        // instant destroy if not
        gameManager.soldSomething = true;

        gameManager.AddToCoins(myTower.sellValue);

        // Floater
        GameObject floater2 = gameManager.coinfloaterPool.Get();
        floater2.transform.position = transform.position;
        floater2.transform.Translate(0f, 0.15f, -0.4f);
        Floater myFloater2 = floater2.GetComponent<Floater>();
        myFloater2.myText.text = "+" + myTower.sellValue;
        myFloater2.myText.Commit();
        floater2.SendMessage("PoolPostInit");


        Object.DestroyObject(myTowerObj);
        myTowerObj = null;
        myTower = null;

        // tell the game manager
        gameManager.CalculatePathing();
    }

    public void SetIsSpawn(bool val)
    {
        isSpawn = val;
    }

    /// <summary>
    /// Setting true creates a new bed each call and makes it the manager's only bed; false does not
    /// remove an existing one.
    /// </summary>
    public void SetIsDest(bool val, Direction incomingDirection = Direction.eInvalid)
    {
        isDest = val;
        if (isDest)
        {
            // instantiate the bed!
            GameObject bedObj = (GameObject)Object.Instantiate(gameManager.fancyBedPrefab);
            myFancyBed = bedObj;
            gameManager.myFancyBed = bedObj.GetComponent<FancyBed>();
            gameManager.myFancyBed.transform.position = transform.position;
            gameManager.myFancyBed.transform.parent = transform;

            // flip it if necessary
            if (incomingDirection == Direction.eLeft)
            {
                // Flipped for creeps arriving from the left, with a quarter-tile nudge to stay
                // centred.
                gameManager.myFancyBed.mySprite.scale = new Vector3(-1, 1, 1);
                gameManager.myFancyBed.transform.Translate(-0.25f, 0, 0);
            }
        }
    }

    // Draw a directional arrow for the tile
    public void ShowPathSprite(bool bShow, Direction eDirection = Direction.eUp)
    {
        if (pathSprite == null)
        {
            // we didn't link out arrow model yet. Bail out
            return;
        }
        // Hides the arrow whatever bShow is.
        pathSprite.gameObject.SetActiveRecursively(false); // never show the path sprite
    }

    public void ShowDistance()
    {
        pathDebugText.text = string.Empty + distFromDest;
        pathDebugText.Commit();

        pathDebugText.gameObject.SetActiveRecursively(gameManager.showPathDebug);
    }

    public enum Direction
    {
        eLeft,
        eRight,
        eDown,
        eUp,
        eInvalid
    };
}

using UnityEngine;

public class SellUpgradeMenuButton : MonoBehaviour
{
	public TowerData.SellUpgradeButtonType	buttonType;

	public tk2dTextMesh		myPriceText;
	public tk2dSprite		myNoSmokingSign;
	public tk2dSprite		mySprite;
	public tk2dSprite		myCoinSprite;
	public tk2dSprite		mySparkSprite;
	
	public tk2dSprite		myTextBackingSprite;
	
	static TowerData		towerData;
	static GameManager		gameManager;
	
	PiggyBank               piggyBank;
	
	public TowerBrain		myTower;
	public GameTile			myGameTile;
	
	static Color			redColor;
	
	void Awake()
	{
		if( !towerData)
		{
		 	GameObject go = GameObject.Find( "_TowerData");
			towerData = go.GetComponent< TowerData>();
		}		

		if( !gameManager)
		{
			GameObject goManagers = GameObject.Find( "_Managers/GameManager");
			gameManager = goManagers.GetComponent< GameManager>();
		}
		
		// stupid... only necessary if it takes a Color for a reason
		redColor = new Color( 1f, 0.3f, 0.3f, 1f);
	}
	
	void Start()
	{
		// setup appearance
		UpdateAppearance();
	}
	
	void UpgradeTower()
	{
		// Activation takes precedence; the purchase is tried only when this press does not activate
		// the tower.
		if( myTower.activateInsteadOfUpgrade &&
			myTower.activateIsReady &&
			!gameManager.powerTowerIsActive)
		{
			myTower.gameObject.SendMessage( "OnActivate");
	
			transform.parent.gameObject.SendMessage( "Hide");
		}
		// check have enough money to complete purchase!
		else if( myTower.upgradeToThisTowerPrefab != null &&
		    gameManager.numCoins >= myTower.upgradeCost)
		{
			myGameTile.UpgradeTower( false);
	
			transform.parent.gameObject.SendMessage( "Hide");
		}
	}

	void SellTower()
	{
		// destroy the tower
		transform.parent.parent.gameObject.SendMessage( "SellTower");
		
		// hide ourself
		transform.parent.gameObject.SendMessage( "Hide");
	}
	
	// float the price above any affordable tower this button purchases the upgrade of
	public void UpdateAppearance()
	{
		if( !myTower)
			return;

		if( buttonType == TowerData.SellUpgradeButtonType.Sell)
		{
			// fix up the name based on what type of tower this is (if special)
			Battery oBattery = myTower.gameObject.GetComponent< Battery>();
					
			// special battery treatment...
			if( oBattery)
			{
				// A battery's sell value falls with its remaining charge, so it is refreshed on
				// every update.
				myTower.sellValue = oBattery.GetCurrentSellValue();

				// turn on the spark sprite, turn off the coin sprite
				mySparkSprite.gameObject.SetActiveRecursively( true);
				myCoinSprite.gameObject.SetActiveRecursively( false);
			}
			else
			{
				// turn off the spark sprite, turn on the coin sprite
				mySparkSprite.gameObject.SetActiveRecursively( false);
				myCoinSprite.gameObject.SetActiveRecursively( true);
			}
			
			myNoSmokingSign.gameObject.SetActiveRecursively( false);
			
			// A piggy bank shows the coins it holds rather than sellValue, and gets the smash
			// icon.
			piggyBank = myTower.gameObject.GetComponent< PiggyBank>();
			if( piggyBank)
			{
				myPriceText.text = "" + piggyBank.GetCurrentSellValue();
				myPriceText.Commit();

				mySprite.SetSprite( "biSmashPig");
			}
			else
			{
				myPriceText.text = "" + myTower.sellValue;
				myPriceText.Commit();
			}
		}///////////////////////////////////////
		else if( buttonType == TowerData.SellUpgradeButtonType.Upgrade)
		{
			if( myTower.activateInsteadOfUpgrade)
			{
				mySprite.SetSprite( "biActivate");

				// show or hide no smoking sign
				if( !myTower.activateIsReady ||
					gameManager.powerTowerIsActive)
				{
					myNoSmokingSign.gameObject.SetActiveRecursively( true);
				}
				else
				{
					myNoSmokingSign.gameObject.SetActiveRecursively( false);
				}
			}
			
			Battery oBattery = myTower.gameObject.GetComponent< Battery>();
					
			// special battery treatment...
			if( oBattery)
			{
				myTower.sellValue = oBattery.GetCurrentSellValue();

				// turn on the spark sprite, turn off the coin sprite
				mySparkSprite.gameObject.SetActiveRecursively( true);
				myCoinSprite.gameObject.SetActiveRecursively( false);
			}
			else
			{
				// turn off the spark sprite, turn on the coin sprite
				mySparkSprite.gameObject.SetActiveRecursively( false);
				myCoinSprite.gameObject.SetActiveRecursively( true);
			}
			
			// exception on top tile
			if( myTower.upgradeToThisTowerPrefab == null)
			{
				// don't show the money text or the coin
				myPriceText.gameObject.SetActiveRecursively( false);
				
				// don't show the no smoking sign
				if( !myTower.activateInsteadOfUpgrade)
				{
					myNoSmokingSign.gameObject.SetActiveRecursively( false);
				}
				
				myCoinSprite.gameObject.SetActiveRecursively( false);
				myTextBackingSprite.gameObject.SetActiveRecursively( false);
				mySparkSprite.gameObject.SetActiveRecursively( false);
			}
			else
			{
				myPriceText.text = "" + myTower.upgradeCost;
	
				if( gameManager.numCoins >= myTower.upgradeCost)
				{
					myPriceText.color = Color.white;
					
					// hide the no smoking sign
					myNoSmokingSign.gameObject.SetActiveRecursively( false);
				}
				else
				{
					myPriceText.color = redColor;
					
					// show the no smoking sign
					myNoSmokingSign.gameObject.SetActiveRecursively( true);
				}
				
				myPriceText.Commit();
			}
		}/////////////////////////////////////
	}
	
	/// <summary>
	/// Redrawn every frame because coins or power-tower state can change while the menu is open.
	/// </summary>
	void Update()
	{
		// active power towers might change your ability to afford to upgrade it!
		UpdateAppearance();
	}

	public void SetAppearanceProgress( float percent)
	{
		// scale the tower sprite correctly
		mySprite.transform.localScale = new Vector3( percent, percent, percent);
		myNoSmokingSign.transform.localScale = new Vector3( percent, percent, percent);

		// set the alpha on the range sprite
		if( myTower && myTower.myTurret && myTower.myTurret.myRangeSprite &&
			myTower.myTurret.myRangeSprite.gameObject.active)
		{
			Color c = myTower.myTurret.myRangeSprite.color;
			// The range sprite fades along with the button scale.
			c.a = percent;
			myTower.myTurret.myRangeSprite.color = c;
		}		
	}
}

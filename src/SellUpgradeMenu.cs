using UnityEngine;

// Attached to an empty game object whose job it is now to
// destroy itself properly when it goes away, and that's it!
public class SellUpgradeMenu : MonoBehaviour
{
	public float       buttonWH;            // wants to be same as GameTile's wh
	public float       rowVertOffset;       // wants to be a bit larger than GameTile's wh
	
	public Camera	   orthoCamera;
	
	public GameObject  topButton;
	public GameObject  bottomButton;
	
	public TowerBrain	myTower;
	public GameTile		myGameTile;

	/// <summary>
	/// Shared by every menu instance, so only the first Awake pays for the scene lookup.
	/// </summary>
	static TowerData		towerData;

	public string[]		buttonIconSpriteNames;
	
	public bool			appearing;
	public bool			disappearing;	
	public float		currentProgress;
	
	public float		appearSeconds;
	public float		disappearSeconds;

	void Awake()
	{
		appearing = true;
		
		buttonIconSpriteNames = new string[(int)TowerData.SellUpgradeButtonType.numTypes];
		buttonIconSpriteNames[(int)TowerData.SellUpgradeButtonType.Sell] = "biSell";
		buttonIconSpriteNames[(int)TowerData.SellUpgradeButtonType.Upgrade] = "biUpgrade";
		buttonIconSpriteNames[(int)TowerData.SellUpgradeButtonType.Activate] = "biActivate";
		
		// fetch TowerData and store local
		if( !towerData)
		{
		 	GameObject go = GameObject.Find( "_TowerData");
			towerData = go.GetComponent< TowerData>();
		}
		
		// setup requested ortho camera
		GameObject goCam = GameObject.Find( "Main Camera");
		orthoCamera = goCam.GetComponent< Camera>();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// animate the appearance of this and all the buttons on it
		if( appearing)
		{
			// Progress runs 0 to appearSeconds while appearing, then back down to 0 over
			// disappearSeconds while disappearing, so one field serves both directions.
			currentProgress += Time.deltaTime;
			
			if( currentProgress >= appearSeconds)
			{
				// Clamped so the last broadcast sends exactly 1, leaving the buttons at full
				// scale.
				currentProgress = appearSeconds;
				
				appearing = false;
			}
			
			// broadcast to children
			float goalPercentage = currentProgress / appearSeconds;
			gameObject.BroadcastMessage( "SetAppearanceProgress", goalPercentage);
		}
		// Not an else: Hide clears appearing, so a menu closed mid-appear shrinks from its current
		// progress instead of jumping.
		if( disappearing)
		{
			currentProgress -= Time.deltaTime * appearSeconds / disappearSeconds;
			
			if( currentProgress <= 0f)
			{
				// The range sprite belongs to the tower, not this menu, so it must be turned off
				// here or it stays visible after the menu is gone.
				if( myTower && myTower.myTurret)
					myTower.myTurret.myRangeSprite.gameObject.SetActiveRecursively( false);
				
				// time to kill myself!
				DestroyObject( gameObject);
			}
			else
			{
				// broadcast to children
				float goalPercentage = currentProgress / appearSeconds;
				gameObject.BroadcastMessage( "SetAppearanceProgress", goalPercentage);
			}
		}
	}
	
	/// <summary>
	/// Buttons are parented to this menu so that BroadcastMessage and the final destroy reach them
	/// too.
	/// </summary>
	GameObject CreateButton( TowerData.SellUpgradeButtonType buttonType)
	{
		// create the button back
		GameObject button = (GameObject) Instantiate( towerData.genericSellUpgradeButtonPrefab);
		button.transform.parent = transform;
		
		SellUpgradeMenuButton suButton = button.GetComponent< SellUpgradeMenuButton>();
		suButton.buttonType = buttonType;
		suButton.myTower = myTower;
		suButton.myGameTile = myGameTile;
		
		// setup the icon
		if( (buttonType == TowerData.SellUpgradeButtonType.Upgrade) &&
			 !myTower.upgradeToThisTowerPrefab)
		{
			// A tower with no upgrade prefab is at its top tier, so it gets the max icon instead
			// of the upgrade one.
			suButton.mySprite.spriteId = suButton.mySprite.GetSpriteIdByName( "biMax");
		}
		else
		{
			string spriteName = buttonIconSpriteNames[ (int)buttonType];
			suButton.mySprite.spriteId = suButton.mySprite.GetSpriteIdByName( spriteName);
		}
		
		return button;
	}
	
	void Show()
	{
		appearing = true;

		// top
		GameObject topButton = CreateButton( TowerData.SellUpgradeButtonType.Upgrade);
		SellUpgradeMenuButton suTopButton = topButton.GetComponent< SellUpgradeMenuButton>();

		suTopButton.transform.position = transform.position;
		suTopButton.transform.Translate( 0f, 0.3f, 0f, Space.World);
		
		// replace the release handler
		rui_instantbutton3 buttHandler = suTopButton.mySprite.gameObject.GetComponent< rui_instantbutton3>();
		// The buttons call this message on release; the top button upgrades, the bottom one sells.
		buttHandler.releaseMessageName = "UpgradeTower";
		
		// special correction for towers who try to go off the top side
		if( topButton.transform.position.y > 0.6f)
		{
			Vector3 pos = topButton.transform.position;
			pos.y = 0.6f;
			if( pos.x < 0f)
				pos.x += 0.28f;
			else
				pos.x -= 0.28f;
			topButton.transform.position = pos;
		}
		
		// bottom
		GameObject bottomButton = CreateButton( TowerData.SellUpgradeButtonType.Sell);
		SellUpgradeMenuButton suBotButton = bottomButton.GetComponent< SellUpgradeMenuButton>();
		
		suBotButton.transform.position = transform.position;
		suBotButton.transform.Translate( 0f, -0.3f, 0f, Space.World);
		
		// replace the release handler
		buttHandler = suBotButton.mySprite.gameObject.GetComponent< rui_instantbutton3>();
		buttHandler.releaseMessageName = "SellTower";
		
		// special correction for towers who try to go off the bottom side
		if( bottomButton.transform.position.y < -0.85f)
		{
			Vector3 pos = bottomButton.transform.position;
			pos.y = -0.85f;
			if( pos.x < 0f)
				pos.x += 0.28f;
			else
				pos.x -= 0.28f;
			bottomButton.transform.position = pos;
		}

		// setup the turret range sprite to be showing
		if( myTower.myTurret != null)
		{
			myTower.myTurret.myRangeSprite.gameObject.SetActiveRecursively( true);
			
			// fix the Z for it
			Vector3 localPos = myTower.myTurret.myRangeSprite.gameObject.transform.localPosition;
			// Pulls the range sprite toward the camera so it draws in front of the tiles.
			localPos.z = -0.03f;
			myTower.myTurret.myRangeSprite.gameObject.transform.localPosition = localPos;
		}
		
		// set the initial state for all children
		gameObject.BroadcastMessage( "SetAppearanceProgress", 0f);
	}
	
	void Hide()
	{
		// The actual destroy happens in Update once progress reaches 0.
		disappearing = true;
		appearing = false;
	}
}

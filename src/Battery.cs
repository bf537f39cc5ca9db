using UnityEngine;

public class Battery : MonoBehaviour
{
	public float	power;  
	public float	maxPower;
	
	static 	GameManager		gameManager;	
	static TowerData		towerData;
	
	void Awake()
	{
		// fetch TowerData and store local
		if( !towerData)
		{
		 	GameObject go = GameObject.Find( "_TowerData");
			towerData = go.GetComponent< TowerData>();
		}
		
		// fetch GameManager and store locally
		if( !gameManager)
		{
		 	GameObject go = GameObject.Find( "GameManager");
			gameManager = go.GetComponent< GameManager>();
		}
		
		// store our max power
		maxPower = 15000f;
		// Starts full, so the sell value starts at 80% of the cost.
		power = 15000f;
	}
	
	void Start()
	{
		// In Start, not Awake, so the tower is already placed on its tile when power is
		// recalculated.
		gameManager.RecalcWhichTilesAreBatteryPowered();
	}
	
	void Update()
	{
	}
	
	public void KillMe()
	{
		TowerBrain oBrain = gameObject.GetComponent< TowerBrain>();

		// create poof
		GameObject poofObj = (GameObject)Instantiate( oBrain.poofPrefab);
		poofObj.transform.position = transform.position;
		poofObj.transform.localScale = transform.localScale;
		poofObj.transform.Rotate( 0f, 0f, Random.Range( 0f, 360f), Space.Self);
		poofObj.transform.Translate( 0f, 0f, -0.1f, Space.Self);

		// actually destroy it
		Destroy( gameObject);
	}
	
	public void DrainPower( float amount)
	{
		power -= amount;
		
		// Clears the tile before recalculating, so this battery no longer counts as a power
		// source.
		if( power <= 0f)
		{
			// tell our tile I'm no longer living there
			GameTile oTile = transform.parent.gameObject.GetComponent< GameTile>();
			oTile.myTowerObj = null;
			oTile.myTower = null;
			
			// recalc who is powered
			gameManager.RecalcWhichTilesAreBatteryPowered();
			
			// die!
			KillMe();
		}
		else
		{
			// animate the little progress bar above my icon
			tk2dUIProgressBar oBar = gameObject.GetComponent< tk2dUIProgressBar>();
			oBar.Value = power / maxPower;
		}
	}
	
	public int GetCurrentSellValue()
	{
		// Cost times charge times 0.8, floored: cost 100 at half charge gives 40.
		return (int)((float)towerData.towerCosts[(int)TowerType.Battery] * (power / maxPower) * 0.8f);
	}
}

using UnityEngine;

public class OilTower : MonoBehaviour
{
	static 	GameObject gameTilesGroup;
	static 	GameManager		gameManager;
	
	void Awake()
	{
		// fetch GameManager and store locally
		if( !gameManager)
		{
		 	GameObject go = GameObject.Find( "_Managers/GameManager");
			gameManager = go.GetComponent< GameManager>();
		}
		
		if( !gameTilesGroup)
			gameTilesGroup = GameObject.Find( "_Managers/GameManager/GameTilesGroup");
	}

	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Sent by the menu's activate button.
	/// </summary>
	void OnActivate()
	{
		// set the power tower
		gameManager.activePowerTowerType = TowerType.Oil;
		
		// fire effect on all my tiles
		gameTilesGroup.BroadcastMessage( "ShowOilSprite", SendMessageOptions.DontRequireReceiver);
	}
}

using UnityEngine;

/// <summary>
/// Forwards a tap to a fixed tile, as if the player had released on that tile.
/// </summary>
public class Tutorial_TapGameTile : MonoBehaviour
{
	
	
	public int tileX;
	public int tileY;
	
	GameManager gameManager;
	
	// Use this for initialization
	void Start ()
	{
		if (!gameManager)
		{
			GameObject go = GameObject.Find("GameManager");
			gameManager = go.GetComponent<GameManager>();
		}
		
		
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	void OnTap()
	{
		GameTile gameTile;
		
		gameTile = gameManager.GetGameTile(tileX,tileY);
		
	
		gameTile.SendMessage("OnRelease");
	}
	
}

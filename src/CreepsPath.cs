/*
 * Builds the road that creeps follow by walking pathDirections one cell at a time from (x, y). For
 * each new cell it picks a straight or corner road tile from the step that entered the cell and
 * the step that leaves it, and records which sides of that map tile are blocked. When a
 * GameManager exists, tiles are parented to map cells, the spawn and destination tiles are
 * registered, and pathing is recomputed. Otherwise the road is laid out as a level-select preview
 * under this object. The final cell and last direction are handed back through the ref parameters.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;

using UnityEngine;

public class CreepsPath : MonoBehaviour
{
	/// <summary>
	/// Each value is an index into roadTilePrefabs, so the inspector array must hold the prefabs in
	/// exactly this order, with the end piece last.
	/// </summary>
	private enum RoadTile
	{
		eEW = 0,
		eNE = 1,
		eNS = 2,
		eNW = 3,
		eSE = 4,
		eSW = 5,
		eEnd = 6
	}
	
	/// <summary>
	/// Start cell. The first step moves away from it before any tile is chosen, so the start cell
	/// itself never gets a road tile here.
	/// </summary>
	public int x;
	public int y;

	public GameObject[] roadTilePrefabs;
	
	/// <summary>
	/// Each entry moves the cursor one cell. eInvalid moves nowhere and pairs like a horizontal
	/// step. Init reads index 0 and the last index, so the list must not be empty.
	/// </summary>
	public List<GameTile.Direction> pathDirections;
	
	public List<GameObject> roadTiles;

	/// <summary>
	/// These are static, so every CreepsPath shares them. Each is only searched for while still
	/// null, so a lookup that failed is retried on the next Init.
	/// </summary>
	static GameManager gameManager;
	static MotherBrain_LevelSelect motherBrainLevelSelect;

	public void Init (ref int bedX, ref int bedY, ref GameTile.Direction lastDirection)
	{
		if( ! gameManager )
		{
			GameObject gameManagerGo = GameObject.Find ("GameManager");
			if( gameManagerGo )
			{
				gameManager = gameManagerGo.GetComponent<GameManager>();
			}
		}
		
		if( gameManager )
		{
			gameManager.SetSpawnTile( x, y, pathDirections[0] );
		}
		
		if( ! motherBrainLevelSelect )
		{
			GameObject motherBrainGo = GameObject.Find("_MotherBrain_LevelSelect");
			if( motherBrainGo )
			{
				motherBrainLevelSelect = motherBrainGo.GetComponent<MotherBrain_LevelSelect>();
			}
		}
		
		// Walking cursor. Each iteration moves it first, so each tile lands on the cell that the
		// current step enters.
		int pathIndexX = this.x;
		int pathIndexY = this.y;
		
		bool blockUp = false;
		bool blockDown = false;
		bool blockLeft = false;
		bool blockRight = false;
		
		roadTiles = new List<GameObject>();
		
		// Example: at start (2,3), the steps eRight, eDown move the cursor to (3,3). That cell
		// pairs eRight with eDown, giving the SW corner with up and right blocked. The cursor then
		// moves to (3,2).
		for(int i = 0; i < pathDirections.Count; i++)
		{
			if( pathDirections[i] == GameTile.Direction.eRight ) // East
			{
				pathIndexX++;
			}
			
			if( pathDirections[i] == GameTile.Direction.eLeft ) // West
			{
				pathIndexX--;
			}
			
			if( pathDirections[i] == GameTile.Direction.eUp ) // North
			{
				pathIndexY++;
			}
			
			if( pathDirections[i] == GameTile.Direction.eDown ) // South
			{
				pathIndexY--;
			}
			
			// Spawn the road tile
			GameObject roadPrefab = null;
			GameTile.Direction pathDirectionCurrent 	= pathDirections[i];
			// The last step is paired with eInvalid. Among the cases below, only the EW case
			// accepts that pairing, and only for a horizontal last step.
			GameTile.Direction pathDirectionNext 		= i < pathDirections.Count - 1 ? pathDirections[i + 1] : GameTile.Direction.eInvalid;
			
			// A horizontal road: open to the left and right, blocked above and below.
			if( (pathDirectionCurrent == GameTile.Direction.eInvalid 	&& pathDirectionNext == GameTile.Direction.eInvalid) 	||		
				(pathDirectionCurrent == GameTile.Direction.eInvalid 	&& pathDirectionNext == GameTile.Direction.eLeft)		||										
				(pathDirectionCurrent == GameTile.Direction.eLeft		&& pathDirectionNext == GameTile.Direction.eInvalid)	||										
				(pathDirectionCurrent == GameTile.Direction.eInvalid	&& pathDirectionNext == GameTile.Direction.eRight)		||										
				(pathDirectionCurrent == GameTile.Direction.eRight		&& pathDirectionNext == GameTile.Direction.eInvalid)	||										
				(pathDirectionCurrent == GameTile.Direction.eLeft		&& pathDirectionNext == GameTile.Direction.eLeft)		||										
				(pathDirectionCurrent == GameTile.Direction.eRight		&& pathDirectionNext == GameTile.Direction.eRight)
			)
			{
				roadPrefab			= this.roadTilePrefabs[(int)RoadTile.eEW];
				
				blockUp = true;
				blockDown = true;
				blockLeft = false;
				blockRight = false;
			}
			
			
			// The cases check distinct pairs, so at most one matches. A pair matching none, such
			// as a reversal, leaves roadPrefab null, and that cell gets no tile and no block
			// flags.
			if( (pathDirectionCurrent == GameTile.Direction.eRight 	&& pathDirectionNext == GameTile.Direction.eDown)	||
				(pathDirectionCurrent == GameTile.Direction.eUp 	&& pathDirectionNext == GameTile.Direction.eLeft)
			)
			{
				roadPrefab			= this.roadTilePrefabs[(int)RoadTile.eSW];
				
				blockUp = true;
				blockDown = false;
				blockLeft = false;
				blockRight = true;
			}
			
			if( (pathDirectionCurrent == GameTile.Direction.eRight 	&& pathDirectionNext == GameTile.Direction.eUp)		||
				(pathDirectionCurrent == GameTile.Direction.eDown 	&& pathDirectionNext == GameTile.Direction.eLeft)
			)
			{
				roadPrefab			= this.roadTilePrefabs[(int)RoadTile.eNW];
				
				blockUp = false;
				blockDown = true;
				blockLeft = false;
				blockRight = true;
			}
			
			if( (pathDirectionCurrent == GameTile.Direction.eDown	&& pathDirectionNext == GameTile.Direction.eRight)	||
				(pathDirectionCurrent == GameTile.Direction.eLeft 	&& pathDirectionNext == GameTile.Direction.eUp)
			)
			{
				roadPrefab			= this.roadTilePrefabs[(int)RoadTile.eNE];
				
				blockUp = false;
				blockDown = true;
				blockLeft = true;
				blockRight = false;
				
			}
			
			if( (pathDirectionCurrent == GameTile.Direction.eUp		&& pathDirectionNext == GameTile.Direction.eRight)	||
				(pathDirectionCurrent == GameTile.Direction.eLeft		&& pathDirectionNext == GameTile.Direction.eDown)
			)
			{
				roadPrefab			= this.roadTilePrefabs[(int)RoadTile.eSE];
				
				blockUp = true;
				blockDown = false;
				blockLeft = true;
				blockRight = false;
			}
			
			// A vertical run is open above and below and blocked to the left and right.
			if( (pathDirectionCurrent == GameTile.Direction.eUp 	&& pathDirectionNext == GameTile.Direction.eUp)		||									
				(pathDirectionCurrent == GameTile.Direction.eDown 	&& pathDirectionNext == GameTile.Direction.eDown)	
			)
			{
				roadPrefab			= this.roadTilePrefabs[(int)RoadTile.eNS];
				
				blockUp = false;
				blockDown = false;
				blockLeft = true;
				blockRight = true;
				
			}
			
			if( roadPrefab )
			{
				GameObject roadObj = null;
				if( motherBrainLevelSelect )
				{
					// In the level-select preview, tiles come from the preview pool instead of
					// being newly instantiated.
					roadObj = motherBrainLevelSelect.previewObjectPoolManager.PoolGet(roadPrefab);
				}
				else
				{
					roadObj					= (GameObject)GameObject.Instantiate(roadPrefab);
				}
				roadTiles.Add(roadObj);

				if( gameManager )
				{
					roadObj.transform.parent = gameManager.theMap[pathIndexX, pathIndexY].transform;
					roadObj.transform.localPosition = Vector3.zero;
					// A small z offset keeps the road tile from sharing depth with the map tile it
					// sits on.
					roadObj.transform.Translate(0,0,-0.01f);
					
					GameTile gameTile = gameManager.theMap[pathIndexX, pathIndexY].GetComponent<GameTile>();
					gameTile.myRoadTile = roadObj;
				}
				else
				{
					// Assuming the map is 12x8 tiles
					float ofsx = 12 * 0.125f * 0.5f;
					float ofsy = 8 * 0.125f * 0.5f;
					roadObj.transform.parent = this.gameObject.transform;
					roadObj.transform.localPosition = new Vector3(0.125f * pathIndexX - ofsx, 0.125f * pathIndexY - ofsy, 0);
				}
				
			
				// Check if this is a "D" end tile
				if(i == (pathDirections.Count - 1))
				{
					if( pathDirectionCurrent == GameTile.Direction.eDown ) // Coming down turn it into a D tile
					{
						blockUp = false;
						blockDown = true;
						blockLeft = true;
						blockRight = true;
					}
					
					if( pathDirectionCurrent == GameTile.Direction.eUp ) // Coming up turn it into an E tile (other D tile)
					{
						blockUp = true;
						blockDown = false;
						blockLeft = true;
						blockRight = true;
					}
					
					if( pathDirectionCurrent == GameTile.Direction.eRight ) 
					{
						blockUp = true;
						blockDown = true;
						blockLeft = false;
						blockRight = true;
												
						if( gameManager )
						{
							GameObject endTile = (GameObject)GameObject.Instantiate(this.roadTilePrefabs[(int)RoadTile.eEnd]);
							endTile.transform.parent = gameManager.theMap[pathIndexX, pathIndexY].transform;
							endTile.transform.localPosition = Vector3.zero;
							// The end piece sits a quarter unit right of the cell centre. The
							// leftward version uses a negative offset and mirrors the sprite with
							// x scale -1.
							endTile.transform.Translate(0.25f, 0, -0.01f);
							
						}
					}
					
					if( pathDirectionCurrent == GameTile.Direction.eLeft ) 
					{
						blockUp = true;
						blockDown = true;
						blockLeft = true;
						blockRight = false;
													
						if( gameManager )
						{						
							GameObject endTile = (GameObject)GameObject.Instantiate(this.roadTilePrefabs[(int)RoadTile.eEnd]);
							endTile.transform.parent = gameManager.theMap[pathIndexX, pathIndexY].transform;
							endTile.transform.localPosition = Vector3.zero;
							endTile.transform.Translate(-0.25f, 0, -0.01f);
							endTile.transform.localScale = new Vector3(-1,1,1);
						}
					}
				}
				
				// The flags are written after the end-cell override, so the last tile gets its
				// closed-off sides.
				if( gameManager )
				{
					GameTile gameTile 	= gameManager.theMap[pathIndexX, pathIndexY].GetComponent<GameTile>();
					gameTile.blockUp 	= blockUp;
					gameTile.blockDown 	= blockDown;
					gameTile.blockLeft 	= blockLeft;
					gameTile.blockRight = blockRight;
				}
			} // END CHECK ROAD PREFAB
		} // END FOR
		
		// The destination is the cell reached by the last step. Pathing is recomputed only after
		// every tile's block flags have been set.
		if( gameManager )
		{
			gameManager.SetDestTile(pathIndexX, pathIndexY, pathDirections[pathDirections.Count - 1] );
			gameManager.CalculatePathing();
		}
		
		bedX = pathIndexX;
		bedY = pathIndexY;
		lastDirection = pathDirections[pathDirections.Count - 1];
    }
	
	// Update is called once per frame
	void Update ()
	{
	}	
}

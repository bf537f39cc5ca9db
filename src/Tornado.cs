/*
 * Moves a tornado between grid tiles by device tilt. tile1 is the current tile and tile2 is the
 * neighbour being travelled to, with -1 meaning no move is in progress. Update chooses an
 * unblocked neighbour from the tilt signs, slides along that one axis, and calls ArriveAt once the
 * position passes both tile centres. RespawnAt restores a saved mid-move state, and touching
 * creeps are attached under a hook child.
 */
using UnityEngine;

public class Tornado : MonoBehaviour {

    public AudioSource mySoundLoop;
    
    public float speedScale;
    public int tile1_X;
    public int tile1_Y;
    GameTile gameTile1;
    public int tile2_X;
    public int tile2_Y;
    GameTile gameTile2;
    GameManager gameManager;
    public float nextStunTime;

    /// <summary>
    /// Snaps the tornado to the tile's centre, including its z, and clears tile2, so the next
    /// Update picks a fresh direction.
    /// </summary>
    public void ArriveAt( int tileX, int tileY ) {        
        tile1_X = tileX;
        tile1_Y = tileY;
        tile2_X = -1;
        tile2_Y = -1;
        
        gameTile1 = gameManager.theMap[tile1_X,tile1_Y].GetComponent<GameTile>();
        gameTile2 = null;
        
        transform.position = gameTile1.transform.position;
    }
    
    /// <summary>
    /// A negative tile2X restores a tornado standing still; otherwise the explicit position lets it
    /// resume part-way between two tiles.
    /// </summary>
    public void RespawnAt( int tile1X, int tile1Y, int tile2X, int tile2Y, float x, float y, float z ) {
        tile1_X = tile1X;
        tile1_Y = tile1Y;
        tile2_X = tile2X;
        tile2_Y = tile2Y;
        
        gameTile1 = gameManager.theMap[tile1_X,tile1_Y].GetComponent<GameTile>();
        if( tile2_X >= 0 ) {
            gameTile2 = gameManager.theMap[tile2_X,tile2_Y].GetComponent<GameTile>();
        }
        else {
            gameTile2 = null;
        }
        
        transform.position = new Vector3( x,y,z );
    }
    
    void Awake() {
    	GameObject gameManagerObj = GameObject.Find( "GameManager" );
    	gameManager = gameManagerObj.GetComponent<GameManager>();
    	
    	nextStunTime = 0.01f;
    }
    
    void Start() {
        if( SoundManager.IsSFXEnabled() ) {
            mySoundLoop.Play();
        }
    }
    
    // Update is called once per frame
    void Update() {
    	
    	float moveX = Input.acceleration.x;
    	float moveY = Input.acceleration.y;
    	
    	// Only the first passing test is used, in the order right, left, up, down. For example,
    	// tilting right into a blocked right side while tilting up moves up.
    	if( tile2_X < 0 ) {
    	    if( moveX > 0 && ! gameTile1.blockRight ) {
    	        tile2_X = tile1_X + 1;
    	        tile2_Y = tile1_Y;
    	    }
    	    else if( moveX < 0 && ! gameTile1.blockLeft ) {
    	        tile2_X = tile1_X - 1;
    	        tile2_Y = tile1_Y;
    	    }
    	    else if( moveY > 0 && ! gameTile1.blockUp ) {
    	        tile2_X = tile1_X;
    	        tile2_Y = tile1_Y + 1;
    	    }
    	    else if( moveY < 0 && ! gameTile1.blockDown ) {
    	        tile2_X = tile1_X;
    	        tile2_Y = tile1_Y - 1;
    	    }
    	    
    	    if( tile2_X >= 0 ) {
                gameTile2 = gameManager.theMap[tile2_X,tile2_Y].GetComponent<GameTile>();
    	    }
    	}
    	
    	// If every tilted direction is blocked or there is no tilt, the tornado stays where it is.
    	if( tile2_X < 0 ) {
    	    return;
    	}
    	
    	// Horizontal move: y is locked to tile1's row and z is fixed at -0.3. Tilting back the
    	// other way reverses along the same line, and perpendicular tilt is ignored until arrival.
    	if( tile1_Y == tile2_Y ) {
    	    Vector3 newPos = new Vector3( transform.position.x, gameTile1.transform.position.y, -0.3f );

    	    newPos.x += speedScale * moveX * Time2.deltaTime;
    	    transform.position = newPos;

    	    // Arrival happens only past both centres, and the tile with the larger x becomes
    	    // current. With tile1 at x 0 and tile2 at 0.25, reaching 0.26 snaps to tile2, while
    	    // falling below 0 returns to tile1.
    	    if( newPos.x > gameTile1.transform.position.x ) {
        	    if( newPos.x > gameTile2.transform.position.x ) {
        	        if( tile1_X > tile2_X ) {
                        ArriveAt( tile1_X, tile1_Y );
                    }
                    else {
                        ArriveAt( tile2_X, tile2_Y );
                    }
        	    }
    	    }
    	    else if( newPos.x < gameTile1.transform.position.x ) {
        	    if( newPos.x < gameTile2.transform.position.x ) {
        	        if( tile1_X < tile2_X ) {
                        ArriveAt( tile1_X, tile1_Y );
                    }
                    else {
                        ArriveAt( tile2_X, tile2_Y );
                    }
        	    }
    	    }
    	    
    	    return;
    	}
    	// The vertical move mirrors the horizontal one, with x locked to tile1's column.
    	if( tile1_X == tile2_X ) {
            Vector3 newPos = new Vector3( gameTile1.transform.position.x, transform.position.y, -0.3f );
    	    
    	    newPos.y += speedScale * moveY * Time2.deltaTime;
    	    transform.position = newPos;
    	        
    	    if( newPos.y > gameTile1.transform.position.y ) {
        	    if( newPos.y > gameTile2.transform.position.y ) {
        	        if( tile1_Y > tile2_Y ) {
                        ArriveAt( tile1_X, tile1_Y );
                    }
                    else {
                        ArriveAt( tile2_X, tile2_Y );
                    }
        	    }
    	    }
    	    else if( newPos.y < gameTile1.transform.position.y ) {
        	    if( newPos.y < gameTile2.transform.position.y ) {
        	        if( tile1_Y < tile2_Y ) {
                        ArriveAt( tile1_X, tile1_Y );
                    }
                    else {
                        ArriveAt( tile2_X, tile2_Y );
                    }
        	    }
    	    }
    	    
    	    return;
    	}
    }
    
    /// <summary>
    /// Forwarding every overlap frame catches creeps that were already inside the trigger; the
    /// isRidingTornado flag ensures each creep is hooked once.
    /// </summary>
    void OnTriggerStay( Collider other ) {
        OnTriggerEnter( other );
    }
    
    void OnTriggerEnter( Collider other ) {
        Creep guy = other.GetComponent<Creep>();
        if( guy && ! guy.isRidingTornado ) {
            // The hook becomes a child at the tornado's centre and the creep a child of the hook
            // at its origin, so the creep is carried along with the tornado.
            GameObject hook = (GameObject)Instantiate( gameManager.creepHookPrefab );
            CreepHook hookScript = hook.GetComponent<CreepHook>();
            hookScript.transform.parent = transform;
            hookScript.transform.localPosition = Vector3.zero;
            
            guy.isRidingTornado = true;
            guy.transform.parent = hookScript.transform;
            guy.transform.localPosition = new Vector3( 0,0,0 );
        }
    }
}

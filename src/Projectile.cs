/*
 * Moves a shot each frame, either steering toward a target object or flying straight along its
 * starting heading, and removes it by returning it to its pool or destroying it. PoolGet resets
 * per-shot state, and Awake runs it for instances that have no pool. Update drops inactive
 * targets, counts down the arming delay, asks GetNewTarget for a replacement when allowed, turns
 * with FaceTarget, steps forward and then checks screen bounds. All instances share one static
 * GameManager, whose currentDoodadTarget is tried before any creep when a new target is picked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile : MonoBehaviour {

    public TowerType towerType;
    public int towerLevel;
    public GameObject mySpriteAnim;
    public GameObject mySpriteAnim2;
    public GameObject targetObj;
    public float speedPerSecond;
    public float stunTime;
    public float splashStunTime;
    public float damage;
    public float splashDamage;
    public float damageMult;
    public float splashRange;
    public float slowAmount;
    public bool canAcquireNewTargets;
    public bool doesNotTrackTarget;
    public bool canNotBeBlocked;
    public float acquireRange;
    public float maxTurnRate;
    public GameObject splatPrefab;
    public GameObject splatbPrefab;
    public bool explodesOnImpact;
    public bool spawnOnImpact;
    public GameObject spawnPrefab;
    public float timeToArm;
    public bool isBlast;
    public List<int> creepsAlreadyHit;
    public List<int> doodadsAlreadyHit;
    public bool alreadyHitTheDoor;
    /// <summary>
    /// Static, so the lookup in PoolGet runs once and every projectile reuses the result.
    /// </summary>
    static GameManager gameManager;
    public AudioClip softImpactSound;
    public AudioClip hardImpactSound;
    public bool isDead;
    public GameObjectPool myPool;

    void PoolGet( GameObjectPool owningPool ) {

        // Movement always translates along local x (transform.right), so resetting the rotation
        // points a reused shot along world +x until FaceTarget turns it.
        this.transform.rotation = Quaternion.identity;
            
        myPool = owningPool;
        
        isDead = false;

        // find the GameManager
        if( !gameManager ) {
            // An object must exist at this path; if Find returns null, the GetComponent call on it
            // throws.
            var gameManagerObj = GameObject.Find( "_Managers/GameManager" );
            gameManager = gameManagerObj.GetComponent<GameManager>();
        }
    
        damageMult = 1f;
        if( mySpriteAnim2 ) {
            mySpriteAnim2.gameObject.SetActiveRecursively( false );
        }
    
        if( doesNotTrackTarget ) {
            // A fresh list per shot keeps hits recorded during an earlier use of a pooled instance
            // from carrying over.
            creepsAlreadyHit = new List<int>();
            FaceTarget();
        }
        // Blasts and shots that can't be blocked also track doodads already hit, fresh for each shot.
        if( isBlast || canNotBeBlocked ) {
            doodadsAlreadyHit = new List<int>();
        }
        alreadyHitTheDoor = false;
    
        if( damageMult > 1f && mySpriteAnim2 ) {
            mySpriteAnim.SetActiveRecursively( false );
            mySpriteAnim2.SetActiveRecursively( true );
        }
    
    }

    /// <summary>
    /// An instance with no pool still needs the same reset, so Awake runs PoolGet with a null pool;
    /// myPool then stays null and removal later destroys the object instead of pooling it.
    /// </summary>
    void Awake() {
    
        // if this projectile was not placed into the scene from a pool
        if( myPool == null ) {
        
            // call PoolGet() instead.
            PoolGet( null );
            
        }
    
    }
    
    /// <summary>
    /// Gets the unsigned angle between the heading and the target direction, then takes the sign
    /// from which side of the heading the target lies on (the dot with transform.up). For example,
    /// a target 90 degrees off with maxTurnRate 180 and a 0.1 s frame turns only 18 degrees this
    /// frame.
    /// </summary>
    void FaceTarget() {
        
        if( doesNotTrackTarget )
            return;
        
        // turn to face target
        var targetCreep = targetObj.GetComponent<Creep>();
        // Creeps are aimed at their sprite centre; any other target, such as a doodad, at its
        // transform position.
        var targetPos = targetCreep ? 
            targetCreep.GetSpriteCenter() : 
                targetObj.transform.position;
        var targetDir = targetPos - transform.position;
        // Depth is dropped so that only the 2D bearing affects the angle.
        targetDir.z = 0f;
        float deltaAngleInDegrees = Vector3.Angle( targetDir, transform.right );

        // A dot of exactly zero maps to -1, so a target directly behind is turned toward
        // clockwise.
        float clockwiseness = Vector3.Dot( transform.up, targetDir );

        clockwiseness = clockwiseness > 0 ? 1 : -1;

        float angleToTurn = deltaAngleInDegrees * clockwiseness;

        // With maxTurnRate zero or less there is no clamp, and the shot snaps straight onto the
        // target each frame.
        if( maxTurnRate > 0f ) { // if we are NOT a spinning projectile

            // limit amount of turning per second
            if( angleToTurn > maxTurnRate * Time2.deltaTime ) {
                angleToTurn = maxTurnRate * Time2.deltaTime;
            }
            if( angleToTurn < -maxTurnRate * Time2.deltaTime ) {
                angleToTurn = -maxTurnRate * Time2.deltaTime;
            }
        }
        transform.Rotate( transform.forward, angleToTurn, Space.World );
    }

    // Update is called once per frame
    void Update() {
        
        // A deactivated target counts as lost, which sends a tracking shot into the
        // reacquire-or-remove branch below.
        if( targetObj != null ) {
            if( ! targetObj.activeSelf ) {
                targetObj = null;
            }
        }
        // The shared doodad target is cleared on the GameManager itself, so every projectile stops
        // preferring it.
        if( gameManager.currentDoodadTarget != null ) {
            if( ! gameManager.currentDoodadTarget.activeSelf ) {
                gameManager.currentDoodadTarget = null;
            }
        }
        
        // Clamped at zero; while it is positive, GetNewTarget returns without choosing anything.
        if( timeToArm > 0f ) {
            timeToArm -= Time2.deltaTime;
            if( timeToArm < 0f ) {
                timeToArm = 0f;
            }
        }
    
        if( doesNotTrackTarget == false ) {
        
            if( ! targetObj ) {
                if( canAcquireNewTargets ) {
                    // A target found here is only chased from the next frame, because this branch
                    // returns either way; the bounds check below is also skipped on these frames.
                    GetNewTarget();
                    if( !targetObj ) {
                        // With no target in range, the shot circles at maxTurnRate while moving
                        // forward and searching.
                        transform.Rotate( transform.forward, maxTurnRate * Time2.deltaTime, Space.World );
                        transform.Translate( speedPerSecond * Time2.deltaTime, 0, 0, Space.Self );
                    }
                }
                else {
                    // just destroy self
                    if( myPool ) {
                        myPool.Put( gameObject );
                    }
                    else {
                        DestroyObject( gameObject );
                    }
                }
                return;
            }
        }        
        
        if( doesNotTrackTarget == false )
            FaceTarget();
            
        if( doesNotTrackTarget == false ) {
            // check distance to see if we should impact
            var targetCreep = targetObj.GetComponent<Creep>();
            var targetPos = targetCreep ? 
                targetCreep.GetSpriteCenter() : 
                    targetObj.transform.position;
            var targetDir = targetPos - transform.position;
            // The step is capped at the distance to the target's edge so the shot stops there. For
            // example, at speed 2 and a 0.05 s frame the step is 0.1, but at 0.2 from the centre
            // it moves only 0.075.
            float d = targetDir.magnitude - 0.125f; // account for target's radius
            float speedThisFrame = speedPerSecond * Time2.deltaTime;
            speedThisFrame = Mathf.Min( d, speedThisFrame ); // prevent overshooting target
            transform.Translate( speedThisFrame, 0, 0, Space.Self );
        }
        else {
            // A non-tracking shot keeps the heading it was given and moves straight.
            transform.Translate( speedPerSecond * Time2.deltaTime, 0, 0, Space.Self );
        }

        // if we are off-camera
        if( transform.position.y > 1.5f ||
            transform.position.y < -1.5f ||
            transform.position.x > 1.9f ||
            transform.position.x < -1.9f ) {

            // just destroy self
            if( myPool ) {
                myPool.Put( gameObject );
            }
            else {
                DestroyObject( gameObject );
            }
        }
    }
    
    /// <summary>
    /// Picks the prioritized doodad if its edge is within acquireRange, otherwise the in-range
    /// creep with the lowest ID. Distance is measured to the edge, using a radius of 0.125 times
    /// the x scale. For example, a scale of 2 gives a radius of 0.25, so a centre 0.9 away counts
    /// as 0.65 and is taken when acquireRange is 0.7.
    /// </summary>
    void GetNewTarget() {
    
        if( timeToArm > 0f )
            return;
        // first, see if we should choose a prioritized doodad

        if( gameManager.currentDoodadTarget ) {
            var targetRadius = Mathf.Abs( gameManager.currentDoodadTarget.transform.localScale.x * 0.125f );
            var targetDir = gameManager.currentDoodadTarget.transform.position - transform.position;
            targetDir.z = 0f;
            var distToTarget = targetDir.magnitude - targetRadius;
        
            if( distToTarget <= acquireRange ) {
                targetObj = gameManager.currentDoodadTarget;
                return;
            }
        }
        
        // if that doesn't happen, prioritize creeps in some way
        Creep bestGuy = null;
        
        // Scans every object tagged Creep on each call; tagged objects without a Creep component
        // are skipped.
        foreach( GameObject guy in GameObject.FindGameObjectsWithTag( "Creep" ) ) {
            var thisGuy = guy.GetComponent<Creep>();
            if( !thisGuy )
                continue;
                
            var targetRadius = Mathf.Abs( thisGuy.transform.localScale.x * 0.125f );
            var targetDir = thisGuy.GetSpriteCenter() - transform.position;
            targetDir.z = 0f;
            var distToTarget = targetDir.magnitude - targetRadius;
            if( distToTarget > acquireRange ) {
                continue;
            }
            
            // if target within range,
            if( !bestGuy ) { // if we don't yet have any good guy
                // this is the best guy
                bestGuy = thisGuy;
            }
            else if( thisGuy.ID < bestGuy.ID ) {
                // this guy is better
                bestGuy = thisGuy;
            }
        }
        // If nothing is in range, targetObj stays null and the caller keeps circling.
        if( bestGuy ) {
            targetObj = bestGuy.gameObject;
        }
    }
    
    // when we hit a collider
    void OnTriggerEnter( Collider other ) {
    }
}

/*
 * Counts down each frame. During the last 3.05 s before a rub it plays the rub animation, and at
 * zero it resets the timer, returns to idle and spawns a spark at the sprite's position.
 */
using UnityEngine;

public class Sweater : MonoBehaviour {

    public tk2dSpriteAnimator mySpriteAnim;
    public string idleAnim;
    public string rubAnim;
    public float secondsBetweenRubs;
    public float secondsUntilNextRub;
    public GameObject sparkPrefab;
    
    void Awake () {
        mySpriteAnim.Play( idleAnim );
        secondsUntilNextRub = secondsBetweenRubs;
    }

    // Update is called once per frame
    void Update () {
    
        secondsUntilNextRub -= Time2.deltaTime;
        
        // start rub 3.05 seconds before desired rub
        if( secondsUntilNextRub <= 3.05f ) {
            mySpriteAnim.Play( rubAnim );
        }
        
        if( secondsUntilNextRub <= 0f ) {
            // Resetting before spawning the spark means exactly one spark per period.
            secondsUntilNextRub = secondsBetweenRubs;
            mySpriteAnim.Play( idleAnim );

            Instantiate( sparkPrefab, mySpriteAnim.transform.position, Quaternion.identity );
        }
    }
}

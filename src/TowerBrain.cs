/*
 * Counts each tower in GameManager.numTowersBuilt by type and spawns a poof on Awake. Power
 * towers, flagged by activateInsteadOfUpgrade, start fully charged and ready. Update recharges
 * them while inactive and drives the progress bar. OnActivate empties the charge, hands the timing
 * values to the GameManager and broadcasts ShowSuperTimerBar to the backdrops, and
 * DeactivateAllPowerTowers clears isActive so recharging resumes.
 */
using UnityEngine;

public class TowerBrain : MonoBehaviour {

    public TowerType towerType;
    public int towerLevel;
    
    public int upgradeCost;
    public GameObject upgradeToThisTowerPrefab;
    public int sellValue;
    public TowerTurret myTurret;
    public GameObject poofPrefab;
    
    public bool activateInsteadOfUpgrade; // power tower stuff
    public float rechargeSpeedPerSecond;
    public bool activateIsReady;
    public float currentChargePercentage; // how much charge till fully charged
    public bool isActive;
    public float maxActiveTime;
    
    public tk2dUIProgressBar frontSprite;
    public GameObject readySprite;
    
    static GameManager gameManager;

    void Awake () {
        // find the GameManager
        if( !gameManager ) {
            GameObject gameManagerObj = GameObject.Find( "GameManager" );
            gameManager = gameManagerObj.GetComponent<GameManager>();
        }
        // Counting happens in Awake, so every instantiated tower of this type adds one.
        gameManager.numTowersBuilt[(int)towerType]++;
        
        if( activateInsteadOfUpgrade ) {
            isActive = false;
            activateIsReady = true;
            currentChargePercentage = 1.0f;
            readySprite.SetActiveRecursively( true );
        }
    
        GameObject poof = (GameObject)Object.Instantiate( poofPrefab );
        poof.transform.position = transform.position;
        poof.transform.localScale = transform.localScale;
        poof.transform.Rotate( 0,0, Random.Range( 0f, 360f ), Space.World );
        poof.transform.Translate( 0, 0, -0.1f, Space.World );
        poof.transform.parent = transform;
    }

    // Update is called once per frame
    void Update () {
    
        if( activateInsteadOfUpgrade && !isActive ) {
            // Charge grows linearly; a rechargeSpeedPerSecond of 0.02 takes 50 s from empty to
            // ready.
            currentChargePercentage += rechargeSpeedPerSecond * Time2.deltaTime;
            if( currentChargePercentage >= 1f ) {
                activateIsReady = true;
                readySprite.SetActiveRecursively( true );
            }
        }
        
        if( activateInsteadOfUpgrade ) {
            // The bar is set every frame, including while active, when it shows the zero set by
            // OnActivate.
            frontSprite.Value = currentChargePercentage;
        }
    }
    
    void OnActivate() {
    
        readySprite.SetActiveRecursively( false );
        currentChargePercentage = 0f;
        frontSprite.Value = currentChargePercentage;
        activateIsReady = false;
    
        isActive = true;
        // The GameManager receives this tower's rates, and maxActiveTime also seeds the remaining
        // time, so the timer starts full.
        gameManager.rechargeSpeedPerSecond = rechargeSpeedPerSecond;
    
        gameManager.maxActiveTime = maxActiveTime;
        gameManager.activeTimeRemaining = maxActiveTime;
        gameManager.powerTowerIsActive = true;
        gameManager.backdropsGroup.BroadcastMessage( "ShowSuperTimerBar", this );
    }
    
    void DeactivateAllPowerTowers() {
        isActive = false;
    }
}

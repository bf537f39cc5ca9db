using UnityEngine;

/// <summary>
/// Counts toward the PiggyBank build count when it wakes, as though another PiggyBank had been
/// built.
/// </summary>
public class SmashedPig : MonoBehaviour {

    static GameManager gameManager;
    
    void Awake () {
        // find the GameManager
        if( !gameManager ) {
            GameObject gameManagerObj = GameObject.Find( "GameManager" );
            gameManager = gameManagerObj.GetComponent<GameManager>();
        }
        
        // Index must be within numTowersBuilt.
        gameManager.numTowersBuilt[(int)TowerType.PiggyBank]++;
    }

    // Use this for initialization
    void Start() {
    
    }
    
    // Update is called once per frame
    void Update() {
    
    }
    
}

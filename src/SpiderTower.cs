/*
 * When activated, marks Spider as the GameManager's active power tower, spawns a white poof
 * attached to the tower and spawns the spider prefab at the tower's position. The new spider is
 * stored on the GameManager, replacing any earlier reference. Awake must run first so that the
 * static GameManager lookup is cached.
 */
using UnityEngine;

public class SpiderTower : MonoBehaviour {
    
    public GameObject SpiderPrefab;
    static GameManager gameManager;
    
    void Awake () {
        // find the GameManager
        if( !gameManager ) {
            GameObject gameManagerObj = GameObject.Find( "_Managers/GameManager" );
            gameManager = gameManagerObj.GetComponent<GameManager>();
        }
    }
    
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
    
    void OnActivate() {
        
        gameManager.activePowerTowerType = TowerType.Spider;
        GameObject poof = (GameObject)Object.Instantiate( gameManager.poofWhitePrefab );
        poof.transform.position = transform.position;
        poof.transform.localScale = transform.localScale * 1.5f;
        poof.transform.Rotate( 0,0, Random.Range( 0f, 360f ), Space.World );
        // A negative z pulls the poof toward the viewer so it draws over the tower.
        poof.transform.Translate( 0, 0, -0.65f, Space.World );
        poof.transform.parent = transform;
        
        gameManager.mySpider = (GameObject)Object.Instantiate( SpiderPrefab );
        gameManager.mySpider.transform.position = transform.position;
        // Offsets the spider slightly in z from the tower so they do not share a depth.
        gameManager.mySpider.transform.Translate( 0, 0, -0.1f );
        gameManager.mySpider.transform.localScale = Vector3.one;
    }
}

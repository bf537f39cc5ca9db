/*
 * When activated, sets the whirlwind as GameManager's active power tower. It plays a white poof
 * effect parented to the tower, then spawns a tornado and sends it to GameManager's destination
 * tile. The tornado is stored in GameManager.mySpider. GameManager is cached in a static field
 * shared by all instances.
 */
using System;
using UnityEngine;

public class WhirlwindTower : MonoBehaviour
{
	
	public GameObject TornadoPrefab;
	
	static GameManager gameManager;

	void Awake()
	{	
		if (!gameManager)
		{
			GameObject go = GameObject.Find("_Managers/GameManager");
			gameManager = go.GetComponent<GameManager>();
		}
	}
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	void OnActivate()
	{
		gameManager.activePowerTowerType = TowerType.Whirlwind;
		
        GameObject poofObj = (GameObject)Instantiate(gameManager.poofWhitePrefab);
        poofObj.transform.position = transform.position;
        poofObj.transform.localScale = this.transform.localScale * 1.5f;
        poofObj.transform.Rotate(0, 0, UnityEngine.Random.Range(0f, 360f));
        poofObj.transform.Translate(0, 0, -0.65f);
        poofObj.transform.parent = transform;
        
		gameManager.mySpider = (GameObject) Instantiate(TornadoPrefab);
		gameManager.mySpider.transform.localScale = Vector3.one;

        gameManager.mySpider.GetComponent<Tornado>().ArriveAt(gameManager.Dest_i, gameManager.Dest_j);
	}
}

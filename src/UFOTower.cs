using System;
using UnityEngine;

/// <summary>
/// Power tower: on activation it records itself as the active power tower and spawns the spider at
/// its own position.
/// </summary>
public class UFOTower : MonoBehaviour
{
	
	public GameObject SpiderPrefab;
	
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
		gameManager.activePowerTowerType = TowerType.UFO;
		
        GameObject poofObj = (GameObject)Instantiate(gameManager.poofWhitePrefab);
        poofObj.transform.position = transform.position;
        // The poof is parented after it is positioned, so it follows the tower from then on.
        poofObj.transform.localScale = this.transform.localScale * 1.5f;
        poofObj.transform.Rotate(0, 0, UnityEngine.Random.Range(0f, 360f));
        poofObj.transform.Translate(0, 0, -0.65f);
        poofObj.transform.parent = transform;
        
		gameManager.mySpider = (GameObject) Instantiate(SpiderPrefab);
		gameManager.mySpider.transform.position = transform.position;
		gameManager.mySpider.transform.Translate(0, 0, -0.1f); // move it up on top (100% same as road) but still below road transition
		gameManager.mySpider.transform.localScale = Vector3.one;
	}
}

/*
 * One build button, showing a tower icon, its price, a coin or spark icon and a sign that appears
 * when the player can't afford it, all refreshed every frame. BuildTower checks the cost again,
 * sends BuildTowerNormally to the menu's parent and Hide to the menu. SetAppearanceProgress,
 * broadcast by the menu, scales and spins the icon and sign as the menu fades.
 */
using UnityEngine;

public class BuildMenuButton : MonoBehaviour
{
	public TowerType towerType;
	
	public tk2dTextMesh myPriceText;
	public tk2dSprite myNoSmokingSign;
	public tk2dSprite mySprite;
	public tk2dSprite myCoinSprite;
	public tk2dSprite mySparkSprite;
	public tk2dSprite myTextBackingSprite;
	
	/// <summary>
	/// Z spin in degrees at progress 0, set per slot by the menu; it unwinds to 0 at progress 1.
	/// </summary>
	public float appearanceRotation;
	
	private static TowerData towerData;
	private static GameManager gameManager;

	// Use this for initialization
	void Awake ()
	{
		// Awake runs during Instantiate, so this default is replaced when the menu sets towerType
		// right afterwards.
		towerType = TowerType.Blaster;
		
		if(!towerData)
		{
			GameObject tempGO = GameObject.Find("_TowerData");
			towerData = tempGO.GetComponent<TowerData>();
		}
		
		if(!gameManager)
		{
			GameObject tempGO = GameObject.Find("_Managers/GameManager");
			gameManager = tempGO.GetComponent<GameManager>();
		}
		
		// Both currency icons start hidden; UpdateAppearance shows the one that matches the cost
		// type.
		myCoinSprite.gameObject.SetActive(false);
		mySparkSprite.gameObject.SetActive(false);
	}
	
	void BuildTower()
	{
		if(towerType == TowerType.None)
		{
			// nothing to build doesn't build anything
			return;
		}
		
		// A cost is paid in sparks or in coins depending on towerCostIsSparks, and the matching
		// balance must reach the cost; && binds tighter than ||.
		if(towerData.towerCostIsSparks[(int)towerType] && gameManager.numSparks >= towerData.towerCosts[(int)towerType] ||
		   !towerData.towerCostIsSparks[(int)towerType] && gameManager.numCoins >= towerData.towerCosts[(int)towerType])
		{
			// The button's parent is the menu and the menu's parent takes the build request; no
			// balance is deducted here.
			transform.parent.parent.gameObject.SendMessage("BuildTowerNormally", towerType);
			transform.parent.gameObject.SendMessage("Hide");
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void UpdateAppearance()
	{
		int thisTowerCost = towerData.towerCosts[(int)towerType];
		
		bool canBuildTheThing =
			towerData.towerCostIsSparks[(int)towerType] && gameManager.numSparks >= thisTowerCost ||
			!towerData.towerCostIsSparks[(int)towerType] && gameManager.numCoins >= thisTowerCost;
		
		myPriceText.text = string.Empty + thisTowerCost;
		if(canBuildTheThing)
		{
			myPriceText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			myNoSmokingSign.gameObject.SetActiveRecursively(false);
		}
		else
		{
			myPriceText.color = new Color(1.0f, 0.3f, 0.3f, 1.0f);
			myNoSmokingSign.gameObject.SetActiveRecursively(true);
		}
		
		if(towerData.towerCostIsSparks[(int)towerType])
		{
			mySparkSprite.gameObject.SetActive(true);
			myCoinSprite.gameObject.SetActive(false);
		}
		else
		{
			mySparkSprite.gameObject.SetActive(false);
			myCoinSprite.gameObject.SetActive(true);
		}
		
		myPriceText.Commit();
		
		// This runs last, so a None button hides everything but its icon even after the branches
		// above have shown parts.
		if(towerType == TowerType.None)
		{
			myPriceText.gameObject.SetActive(false);
			myNoSmokingSign.gameObject.SetActive(false);
			myCoinSprite.gameObject.SetActive(false);
			myTextBackingSprite.gameObject.SetActive(false);
			mySparkSprite.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateAppearance();
	}
	
	public void SetAppearanceProgress(float percent)
	{
		mySprite.transform.localScale = new Vector3(percent, percent, percent);
		myNoSmokingSign.transform.localScale = new Vector3(percent, percent, percent);
		
		// Example: appearanceRotation 30 at progress 0.5 gives 15 degrees. Resetting to identity
		// first makes the angle absolute rather than added to last frame's.
		float currentRotation = (1.0f - percent) * appearanceRotation;
		
		mySprite.transform.rotation = Quaternion.identity;
		mySprite.transform.Rotate(0.0f, 0.0f, currentRotation);
		
		myNoSmokingSign.transform.rotation = Quaternion.identity;
		myNoSmokingSign.transform.Rotate(0.0f, 0.0f, currentRotation);
	}
}

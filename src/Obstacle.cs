using UnityEngine;

/// <summary>
/// A doodad on the map, or the door the creeps come out of. Projectiles and beams wear its health
/// down; at zero it explodes. A doodad leaves a scorch and frees its tiles (a present gives its
/// tower, sparksValue gives sparks); the door can only be broken in doorbuster levels, and breaking
/// it wins the level.
/// </summary>
public class Obstacle : MonoBehaviour
{
	public float health;
	public float maxHP;
	
	public int myGameTileID;
	public DoodadType doodadType;
	
	public bool isSweaterPresent;
	public bool isTheDoor;
	public bool notTargetable;
	public bool isLarge;
	public bool doesntCountAsDoodad;
	
	public int sparksValue;
	
	private bool isDead;
	private HealthBar myHealthBar;
	
	static GameManager gameManager;
	
	void Awake()
	{
		if (!gameManager)
		{
			GameObject go = GameObject.Find("_Managers/GameManager");
			gameManager = go.GetComponent<GameManager>();
		}
	}
	
	// the door: full health at the level's door HP
	public void SetHealth(int newHealth)
	{
		health = newHealth;
		maxHP = newHealth;
	}
	
	// Plates can't be hurt, nor the door outside doorbuster levels.
	bool CanBeHurt()
	{
		if (isDead || notTargetable)
		{
			return false;
		}
		return !isTheDoor || gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
	}
	
	public void ApplyBeamDamage(float damageAmount, bool isPoweredUp)
	{
		if (!CanBeHurt())
		{
			return;
		}
		
		health -= damageAmount;
		ShowHealth();
		if (health <= 0)
		{
			KillMeNow();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Projectile proj = other.gameObject.GetComponent<Projectile>();
		if (!proj || proj.isDead || !CanBeHurt())
		{
			return;
		}
		
		// a tracking projectile only hits what it was aimed at
		if (!proj.doesNotTrackTarget && proj.targetObj != this.gameObject)
		{
			return;
		}
		
		if (proj.isBlast || (proj.doesNotTrackTarget && proj.canNotBeBlocked))
		{
			// a blast, or a straight shot that can't be blocked, goes on, hitting each doodad and
			// the door once
			if (isTheDoor ? proj.alreadyHitTheDoor : proj.doodadsAlreadyHit.Contains(myGameTileID))
			{
				return;
			}
			if (isTheDoor)
			{
				proj.alreadyHitTheDoor = true;
			}
			else
			{
				proj.doodadsAlreadyHit.Add(myGameTileID);
			}
		}
		else
		{
			// any other shot ends here
			proj.isDead = true;
			if (proj.myPool != null)
			{
				proj.myPool.Put(proj.gameObject);
			}
			else
			{
				DestroyObject(proj.gameObject);
			}
		}
		
		SoundManager.PlayOneShot(proj.hardImpactSound, 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,
		                         null /*onCompleteDelegate*/, 0.12f /*pitchDeviance*/);
		
		// the direct hit and its splash both land on the obstacle
		health -= (proj.damage + proj.splashDamage) * proj.damageMult;
		ShowHealth();
		if (health <= 0)
		{
			KillMeNow();
		}
	}
	
	// the creeps' health bar, over the doodad while it is being hit
	void ShowHealth()
	{
		if (!myHealthBar)
		{
			GameObject bar = (GameObject)Instantiate(gameManager.healthBarPrefab);
			bar.transform.parent = transform;
			bar.transform.localPosition = new Vector3(0f, 0.15f, -0.04f);
			myHealthBar = bar.GetComponent<HealthBar>();
		}
		myHealthBar.SetPercent(health / maxHP);
		myHealthBar.Show(false);
	}
	
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
	
	public void KillMeNow()
	{
		if (isDead)
		{
			return;
		}
		isDead = true;
		
		GameObject cloud = (GameObject)Instantiate(gameManager.explosionPrefab);
		cloud.transform.position = transform.position;
		cloud.transform.localScale = (isLarge ? 3.0f : 1.5f) * 0.25f * Vector3.one;
		cloud.transform.Rotate(0f, 0f, Random.Range(0, 360), Space.Self);
		cloud.transform.Translate(0f, 0f, -0.07f);
		SoundManager.PlayOneShot(gameManager.poofOutSound, 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,
		                         null /*onCompleteDelegate*/, 0.12f /*pitchDeviance*/);
		
		// the target arrow must not go down with this object
		if (gameManager.currentDoodadTarget == this.gameObject)
		{
			gameManager.currentDoodadTarget = null;
		}
		if (gameManager.currentDoodadTargetArrow.transform.parent == this.transform)
		{
			gameManager.currentDoodadTargetArrow.transform.parent = null;
			gameManager.currentDoodadTargetArrow.gameObject.SetActiveRecursively(false);
		}
		
		if (isTheDoor)
		{
			// The door falling wins a doorbuster level. It stays (hidden) on its tile, where the
			// game-in-progress save reads it.
			gameManager.showGameOverDialogDelay = gameManager.youWinGloryTime;
			gameManager.gameOver = true;
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		gameManager.AddToTerrainDestroyed();
		
		GameObject scorch = (GameObject)Instantiate(isLarge ? gameManager.largeScorchPrefab : gameManager.smallScorchPrefab);
		scorch.transform.position = transform.position;
		
		if (sparksValue > 0)
		{
			gameManager.AddToSparks(sparksValue);
			gameManager.AddToSparksCollected(sparksValue);
			
			GameObject floaterGo = gameManager.sparkfloaterPool.Get();
			floaterGo.transform.position = transform.position;
			floaterGo.transform.Translate(0f, 0.15f, -0.4f);
			Floater floater = floaterGo.GetComponent<Floater>();
			floater.myText.text = "+" + sparksValue;
			floater.myText.Commit();
			floaterGo.SendMessage("PoolPostInit");
		}
		
		// free the tile, and the three more a large doodad covers
		int i = myGameTileID % gameManager.mapW;
		int j = myGameTileID / gameManager.mapW;
		GameTile gameTile = gameManager.GetGameTile(i, j);
		gameTile.myObstacle = null;
		if (isLarge)
		{
			gameManager.GetGameTile(i+1, j).myObstacle = null;
			gameManager.GetGameTile(i, j+1).myObstacle = null;
			gameManager.GetGameTile(i+1, j+1).myObstacle = null;
		}
		
		DestroyObject(this.gameObject);
		
		// a present leaves its tower behind
		switch (doodadType)
		{
		case DoodadType.ePresent_Boomerang:		gameTile.BuildPrePlacedTower(TowerType.Boomerang); break;
		case DoodadType.ePresent_Crossbow:		gameTile.BuildPrePlacedTower(TowerType.Crossbow); break;
		case DoodadType.ePresent_Flashlight:	gameTile.BuildPrePlacedTower(TowerType.Flashlight); break;
		case DoodadType.ePresent_JackOBlaster:	gameTile.BuildPrePlacedTower(TowerType.JackOBlaster); break;
		case DoodadType.ePresent_PotOGold:		gameTile.BuildPrePlacedTower(TowerType.PotOGold); break;
		case DoodadType.ePresent_Shuriken:		gameTile.BuildPrePlacedTower(TowerType.Shuriken); break;
		case DoodadType.ePresent_UFO:			gameTile.BuildPrePlacedTower(TowerType.UFO); break;
		case DoodadType.ePresent_Whirlwind:		gameTile.BuildPrePlacedTower(TowerType.Whirlwind); break;
		}
		
		gameManager.CalculatePathing();
	}
}

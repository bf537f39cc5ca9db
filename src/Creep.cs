/*
 * Runs one enemy that walks a tile grid toward the GameManager's destination tile, takes damage
 * from towers, and dies or reaches the bed. Init resets a pooled or new instance, registers it in
 * activeCreeps and computes its HP from wave, level, level type and difficulty. Each Update ticks
 * the effect timers, slow and stun, then calls HandleDeparting or HandleArriving to move half a
 * tile at a time. Damage comes from projectile triggers and from the public beam, pulse and UFO
 * methods. Every path ends in KillMeNow, which grants or withholds rewards, plays effects,
 * unregisters the creep and returns it to its pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Creep : MonoBehaviour 
{
	// creep type index
	public CreepType creepType;

	/// <summary>
	/// Multiplies healthBarHeight when placing the health bar and the coin floater.
	/// </summary>
	public float myScale;
	/// <summary>
	/// When set, death also counts a boss kill and spawns explosion clouds through MakeSplode.
	/// </summary>
	public bool  explodeOnDeath;
	public bool isMegaboss;
	/// <summary>
	/// If non-empty, MakeSplode picks one of these at random, scales it by specialSplosionScale,
	/// tints it with a random GameManager colour, and rotates it only when
	/// specialSplosionShouldRotate is set.
	/// </summary>
	public GameObject[] specialExplosionPrefabs;
	public float specialSplosionScale;
	public bool specialSplosionShouldRotate;

	/// <summary>
	/// Sent to the GameManager's DamageBed message when this creep reaches the destination tile.
	/// </summary>
	public int bedPoints;

	/// <summary>
	/// Per-type scalers: cash feeds cashValue, point feeds CalcPointValue, hp scales the health
	/// computed in Init after the difficulty step, speed feeds baseSpeed.
	/// </summary>
	public float cashMultiplier;
	public float pointMultiplier;
	public float hpMultiplier;
	public float speedMultiplier;
	
	/// <summary>
	/// When above zero, the vertical offset (times myScale) for the health bar and coin floater;
	/// otherwise fixed fallbacks are used. spriteVOffset lifts the collider centre and the sprite
	/// child by the same amount.
	/// </summary>
	public float healthBarHeight;
	public float spriteVOffset;
	
	public float HP;
	public float maxHP;

	/// <summary>
	/// Set from nextCreepID in Init, so it is new on each spawn. Projectiles store it in
	/// creepsAlreadyHit to avoid hitting this creep twice.
	/// </summary>
	public int ID;

	public GameObject slowEffectPrefab;

	/// <summary>
	/// With speedMultiplier 2 this is 0.89. Movement multiplies the derived speed by
	/// Time2.deltaTime.
	/// </summary>
	public float baseSpeed{ get { return 0.445f * speedMultiplier;}}

	/// <summary>
	/// Truncated to int: cashMultiplier 1.5 gives 18, and 0.05 gives 0.
	/// </summary>
	public int cashValue { get { return (int)(12 * cashMultiplier); }}

	/// <summary>
	/// speed is rebuilt from baseSpeed every Update and then lowered by slowAmount. slowAmount
	/// counts down by deltaTime and is capped at MAX_SLOW_AMOUNT. secondsOld is the creep's age,
	/// which raises its point value.
	/// </summary>
	public float speed;
	public float slowAmount;
	public float secondsOld;
	public GameObject mySlowEffect;

	/// <summary>
	/// Sprite on the AnimatedSprite child. The health bar, poofs, slow cloud and splats are
	/// parented to it.
	/// </summary>
	public tk2dSprite mySprite;
	
	/// <summary>
	/// Static and never reset in this class, so IDs keep increasing across every creep spawned.
	/// </summary>
	public static int nextCreepID = 0;
	
	/// <summary>
	/// Holds at most four live blaster splats, one per splat prefab; MakeSplat prunes it and
	/// KillMeNow clears it.
	/// </summary>
	public List<GameObject> myBlasterSplats;

	/// <summary>
	/// Created once in Init and shown only while the matching timer is positive. ApplyBeamDamage
	/// sets the second timer when powered up and the first otherwise.
	/// </summary>
	public GameObject myFlashlightSplat;
	public GameObject myFlashlightSplat2;
	private float flashlightSplatRemainingTime;
	private float flashlightSplatRemainingTime2;


	/// <summary>
	/// Grid indices of the tile the creep belongs to. HandleDeparting moves them to the neighbour
	/// once the creep crosses the midpoint between the two tile centres.
	/// </summary>
	public int parentTile_i;
	public int parentTile_j;
	
	/// <summary>
	/// eDeparting moves from the parent tile's centre toward the boundary with the next tile.
	/// eArriving moves from that boundary to the new parent's centre.
	/// </summary>
	public MovementMode movementMode;
	public enum MovementMode
	{
		eDeparting,
		eArriving
	};


	public  GameTile.Direction		currentDirection;

	
	/// <summary>
	/// Shared by every creep and looked up once by the first Init. MAX_SLOW_AMOUNT is assigned at
	/// the same point, so it is zero before any creep has run Init.
	/// </summary>
	static GameManager gameManager;
	static float MAX_SLOW_AMOUNT;
	
	public HealthBar myHealthBar;

	/// <summary>
	/// Created on the first UFO hit and shown while UFOSplatTimer is positive.
	/// </summary>
	GameObject myUFOSplat;
	float  UFOSplatTimer;

	/// <summary>
	/// While true, both movement handlers return without moving.
	/// </summary>
	public bool isRidingTornado;

	/// <summary>
	/// Hits add to this, capped at 1.0. Movement is skipped while it is positive.
	/// </summary>
	public float stunTimeRemaining;
	
	/// <summary>
	/// Guards KillMeNow and ApplyBeamDamage so that a second lethal hit in the same frame does
	/// nothing.
	/// </summary>
	public bool isDead;

	public GameObjectPool myPool;
	public AudioClip[] deathSounds;
	public AudioClip[] sillyDeathSounds;
	public AudioClip[] battleCry;
	/// <summary>
	/// Accumulates time between calls so ApplyUFODamage ticks at a fixed rate of 60 per second.
	/// </summary>
	private float timeSinceLastUFODamage;

	/// <summary>
	/// Stores the owning pool so KillMeNow can put the object back there instead of destroying it.
	/// </summary>
	private void PoolGet(GameObjectPool owningPool) 
	{
		myPool = owningPool;
	}

	/// <summary>
	/// Sets only the grid indices, direction and mode; the transform is not moved. It relies on the
	/// static gameManager already cached by an earlier Init.
	/// </summary>
	public void SnapToTile(int i, int j) {
		
		SetParentTile(i, j);
		currentDirection = gameManager.GetDirectionTowardDest(parentTile_i, parentTile_j);
		
		movementMode = MovementMode.eDeparting;
	}

	/// <summary>
	/// Resets every per-life field so that a reused pooled object starts fresh. Child objects such
	/// as the health bar, box collider, button script and flashlight splats are created once and
	/// kept across reuses.
	/// </summary>
	public void Init()
	{
		timeSinceLastUFODamage = 0.0f;

		isDead = false;
		stunTimeRemaining = 0;
		
		isRidingTornado = false;

		UFOSplatTimer = 0;

		if (myBlasterSplats != null)
		{
			myBlasterSplats = new List<GameObject>();
		}

		// Avoid expensive linear search every time we spawn a creep.
		if (!gameManager)
		{
			GameObject gameManagerObj = GameObject.Find("GameManager");
			gameManager = gameManagerObj.GetComponent<GameManager>();

			MAX_SLOW_AMOUNT = 10f;
		}
		
		// KillMeNow removes this entry again, so the list holds only live creeps.
		gameManager.activeCreeps.Add(this);

		slowAmount = 0.0f;

		currentDirection = gameManager.GetDirectionTowardDest(parentTile_i, parentTile_j);

		movementMode = MovementMode.eDeparting;
		
		ID = nextCreepID++;

		// calculate our health
		int baseCreepHealth = 80;		// value at wave 1, level 1
		int diffStartLevel = gameManager.def.creepDiffStartLevel;
		float creepHealthMult = gameManager.def.creepHealthMult;

		// Levels 10 to 13 start five waves further along the health curve.
		if ((gameManager.def.levelID == 10) 
		    || (gameManager.def.levelID == 11) 
		    || (gameManager.def.levelID == 12) 
		    || (gameManager.def.levelID == 13))
		{
			diffStartLevel += 5;
		}

		// Example: wave 3 with diffStartLevel 1 and creepHealthMult 1.0 gives (3 - 1 + 1) * 80 =
		// 240.
		float healthFlat = ((gameManager.currentWave - 1 + diffStartLevel) * baseCreepHealth);
		int healthVal = (int)(healthFlat * creepHealthMult);

		// continue to increase HP past level 40
		if (gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS)
		{
			// baseCreepHealth/16 is integer division, so it is 5. For wave 55: beyond = 15/10 = 1,
			// which adds 2 * 55 * 5 = 550.
			if (gameManager.currentWave > 39)
			{
				int beyond = (gameManager.currentWave - 40);
				beyond = beyond / 10;

				healthVal += (beyond+1) * (gameManager.currentWave * (baseCreepHealth/16));
			}

			// The tiers stack. At wave 85 the 40 tier adds (4+1) * 425 = 2125, and this tier adds
			// 1.5 * 1 * 425 = 637 after truncation.
			if (gameManager.currentWave > 79)
			{
				int beyond = (gameManager.currentWave - 80);
				beyond = beyond / 10;
				
				healthVal += (int)(1.5f * (beyond+1) * (gameManager.currentWave * (baseCreepHealth/16)));
			}

			if (gameManager.currentWave > 119)
			{
				int beyond = (gameManager.currentWave - 120);
				beyond = beyond / 10;
				
				healthVal += (int)(2.0f * (beyond+1) * (gameManager.currentWave * (baseCreepHealth/16)));
			}

			if (gameManager.currentWave > 159)
			{
				int beyond = (gameManager.currentWave - 160);
				beyond = beyond / 10;
				
				healthVal += (int)(3.0f * (beyond+1) * (gameManager.currentWave * (baseCreepHealth/16)));
			}

			if (gameManager.currentWave > 199)
			{
				int beyond = (gameManager.currentWave - 200);
				beyond = beyond / 10;
				
				healthVal += (int)(4.0f * (beyond+1) * (gameManager.currentWave * (baseCreepHealth/16)));
			}
		}

		// adjust for game difficulty
		if (gameManager.currentGameDifficulty == Difficulty.easy)
		{
			// Easy scales HP by 0.8 and hard by 1.2, truncating each time: 550 becomes 440 on
			// easy.
			healthVal = (int)(healthVal*0.8f);
		}
		else if (gameManager.currentGameDifficulty == Difficulty.hard)
		{
			healthVal = (int)(healthVal * 1.2f); 
		}

		// modify health for the particluar creep type's base health value
		healthVal = (int)(healthVal * hpMultiplier);

		// maxHP is fixed at spawn; damage only lowers HP, and the bar shows HP/maxHP.
		HP = healthVal;
		maxHP = healthVal;

		secondsOld = 0.0f;

		// Moves the trigger sphere up to the sprite's offset so projectile hits line up with the
		// visible body.
		SphereCollider collider = GetComponent<SphereCollider>();

		collider.center = new Vector3(0,spriteVOffset,0);
		collider.isTrigger = true;
		GameObject AnimObj = this.gameObject.transform.FindChild("AnimatedSprite").gameObject;

		// The position is reset before Translate so the offset does not pile up each time a pooled
		// creep is reused.
		AnimObj.transform.localPosition = Vector3.zero;
		AnimObj.transform.Translate(0f,spriteVOffset,-0.045f);

		mySprite = AnimObj.GetComponent<tk2dSprite>();

		// Created only on the first life. Later Init calls reuse the bar and only refresh its
		// percent.
		if (myHealthBar == null)
		{
			GameObject newHealthBar = (GameObject)Instantiate(gameManager.healthBarPrefab);


			// must parent to sprite
			newHealthBar.transform.parent = mySprite.transform;

			newHealthBar.transform.localPosition = Vector3.zero;

			if (healthBarHeight > 0f)
			{
				newHealthBar.transform.Translate(0, healthBarHeight * myScale, -0.04f);
			}
			else
			{
				// Fallback offset comes from the creep's x scale: a scale of 1 lifts the bar by
				// 0.125.
				newHealthBar.transform.Translate(0, 0.5f * transform.localScale.x / 4, -0.04f);

			}

			myHealthBar = newHealthBar.GetComponent<HealthBar>();
		}
		
		// Starts hidden; each damage method calls Show so the bar appears only after the first
		// hit.
		myHealthBar.SetPercent(HP> 0f ? (HP / maxHP) : 0f);
		myHealthBar.gameObject.SetActiveRecursively(false);

		// Spawn poof from the shared pool, attached to the sprite and randomly rotated.
		GameObject pinkPoof = gameManager.pinkPoofPool.Get();
		pinkPoof.transform.parent = mySprite.transform;
		pinkPoof.transform.localPosition = Vector3.zero;
		pinkPoof.transform.localScale = 3 * Vector3.one;
		pinkPoof.transform.Rotate(0f, 0f, Random.Range(0, 360), Space.Self);
		pinkPoof.transform.Translate(0f, 0f, -0.05f);

		// hack - parent a box collider to this, once, as a pooled creep keeps it
		BoxCollider boxCollider = AnimObj.GetComponent<BoxCollider>();
		if (!boxCollider)
		{
			boxCollider = AnimObj.AddComponent<BoxCollider>();
		}

		// Width and height follow the untrimmed sprite bounds; the depth is fixed at 0.7.
		Vector3 bounds = mySprite.GetUntrimmedBounds().extents;
		bounds.z = 0.7f;
		boxCollider.extents = bounds;

		boxCollider.center = Vector3.zero;
		
		// add the InstantButton script to this object
		rui_instantbutton3 ib = AnimObj.GetComponent<rui_instantbutton3>();
		if (!ib)
		{
			ib = AnimObj.AddComponent<rui_instantbutton3>();
		}
		ib.targetScale = 1.0f; // Default 1.0, could be different for different widgets
		ib.targetObject = this.gameObject; // The object that will get the messages. Default is this object.
		// TargetMe below is the handler that receives this message.
		ib.releaseMessageName = "TargetMe";
		ib.gameObject.layer = 13;

		// Both flashlight splats are made once and parented to the sprite, then hidden until beam
		// damage sets their timers.
		if (myFlashlightSplat == null)
		{
			myFlashlightSplat = (GameObject)Instantiate(gameManager.splatFlashlightPrefab);
			myFlashlightSplat.transform.parent = mySprite.transform;
			myFlashlightSplat.transform.localPosition = new Vector3(0,0,-0.9f);
		}
		myFlashlightSplat.active = false;
		
		if (myFlashlightSplat2 == null)
		{
			myFlashlightSplat2 = (GameObject)Instantiate(gameManager.splatFlashlightPrefab2);
			myFlashlightSplat2.transform.parent = mySprite.transform;
			myFlashlightSplat2.transform.localPosition = new Vector3(0,0,-0.95f);
		}
		myFlashlightSplat2.active = false;

		flashlightSplatRemainingTime = 0;
		flashlightSplatRemainingTime2 = 0;
		
		// Plays one random battle cry on spawn when the type has any.
		if (battleCry != null && battleCry.Length > 0)
		{
			int randSound = Random.Range(0, battleCry.Length);
			
			SoundManager.PlayOneShot( battleCry[randSound], 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,
			                         null /*onCompleteDelegate*/, 0.12f /*pitchDeviance*/);	
		}
	}

	// tilt-based speed factor while the oil power tower is active
	float AccelFactorY(bool positiveDirection) {
		if (gameManager.powerTowerIsActive && gameManager.activePowerTowerType == TowerType.Oil) {
			if (Input.acceleration.sqrMagnitude == 0) {
				return 0.3f;
			} else {
				float tilt = 2*Input.acceleration.y;
				tilt = Mathf.Min(1.0f, tilt);
				tilt = Mathf.Max(-1.0f, tilt);
				if (positiveDirection) {
					return 1.0f+tilt*0.8f;
				} else {
					return 1.0f-tilt*0.8f;
				}
			}
		}
		return 1.0f;
	}
	
	/// <summary>
	/// Same rule as AccelFactorY but reads the x axis, so horizontal moves speed up or slow down
	/// with sideways tilt.
	/// </summary>
	float AccelFactorX(bool positiveDirection) {
		if (gameManager.powerTowerIsActive && gameManager.activePowerTowerType == TowerType.Oil) {
			if (Input.acceleration.sqrMagnitude == 0) {
				return 0.3f;
			} else {
				float tilt = 2*Input.acceleration.x;
				tilt = Mathf.Min(1.0f, tilt);
				tilt = Mathf.Max(-1.0f, tilt);
				if (positiveDirection) {
					return 1.0f+tilt*0.8f;
				} else {
					return 1.0f-tilt*0.8f;
				}
			}
		}
		return 1.0f;
	}

	/// <summary>
	/// Toggles the tap target: tapping the current target clears it and hides the arrow, and
	/// tapping any other creep moves the arrow onto this one.
	/// </summary>
	void TargetMe()
	{
		gameManager.ClearTargets();

		if (gameManager.currentDoodadTarget == this.gameObject)
		{
			gameManager.currentDoodadTarget = null;
			gameManager.currentDoodadTargetArrow.gameObject.active = false;
		}
		else
		{
			gameManager.currentDoodadTarget = gameObject;
			
			gameManager.currentDoodadTargetArrow.transform.parent = gameObject.transform;
			gameManager.currentDoodadTargetArrow.gameObject.active = true;
			gameManager.currentDoodadTargetArrow.transform.position = GetSpriteCenter();
			// Lifts the arrow above the sprite centre in proportion to the creep's y scale.
			gameManager.currentDoodadTargetArrow.transform.Translate(0,gameManager.currentDoodadTarget.transform.localScale.y * 0.115f,-0.07f ,Space.Self);
		}
	}
	
	public Vector3 GetSpriteCenter()
	{	
		return mySprite.transform.position;
	}

	/// <summary>
	/// The wave is capped at 400 before scaling. Example: wave 5, pointMultiplier 1, age 26.8 s
	/// gives 50 * 3 = 150, and on hard 150 * 1.33 truncates to 199. The age factor reaches its cap
	/// of 6 at about 67 seconds.
	/// </summary>
	int CalcPointValue()
	{
		int pointsVal = (int)(10 * Mathf.Min(gameManager.currentWave,400) * pointMultiplier);
		
		float timeScore = 1 + secondsOld/13.4f;
		timeScore = Mathf.Min(timeScore, 6.0f);
		pointsVal = (int)(pointsVal * timeScore);

		// adjust for game difficulty
		if (gameManager.currentGameDifficulty == Difficulty.easy)
		{
			pointsVal = (int)(pointsVal * 0.66f);
		}
		else if (gameManager.currentGameDifficulty == Difficulty.hard)
		{
			pointsVal = (int)(pointsVal * 1.33f); 
		}

		return pointsVal;
	}

	/// <summary>
	/// Spawns one explosion cloud at the sprite centre, shifted by the given offset. The default
	/// cloud is 0.375 times the creep's scale and always randomly rotated.
	/// </summary>
	void MakeSplode(float offsetX, float offsetY)
	{
		bool useSpecial = false;
		GameObject cloudPrefab = gameManager.explosionPrefab;
		if ((specialExplosionPrefabs != null) && (specialExplosionPrefabs.Length > 0))
		{
			useSpecial = true;
			int randVal = Random.Range(0, specialExplosionPrefabs.Length);
			cloudPrefab = specialExplosionPrefabs[randVal];
		}
		
		GameObject cloud = (GameObject)Instantiate(cloudPrefab);
		cloud.transform.position = GetSpriteCenter();

		if (!useSpecial)
		{
			cloud.transform.localScale = 1.5f * transform.localScale * 0.25f;
		}
		else
		{
			cloud.transform.localScale = new Vector3(specialSplosionScale, specialSplosionScale, specialSplosionScale);
		}

		if (useSpecial)
		{
			int randVal = Random.Range(0, gameManager.specialSplosionColors.Length);
			tk2dSprite pSprite = cloud.GetComponent<tk2dSprite>();
			pSprite.color = gameManager.specialSplosionColors[randVal];
		}
		
		if (!useSpecial || specialSplosionShouldRotate)
		{
			cloud.transform.Rotate(0f, 0f, Random.Range(0, 360), Space.Self);
		}
			
		cloud.transform.Translate(offsetX,offsetY, -0.07f);
	}
	

	/// <summary>
	/// grantCoins false, used when the creep reaches the bed, skips kill counts, coins, score, the
	/// pink poof and the coin floater. Sounds, explosions and removal still happen.
	/// </summary>
	void KillMeNow(bool grantCoins = true)
	{
		if (isDead)
		{
			return;
		}
		
		if (grantCoins)
		{
			gameManager.AddToCreepsKilled();

			if (explodeOnDeath)
			{
				gameManager.AddToBossesKilled();
			}
		}
		
		SoundManager.PlayOneShot( gameManager.poofOutSound, 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,null, 0.12f /*pitchDeviance*/);	

		// DWARF DEATH
		bool playingSilly = false;
		// Random.Range(0, 20) on ints returns 0 to 19, so a silly sound plays about one death in
		// twenty.
		if ((sillyDeathSounds != null) && (sillyDeathSounds.Length > 0))
		{
			if (Random.Range(0, 20) == 0)
			{
				playingSilly = true;
			}
		}

		int randSound = 0;
		if (playingSilly)
		{
			randSound = Random.Range(0, sillyDeathSounds.Length);
			SoundManager.PlayOneShot( sillyDeathSounds[randSound], 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,
			                         null /*onCompleteDelegate*/, 0.12f /*pitchDeviance*/);	
		}
		else
		 if ((deathSounds != null) && (deathSounds.Length > 0))
		{
			randSound = Random.Range(0, deathSounds.Length);
			 SoundManager.PlayOneShot( deathSounds[randSound], 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,
			                          null /*onCompleteDelegate*/, 0.12f /*pitchDeviance*/);	
		}

		// Detaches the target arrow so it is not pooled or destroyed along with this creep.
		if (gameManager.currentDoodadTargetArrow.transform.parent == this.gameObject.transform)
		{
			gameManager.currentDoodadTargetArrow.transform.parent = null;
			gameManager.currentDoodadTargetArrow.gameObject.SetActiveRecursively(false);
		}
		
		if (grantCoins)
		{
			GameObject pinkPoof = gameManager.pinkPoofPool.Get();
			pinkPoof.transform.position = GetSpriteCenter();
			float poofScale = 1.5f;
			pinkPoof.transform.localScale = poofScale *this.transform.localScale;
			pinkPoof.transform.Rotate(0f, 0f, Random.Range(0, 360), Space.Self);
			pinkPoof.transform.Translate(0f, 0f, -0.05f);
			
			gameManager.AddToCoins(this.cashValue);

			gameManager.AddToScore(CalcPointValue());
			
			// make the little floater puff that shows the coins you gained
			GameObject coinFloater = gameManager.coinfloaterPool.Get();
			// The floater is placed at the sprite and raised by the same offset rule as the health
			// bar.
			coinFloater.transform.position = this.mySprite.transform.position;
			
			// raise it up a bit so you can see it.
			if (healthBarHeight > 0f)
			{
				coinFloater.transform.Translate(0, healthBarHeight * myScale, 0);
			}
			else
			{
				coinFloater.transform.Translate(0, 0.15f, 0);
			}

			Floater floater = coinFloater.GetComponent<Floater>();
			floater.myText.text = "+" + this.cashValue;
			floater.myText.Commit();
			
			// We could potentially be using the floater from a pool that already had its init
			// function executed. If so, it would never see the text above, so this tells it to
			// start over.
			coinFloater.SendMessage("PoolPostInit");
		}
		
		// end up one way or the other, kill the creep now

		if (explodeOnDeath)
		{
			// A megaboss makes three clouds; two share the same offset.
			if (isMegaboss)
			{
				MakeSplode(0.04f, 0f);
				MakeSplode(-0.04f, -0.08f);
				MakeSplode(-0.04f, -0.08f);
			}
			else
			{
				MakeSplode(0.0f, 0f);
			}
		}
		// Marked dead before the object is pooled, so any later KillMeNow or ApplyBeamDamage call
		// returns at once.
		isDead = true;
		
		gameManager.activeCreeps.Remove(this);
		// Lets any child component handle PutOneShotAnims; DontRequireReceiver avoids errors when
		// no child has the method.
		BroadcastMessage("PutOneShotAnims", SendMessageOptions.DontRequireReceiver);
		
		myBlasterSplats.Clear();

		if (myPool)
		{
			myPool.Put(this.gameObject);
		}
		else
		{
			DestroyObject(this.gameObject);	
		}
	}

	/// <summary>
	/// Each of the four distances is clamped at zero, so only the sides toward the point count. The
	/// strictly largest one wins and ties fall through to eUp. Example: from (0,1) to (2,2), xDist1
	/// 2 beats yDist1 1, giving eRight.
	/// </summary>
	GameTile.Direction GetDirectionTowardPoint(Vector3 destPoint)
	{
		Vector3 thisPos = this.transform.position;

		float xDist1 = destPoint.x - thisPos.x;
		if (xDist1 < 0)
		{
			xDist1 = 0;
		}
		
		float xDist2 = thisPos.x - destPoint.x;
		if (xDist2 < 0)
		{
			xDist2 = 0;
		}
		
		float yDist1 = destPoint.y - thisPos.y;
		if (yDist1 < 0)
		{
			yDist1 = 0;
		}
		
		float yDist2 = thisPos.y - destPoint.y;
		if (yDist2 < 0)
		{
			yDist2 = 0;
		}
		
		if ((xDist1 > xDist2) && (xDist1 > yDist2) && (xDist1 > yDist1))
		{
			return GameTile.Direction.eRight;
		}
		
		if ((xDist2 > xDist1) && (xDist2 > yDist2) && (xDist2 > yDist1))
		{
			return GameTile.Direction.eLeft;
		}
		
		if ((yDist2 > xDist1) && (yDist2 > xDist2) && (yDist2 > yDist1))
		{
			return GameTile.Direction.eDown;
		}

		return GameTile.Direction.eUp;
	}
	
	/// <summary>
	/// A tile counts only if it is passable and its distFromDest lies in [0, 999).
	/// </summary>
	public static bool IsValidDestination(GameTile destTile)
	{
		if ( destTile.IsImpassable() || destTile.distFromDest < 0 || destTile.distFromDest >= 999)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Moves from the parent tile's centre toward the next tile. If the next tile is invalid it
	/// reverses and switches to eArriving; HandleArriving then snaps back to the current centre in
	/// one step and picks a new direction.
	/// </summary>
	void HandleDeparting()
	{
		if (isRidingTornado)
		{
			return;
		}
			
		if (currentDirection == GameTile.Direction.eLeft)
		{
			// gameManager.GetGameTile() function safely returns a null tile when you request a tile out of bounds
			GameTile leftTile = gameManager.GetGameTile(parentTile_i - 1, parentTile_j);
			if (!IsValidDestination(leftTile))
			{
				currentDirection = GameTile.Direction.eRight;
				movementMode = MovementMode.eArriving;
				return;
			}
		}
		else if (currentDirection == GameTile.Direction.eRight)
		{
			// gameManager.GetGameTile() function safely returns a null tile when you request a tile out of bounds
			GameTile rightTile = gameManager.GetGameTile(parentTile_i + 1, parentTile_j);
			if (!IsValidDestination(rightTile))
			{
				currentDirection = GameTile.Direction.eLeft;
				movementMode = MovementMode.eArriving;
				return;
			}
		}
		else if (currentDirection == GameTile.Direction.eUp)
		{
			if (!gameManager)
			{
				return;
			}
			
			// gameManager.GetGameTile() function safely returns a null tile when you request a tile out of bounds
			GameTile upTile = gameManager.GetGameTile(parentTile_i, parentTile_j + 1);
			if (!IsValidDestination(upTile))
			{
				currentDirection = GameTile.Direction.eDown;
				movementMode = MovementMode.eArriving;
				return;
			}
		}
		else if (currentDirection == GameTile.Direction.eDown)
		{
			// gameManager.GetGameTile() function safely returns a null tile when you request a tile out of bounds
			GameTile downTile = gameManager.GetGameTile(parentTile_i, parentTile_j - 1);
			if (!IsValidDestination(downTile))
			{
				currentDirection = GameTile.Direction.eUp;
				movementMode = MovementMode.eArriving;
				return;
			}
		}
		else
		{
			currentDirection = gameManager.GetDirectionTowardDest(parentTile_i, parentTile_j);
		}
		
		// eInvalid goes to eArriving without moving. There the bed check treats it as arrival, so
		// the creep damages the bed and is removed.
		if (currentDirection == GameTile.Direction.eInvalid)
		{
			movementMode = MovementMode.eArriving;
			return;
		}
		
		Vector3 parentVec = gameManager.GetGameTilePos(parentTile_i,parentTile_j);
		
		if (currentDirection == GameTile.Direction.eUp)
		{
			Vector3 upTileVec = gameManager.GetGameTilePos(parentTile_i,parentTile_j + 1);
			
			Vector3 newPos = this.transform.position;
			newPos.y += AccelFactorY(true) * speed * Time2.deltaTime;
			
			// Crossing the midpoint changes the parent tile. Example: parent y 1.0 and up tile y
			// 1.5 give a switch once y reaches 1.25.
			if (newPos.y >= (upTileVec.y + parentVec.y) * 0.5f)
			{
				parentTile_j += 1;
				movementMode = MovementMode.eArriving;
			}
			
			this.transform.position = newPos;
		}
		else if (currentDirection == GameTile.Direction.eDown)
		{
			Vector3 downTileVec = gameManager.GetGameTilePos(parentTile_i,parentTile_j - 1);
			
			Vector3 newPos = this.transform.position;
			newPos.y -= AccelFactorY(false) * speed * Time2.deltaTime;
			
			if (newPos.y <= (downTileVec.y + parentVec.y) * 0.5f)
			{
				parentTile_j -= 1;
				movementMode = MovementMode.eArriving;
			}
			
			this.transform.position = newPos;
		}
		else if (currentDirection == GameTile.Direction.eLeft)
		{
			Vector3 leftTileVec = gameManager.GetGameTilePos(parentTile_i - 1,parentTile_j);
			
			Vector3 newPos = this.transform.position;
			newPos.x -= AccelFactorX(false) * speed * Time2.deltaTime;

			// Walking left mirrors the whole creep through a negative x scale. The health bar gets
			// x -2 so its mirror cancels and it still reads the right way.
			Vector3 oldScale = this.transform.localScale;
			if (oldScale.x > 0)
			{
				oldScale.x *= -1;
				transform.localScale = oldScale;
				
				this.myHealthBar.transform.localScale = new Vector3(-2f, 2f, 2f);
			}
			

			if (newPos.x <= (leftTileVec.x + parentVec.x) * 0.5f)
			{
				parentTile_i -= 1;
				movementMode = MovementMode.eArriving;
			}
			
			this.transform.position = newPos;	
		}
		else if (currentDirection == GameTile.Direction.eRight)
		{
			Vector3 rightTileVec = gameManager.GetGameTilePos(parentTile_i + 1,parentTile_j);
			
			Vector3 newPos = this.transform.position;
			newPos.x += AccelFactorX(true) * speed * Time2.deltaTime;

			Vector3 oldScale = this.transform.localScale;

			if (oldScale.x < 0)
			{
				oldScale.x *= -1;
				transform.localScale = oldScale;
				
				this.myHealthBar.transform.localScale = new Vector3(2f, 2f, 2f);
			}			
			
			if (newPos.x >= (rightTileVec.x + parentVec.x) * 0.5f)
			{
				parentTile_i += 1;
				movementMode = MovementMode.eArriving;
			}
			
			this.transform.position = newPos;
		}
	}
	
	/// <summary>
	/// Finishes the move onto the parent tile's centre, then switches back to eDeparting with a
	/// fresh direction. It also handles reversal when the tile becomes blocked mid-move, and
	/// arrival at the destination.
	/// </summary>
	void HandleArriving()
	{
		if (isRidingTornado)
		{
			return;
		}

		GameTile nowTile = gameManager.GetGameTile( this.parentTile_i, this.parentTile_j);
		// If the tile just entered is no longer valid, the creep turns back toward the tile it
		// came from, provided that tile is still valid.
		if (!IsValidDestination(nowTile))
		{
			// gotta turn around mid-tile, path is not valid anymore!
			if (currentDirection == GameTile.Direction.eLeft)
			{
				GameTile rightTile = gameManager.GetGameTile(parentTile_i + 1, parentTile_j);
				if (IsValidDestination(rightTile))
				{
					currentDirection = GameTile.Direction.eRight;
					movementMode = MovementMode.eDeparting;
					return;
				}
			}
			else if (currentDirection == GameTile.Direction.eRight)
			{
				GameTile leftTile = gameManager.GetGameTile(parentTile_i - 1, parentTile_j);
				if (IsValidDestination(leftTile))
				{
					currentDirection = GameTile.Direction.eLeft;
					movementMode = MovementMode.eDeparting;
					return;
				}
			}
			else if (currentDirection == GameTile.Direction.eUp)
			{
				GameTile downTile = gameManager.GetGameTile(parentTile_i, parentTile_j - 1);
				if (IsValidDestination(downTile))
				{
					currentDirection = GameTile.Direction.eDown;
					movementMode = MovementMode.eDeparting;
					return;
				}
			}
			else if (currentDirection == GameTile.Direction.eDown)
			{
				GameTile upTile = gameManager.GetGameTile(parentTile_i, parentTile_j + 1);
				if (IsValidDestination(upTile))
				{
					currentDirection = GameTile.Direction.eUp;
					movementMode = MovementMode.eDeparting;
					return;
				}
			}
		}
		
		Vector3 parentVec = gameManager.GetGameTilePos(parentTile_i,parentTile_j);
		if (currentDirection == GameTile.Direction.eUp)
		{
			Vector3 newPos = this.transform.position;
			newPos.y += AccelFactorY(true) * speed * Time2.deltaTime;
			
			// Overshoot is clamped to the centre so that the next departure starts exactly there.
			if (newPos.y >= parentVec.y)
			{
				newPos.y = parentVec.y;
				movementMode = MovementMode.eDeparting;
				currentDirection = gameManager.GetDirectionTowardDest(parentTile_i,parentTile_j);
			}
			
			this.transform.position = newPos;	
		}
		else if (currentDirection == GameTile.Direction.eDown)
		{
			Vector3 newPos = this.transform.position;
			newPos.y -= AccelFactorY(false) * speed * Time2.deltaTime;
			
			if (newPos.y <= parentVec.y)
			{
				newPos.y = parentVec.y;
				movementMode = MovementMode.eDeparting;
				currentDirection = gameManager.GetDirectionTowardDest(parentTile_i,parentTile_j);
			}
			
			this.transform.position = newPos;
		}
		else if (currentDirection == GameTile.Direction.eLeft)
		{
			Vector3 newPos = this.transform.position;
			newPos.x -= AccelFactorX(false) * speed * Time2.deltaTime;
			
			if (newPos.x <= parentVec.x)
			{
				newPos.x = parentVec.x;
				movementMode = MovementMode.eDeparting;
				currentDirection = gameManager.GetDirectionTowardDest(parentTile_i,parentTile_j);
			}
			
			this.transform.position = newPos;
		}
		else if (currentDirection == GameTile.Direction.eRight)
		{
			Vector3 newPos = this.transform.position;
			newPos.x += AccelFactorX(true) * speed * Time2.deltaTime;
			
			if (newPos.x >= parentVec.x)
			{
				newPos.x = parentVec.x;
				movementMode = MovementMode.eDeparting;
				currentDirection = gameManager.GetDirectionTowardDest(parentTile_i,parentTile_j);
			}
			
			this.transform.position = newPos;
		}

		// crosstown traffic bump smash
		if ((currentDirection == GameTile.Direction.eInvalid) ||
		    ((movementMode == MovementMode.eDeparting) && 
		 (parentTile_i == gameManager.Dest_i) && (parentTile_j == gameManager.Dest_j)))
		{
			// we are close enough
			GameObject poof = (GameObject)Instantiate(gameManager.poofWhitePrefab);
			poof.transform.position = GetSpriteCenter();
			
			float poofScale = 1.1f;
			poof.transform.localScale = poofScale * this.transform.localScale;
			
			poof.transform.Rotate(0f, 0f, Random.Range(0, 360), Space.Self);
			poof.transform.Translate(0f, 0f, -0.06f);
			
			// Bounces the bed and sends bedPoints as damage, then removes the creep without coins
			// or score.
			gameManager.myFancyBed.SendMessage("Jump");
			gameManager.SendMessage("DamageBed", this.bedPoints);
			
			KillMeNow(false);
		}
	}

	
	public void SetParentTile(int i, int j)
	{
		parentTile_i = i;
		parentTile_j = j;
	}

	/// <summary>
	/// Order matters: timers and age first, then speed is rebuilt and slowed, then the stun is
	/// counted down, and movement runs only when no stun remains. Once the game is over, nothing
	/// here runs.
	/// </summary>
	void Update () 
	{
		if (gameManager.gameOver)
		{
			return;
		}

		// Keeps each flashlight splat visible while its timer runs and hides it when the timer
		// expires.
		if (flashlightSplatRemainingTime > 0.0f)
		{
			myFlashlightSplat.active = true;
			flashlightSplatRemainingTime -= Time2.deltaTime;
			if (flashlightSplatRemainingTime <= 0.0f)
			{
				myFlashlightSplat.active = false;
			}
		}
		
		if (flashlightSplatRemainingTime2 > 0.0f)
		{
			myFlashlightSplat2.active = true;
			flashlightSplatRemainingTime2 -= Time2.deltaTime;
			if (flashlightSplatRemainingTime2 <= 0.0f)
			{
				myFlashlightSplat2.active = false;
			}
		}

		if (UFOSplatTimer > 0.0f)
		{
			myUFOSplat.active = true;
			UFOSplatTimer -= Time2.deltaTime;
			if (UFOSplatTimer <= 0.0f)
			{
				myUFOSplat.active = false;
			}
		}
		

		secondsOld += Time2.deltaTime;

		// reset speed and see if we are slowed
		speed = baseSpeed;
		if (slowAmount > 0f)
		{
			// if we don't have the black clouds just create
			if (!mySlowEffect)
			{
				mySlowEffect = (GameObject)Instantiate(slowEffectPrefab);
				
				mySlowEffect.transform.parent = mySprite.transform;
				mySlowEffect.transform.localScale = 2 * Vector3.one;
				mySlowEffect.transform.localPosition = Vector3.zero;
			
				mySlowEffect.transform.Translate(0f, 0f, -0.06f);
	
			}
	

			// Speed falls linearly from baseSpeed at slow 0 to 0.3 * baseSpeed at slow 2.5 and
			// stays there beyond. Example: slow 1.25 gives 0.5 * 0.7 + 0.3 = 0.65 of baseSpeed.
			float slowThresh = 2.50f;
			if (slowAmount < slowThresh)
			{
				speed = ((slowThresh-slowAmount) / slowThresh) * (baseSpeed*0.7f) + baseSpeed * 0.3f;
			}
			else
			{
				speed = baseSpeed * 0.3f;
			}
			slowAmount -= Time2.deltaTime;
			// When the slow runs out, full speed returns and the cloud is destroyed; the next slow
			// creates a new one.
			if (slowAmount < 0f)
			{
				slowAmount = 0f;
				speed = baseSpeed;
				DestroyObject(mySlowEffect.gameObject);
			}
		}

		// if we are stunned
		if (stunTimeRemaining > 0)
		{
			stunTimeRemaining -= Time2.deltaTime;
			
			if (stunTimeRemaining <= 0)
			{
				stunTimeRemaining = 0f;
				// Ending a stun leaves the creep slowed for a while rather than at full speed.
				SetPostStunSlow();
			}
		}

		// only allow movement if we are not stunned
		if (stunTimeRemaining <= 0)
		{
			if (movementMode == MovementMode.eArriving)
			{
				HandleArriving();
			}
			else if (movementMode == MovementMode.eDeparting)
			{
				HandleDeparting();
			}
		}
	}
	
	public void SetMaxSlow()
	{
		// Applies the same cap that OnTriggerEnter uses for projectile slows.
		slowAmount = MAX_SLOW_AMOUNT;
	}
	
	public void SetPostStunSlow()
	{
		slowAmount = 7.66666f;
	}
	
	/// <summary>
	/// Drops destroyed or inactive entries, then adds a splat only if fewer than four remain and
	/// none was made from the same prefab. Power-boosted projectiles, with damageMult above 1, use
	/// splatbPrefab.
	/// </summary>
	void MakeSplat(Projectile proj)
	{
		for (int i = myBlasterSplats.Count - 1; i >= 0; i--)
		{
			if ((myBlasterSplats[i] == null) || !myBlasterSplats[i].activeSelf)
			{
				myBlasterSplats.RemoveAt(i);
			}
		}
		
		if (myBlasterSplats.Count < 4)
		{
			GameObject splatPrefab = proj.damageMult > 1f ? proj.splatbPrefab : proj.splatPrefab;

			// lastly, if it already has splat with this name, don't make any more.
			bool hasIt = false;
			for (int i = 0; i < myBlasterSplats.Count; i++)
			{
				// Matches on the prefab name plus "(Clone)", the suffix Unity gives instantiated
				// copies.
				if (myBlasterSplats[i].name == splatPrefab.name + "(Clone)")
				{
					hasIt = true;
					break;
				}
			}

			if (!hasIt)
			{
				GameObject splat = gameManager.splatPoolManager.PoolGet(splatPrefab);
				splat.transform.position = GetSpriteCenter();
				splat.transform.rotation = proj.transform.rotation;
				splat.transform.Translate(0, 0, -0.1f, Space.Self);
				// Parented after positioning so the splat keeps its world placement and then
				// follows the creep.
				splat.transform.parent = this.transform;
				splat.transform.localScale = Vector3.one;

				myBlasterSplats.Add(splat);
			}
		}
	}
	
	/// <summary>
	/// Called by SendMessage for each collider caught in a projectile's splash sphere. The creep
	/// loses splashDamage * damageMult, gets a capped stun and receives a splat.
	/// </summary>
	void SplashDamage(Projectile proj)
	{
		HP -= proj.splashDamage * proj.damageMult;

		myHealthBar.SetPercent(HP > 0f ? (HP / maxHP) : 0f);
		myHealthBar.Show(false);
		
		// don't splash kill the direct target
		if ((HP <= 0) && (this.gameObject != proj.targetObj))
		{
			KillMeNow();
			return;
		}
		
		if (proj.splashStunTime > 0.0f)
		{
			// splashed guys get stunned for a while 
			stunTimeRemaining += proj.splashStunTime;
			if (stunTimeRemaining > 1.0f)
			{
				stunTimeRemaining = 1.0f;
			}
		}
		
		// stick a splat on this guy
		MakeSplat(proj);
	}

	/// <summary>
	/// Checks run in order: the object must be a live projectile aimed at this creep, or one that
	/// does not track a target, and not one that has already hit this creep. Effects then apply:
	/// stun, impact cloud, splash or splat, spawned child, direct damage, slow, sound, then hit
	/// bookkeeping or release of the projectile, and finally death if HP is gone.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{ 
		// break early if there is no projectile
		Projectile proj = other.gameObject.GetComponent<Projectile>();
		if (!proj)
		{
			return;
		}

		// ignore projectiles already marked for death
		if (proj.isDead)
		{
			return;
		}
		
		// ignore splashing or heat seeking projectiles this doesn't directly target
		if (!proj.doesNotTrackTarget && proj.targetObj != this.gameObject)
		{
			return;
		}

		// don't hit a target twice
		if ((proj.doesNotTrackTarget || proj.isBlast) && proj.creepsAlreadyHit.Contains(this.ID))
		{
			return;
		}

		// Let's hit this one
		// tell this projectile it is dead so it can stop tracking
		if (!proj.doesNotTrackTarget)
		{
			proj.isDead = true;
			// Pins the projectile to the creep's x and y, keeping its depth, then nudges it back
			// along its own x axis.
			proj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, proj.transform.position.z);
			proj.transform.Translate(-0.0625f, 0f, 0, Space.Self);
		}
		
		// update stun amount
		if (proj.stunTime > 0)
		{
			stunTimeRemaining += proj.stunTime;
			if (stunTimeRemaining > 1.0f)
			{
				stunTimeRemaining = 1.0f;
			}
		}

		if (proj.explodesOnImpact)
		{
			GameObject cloud = gameManager.explosionPool.Get();
			cloud.transform.position = this.transform.position;
			cloud.transform.rotation = proj.transform.rotation;
			cloud.transform.localScale = new Vector3(proj.splashRange, proj.splashRange, proj.splashRange);
		}

		// Splash Damage
		if (proj.splashDamage > 0)
		{
			// Every collider inside splashRange that matches layer mask 256 receives SplashDamage;
			// with a direct hit this creep may be among them.
			Collider[] colliders = Physics.OverlapSphere(proj.transform.position, proj.splashRange, 256);          
			for(int i = 0; i < colliders.Length; ++i)        
			{
				colliders[i].SendMessage("SplashDamage", proj);
			}
		}
		else
		{
			MakeSplat(proj);
		}
		
		if (proj.spawnOnImpact && proj.spawnPrefab)
		{
			// The spawned projectile keeps the parent's damageMult and waits 0.6 before arming.
			GameObject spawnObj = (GameObject)Instantiate(proj.spawnPrefab);
			spawnObj.transform.position = this.transform.position;
			spawnObj.transform.rotation = proj.transform.rotation;
			Projectile spawnProj = spawnObj.GetComponent<Projectile>();
			spawnProj.damageMult = proj.damageMult;
			spawnProj.timeToArm = 0.6f;
		}

		// Direct damage comes after splash, so the direct target takes both amounts in one hit.
		HP -= proj.damage * proj.damageMult;
		
		myHealthBar.SetPercent(HP > 0f ? (HP / maxHP) : 0f);
		myHealthBar.Show(false);
		
		// Slows add up across hits but never go above MAX_SLOW_AMOUNT.
		slowAmount += proj.slowAmount;
		if (slowAmount > MAX_SLOW_AMOUNT)
		{
			slowAmount = MAX_SLOW_AMOUNT;
		}
		
		if (proj.towerType == TowerType.Shuriken)
		{
			SoundManager.PlayOneShot(proj.softImpactSound, 1.0f /*volume*/, 1 /*pitch*/, null /*parent*/,
			                         null /*onCompleteDelegate*/, 0.12f /*pitchDeviance*/);	
		}

		// this is done to prevent hitting a target more than once because there is some projectile lag
		if (proj.doesNotTrackTarget || proj.isBlast)
		{
			proj.creepsAlreadyHit.Add(this.ID);
		}
		else
		{
			// Tracking projectiles are used up on impact and go back to their pool or are
			// destroyed. Blast and non-tracking ones continue and record this ID instead.
			if (proj.myPool != null)
			{
				proj.myPool.Put(proj.gameObject);
			}
			else
			{
				DestroyObject(proj.gameObject);
			}
		}
		
		if (HP <= 0)
		{
			KillMeNow();
		}
	}
	
	
	/// <summary>
	/// Repeats the hit check every physics step while overlapping. The isDead flag and
	/// creepsAlreadyHit keep a projectile from damaging the same creep again.
	/// </summary>
	void OnTriggerStay(Collider other)
	{ 
		OnTriggerEnter(other);
	}
	

	/// <summary>
	/// Beam towers call this each frame they hit. Damage is subtracted directly with no multiplier.
	/// </summary>
	public void ApplyBeamDamage(float damageAmount, bool isPoweredUp)
	{
		if (isDead)		// could be dead this frame if multiple beam towers are hitting it
		{
			return;
		}

		HP -= damageAmount;//applying damage
				
		myHealthBar.SetPercent(HP > 0f ? (HP / maxHP) : 0f);
		myHealthBar.Show(false);
				
		if (isPoweredUp)
		{
			// The splat timer covers about four frames and is refreshed on every call, so the
			// splat stays up while the beam keeps hitting.
			flashlightSplatRemainingTime2 = Time.deltaTime*4;
		}
		else
		{
			flashlightSplatRemainingTime = Time.deltaTime*4;
		}
		
		if (HP <= 0)
		{
			KillMeNow();
		}
	}
	
	/// <summary>
	/// Creates a new splat on every call and parents it to the creep, then subtracts the damage and
	/// kills at zero HP.
	/// </summary>
	public void ApplyPulseDamage(float damageAmount, GameObject splatPrefab)
	{
		GameObject splat = (GameObject)Instantiate(splatPrefab);
		splat.transform.position = GetSpriteCenter();
		splat.transform.Translate(0, 0, -0.9f, Space.Self);
		splat.transform.parent = this.transform;

		HP -= damageAmount;
		
		myHealthBar.SetPercent(HP > 0f ? (HP / maxHP) : 0f);
		myHealthBar.Show(false);
		
		if (HP <= 0)
		{
			KillMeNow();
		}
	}
	
	/// <summary>
	/// Each tick removes 1% of the current HP, so damage shrinks as HP falls. Only one tick is
	/// taken per call and any extra time carries over: a 0.05 s frame leaves about 0.033 s banked
	/// for later calls.
	/// </summary>
	public void ApplyUFODamage()
	{
		timeSinceLastUFODamage += Time2.deltaTime;

		if (timeSinceLastUFODamage < (1f/60f))
		{
			return;
		}

		timeSinceLastUFODamage -= (1f / 60f);

		HP *= 0.99f;

		myHealthBar.SetPercent(HP > 0f ? (HP / maxHP) : 0f);
		myHealthBar.Show(false);
		
		if (!myUFOSplat)
		{
			myUFOSplat = (GameObject)Instantiate(gameManager.splatUFOPrefab);
			myUFOSplat.transform.parent = mySprite.transform;
			myUFOSplat.transform.localPosition = Vector3.zero;
			myUFOSplat.transform.Translate(0f, 0f, -0.05f, Space.Self);
		}
		
		myUFOSplat.SetActiveRecursively(true);
		// Like the flashlight splats, the UFO splat stays visible about four frames after the last
		// hit.
		UFOSplatTimer = Time.deltaTime * 4;
		
		if (HP <= 0)
		{
			KillMeNow();
		}
	}
}

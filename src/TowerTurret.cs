/*
 * Aims a tower at a target and attacks in one of four ways: a pooled projectile, a pulse that hits
 * every creep in range, a blast object, or a continuous beam. Each frame, Update drops
 * out-of-range targets and prefers GameManager's doodad target when it is in range. Otherwise it
 * calls GetNewTarget, which picks the in-range creep with the lowest ID. Turning toward the target
 * sets targetLockedOn; shots, pulses and blasts also wait for the cooldown, while beams do not.
 * Damage is scaled by the battery multiplier that GameManager reports for the tower's tile.
 */
using UnityEngine;

public class TowerTurret : MonoBehaviour
{
	
	public GameObject targetObj;
	/// <summary>
	/// When true, the doodad target is never chosen and only creeps are considered.
	/// </summary>
	public bool doesNotTargetObstacles = false;
	
	public float turnSpeedPerSecond;
	public float range;
	public bool rotatesToFaceTarget;
	
	/// <summary>
	/// Range minus a small epsilon, used in each distance check here. For range 1.5, an edge
	/// distance of 1.4989 is inside but 1.4995 is outside.
	/// </summary>
	float AdjustedRange() {
		return range - 0.001f;
	}

	public bool createProjectileFacingTarget;
	/// <summary>
	/// Half-width in degrees of a random spread added to a projectile's facing; 10 gives an offset
	/// between -10 and +10.
	/// </summary>
	public float facingTargetRandomAngleRange = 0;
	
	public string fireAnimation;
	public string idleAnimation;
	public AudioClip fireSound;
	
	public float secondsToCoolDown;
	/// <summary>
	/// Awake sets this to 0.955 whatever its serialized value, so a secondsToCoolDown of 2 gives a
	/// real cooldown of 1.91 seconds.
	/// </summary>
	public float magicCooldownFactor;
	float AdjustedSecondsToCoolDown() {
		return secondsToCoolDown * magicCooldownFactor;
	}
	
		
	public GameObject projectilePrefab;
	public float projectileSpawnForwardAmount;
	
	public tk2dSprite myRangeSprite;
	public GameObject myBeam;
	public GameObject myBeam2;
	
	public float beamDamageAmount;
	public float beamDamageGrowthPerSecond;
	/// <summary>
	/// Beam damage per second currently dealt. It grows while locked on, is capped at
	/// beamDamageAmount, and drops to zero when the lock or target is lost.
	/// </summary>
	public float currentBeamDamageAmount;
	tk2dUIProgressBar myBeamStrengthBar;
	
	public GameObject pulsePrefab;
	public GameObject pulseSplatPrefab;
	public GameObject pulseSplatPrefab2;
	
	public float pulseDamage;
	
	public bool stealsCoins = false;
	public float pulseSlowAmount = 0f;
	
	public GameObject blastPrefab;
	
	/// <summary>
	/// Set once the turret faces its target, or at once for turrets that do not rotate. Firing and
	/// the beam both require it.
	/// </summary>
	public bool targetLockedOn;
	
	float degreesBetween;
	float sign;
	
	public float currentCooldownTimeInSeconds;
	
	/// <summary>
	/// One parent object shared by every turret's projectiles. The first Awake that finds it
	/// missing creates it.
	/// </summary>
	public static GameObject projectileGroup;
	
	/// <summary>
	/// Set in Awake when the projectile prefab has a positive slowAmount. It makes Update pass over
	/// creeps that are already slowed.
	/// </summary>
	bool thisTowerSlowsTargets;
	
	/// <summary>
	/// Shared by every turret. The lookup by path only runs while the cached reference is missing.
	/// </summary>
	static GameManager gameManager;
	
	void Awake()
	{	
		magicCooldownFactor = 0.955f;
		
		if (!gameManager)
		{
			GameObject go = GameObject.Find("_Managers/GameManager");
			gameManager = go.GetComponent<GameManager>();
		}
		
		thisTowerSlowsTargets = false;
		if (projectilePrefab)
		{
			Projectile p = projectilePrefab.GetComponent<Projectile>();
			if (p && p.slowAmount > 0) thisTowerSlowsTargets = true;
		}
		
		targetLockedOn = false;
		currentBeamDamageAmount = 0;
		// Beam towers start with both beams hidden. Each gets its own strength bar, placed under
		// the turret's parent and hidden until the beam fires.
		if (myBeam)
		{
			myBeam.gameObject.SetActiveRecursively(false);
			myBeam2.gameObject.SetActiveRecursively(false);
			
			GameObject go = (GameObject)Instantiate(gameManager.beamStrengthBarPrefab);
			myBeamStrengthBar = go.GetComponent<tk2dUIProgressBar>();
			myBeamStrengthBar.transform.parent = transform.parent;
			myBeamStrengthBar.transform.localPosition = new Vector3(0, -0.12f, -0.029f);
			go.SetActiveRecursively(false);
		}
		
		currentCooldownTimeInSeconds = 0;
		
		if (!projectileGroup) projectileGroup = new GameObject("_ProjectileGroup");
		
		// The range indicator is scaled directly by range and starts hidden.
		myRangeSprite.transform.localScale = new Vector3(range, range, range);
		myRangeSprite.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Clears the lock and beam build-up first. It takes the doodad target if it is in range and
	/// obstacles are not ignored; otherwise it takes the in-range creep with the lowest ID. With
	/// ignoreIfSlowed, creeps with a positive slowAmount are skipped. If nothing qualifies,
	/// targetObj is left as it was.
	/// </summary>
	void GetNewTarget(bool ignoreIfSlowed)
	{
		
		targetLockedOn = false;
		currentBeamDamageAmount = 0;
		
		
		if (gameManager.currentDoodadTarget && !doesNotTargetObstacles)
		{
			// The radius is an eighth of the x scale, so distance is measured to the target's
			// edge. A target with scale 2 at distance 1.0 has an edge distance of 0.75.
			float targetRadius = Mathf.Abs(gameManager.currentDoodadTarget.transform.localScale.x * 0.125f);
			Vector3 unitVectorToTarget = gameManager.currentDoodadTarget.transform.position - transform.position;
			unitVectorToTarget.z = 0;
			if ((unitVectorToTarget.magnitude - targetRadius) <= AdjustedRange())
			{
				targetObj = gameManager.currentDoodadTarget;
				return;
			}
		}
		
		{
			Creep bestCreepFound = null;
			
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("Creep"))
			{
				Creep c = go.GetComponent<Creep>();
				if (!c) continue;
				
				if (ignoreIfSlowed && c.slowAmount > 0) continue;
				
				float targetRadius = Mathf.Abs(go.transform.localScale.x * 0.125f);
				Vector3 unitVectorToTarget = c.GetSpriteCenter() - transform.position;
				unitVectorToTarget.z = 0;
				float distance = unitVectorToTarget.magnitude - targetRadius;
				if (distance > AdjustedRange()) continue;
				
				if (!bestCreepFound)
				{
					bestCreepFound = c;
				}
				else
				{
					// Lower ID replaces the current best; on equal IDs the first creep found is
					// kept.
					if (c.ID < bestCreepFound.ID)
					{
						bestCreepFound = c;
					}
				}
			}
			
			if (bestCreepFound)
			{
				targetObj = bestCreepFound.gameObject;
			}
		}
		
		
	}
	
	/// <summary>
	/// Returns the angle of targetDir from world right, with z ignored and the sign taken from its
	/// y. (0,1) gives 90 and (0,-1) gives -90. A zero y counts as negative, so (-1,0) gives -180.
	/// </summary>
	float GetVectorFacingInDegrees(Vector3 targetDir)
	{
		targetDir.z = 0;
		Vector3 right = new Vector3(1, 0, 0);
		Vector3 up = new Vector3(0, 1, 0);
		
		float degreesBetween = Vector3.Angle(targetDir, right);
		float sign = Vector3.Dot(up, targetDir);
		sign = (sign > 0)? 1 : -1;
		return degreesBetween * sign;
	}
			
	void Update()
	{
		if (gameManager.gameOver) return;
		
		
		// do lockon stuff
		// check for error state	
		if (targetObj && !targetObj.activeSelf) targetObj = null;
			
		
			
		// Past this point nothing runs while Time2.timeScale is near zero, so cooldown, aim and
		// beam state are frozen during a pause.
		if (Time2.timeScale < 0.0001f)
			return;
		
		// Counts down in scaled time and is clamped at zero. Each shot, pulse or blast sets it
		// back to AdjustedSecondsToCoolDown.
		currentCooldownTimeInSeconds -= Time2.deltaTime;
		if (currentCooldownTimeInSeconds < 0) currentCooldownTimeInSeconds = 0;
		
		// set some defaults
		float targetRadius = 0;
        float targetEdgeDistance = float.MaxValue;
        Vector3 unitVectorToTarget = Vector3.zero;


		
		// A locked-on target that has moved beyond range is dropped before any new target is
		// chosen.
		if (targetObj && targetLockedOn)
		{
			Creep c = targetObj.GetComponent<Creep>();
            Vector3 objectCenter = c ? c.GetSpriteCenter() : targetObj.transform.position;

            unitVectorToTarget = objectCenter - transform.position;
            unitVectorToTarget.z = 0;
            targetRadius = Mathf.Abs(targetObj.transform.localScale.x * 0.125f);
            targetEdgeDistance = unitVectorToTarget.magnitude - targetRadius;

            if (targetEdgeDistance > AdjustedRange())
            {
                targetObj = null;
                targetLockedOn = false;
            }
		}
		
		// prefer doodad target
		if (gameManager.currentDoodadTarget != null && targetObj != gameManager.currentDoodadTarget && !doesNotTargetObstacles)
		{
			// An in-range doodad target replaces any creep target. The lock is cleared, so the
			// turret has to turn toward it again.
			Creep c = gameManager.currentDoodadTarget.GetComponent<Creep>();
            Vector3 objectCenter = c ? c.GetSpriteCenter() : gameManager.currentDoodadTarget.transform.position;
							
			unitVectorToTarget = objectCenter - transform.position;
			unitVectorToTarget.z = 0;
			targetRadius = Mathf.Abs(gameManager.currentDoodadTarget.transform.localScale.x * 0.125f);
			targetEdgeDistance = unitVectorToTarget.magnitude - targetRadius;
			
			if (targetEdgeDistance <= AdjustedRange())
			{
				targetObj = gameManager.currentDoodadTarget;
				targetLockedOn = false;
			}
		}
		
		if (!targetObj)
		{
			GetNewTarget(false);
		}
		
		// Slowing towers leave a creep that is already slowed and search only unslowed creeps; the
		// doodad target is exempt.
		if (targetObj && targetObj != gameManager.currentDoodadTarget && thisTowerSlowsTargets)
		{
			Creep c = targetObj.GetComponent<Creep>();
			
			if (c && c.slowAmount > 0)
			{
				targetObj = null;
				GetNewTarget(true);
			}
		}

		
		// If every creep in range was already slowed, the filtered search found nothing and this
		// falls back to any creep in range.
		if (!targetObj)
		{
			GetNewTarget(false);
		}
		
		
		// find the target
		if (targetObj)
		{	
			Creep c = targetObj.GetComponent<Creep>();
            // Creeps are measured from their sprite center, other objects from their transform
            // position.
            Vector3 objectCenter = c ? c.GetSpriteCenter() : targetObj.transform.position;

            unitVectorToTarget = objectCenter - transform.position;
            unitVectorToTarget.z = 0;
            targetRadius = Mathf.Abs(targetObj.transform.localScale.x * 0.125f);
            targetEdgeDistance = unitVectorToTarget.magnitude - targetRadius;
			
	        if (rotatesToFaceTarget)
			{
				// Angle between the turret's right axis and the target, with the sign taken from
				// the side of the up axis the target lies on.
				degreesBetween = Vector3.Angle(unitVectorToTarget, transform.right);
			 	sign = Vector3.Dot(transform.up, unitVectorToTarget);
				sign = (sign > 0) ? 1 : -1;
				
				float turnSpeed = turnSpeedPerSecond * Time2.deltaTime;
				// Once locked, the turret turns through the whole remaining angle each frame.
				// Before that it turns at most turnSpeed degrees: 180 per second at 0.02 seconds a
				// frame is 3.6 degrees. It locks once the remaining angle is at most 3.6.
				float turnAmount = targetLockedOn ? (degreesBetween * sign) : Mathf.Min(turnSpeed, degreesBetween) * sign;
				
				transform.Rotate(transform.forward, turnAmount, Space.Self);		
                if (degreesBetween <= turnSpeed)
                {
                    targetLockedOn = true;
                }
			}
			else
			{
				targetLockedOn = true;
			}
			
			// shoot if locked onto the target
			if (targetLockedOn && currentCooldownTimeInSeconds <= 0 && myBeam == null)
			{
                // A target found out of range at firing time is dropped. With the lock cleared,
                // none of the attacks below fire this frame.
                if (targetEdgeDistance > AdjustedRange())
                {
                    targetLockedOn = false;
                    currentBeamDamageAmount = 0;
                    targetObj = null;
                }
		

				// shoot if locked onto the target
				if (targetLockedOn && projectilePrefab != null)
				{
					// Uses tk2dAnimatedSprite when the turret has one, otherwise
					// tk2dSpriteAnimator.
					tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
					if (anim != null)
					{
						anim.Play(idleAnimation);
						anim.Play(fireAnimation);
					}
					else
					{
						tk2dSpriteAnimator anim2 = gameObject.GetComponent<tk2dSpriteAnimator>();
						anim2.PlayFrom(idleAnimation, 0);
						anim2.PlayFrom(fireAnimation, 0);
					}
					
					SoundManager.PlayOneShot(fireSound, 1.0f, 1.0f, null, null, 0.12f);
					
					// Projectiles come from the pool and are placed under the shared group. They
					// start at the turret's parent, and the tile that gives the battery position
					// is that parent's parent.
					GameObject go = gameManager.projectilePoolManager.PoolGet(projectilePrefab);
					go.transform.parent = projectileGroup.transform;
					go.transform.position = transform.parent.transform.position;
					
					// call helpers before we rotate the object
	                GameTile gt = transform.parent.parent.gameObject.GetComponent<GameTile>();
					// Tile IDs are row-major: with mapW 10, ID 23 is column 3, row 2.
					int curTilePosI = gt.ID % gameManager.mapW;
					int curTilePosJ = gt.ID / gameManager.mapW;
					
					Projectile newProj = go.GetComponent<Projectile>();
					newProj.damageMult = gameManager.Battery_GetDamageMultiplier(curTilePosI, curTilePosJ, newProj.damage);
					TowerBrain tb = transform.parent.gameObject.GetComponent<TowerBrain>();
					newProj.towerType = tb.towerType;
					newProj.towerLevel = tb.towerLevel;
					
					
					if (createProjectileFacingTarget)
					{
						float degreesToRotate = GetVectorFacingInDegrees(unitVectorToTarget);

						Projectile p = go.GetComponent<Projectile>();
						// For projectiles that do not track, aim is made purely horizontal in one
						// case. The target creep must be in the tower's own row, with its y within
						// 0.05 of that row's center.
						if (p.doesNotTrackTarget)
						{
							Creep cr = targetObj.GetComponent<Creep>();
							if (cr)
							{
	                            GameTile gt2 = transform.parent.parent.gameObject.GetComponent<GameTile>();
	                            int curTilePosJ2 = gt2.ID / gameManager.mapW;
								
								// Row center in world y, using 0.25-unit rows centred on the
								// origin. With mapHeight 8, row 3 is at 0.75 - 1.0 + 0.125 =
								// -0.125.
								float creepWorldPosY = cr.parentTile_j * 0.25f - gameManager.def.mapHeight * 0.5f * 0.25f + 0.125f; 
								if (cr.parentTile_j == curTilePosJ2)
								{
									if (Mathf.Abs(cr.transform.position.y - creepWorldPosY) < 0.05f) // look horizontal
									{
										Vector3 newTargetVector = unitVectorToTarget;
										// With y and z removed the angle becomes 0 or -180, which
										// points straight along the row.
										newTargetVector.y = 0;
										newTargetVector.z = 0;
										
										degreesToRotate = GetVectorFacingInDegrees(newTargetVector);
									}
								}
							}
						}
						
						if (facingTargetRandomAngleRange != 0)
						{
							degreesToRotate += Random.Range(-facingTargetRandomAngleRange, facingTargetRandomAngleRange);
						}
						
						go.transform.Rotate(0, 0, degreesToRotate);
					}
					else
					{
						go.transform.rotation = transform.rotation;
					}
					
					// The forward push happens after rotation, so the projectile starts ahead of
					// the tower in the direction it faces.
					go.transform.Translate(projectileSpawnForwardAmount, 0, 0, Space.Self);
					Projectile proj = go.GetComponent<Projectile>();
					proj.targetObj = targetObj;
					// The projectile receives the plain range, not AdjustedRange.
					proj.acquireRange = range;
					
					currentCooldownTimeInSeconds = AdjustedSecondsToCoolDown();
				}
				
				
				// PULSE TOWER
				if (targetLockedOn && pulsePrefab != null)
				{
					// The pulse effect is scaled to range. Every creep within range is hit at
					// once, not just the target.
					GameObject pulsepObj = (GameObject) Instantiate(pulsePrefab);
					pulsepObj.transform.position = transform.position;
					pulsepObj.transform.localScale = new Vector3(range, range, range);
					
	                tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
	                anim.Play(idleAnimation);
	                anim.Play(fireAnimation);
					
					SoundManager.PlayOneShot(fireSound, 1.0f, 1.0f, null, null, 0.12f);
					
					
					// damage creeps
					foreach (GameObject go in GameObject.FindGameObjectsWithTag("Creep"))
					{
						Creep cp = go.GetComponent<Creep>();
						if (!cp) continue;
						
						Vector3 unitVectorToCreep = cp.GetSpriteCenter() - transform.position;
			            unitVectorToCreep.z = 0;
			            float creepRadius = Mathf.Abs(go.transform.localScale.x * 0.125f);
			            float distance = unitVectorToCreep.magnitude - creepRadius;
						
						if (distance <= AdjustedRange())
						{
							if (stealsCoins)
							{
								gameManager.AddToCoins(1);
								
								GameObject floaterGo = gameManager.coinfloaterPool.Get();
								floaterGo.transform.position = cp.mySprite.transform.position;
								// The coin floater is raised by the creep's health bar height
								// times its scale, or by 0.15 when that height is not positive.
								floaterGo.transform.Translate(0, cp.healthBarHeight > 0 ? cp.healthBarHeight * cp.myScale : 0.15f, 0);
								Floater floater = floaterGo.GetComponent<Floater>();
								floater.myText.text = "+" + 1;
								floater.myText.Commit();
								floaterGo.SendMessage("PoolPostInit");
							}
							
							// Slows stack: each pulse adds pulseSlowAmount to the creep's
							// slowAmount.
							if (pulseSlowAmount > 0) cp.slowAmount += pulseSlowAmount;
							
							// PULSE DAMAGE
							float origDamageMult = 1;

							GameTile gt = transform.parent.parent.gameObject.GetComponent<GameTile>();

							int batteryPosI = gt.ID % gameManager.mapW;
							int batteryPosJ = gt.ID / gameManager.mapW;
							
							origDamageMult = gameManager.Battery_GetDamageMultiplier(batteryPosI, batteryPosJ, pulseDamage);
								
							// Damage is pulseDamage times the tile multiplier, so 10 with a
							// multiplier of 1.5 deals 15. Any multiplier above 1 uses the second
							// splat prefab.
							cp.ApplyPulseDamage(pulseDamage * origDamageMult, origDamageMult > 1 ? pulseSplatPrefab2 : pulseSplatPrefab);
						}
					}
													
					
					currentCooldownTimeInSeconds = AdjustedSecondsToCoolDown();
				}
				
				// BLAST TOWER!
				if (targetLockedOn && blastPrefab != null)
				{
					tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
					anim.Play(idleAnimation);
					anim.Play(fireAnimation);
					
					SoundManager.PlayOneShot(fireSound, 1.0f, 1.0f, null, null, 0.12f);
					
					// A temporary object turns the target direction into a rotation through its
					// right axis. The blast copies that rotation, and the object is then
					// destroyed.
					GameObject dummy = new GameObject("TempFacingDummy");
					dummy.transform.position = transform.position;
					dummy.transform.right = unitVectorToTarget;
					
					Debug.Log("BLAST: TargetVector = " + unitVectorToTarget);
					
					
					Creep cr = targetObj.GetComponent<Creep>();
					if (cr)
					{
						// TOP OR BOTTOM LANE CORRECTION
	                    GameTile gt = transform.parent.parent.gameObject.GetComponent<GameTile>();
						int curTilePosJ = gt.ID / gameManager.mapW;
						
						float creepWorldPosY = cr.parentTile_j * 0.25f - gameManager.def.mapHeight * 0.5f * 0.25f + 0.125f; 
						// Same lane correction as for non-tracking projectiles: a creep near the
						// center of the tower's row gets a purely horizontal aim.
						if (cr.parentTile_j == curTilePosJ)
						{
							if (Mathf.Abs(cr.transform.position.y - creepWorldPosY) < 0.05f) // look horizontal
							{
								Vector3 newTargetVector = unitVectorToTarget;
								newTargetVector.y = 0;
								newTargetVector.z = 0;
								
								dummy.transform.right = newTargetVector;
								Debug.Log("BLAST H CORRECTION: newTargetVector = " + newTargetVector);
							}
						}
					}
						
					GameObject bsObj = (GameObject) Instantiate(blastPrefab);
					bsObj.transform.position = transform.position;
					bsObj.transform.rotation = dummy.transform.rotation;
					
					// PULSE DAMAGE
	                GameTile gt2 = transform.parent.parent.gameObject.GetComponent<GameTile>();

	                int batteryPosI = gt2.ID % gameManager.mapW;
					int batteryPosJ = gt2.ID / gameManager.mapW;
					
					Projectile p = bsObj.GetComponent<Projectile>();
					// The blast's multiplier is computed with pulseDamage as its damage argument.
					p.damageMult = gameManager.Battery_GetDamageMultiplier(batteryPosI, batteryPosJ, pulseDamage);
					
					// The blast's BoxCollider is enabled right after spawning.
					bsObj.GetComponent<BoxCollider>().enabled = true;
					
					Destroy(dummy);
					
					currentCooldownTimeInSeconds = AdjustedSecondsToCoolDown();
				}
			}
			
		}
		
		
		
		
		

		// beam stuff
		if (myBeam != null)
		{
			// Beam towers deal damage every frame while locked on and do not use the cooldown.
			if (targetLockedOn)
			{
				// Increment damage		
				currentBeamDamageAmount += beamDamageGrowthPerSecond * Time2.deltaTime;
				// Damage per second ramps up while the lock holds. With growth 5 and a cap of 20,
				// it reaches full strength after 4 seconds.
				if (currentBeamDamageAmount > beamDamageAmount) currentBeamDamageAmount = beamDamageAmount;
				
				// determine disintegrate beam color, and which beam to show
								
				float origDamageMult = 1;

                GameTile gt = transform.parent.parent.gameObject.GetComponent<GameTile>();

                int batteryPosI = gt.ID % gameManager.mapW;
				int batteryPosJ = gt.ID / gameManager.mapW;
				
				origDamageMult = gameManager.Battery_GetDamageMultiplier(batteryPosI, batteryPosJ, currentBeamDamageAmount * Time2.deltaTime);
					
				// A multiplier above 1 shows the second beam instead of the first, so only one
				// beam is visible at a time.
				if (origDamageMult <= 1)
				{
					myBeam.gameObject.SetActiveRecursively(true);
		
					myBeam2.gameObject.SetActiveRecursively(false);
				}
				else
				{
					myBeam.gameObject.SetActiveRecursively(false);
		
					myBeam2.gameObject.SetActiveRecursively(true);
				}

					
				tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
				if (!anim.IsPlaying(fireAnimation)) anim.Play(fireAnimation);
				
				// Beam length comes from the distance to the target center minus the beam's local
				// x offset, times 4. At distance 1.0 with offset 0.1, the x scale is 3.6.
				float beamMultiplier = (unitVectorToTarget.magnitude - myBeam.transform.localPosition.x) * 4.0f;
				myBeam.transform.localScale = new Vector3(beamMultiplier, 1.0f, 1.0f);
				myBeam2.transform.localScale = new Vector3(beamMultiplier, 1.0f, 1.0f);
				
				// assign the progress bar!
				myBeamStrengthBar.Value = currentBeamDamageAmount / beamDamageAmount;
				myBeamStrengthBar.gameObject.SetActiveRecursively(true);
				
				// inflict damage on creeps
				{
					Creep c = targetObj.GetComponent<Creep>();
					// This frame's damage is damage per second times deltaTime times the
					// multiplier: 20 at 0.02 seconds with multiplier 1.5 gives 0.6. Creeps and
					// obstacles both receive it.
					if (c) c.ApplyBeamDamage(currentBeamDamageAmount * Time2.deltaTime * origDamageMult, origDamageMult > 1);
                    Obstacle o = targetObj.GetComponent<Obstacle>();
                    if (o) o.ApplyBeamDamage(currentBeamDamageAmount * Time2.deltaTime * origDamageMult, origDamageMult > 1);
				}
				
			}
			else
			{
				// Without a lock, both beams and the bar are hidden, the idle animation plays and
				// the build-up resets to zero.
				myBeam.gameObject.SetActiveRecursively(false);
				myBeam2.gameObject.SetActiveRecursively(false);
				
				tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
				if (!anim.IsPlaying(idleAnimation)) anim.Play(idleAnimation);
				
				currentBeamDamageAmount = 0;
				myBeamStrengthBar.gameObject.SetActiveRecursively(false);
			}
		}
		
		
		
			
		
	}
	
	
}

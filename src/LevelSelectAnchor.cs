/*
 * Tracks which level the scrolling level list is centred on and rebuilds the detail panel for it.
 * Each frame, Update derives a display index from this object's x position. Only when that index
 * changes does UpdateDisplayText refresh the name, game type label and best score and rebuild the
 * tower icon row and the three badge rows. The built groups are kept in static fields and
 * destroyed before each rebuild. Stored badge flags pack one 10-bit group per difficulty: easy in
 * bits 0–9, normal in 10–19, hard in 20–29.
 */
using UnityEngine;

public class LevelSelectAnchor : MonoBehaviour 
{
	public int currentDisplayIndex;
	private MotherBrain_LevelSelect motherBrain;
	private static GameObject buildIconGroup;
	private static GameObject easyBadgesGroup;
	private static GameObject normalBadgesGroup;
	private static GameObject hardBadgesGroup;
	
	// Assumption: the bits in the flag are spaced out by 10
	private static uint BADGE_FLAGS_DIFFICULTY_EASY = (1 << 0);
	private static uint BADGE_FLAGS_DIFFICULTY_NORMAL = (1 << 1);
	private static uint BADGE_FLAGS_DIFFICULTY_HARD = (1 << 2);
	private static uint BADGE_FLAGS_DEFEATED_ALL_CREEPS = (1 << 3);
	private static uint BADGE_FLAGS_DIDNT_SELL = (1 << 4);
	private static uint BADGE_FLAGS_DESTROYED_ALL_DOODADS = (1 << 5);
	private static uint BADGE_FLAGS_EARNED_GOLD_STAR = (1 << 6);
	private static uint BADGE_FLAGS_YOU_WON = (1 << 7);
	
	void Awake()
	{
		currentDisplayIndex = 0;
	}
	
	// Use this for initialization
	void Start () 
	{
		GameObject motherBrainObj = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = motherBrainObj.GetComponent<MotherBrain_LevelSelect>();
		
		UpdateDisplayText();
	}
	
	/// <summary>
	/// Items are 0.125 * (12 + 2) = 1.75 units apart, and the half-spacing shift makes the index
	/// change midway between items. For example, x = 0 gives 0.5, truncated to 0, and x = -2.7
	/// gives 3.575 / 1.75 ≈ 2.04, so 2. Positions right of the first item clamp to 0.
	/// </summary>
	public int CalcClosestDisplayIndex()
	{
		int numToDisplay = 12;
		
		float levelSelectSpacing = 0.125f * (numToDisplay + 2);
		float levelIndex = -(transform.position.x - levelSelectSpacing*0.5f) / levelSelectSpacing;
		levelIndex = Mathf.Max(levelIndex, 0);
		
		return (int)levelIndex;
	}
	
	void UpdateDisplayText()
	{
		int[] currentLevelIDArray = GlobalData.GetCurrentLevelIDArray();
		// The display index picks a level ID from the current type's ID list, and that ID then
		// indexes levelDefs and the save data lookups below.
		int levelDefID = currentLevelIDArray[currentDisplayIndex];
		LevelDef levelDef = GlobalData.levelDefs[levelDefID];
		
		motherBrain.textLevelName.text = "\"" + levelDef.name + "\"";
		// Only normal levels get a wave count, shown as the quoted name followed by ": 10 Waves"
		// or similar.
		if (levelDef.levelType == LEVEL_TYPE.LEVEL_TYPE_NORMAL)
		{
			motherBrain.textLevelName.text += ": " + levelDef.numWaves + " Waves";
		}
		
		motherBrain.textLevelName.Commit();
		
		// All three type labels are hidden first, so only the one matching the level type is
		// turned back on; a type outside the three cases leaves all of them hidden.
		motherBrain.textGameTypeSurvival.gameObject.SetActiveRecursively( false );
		motherBrain.textGameTypeEndurance.gameObject.SetActiveRecursively( false );
		motherBrain.textGameTypeDoorbuster.gameObject.SetActiveRecursively( false );
		
		switch (levelDef.levelType)
		{
			case LEVEL_TYPE.LEVEL_TYPE_NORMAL:
				motherBrain.textGameTypeSurvival.gameObject.SetActiveRecursively( true );
				break;
				
			case LEVEL_TYPE.LEVEL_TYPE_ENDLESS:
				motherBrain.textGameTypeEndurance.gameObject.SetActiveRecursively( true );
				break;
				
			case LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER:
				motherBrain.textGameTypeDoorbuster.gameObject.SetActiveRecursively( true );
				break;
		}	
		
		int highScore = Creeps1FileIO.GetHighScoreForLevel( levelDefID );
		// A best score of zero or less hides the label instead of showing it.
		if (highScore > 0)
		{
			motherBrain.textHighScore.gameObject.SetActiveRecursively( true );
			motherBrain.textHighScore.text = "Best Score: " + highScore;
			motherBrain.textHighScore.Commit();
		}
		else
			motherBrain.textHighScore.gameObject.SetActiveRecursively( false );
				
		CreateAvailableDefenseIcons(levelDef);
		CreateBadges(levelDefID, Difficulty.easy, ref easyBadgesGroup);
		CreateBadges(levelDefID, Difficulty.normal, ref normalBadgesGroup);
		CreateBadges(levelDefID, Difficulty.hard, ref hardBadgesGroup);
	}
	
	void CreateAvailableDefenseIcons(LevelDef def)
	{
		// The order of these checks sets the left-to-right order of the icons.
		System.Collections.Generic.List<TowerType> availableDefenses = new System.Collections.Generic.List<TowerType>(); 
		
		if (def.enableBlaster) availableDefenses.Add(TowerType.Blaster);
		if (def.enableGlue) availableDefenses.Add(TowerType.Glue);
		if (def.enableBoomerang) availableDefenses.Add(TowerType.Boomerang);
		if (def.enableShuriken) availableDefenses.Add(TowerType.Shuriken);
		if (def.enableFlashlight) availableDefenses.Add(TowerType.Flashlight);
		if (def.enableBattery) availableDefenses.Add(TowerType.Battery);
		if (def.enableCrossbow) availableDefenses.Add(TowerType.Crossbow);
		if (def.enablePotOGold) availableDefenses.Add(TowerType.PotOGold);
		if (def.enableJackOBlaster) availableDefenses.Add(TowerType.JackOBlaster);
		if (def.enableUFO) availableDefenses.Add(TowerType.UFO);
		if (def.enableSpider) availableDefenses.Add(TowerType.Spider);
		if (def.enableWhirlwind) availableDefenses.Add(TowerType.Whirlwind);
		if (def.enableOil) availableDefenses.Add(TowerType.Oil);
		if (def.enablePiggyBank) availableDefenses.Add(TowerType.PiggyBank);
		if (def.enablePunchingGlove) availableDefenses.Add(TowerType.PunchingGlove);
		
		if (buildIconGroup)
		{
			DestroyObject(buildIconGroup);
			buildIconGroup = null;
		}
		
		buildIconGroup = new GameObject("AvailableDefensesGroup");
		buildIconGroup.transform.parent = transform.parent;
		
		float fixedIconSpacingFromCode = 2 * (0.125f + motherBrain.iconSpacing);
			
		// Spacing is the span divided by the icon count, or the fixed spacing when there are no
		// icons, which avoids dividing by zero. It is capped at the fixed spacing so a short row
		// stays compact.
		float idealIconSpacing = availableDefenses.Count > 0 ? (motherBrain.iconSpan / availableDefenses.Count) : fixedIconSpacingFromCode;
		float iconSpacing = Mathf.Min(idealIconSpacing, fixedIconSpacingFromCode);
		
		// Centres the row on the group: with 5 icons at spacing s, the first sits at -2s and the
		// last at +2s.
		float slot1Offset = -((availableDefenses.Count-1) / 2.0f) * iconSpacing;
		
		for (int i = 0; i < availableDefenses.Count; ++i)
		{
			GameObject tower = (GameObject)Instantiate(motherBrain.genericBuildIconSpritePrefab.gameObject);
			tower.transform.parent = buildIconGroup.transform;
			tower.transform.Translate(slot1Offset + (i * iconSpacing), 0, 0);
			
			tk2dSprite towerSprite = tower.GetComponent<tk2dSprite>();
			// The sprite name list is indexed by the TowerType value, so its order must match the
			// enum.
			towerSprite.spriteId = towerSprite.GetSpriteIdByName(motherBrain.towerBuildIconSpriteNames[(int)availableDefenses[i]]);
		}
		
		buildIconGroup.transform.Translate(0, -0.8128326f, -1.2f);
		buildIconGroup.transform.localScale = new Vector3(motherBrain.adScale, motherBrain.adScale, motherBrain.adScale);
	}
	
	/// <summary>
	/// Builds a fixed mask in the stored layout, combining easy badges in the low group with normal
	/// shifted left 10 bits and hard shifted 20.
	/// </summary>
	uint GetBadgeFlags(int levelID)
	{
		
		uint easyFlags = BADGE_FLAGS_DIFFICULTY_EASY | BADGE_FLAGS_DEFEATED_ALL_CREEPS | BADGE_FLAGS_DESTROYED_ALL_DOODADS | BADGE_FLAGS_EARNED_GOLD_STAR | BADGE_FLAGS_YOU_WON;
		
		uint normalFlags = BADGE_FLAGS_DIFFICULTY_NORMAL | BADGE_FLAGS_DIDNT_SELL | BADGE_FLAGS_DESTROYED_ALL_DOODADS | BADGE_FLAGS_YOU_WON;
		normalFlags <<= 10;
	
		uint hardFlags = BADGE_FLAGS_DIFFICULTY_HARD | BADGE_FLAGS_YOU_WON;
		hardFlags <<= 20;
		
		uint badgeFlags = easyFlags | normalFlags | hardFlags;
		return badgeFlags;
	}
	
	/// <summary>
	/// Places a badge at slot times the fixed icon spacing inside its group and resets the sprite
	/// scale to one. Centring is left to the caller.
	/// </summary>
	void CreateBadge(GameObject parentGroup, int slot, string iconName)
	{
		float fixedIconSpacingFromCode = 2 * (0.125f + motherBrain.iconSpacing);
		
		GameObject badge = (GameObject)Instantiate(motherBrain.genericBuildIconSpritePrefab.gameObject);
		badge.transform.parent = parentGroup.transform;
		badge.transform.Translate(slot * fixedIconSpacingFromCode, 0, 0);
		
		tk2dSprite badgeSprite = badge.GetComponent<tk2dSprite>();
		badgeSprite.spriteId = badgeSprite.GetSpriteIdByName(iconName);
		badgeSprite.scale = Vector3.one;
	}
	
	void CreateBadges(int levelID, Difficulty difficulty, ref GameObject badgesGroup)
	{
		string groupName = "WTF";
		
		uint badgeFlags = Creeps1FileIO.GetBadgeFlagsForLevel(levelID);
		float extraOffset = 0;
		float extraOffsetZ = 0;
		
		switch(difficulty)
		{
			case Difficulty.easy:
				groupName = "BadgeGroup_Easy";
				break;
			case Difficulty.normal:
				groupName = "BadgeGroup_Normal";
				// Shifting right by 10 or 20 moves the chosen difficulty's group into bits 0 to 9,
				// so the same masks below work for every difficulty.
				badgeFlags >>= 10;

				// Each later difficulty row sits 0.15 units lower and 0.01 nearer in z than the
				// one before.
				extraOffset = -0.15f;
				extraOffsetZ = -0.01f;
				break;
			case Difficulty.hard:
			// Any difficulty other than easy or normal is laid out as the hard row.
			default:
				groupName = "BadgeGroup_Hard";
				badgeFlags >>= 20;

				extraOffset = -0.3f;
				extraOffsetZ = -0.02f;
				break;
		}
		
		// The caller's static group field is passed by ref, so this destroy and the new group
		// below replace what that field holds.
		if (badgesGroup)
		{
			DestroyObject(badgesGroup);
		}
		
		badgesGroup = new GameObject(groupName);
		badgesGroup.transform.parent = transform.parent;
		
		GameObject subGroupLeft = new GameObject("Badges_Left");
		subGroupLeft.transform.parent = badgesGroup.transform;
		
		GameObject subGroupRight = new GameObject("Badges_Right");
		subGroupRight.transform.parent = badgesGroup.transform;
		
		// Difficulty, all-creeps and no-selling badges fill the left cluster, and obstacle,
		// perfect and win badges fill the right. Each cluster is packed from slot 0 with no gaps.
		int slotLeft = 0;
		if ((badgeFlags & BADGE_FLAGS_DIFFICULTY_EASY) != 0)
		{
			CreateBadge(subGroupLeft, slotLeft, "badgeEasy");
			slotLeft += 1;
		}
		
		if ((badgeFlags & BADGE_FLAGS_DIFFICULTY_NORMAL) != 0)
		{
			CreateBadge(subGroupLeft, slotLeft, "badgeNormal");
			slotLeft += 1;
		}
		
		if ((badgeFlags & BADGE_FLAGS_DIFFICULTY_HARD) != 0)
		{
			CreateBadge(subGroupLeft, slotLeft, "badgeHard");
			slotLeft += 1;
		}
		
		if ((badgeFlags & BADGE_FLAGS_DEFEATED_ALL_CREEPS) != 0)
		{
			CreateBadge(subGroupLeft, slotLeft, "badgeCreeps");
			slotLeft += 1;
		}
		
		if ((badgeFlags & BADGE_FLAGS_DIDNT_SELL) != 0)
		{
			CreateBadge(subGroupLeft, slotLeft, "badgeSell");
			slotLeft += 1;
		}

		int slotRight = 0;		
		if ((badgeFlags & BADGE_FLAGS_DESTROYED_ALL_DOODADS) != 0)
		{
			CreateBadge(subGroupRight, slotRight, "badgeObstacles");
			slotRight += 1;
		}
		
		if ((badgeFlags & BADGE_FLAGS_EARNED_GOLD_STAR) != 0)
		{
			CreateBadge(subGroupRight, slotRight, "badgePerfect");
			slotRight += 1;
		}
		
		if ((badgeFlags & BADGE_FLAGS_YOU_WON) != 0)
		{
			CreateBadge(subGroupRight, slotRight, "badgeWin");
			slotRight += 1;
		}

		float fixedIconSpacingFromCode = 2 * (0.125f + motherBrain.iconSpacing);
				
		// Each cluster is centred on its anchor, -1.05 on the left and 1.05 on the right. For
		// example, three badges at spacing s start at -s, so they span -s to +s around the anchor.
		float slot1OffsetLeft = -((slotLeft-1) / 2.0f) * fixedIconSpacingFromCode;
		subGroupLeft.transform.Translate(-1.05f + slot1OffsetLeft, 0.83f, 0);
		
		float slot1OffsetRight = -((slotRight-1) / 2.0f) * fixedIconSpacingFromCode;
		subGroupRight.transform.Translate(1.05f + slot1OffsetRight, 0.83f, 0);
		
		badgesGroup.transform.Translate(0, extraOffset, -0.7f + extraOffsetZ);
	}
	
	// Update is called once per frame
	void Update () 
	{
		int closestDisplayIndex = CalcClosestDisplayIndex();
			
		// The panel is rebuilt only when the index changes, since each rebuild destroys and
		// instantiates several objects.
		if (currentDisplayIndex != closestDisplayIndex)
		{
			currentDisplayIndex = closestDisplayIndex;
			
			UpdateDisplayText();
		}
	}
}

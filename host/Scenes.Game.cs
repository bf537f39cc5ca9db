// Builder of the twelve game scenes (one board for all): the GameManager with its tiles, road, bed, door,
// doodads, creeps, towers, pools, HUD, dialogs and tutorials, as the game scene's scripts find them.
// The board is 12 x 8 tiles of 0.25 units, centred on the origin; the top row holds the HUD.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Collects every object made through P during one build. The end of BuildGameScene hands
		/// each one to Engine.MakePrefab and clears the list, so the next build starts empty.
		/// </summary>
		static readonly List<GameObject> made = new List<GameObject>();
		/// <summary>
		/// Set once per build, just before the creep prefabs. Creep reads it for every creep's
		/// sprite, so no Creep call may come before this is assigned.
		/// </summary>
		static tk2dSpriteCollectionData creepArt;

		/// <summary>
		/// Fills one TowerData and one GameManager with their prefabs and UI. The order of steps
		/// matters: pooled prefabs exist before their pools, creepArt before the creeps, the piggy
		/// bank chain before its loop, and the summoned prefabs before the power towers that point
		/// to them. Everything made through P turns into a prefab only in the final loop.
		/// </summary>
		static void BuildGameScene()
		{
			Camera cam = MainCamera(1);
			TowerData td = Add<TowerData>("_TowerData");
			// These are shared. boom is both the explosion pool's prefab and gm.explosionPrefab,
			// poof also serves as the pot of gold pulse, and every projectile uses splat as its
			// splat.
			GameObject pools = Obj("_Pools"), boom = Boom("Explosion"), poof = Boom("Poof"), splat = Boom("Splat");
			// The index of each pool is used below (0 explosions through 4 full floaters).
			// Reordering this array would hand the wrong pool to each GameManager field. The last
			// argument is the pool's starting size.
			GameObjectPool[] pool = {
				Pool("Explosions", pools, boom, 4), Pool("PinkPoofs", pools, Boom("PinkPoof"), 10), Pool("CoinFloaters", pools, Floater("CoinFloater"), 6),
				Pool("SparkFloaters", pools, Floater("SparkFloater"), 2), Pool("FullFloaters", pools, Floater("FullFloater"), 2) };
			GameManager gm = Add<GameManager>("GameManager", Obj("_Managers"));
			GameObject g = gm.gameObject;
			gm.def = new LevelDef();
			gm.mainCamera = cam;
			// With 12 × 8 tiles of 0.25 units, the board is 3 units wide and 2 units high.
			gm.mapW = 12;
			gm.mapH = 8;
			gm.gameTileWH = 0.25f;
			gm.tileScale = 1;
			gm.gameTilesGroup = Obj("GameTilesGroup", g);
			Obj("PathGroup", g);
			// Creeps sit at z -0.2, in front of the board, and backdrops sit at z 1, behind it.
			gm.creepsGroup = Obj("Creeps", null, 0, 0, -0.2f);
			// Both field names refer to the same backdrop group object.
			gm.backdropGroup = gm.backdropsGroup = Obj("backdrops", null, 0, 0, 1);
			gm.backdropPrefab = P("Backdrop");
			SuperTimerBar timer = gm.backdropPrefab.AddComponent<SuperTimerBar>();
			// The timer bar is a child of the backdrop prefab at y 0.75, z -0.3. It starts hidden,
			// and since "SuperTimerBar" is in pieces, each change of its visibility is printed.
			timer.myBar = Add<tk2dUIProgressBar>("SuperTimerBar", timer.gameObject, 0, 0.75f, -0.3f);
			timer.myBar.gameObject.SetActive(false);
			// Unsubscribing first keeps a rebuild of the game scene from adding PrintPiece twice,
			// which would print every line twice. Removing a handler that was never added does
			// nothing in C#.
			Engine.activeChanged -= PrintPiece;
			Engine.activeChanged += PrintPiece;
			gm.specialSplosionColors = new Color[] { Color.white };

			gm.explosionPrefab = boom;
			gm.poofWhitePrefab = poof;
			gm.noSmokingPrefab = Boom("NoSmoking");
			gm.splatFlashlightPrefab = P("FlashlightSplat");
			gm.splatFlashlightPrefab2 = P("FlashlightSplat2");
			gm.splatUFOPrefab = P("UFOSplat");
			gm.beamStrengthBarPrefab = P("BeamStrengthBar");
			gm.beamStrengthBarPrefab.AddComponent<tk2dUIProgressBar>();
			gm.largeScorchPrefab = P("ScorchL");
			gm.largeScorchPrefab.tag = "Scorch L";
			gm.smallScorchPrefab = P("ScorchS");
			gm.smallScorchPrefab.tag = "Scorch S";
			gm.explosionPool = pool[0];
			gm.pinkPoofPool = pool[1];
			gm.coinfloaterPool = pool[2];
			gm.sparkfloaterPool = pool[3];
			gm.fullfloaterPool = pool[4];
			gm.splatPoolManager = Add<GameObjectPoolManager>("Splats", pools);
			gm.projectilePoolManager = Add<GameObjectPoolManager>("Projectiles", pools);
			gm.spawnCreepSound = Clip("creep_spawn");
			gm.poofOutSound = Clip("poof");

			// tiles (tapped through their button), the road and the bed
			GameObject tile = P("GameTile");
			// Each tile carries its debug text, path arrow, battery marker and oil child, and only
			// the last two start hidden.
			GameTile gt = tile.AddComponent<GameTile>();
			gt.pathDebugText = Text("PathDebug", tile);
			gt.pathSprite = Add<tk2dSprite>("PathArrow", tile);
			gt.myBatteryPoweredSprite = Add<tk2dSprite>("BatteryPowered", tile);
			gt.myBatteryPoweredSprite.gameObject.SetActive(false);
			// Oil shows at z -0.05, in front of its tile. PrintPiece prints it once per frame even
			// when every tile shows oil at the same time.
			gt.myOilSprite = Obj("Oil", tile, 0, 0, -0.05f);
			gt.myOilSprite.AddComponent<tk2dSprite>();
			gt.myOilSprite.SetActive(false);
			// A half-width of 0.125 is half of gameTileWH 0.25, so each tile's button covers
			// exactly its own tile. A release sends OnRelease to the tile itself.
			Hit(tile, tile, "OnRelease", 0.125f);
			gm.gameTilePrefab = tile;
			gm.pathPrefab = P("CreepsPath");
			CreepsPath path = gm.pathPrefab.AddComponent<CreepsPath>();
			path.pathDirections = new List<GameTile.Direction>();
			// The road names are converted in place by P, so each becomes a prefab in made. Their
			// order (EW, NE, NS, NW, SE, SW, End) matches roadSprites in the level select.
			path.roadTilePrefabs = Array.ConvertAll(new[] { "RoadEW", "RoadNE", "RoadNS", "RoadNW", "RoadSE", "RoadSW", "RoadEnd" }, P);
			gm.fancyBedPrefab = P("FancyBed");
			FancyBed bed = gm.fancyBedPrefab.AddComponent<FancyBed>();
			bed.mySprite = Add<tk2dSprite>("Sprite", bed.gameObject);
			bed.myHPText = Text("HP", Obj("BedHP", bed.gameObject, 0, -0.1f, -0.1f));
			// The bed's HP text starts at "10". It sits at (0, -0.1) under the bed on a child
			// nudged forward to z -0.1.
			bed.myHPText.text = "10";

			// the door and the doodads
			gm.theDoorPrefab = Doodad("Door", DoodadType.eS1, 1000);
			gm.theDoorPrefab.tag = "Untagged";
			Obstacle door = gm.theDoorPrefab.GetComponent<Obstacle>();
			door.isTheDoor = door.doesntCountAsDoodad = true;
			// Doodad's arguments after the type are HP, sparks value, large and plate. For
			// example, L2 has 1200 HP, is worth 15 sparks and gets the large collider.
			gm.doodadPrefab_S1 = Doodad("DoodadS1", DoodadType.eS1, 200);
			gm.doodadPrefab_S2 = Doodad("DoodadS2", DoodadType.eS2, 300);
			gm.doodadPrefab_S3 = Doodad("DoodadS3", DoodadType.eS3, 400, 5);
			gm.doodadPrefab_L1 = Doodad("DoodadL1", DoodadType.eL1, 800, 10, true);
			gm.doodadPrefab_L2 = Doodad("DoodadL2", DoodadType.eL2, 1200, 15, true);
			// Plates have 1 HP, no sparks and plate set to true. That makes them not targetable
			// and not counted as doodads. Only the large flat plate also takes the large collider.
			gm.doodadPrefab_Plate_L_Flat = Doodad("PlateLFlat", DoodadType.ePlate_L_Flat, 1, 0, true, true);
			gm.doodadPrefab_Plate_S_Flat = Doodad("PlateSFlat", DoodadType.ePlate_S_Flat, 1, 0, false, true);
			gm.doodadPrefab_Plate_S_Raised = Doodad("PlateSRaised", DoodadType.ePlate_S_Raised, 1, 0, false, true);
			gm.doodadPrefab_Present = Doodad("Present", DoodadType.ePresent, 100, 10);
			gm.doodadPrefab_Present.GetComponent<Obstacle>().isSweaterPresent = true;
			gm.doodadPrefab_Present_Sparks = Doodad("PresentSparks", DoodadType.ePresent_Sparks, 100, 50);
			gm.doodadPrefab_Present_Boomerang = Doodad("PresentBoomerang", DoodadType.ePresent_Boomerang, 100);
			gm.doodadPrefab_Present_Crossbow = Doodad("PresentCrossbow", DoodadType.ePresent_Crossbow, 100);
			gm.doodadPrefab_Present_Flashlight = Doodad("PresentFlashlight", DoodadType.ePresent_Flashlight, 100);
			gm.doodadPrefab_Present_JackOBlaster = Doodad("PresentJackOBlaster", DoodadType.ePresent_JackOBlaster, 100);
			gm.doodadPrefab_Present_PotOGold = Doodad("PresentPotOGold", DoodadType.ePresent_PotOGold, 100);
			gm.doodadPrefab_Present_Shuriken = Doodad("PresentShuriken", DoodadType.ePresent_Shuriken, 100);
			gm.doodadPrefab_Present_UFO = Doodad("PresentUFO", DoodadType.ePresent_UFO, 100);
			gm.doodadPrefab_Present_Whirlwind = Doodad("PresentWhirlwind", DoodadType.ePresent_Whirlwind, 100);
			gm.doodadPrefab_smashedPiggyBank = Doodad("SmashedPiggyBank", DoodadType.eSmashedPiggyBank, 100);
			gm.doodadPrefab_smashedPiggyBank.AddComponent<SmashedPig>();
			gm.doodadPrefab_Sweater = Doodad("Sweater", DoodadType.eSweater, 500, 5);
			Sweater sweater = gm.doodadPrefab_Sweater.AddComponent<Sweater>();
			sweater.mySpriteAnim = Add<tk2dSpriteAnimator>("Anim", sweater.gameObject);
			// The clip names must equal the strings in idleAnim and rubAnim, since those are the
			// names the sweater plays by.
			sweater.mySpriteAnim.clips = new[] { Anim("idle"), Anim("rub") };
			sweater.idleAnim = "idle";
			sweater.rubAnim = "rub";
			sweater.secondsBetweenRubs = 8;
			sweater.sparkPrefab = Boom("SweaterSpark");

			// creeps: speed, HP, cash and bed damage multipliers
			GameObject slow = P("SlowEffect");
			creepArt = Collection();
			// A size of 0.2 matches the 0.1 radius of the sphere collider that Creep gives each
			// creep.
			creepArt.spriteSize = new Vector3(0.2f, 0.2f, 0);	// what a tap on a creep hits
			// Creep's numbers are the speed, HP and cash/point multipliers, then the bed damage.
			// Any bed damage above 1 also makes the creep explode on death. That holds for the
			// five bosses (3) and the megaboss (10) but not for the normal creeps (1). The
			// megaboss moves at 0.6 speed with 12× HP and 20× cash.
			gm.creepSlowPrefab = Creep("CreepSlow", CreepType.eSlow, 0.6f, 1.5f, 1, 1, slow);
			gm.creepNormal1Prefab = Creep("CreepNormal1", CreepType.eNormal1, 1, 1, 1, 1, slow);
			gm.creepNormal2Prefab = Creep("CreepNormal2", CreepType.eNormal2, 1, 1.2f, 1.2f, 1, slow);
			gm.creepNormal3Prefab = Creep("CreepNormal3", CreepType.eNormal3, 1, 1.4f, 1.4f, 1, slow);
			gm.creepFastPrefab = Creep("CreepFast", CreepType.eFast, 1.6f, 0.7f, 1, 1, slow);
			gm.creepBossSlowPrefab = Creep("CreepBossSlow", CreepType.eBossSlow, 0.6f, 6, 5, 3, slow);
			gm.creepBossNormal1Prefab = Creep("CreepBossNormal1", CreepType.eBossNormal1, 1, 4, 5, 3, slow);
			gm.creepBossNormal2Prefab = Creep("CreepBossNormal2", CreepType.eBossNormal2, 1, 4.5f, 5, 3, slow);
			gm.creepBossNormal3Prefab = Creep("CreepBossNormal3", CreepType.eBossNormal3, 1, 5, 5, 3, slow);
			gm.creepBossFastPrefab = Creep("CreepBossFast", CreepType.eBossFast, 1.6f, 3, 5, 3, slow);
			gm.creepMegabossPrefab = Creep("CreepMegaboss", CreepType.eMegaboss, 0.6f, 12, 20, 10, slow);
			gm.healthBarPrefab = P("HealthBar");
			HealthBar bar = gm.healthBarPrefab.AddComponent<HealthBar>();
			bar.barSprite = Add<tk2dSprite>("Bar", bar.gameObject);

			// towers, their projectiles and the menus
			td.towerPrefab_Blaster1 = Upgrades("Blaster", TowerType.Blaster, 180, 2, (t, l) => Shooter(t, 0.6f, 0.8f, Proj("BlasterShot" + l, 60 * l, 3, splat)));
			// Glue shots slow by 2.5 and explode on impact. They do 5 × l splash damage within 0.2
			// units, on top of the 10 × l direct damage.
			td.towerPrefab_Glue1 = Upgrades("Glue", TowerType.Glue, 100, 2, (t, l) => Shooter(t, 0.5f, 1.2f, Proj("GlueShot" + l, 10 * l, 2.5f, splat, p => {
				p.slowAmount = 2.5f; p.splashDamage = 5 * l; p.splashRange = 0.2f; p.explodesOnImpact = true; })));
			// Boomerangs fly straight rather than tracking, and are created facing the target.
			td.towerPrefab_Boomerang1 = Upgrades("Boomerang", TowerType.Boomerang, 300, 2, (t, l) => Shooter(t, 0.7f, 1.5f, Proj("BoomerangShot" + l, 50 * l, 2, splat, p => p.doesNotTrackTarget = true), true));
			// A shuriken turns at up to 720 degrees a second and may switch to a new target in
			// flight.
			td.towerPrefab_Shuriken1 = Upgrades("Shuriken", TowerType.Shuriken, 300, 2, (t, l) => Shooter(t, 0.6f, 0.6f, Proj("ShurikenShot" + l, 30 * l, 3, splat, p => {
				p.canAcquireNewTargets = true; p.maxTurnRate = 720; })));
			// The flashlight has no projectile: two beam children sit 0.05 ahead of the turret. At
			// level 2 it does 600 beam damage, growing 1200 per second, and its 0.55 range becomes
			// 0.66 after Upgrades' scaling.
			td.towerPrefab_Flashlight1 = Upgrades("Flashlight", TowerType.Flashlight, 600, 2, (t, l) => {
				t.range = 0.55f;
				t.myBeam = Obj("Beam", t.gameObject, 0.05f);
				t.myBeam2 = Obj("Beam2", t.gameObject, 0.05f);
				t.beamDamageAmount = 300 * l;
				t.beamDamageGrowthPerSecond = 600 * l;
			});
			// The crossbow has one level. Its bolt does 80 damage at speed 4, flies straight and
			// cannot be blocked.
			td.towerPrefab_Crossbow1 = Upgrades("Crossbow", TowerType.Crossbow, 550, 1, (t, l) => Shooter(t, 0.9f, 1.2f, Proj("Bolt", 80, 4, splat, p => p.doesNotTrackTarget = p.canNotBeBlocked = true), true));
			td.towerPrefab_PotOGold1 = Upgrades("PotOGold", TowerType.PotOGold, 300, 1, (t, l) => {
				t.range = 0.5f;
				t.secondsToCoolDown = 1.2f;
				// The same poof prefab serves as the pulse and both pulse splats.
				t.pulsePrefab = t.pulseSplatPrefab = t.pulseSplatPrefab2 = poof;
				t.pulseDamage = 40;
				t.stealsCoins = true;
			});
			// Both blast towers share one setup, and each gets a blast prefab named after its
			// turret's parent.
			td.towerPrefab_JackOBlaster1 = Upgrades("JackOBlaster", TowerType.JackOBlaster, 320, 1, (t, l) => BlastGun(t, splat));
			td.towerPrefab_PunchingGlove1 = Upgrades("PunchingGlove", TowerType.PunchingGlove, 1000, 1, (t, l) => BlastGun(t, splat));
			// No turret is given, so the piggy bank levels have a TowerBrain but no TowerTurret.
			td.towerPrefab_PiggyBank1 = Upgrades("PiggyBank", TowerType.PiggyBank, 350, 2, null);
			// This walks the upgrade chain from level 1 until upgradeToThisTowerPrefab is null. It
			// must run after Upgrades has linked the levels. maxCoins comes out as 400 at level 1
			// and 800 at level 2.
			for (GameObject p = td.towerPrefab_PiggyBank1; p; p = p.GetComponent<TowerBrain>().upgradeToThisTowerPrefab)
			{
				PiggyBank pig = p.AddComponent<PiggyBank>();
				pig.maxCoins = 400 * p.GetComponent<TowerBrain>().towerLevel;
				pig.interestPercentage = 0.1f;
			}
			td.towerPrefab_Battery1 = Upgrades("Battery", TowerType.Battery, 50, 1, null);
			td.towerPrefab_Battery1.AddComponent<Battery>();
			td.towerPrefab_Battery1.AddComponent<tk2dUIProgressBar>();
			// Spider and UFO are tilt-moved (true), while the tornado is not. Their prefabs must
			// exist before Spider, UFO and Whirlwind below store them.
			gm.SpiderPrefab = Summoned("GiantSpider", true);
			gm.SpiderPrefab.AddComponent<GiantSpider>();
			gm.UFOPrefab = Summoned("GiantUFO", true);
			// mySoundLoop is the looping AudioSource that Summoned added to the same object.
			gm.UFOPrefab.AddComponent<GiantUFO>().mySoundLoop = gm.UFOPrefab.GetComponent<AudioSource>();
			gm.TornadoPrefab = Summoned("Tornado", false);
			gm.TornadoPrefab.AddComponent<Tornado>().mySoundLoop = gm.TornadoPrefab.GetComponent<AudioSource>();
			gm.TornadoPrefab.GetComponent<Tornado>().speedScale = 1;
			gm.creepHookPrefab = P("CreepHook");
			gm.creepHookPrefab.AddComponent<CreepHook>();
			td.towerPrefab_Spider = Power("Spider", TowerType.Spider, 1000);
			td.towerPrefab_Spider.AddComponent<SpiderTower>().SpiderPrefab = gm.SpiderPrefab;
			td.towerPrefab_UFO = Power("UFO", TowerType.UFO, 600);
			// UFOTower's field is named SpiderPrefab, and it takes the UFO prefab here.
			td.towerPrefab_UFO.AddComponent<UFOTower>().SpiderPrefab = gm.UFOPrefab;
			td.towerPrefab_Whirlwind = Power("Whirlwind", TowerType.Whirlwind, 750);
			td.towerPrefab_Whirlwind.AddComponent<WhirlwindTower>().TornadoPrefab = gm.TornadoPrefab;
			td.towerPrefab_Oil = Power("Oil", TowerType.Oil, 750);
			td.towerPrefab_Oil.AddComponent<OilTower>();

			GameObject build = P("BuildMenu");
			BuildMenu bm = build.AddComponent<BuildMenu>();
			bm.buttonWH = 0.2f;
			bm.buttonHorizontalBufferDist = 0.02f;
			bm.rowVertOffset = 0.25f;
			// The build menu takes 0.2 seconds both to appear and to disappear.
			bm.appearSeconds = bm.disappearSeconds = 0.2f;
			bm.rotationIncrement = 10;
			bm.myTopRowDarkener = Add<tk2dSprite>("TopRowDarkener", build);
			bm.myBottomRowDarkener = Add<tk2dSprite>("BottomRowDarkener", build);
			gm.buildMenuPrefab = build;
			// A backdrop behind the build menu sends Hide to the menu when tapped.
			Backdrop(build);
			GameObject bb = P("BuildButton");
			BuildMenuButton bmb = bb.AddComponent<BuildMenuButton>();
			bmb.mySprite = Sprite("Icon", bb, 0, 0, "biGlue", "biBlaster", "biBoomerang", "biShuriken", "biFlashlight", "biPiggyBank", "biBattery",
				"biCrossbow", "biPotOGold", "biJack", "biPunchingGlove", "biUFO", "biSpider", "biWhirlwind", "biOil", "biNone");
			// The icon's button has a half-width of 0.1, matching buttonWH 0.2. A release sends
			// BuildTower to the button's root object.
			Hit(bmb.mySprite.gameObject, bb, "BuildTower", 0.1f);
			bmb.myPriceText = Text("Price", bb, 0, -0.08f);
			bmb.myNoSmokingSign = Add<tk2dSprite>("NoSmoking", bb);
			bmb.myCoinSprite = Add<tk2dSprite>("Coin", bb);
			bmb.mySparkSprite = Add<tk2dSprite>("Spark", bb);
			bmb.myTextBackingSprite = Add<tk2dSprite>("TextBacking", bb);
			td.buildButtonPrefab_GenericTower = bb;
			gm.sellUpgradeMenuPrefab = P("SellUpgradeMenu");
			SellUpgradeMenu sm = gm.sellUpgradeMenuPrefab.AddComponent<SellUpgradeMenu>();
			sm.buttonWH = 0.2f;
			sm.rowVertOffset = 0.3f;
			sm.appearSeconds = sm.disappearSeconds = 0.2f;
			Backdrop(gm.sellUpgradeMenuPrefab);
			GameObject sb = P("SellUpgradeButton");
			SellUpgradeMenuButton smb = sb.AddComponent<SellUpgradeMenuButton>();
			// The sell/upgrade icon carries five sprite names.
			smb.mySprite = Sprite("Icon", sb, 0, 0, "biSell", "biUpgrade", "biActivate", "biMax", "biSmashPig");
			// This button's release message is left empty.
			Hit(smb.mySprite.gameObject, sb, "", 0.1f);
			smb.myPriceText = Text("Price", sb, 0, -0.08f);
			smb.myNoSmokingSign = Add<tk2dSprite>("NoSmoking", sb);
			smb.myCoinSprite = Add<tk2dSprite>("Coin", sb);
			smb.mySparkSprite = Add<tk2dSprite>("Spark", sb);
			smb.myTextBackingSprite = Add<tk2dSprite>("TextBacking", sb);
			td.genericSellUpgradeButtonPrefab = sb;

			// target arrows
			gm.currentCreepTargetArrow = Add<tk2dSprite>("CreepTargetArrow");
			gm.currentDoodadTargetArrow = Add<tk2dSprite>("TargetArrow");
			// The doodad arrow starts hidden and bobs within 0.02 units.
			gm.currentDoodadTargetArrow.gameObject.SetActive(false);
			dialogs.Add(gm.currentDoodadTargetArrow.gameObject);
			Add<Bobber>("Bob", gm.currentDoodadTargetArrow.gameObject).bobRange = 0.02f;

			// HUD: texts on the left, buttons on the right edge
			GameObject hud = Obj("HUD", null, 0, 0.875f, -0.3f);
			GameObject left = Obj("Left", hud), right = Obj("Right", hud);
			left.AddComponent<MoveToScreenEdge>().leftEdge = true;
			right.AddComponent<MoveToScreenEdge>().rightEdge = true;
			// x offsets count from the left edge that MoveToScreenEdge sets. The right group uses
			// negative offsets from the right edge.
			gm.waveText = Text("Wave", left, 0.2f);
			gm.scoreText = Text("Score", left, 0.7f);
			gm.coinText = Text("Coins", left, 1.3f);
			gm.sparkDisplay = Obj("SparkDisplay", left, 1.7f);
			gm.sparkText = Text("Sparks", gm.sparkDisplay);
			// Each pair shares one place, and play and x2 start hidden. The visible button sends
			// the message for the other state: x1 sends SetGameSpeed2x and x2 sends
			// SetGameSpeed1x.
			gm.pauseButton = Button("PauseButton", right, -0.65f, 0, g, "PauseGame").gameObject;
			gm.playButton = Button("PlayButton", right, -0.65f, 0, g, "UnpauseGame").gameObject;
			gm.x1Button = Button("SpeedX1Button", right, -0.4f, 0, g, "SetGameSpeed2x").gameObject;
			gm.x2Button = Button("SpeedX2Button", right, -0.4f, 0, g, "SetGameSpeed1x").gameObject;
			gm.menuButton = Button("MenuButton", right, -0.15f, 0, g, "OpenPauseMenu").gameObject;
			gm.playButton.SetActive(false);
			gm.x2Button.SetActive(false);
			foreach (GameObject b in new[] { gm.pauseButton, gm.playButton, gm.x1Button, gm.x2Button })
				dialogs.Add(b);

			// dialogs
			gm.pauseMenuDialog = Dialog("PauseMenu");
			// Every pause menu button sends its message to the GameManager's object g.
			Button("ResumeButton", gm.pauseMenuDialog, 0, 0.3f, g, "ClosePauseMenu");
			Button("RestartButton", gm.pauseMenuDialog, 0, 0, g, "OpenRestartConfirmationDialog");
			Button("QuitButton", gm.pauseMenuDialog, 0, -0.3f, g, "QuitGame");
			Button("LeaderboardsButton", gm.pauseMenuDialog, 0.6f, -0.3f, g, "ShowGameCenterLeaderboard");
			gm.restartConfirmationDialog = Dialog("RestartConfirmation");
			Button("YesButton", gm.restartConfirmationDialog, -0.3f, -0.3f, g, "RestartLevel");
			Button("NoButton", gm.restartConfirmationDialog, 0.3f, -0.3f, g, "BackToPauseMenu");
			gm.gameOverSummaryDialog = Dialog("GameOverSummary");
			GameOverSummary sum = gm.gameOverSummaryDialog.AddComponent<GameOverSummary>();
			GameObject s = sum.gameObject;
			// The rays behind the summary spin at 20 and are biased by 0.4.
			GameObject rays = Add<tk2dSprite>("Rays", s, 0, 0.5f, 0.1f).gameObject;
			rays.AddComponent<JRays>().bias = 0.4f;
			rays.AddComponent<Spinner>().spinSpeed = 20;
			sum.winOrLoseMessage = Text("WinOrLose", s, 0, 0.7f);
			sum.unlockedNewLevelMessage = Text("UnlockedNewLevel", s, 0, 0.55f);
			// Score labels are placed at x 0.4 in rows 0.1 apart, from 0.4 down to -0.2 for the
			// total.
			sum.baseScoreValue = Text("BaseScore", s, 0.4f, 0.4f);
			sum.cashBonusValue = Text("CashBonus", s, 0.4f, 0.3f);
			sum.waveBonusValue = Text("WaveBonus", s, 0.4f, 0.2f);
			sum.defeatAllCreeps = Text("DefeatAllCreeps", s, -0.4f, 0.1f);
			sum.defeatAllCreepsBonus = Text("DefeatAllCreepsBonus", s, 0.4f, 0.1f);
			sum.destroyAllDoodadsBonus = Text("DestroyAllDoodadsBonus", s, 0.4f, 0);
			sum.perfectBonus = Text("PerfectBonus", s, 0.4f, -0.1f);
			sum.totalValue = Text("Total", s, 0.4f, -0.2f);
			sum.badge_easy = Obj("BadgeEasy", s);
			sum.badge_normal = Obj("BadgeNormal", s);
			sum.badge_hard = Obj("BadgeHard", s);
			sum.badge_creeps = Obj("BadgeCreeps", s);
			sum.badge_noSale = Obj("BadgeNoSale", s);
			sum.badge_obstacles = Obj("BadgeObstacles", s);
			sum.badge_perfect = Obj("BadgePerfect", s);
			sum.badge_win = Obj("BadgeWin", s);
			Button("QuitButton", s, 0.4f, -0.6f, g, "QuitGame");
			Button("RestartButton", s, -0.4f, -0.6f, g, "RestartLevel");
			gm.newsPanelObj = Dialog("AfterGameNews");
			AfterGameNewsPanel news = gm.newsPanelObj.AddComponent<AfterGameNewsPanel>();
			news.myDialogBG = Obj("DialogBG", gm.newsPanelObj);
			news.myMessageText = Text("Message", gm.newsPanelObj, 0, 0.6f);
			// The OK button starts hidden. waitThisLongBeforeActivatingOkButton is 1.
			news.waitThisLongBeforeActivatingOkButton = 1;
			news.myOkButton = Button("OkButton", gm.newsPanelObj, 0, -0.7f, g, "QuitFromNews").gameObject;
			news.myOkButton.SetActive(false);
			news.newsPanelPrefab = P("NewsPanel");
			news.newsPanelPrefab.AddComponent<NewsPanel2>().wwwListing = new List<string>();

			// tutorials: the newbie steps, the doorbuster dialog and the tower notes
			gm.newbieTutorial = Dialog("NewbieTutorial", null, -1.2f);
			NewbieTutorial newbie = gm.newbieTutorial.AddComponent<NewbieTutorial>();
			// Ten steps are made, and only step 1 starts active. Each step is stored into
			// NewbieTutorial's public field "Newbie" + i by reflection. If such a field were
			// missing, GetField would return null and SetValue would throw.
			for (int i = 1; i <= 10; i++)
			{
				GameObject step = Obj("Newbie" + i, gm.newbieTutorial);
				step.SetActive(i == 1);
				dialogs.Add(step);
				typeof(NewbieTutorial).GetField("Newbie" + i).SetValue(newbie, step);
				// Steps 1, 2, 4, 6, 8 and 9 get an OK button that sends OnTap_Newbie plus the step
				// number to the tutorial object.
				if (Array.IndexOf(new[] { 1, 2, 4, 6, 8, 9 }, i) >= 0)
					Button("OkButton", step, 0, -0.5f, gm.newbieTutorial, "OnTap_Newbie" + i);
			}
			// From board edges at -1.5 and -1, tile 4's centre lies at -1.5 + 4.5 × 0.25 = -0.375
			// across and -1 + 4.5 × 0.25 = 0.125 up.
			Tutorial_TapGameTile tap = Add<Tutorial_TapGameTile>("TapTile", newbie.Newbie10, -0.375f, 0.125f);	// over tile (4, 4)
			tap.tileX = tap.tileY = 4;
			// The tap target has a half-width of 0.125, the size of one tile, and sends OnTap to
			// itself.
			Hit(tap.gameObject, tap.gameObject, "OnTap", 0.125f);
			// All eight notes are built alike by Note, differing only in name.
			gm.doorbusterTutorial = Note("DoorbusterTutorial");
			gm.potOGoldTutorial = Note("PotOGoldTutorial");
			gm.piggyBankTutorial = Note("PiggyBankTutorial");
			gm.batteryTutorial = Note("BatteryTutorial");
			gm.ufoTutorial = Note("UFOTutorial");
			gm.whirlwindTutorial = Note("WhirlwindTutorial");
			gm.oilTutorial = Note("OilTutorial");
			gm.spiderTutorial = Note("SpiderTutorial");

			// This runs last so that every part added to these objects above is in place when they
			// become prefabs.
			foreach (GameObject p in made)
				Engine.MakePrefab(p);
			made.Clear();
		}

		// A prefab whose parts are added after; kept out of the scene once the builder is done.
		static GameObject P(string name)
		{
			GameObject go = Prefab(name);
			made.Add(go);
			return go;
		}

		// A layer-13 button on go itself, of half-width h, as the scripts' tappable pieces are.
		static void Hit(GameObject go, GameObject target, string message, float h)
		{
			// The collider's depth of 0.2 is fixed, while its width and height come from h.
			go.layer = 13;
			go.AddComponent<BoxCollider>().extents = new Vector3(h, h, 0.2f);
			rui_instantbutton3 b = go.AddComponent<rui_instantbutton3>();
			b.targetObject = target;
			b.releaseMessageName = message;
			b.targetScale = 1;
		}

		// A menu's backdrop: a button over the whole board, behind the menu's own buttons and the HUD's
		// and in front of the tiles, so that a tap beside the menu closes it and does nothing else.
		static void Backdrop(GameObject menu)
		{
			// A half-width of 3 gives a 6 × 6 unit button, which covers the whole 3 × 2 board. It
			// sits 0.25 behind the menu, and a tap on it sends Hide to the menu.
			Hit(Obj("Backdrop", menu, 0, 0, 0.25f), menu, "Hide", 3);
		}

		// A one-shot sprite that grows, fades and goes (back to its pool).
		static GameObject Boom(string name)
		{
			GameObject go = P(name);
			go.AddComponent<tk2dSprite>();
			C1Explosion c = go.AddComponent<C1Explosion>();
			// The effect grows for 0.15 seconds and fades over its last 0.15 seconds.
			c.scaleUpTime = c.fadeLastFrameSeconds = 0.15f;
			return go;
		}

		static tk2dSpriteAnimationClip Anim(string name)
		{
			// The clip carries only a name, which is enough for scripts that look clips up by
			// name.
			tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
			clip.name = name;
			return clip;
		}

		static GameObject Floater(string name)
		{
			GameObject go = P(name);
			Floater f = go.AddComponent<Floater>();
			f.myCoinSprite = Add<tk2dSprite>("Coin", go);
			f.myTextBackingSprite = Add<tk2dSprite>("Backing", go);
			f.myText = Text("Text", go);
			// A floater rises 0.1 units in 0.5 seconds and fades over 0.3 seconds.
			f.upDist = 0.1f;
			f.upTime = 0.5f;
			f.fadeTime = 0.3f;
			return go;
		}

		static GameObjectPool Pool(string name, GameObject parent, GameObject prefab, int size)
		{
			GameObjectPool pool = Add<GameObjectPool>(name, parent);
			pool.gameObjectPrefab = prefab;
			// Pooled objects are parented to the pool's own object.
			pool.parentGameObject = pool.gameObject;
			pool.startingPoolSize = size;
			return pool;
		}

		static GameObject Doodad(string name, DoodadType type, float hp, int sparks = 0, bool large = false, bool plate = false)
		{
			GameObject go = P(name);
			go.tag = "Obstacle";
			Obstacle o = go.AddComponent<Obstacle>();
			o.doodadType = type;
			o.health = o.maxHP = hp;
			o.sparksValue = sparks;
			o.isLarge = large;
			o.notTargetable = o.doesntCountAsDoodad = plate;
			// A large doodad's box is 0.48 wide, just under two 0.25 tiles. A small one's is 0.22,
			// within one tile.
			float h = large ? 0.24f : 0.11f;
			go.AddComponent<BoxCollider>().extents = new Vector3(h, h, 0.3f);
			Add<tk2dSprite>("Sprite", go);
			return go;
		}

		static GameObject Creep(string name, CreepType type, float speed, float hp, float cash, int bedPoints, GameObject slow)
		{
			GameObject go = P(name);
			go.tag = "Creep";
			// Creeps sit on layer 8, apart from the layer 13 buttons.
			go.layer = 8;
			Creep c = go.AddComponent<Creep>();
			c.creepType = type;
			c.myScale = 1;
			c.explodeOnDeath = bedPoints > 1;
			c.isMegaboss = type == CreepType.eMegaboss;
			c.bedPoints = bedPoints;
			c.speedMultiplier = speed;
			c.hpMultiplier = hp;
			// Cash and score share the same multiplier.
			c.cashMultiplier = c.pointMultiplier = cash;
			c.healthBarHeight = 0.12f;
			c.spriteVOffset = 0.02f;
			c.slowEffectPrefab = slow;
			c.myBlasterSplats = new List<GameObject>();
			c.deathSounds = new[] { Clip("creep_death") };
			go.AddComponent<SphereCollider>().radius = 0.1f;
			Add<tk2dSprite>("AnimatedSprite", go).Collection = creepArt;
			return go;
		}

		static GameObject Proj(string name, float damage, float speed, GameObject splat, Action<Projectile> more = null)
		{
			GameObject go = P(name);
			go.tag = "Projectile";
			Projectile p = go.AddComponent<Projectile>();
			p.damage = damage;
			p.speedPerSecond = speed;
			p.damageMult = 1;
			p.mySpriteAnim = Add<tk2dSprite>("Sprite", go).gameObject;
			p.mySpriteAnim2 = Add<tk2dSprite>("Sprite2", go).gameObject;
			// Both splat fields use the one splat prefab.
			p.splatPrefab = p.splatbPrefab = splat;
			p.softImpactSound = Clip("hit_soft");
			p.hardImpactSound = Clip("hit_hard");
			SphereCollider c = go.AddComponent<SphereCollider>();
			c.radius = 0.04f;
			// The small trigger sphere together with the Rigidbody gives the projectile trigger
			// contacts.
			c.isTrigger = true;
			go.AddComponent<Rigidbody>();
			// more runs last, so it can override any default set above.
			if (more != null)
				more(p);
			return go;
		}

		static void Shooter(TowerTurret t, float range, float cooldown, GameObject projectile, bool facing = false)
		{
			t.range = range;
			t.secondsToCoolDown = cooldown;
			t.projectilePrefab = projectile;
			t.projectileSpawnForwardAmount = 0.05f;
			// Facing decides whether the projectile is created already pointing at the target.
			t.createProjectileFacingTarget = facing;
		}

		// A blast tower: a short-lived box in front of the turret hits each creep in it once.
		static void BlastGun(TowerTurret t, GameObject splat)
		{
			t.range = 0.5f;
			t.secondsToCoolDown = 1.5f;
			t.pulseDamage = 40;
			// The blast has speed 0, does not track, and is flagged as a blast.
			GameObject blast = Proj(t.transform.parent.name + "Blast", 40, 0, splat, p => p.isBlast = p.doesNotTrackTarget = true);
			// The sphere is switched off, so only the box below registers hits.
			blast.GetComponent<SphereCollider>().enabled = false;
			BoxCollider box = blast.AddComponent<BoxCollider>();
			// A centre of 0.25 with x-extent 0.25 makes the box span 0 to 0.5 ahead of the turret,
			// matching the 0.5 range. It is 0.16 units wide.
			box.center = new Vector3(0.25f, 0, 0);
			box.extents = new Vector3(0.25f, 0.08f, 0.5f);
			box.isTrigger = true;
			blast.AddComponent<Blast>();
			blast.AddComponent<tk2dSprite>();
			C1Explosion c = blast.AddComponent<C1Explosion>();
			c.ignoreScale = true;
			c.scaleUpTime = c.fadeLastFrameSeconds = 0.2f;
			t.blastPrefab = blast;
		}

		// A tower of `levels` levels (name1, name2...), each upgrading to the next; turret arms the gun of each level.
		static GameObject Upgrades(string name, TowerType type, int cost, int levels, Action<TowerTurret, int> turret)
		{
			// Levels are built from the top down, so each level can point to the already built
			// next one. The loop ends on level 1, which is returned.
			GameObject next = null;
			for (int level = levels; level >= 1; level--)
			{
				GameObject go = P(name + level);
				go.tag = "Tower";
				TowerBrain tb = go.AddComponent<TowerBrain>();
				tb.towerType = type;
				tb.towerLevel = level;
				tb.upgradeToThisTowerPrefab = next;
				// Only the top level, which has no next level, costs 0 to upgrade.
				tb.upgradeCost = next ? 150 : 0;
				// cost / 2 is integer division. For a Blaster costing 180, level 1 sells for 90
				// and level 2 for 90 + 75 = 165.
				tb.sellValue = cost / 2 + 75 * (level - 1);
				tb.poofPrefab = Boom(name + level + "Poof");
				if (turret != null)
				{
					tk2dAnimatedSprite anim = Add<tk2dAnimatedSprite>("Turret", go);
					anim.clips = new[] { Anim("idle"), Anim("fire") };
					TowerTurret t = tb.myTurret = anim.gameObject.AddComponent<TowerTurret>();
					t.idleAnimation = "idle";
					t.fireAnimation = "fire";
					t.fireSound = Clip("fire_" + name);
					t.turnSpeedPerSecond = 360;
					t.rotatesToFaceTarget = true;
					t.myRangeSprite = Add<tk2dSprite>("Range", anim.gameObject);
					turret(t, level);
					// Scaling comes after turret(), so each range set inside the lambda grows by
					// 20% per level above 1.
					t.range *= 1 + 0.2f * (level - 1);
				}
				next = go;
			}
			return next;
		}

		// A power tower: activated instead of upgraded, then recharges.
		static GameObject Power(string name, TowerType type, int cost)
		{
			// A power tower is a single-level tower with no turret.
			GameObject go = Upgrades(name, type, cost, 1, null);
			TowerBrain tb = go.GetComponent<TowerBrain>();
			tb.activateInsteadOfUpgrade = true;
			tb.rechargeSpeedPerSecond = 0.05f;
			tb.maxActiveTime = 7;
			tb.frontSprite = Add<tk2dUIProgressBar>("Charge", go);
			tb.readySprite = Obj("Ready", go);
			// The ready marker pulsates by 0.1.
			tb.readySprite.AddComponent<Pulsate>().pulseRange = 0.1f;
			return go;
		}

		// What a power tower summons: moved by tilt (spider, UFO) or steered tile by tile (tornado).
		static GameObject Summoned(string name, bool tilted)
		{
			GameObject go = P(name);
			go.tag = "SuperTowerSummonedThing";
			Add<tk2dSprite>("Sprite", go);
			AudioSource loop = go.AddComponent<AudioSource>();
			loop.clip = Clip(name + "_loop");
			loop.loop = true;
			// The loop does not start on its own.
			loop.playOnAwake = false;
			SphereCollider c = go.AddComponent<SphereCollider>();
			c.radius = 0.2f;
			c.isTrigger = true;
			go.AddComponent<Rigidbody>();
			if (tilted)
				go.AddComponent<AccelObject>().speedPerSecond = 1;
			return go;
		}

		// A tutorial note: pauses the game while shown, OK resumes it.
		static GameObject Note(string name)
		{
			GameObject go = Dialog(name);
			// All the notes use DoorbusterTutorialDialog, and their OK button sends OnOk to the
			// note itself.
			go.AddComponent<DoorbusterTutorialDialog>();
			Button("OkButton", go, 0, -0.5f, go, "OnOk");
			return go;
		}

		// Board pieces whose showing the host prints, once a frame (the oil shows on every tile at once).
		static readonly string[] pieces = { "Oil", "BatteryPowered", "SuperTimerBar", "Ready" };
		/// <summary>
		/// These hold the last printed line and the time it was printed, for PrintPiece's
		/// once-per-frame check.
		/// </summary>
		static string lastPiece;
		static float lastPieceTime;

		static void PrintPiece(GameObject go, bool active)
		{
			// Only objects whose names are listed in pieces get past the check below.
			string line = (active ? "show: " : "hide: ") + go.name;
			// The check returns when the name is not listed, or when the same line was already
			// printed at the same realtimeSinceStartup. So twelve tiles showing Oil in one frame
			// give one "show: Oil", while a hide in that frame still prints.
			if (Array.IndexOf(pieces, go.name) < 0 || line == lastPiece && Time.realtimeSinceStartup == lastPieceTime)
				return;
			lastPiece = line;
			lastPieceTime = Time.realtimeSinceStartup;
			Engine.Print(line);
		}
	}
}

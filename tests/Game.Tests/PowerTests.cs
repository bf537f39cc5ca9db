/*
 * Drives a level through scripted taps, waits and tilts to check the power towers and the tutorial
 * notes that pause play. Batteries raise the damage multiplier of the towers beside them and lose
 * power on each shot. The piggy bank grows by interest each wave. The spider, UFO, tornado and oil
 * each charge, run for a fixed time, and only one runs at a time. Each test starts a level with
 * Play and reads the shared GameManager in gm, which Restart must look up again after the scene
 * reloads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PowerTests : BoardTest
	{
		/// <summary>
		/// Builds the script command that taps button n of the sell/upgrade menu on tile (i, j);
		/// the tests use button 1 to activate or upgrade and button 2 to sell.
		/// </summary>
		string Menu(int i, int j, int n)
		{
			return "tap " + Tile(i, j) + "/SellUpgradeMenu(Clone)/SellUpgradeButton(Clone)#" + n;
		}

		/// <summary>Taps the tower's menu, then its activate button.</summary>
		void Activate(int i, int j)
		{
			Do("tap " + Tile(i, j), "wait 0.3", Menu(i, j, 1));
		}

		/// <summary>
		/// Goes through the pause menu's restart confirmation and waits for the reload; gm is found
		/// again because the reload replaces the GameManager the old reference pointed at.
		/// </summary>
		void Restart()
		{
			Do("tap HUD/Right/MenuButton", "tap PauseMenu/RestartButton", "tap RestartConfirmation/YesButton", "wait 1.5");
			gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		}

		[Fact]
		public void ABatteryPowersItsNeighboursDrainsAsTheyFireAndDiesEmpty()
		{
			Play();
			gm.AddToSparks(50);
			// The blaster (button 2) goes in first so the battery built beside it at (4,4) powers
			// it; the 50 sparks pay for the battery, which is button 7 while the piggy bank is
			// still in the menu.
			Build(5, 4, 2);
			Build(4, 4, 7);
			Battery battery = gm.GetGameTile(4, 4).myTowerObj.GetComponent<Battery>();
			// The battery lights the powered marker on its four neighbours but not on its own
			// tile.
			Assert.True(Saw("show: BatteryPowered") && !gm.GetGameTile(4, 4).myBatteryPoweredSprite.gameObject.activeSelf);
			Assert.All(new[] { gm.GetGameTile(3, 4), gm.GetGameTile(5, 4), gm.GetGameTile(4, 3), gm.GetGameTile(4, 5) }, t => Assert.True(t.myBatteryPoweredSprite.gameObject.activeSelf));
			RunUntil(() => battery.power < battery.maxPower, 20);
			Assert.Equal(15000 - 60, battery.power);	// one blaster shot
			// One battery beside the blaster makes its multiplier 1 + 2 = 3, and the shot's cost
			// of 60 comes out of the full 15000.
			Assert.Contains(GameObject.FindGameObjectsWithTag("Projectile"), p => p.GetComponent<Projectile>().damageMult == 3);
			// The battery's progress bar shows its charge as a fraction of maxPower.
			Assert.Equal(battery.power / battery.maxPower, battery.GetComponent<tk2dUIProgressBar>().Value);
			Do("tap " + Tile(4, 4), "wait 0.3");
			// The sell price is 50 sparks × 14940 / 15000 × 0.8 = 39.84, cut down to 39.
			Assert.True(Saw("SellUpgradeButton(Clone)/Price: 39"));
			// Only one shot's worth is left, so the next shot empties the battery, which then
			// leaves its tile without a tower.
			battery.power = 60;
			RunUntil(() => !gm.GetGameTile(4, 4).myTowerObj, 20);
			Assert.True(Saw("hide: BatteryPowered") && !gm.GetGameTile(5, 4).myBatteryPoweredSprite.gameObject.activeSelf);
		}

		[Fact]
		public void EachBatteryBesideATileAddsTwoToItsMultiplierAndPaysForTheShot()
		{
			// Two pre-placed batteries flank (4,4); Battery_GetDamageMultiplier returns the
			// multiplier and drains the given cost from each battery beside the tile.
			Play();
			gm.GetGameTile(3, 4).BuildPrePlacedTower(TowerType.Battery);
			gm.GetGameTile(5, 4).BuildPrePlacedTower(TowerType.Battery);
			Battery left = gm.GetGameTile(3, 4).myTowerObj.GetComponent<Battery>(), right = gm.GetGameTile(5, 4).myTowerObj.GetComponent<Battery>();
			// (4,4) touches both batteries: 1 + 2 + 2 = 5, and 100 is drained from each; (3,5)
			// touches only the left one: 3, and 50 more comes from it; (8,4) touches none: 1, and
			// nothing is drained.
			Assert.Equal(5, gm.Battery_GetDamageMultiplier(4, 4, 100));
			Assert.Equal(3, gm.Battery_GetDamageMultiplier(3, 5, 50));
			Assert.Equal(1, gm.Battery_GetDamageMultiplier(8, 4, 100));
			// This gives left = 15000 − 100 − 50 = 14850 and right = 15000 − 100 = 14900.
			Assert.True(left.power == 14850 && right.power == 14900);
			// Draining 7450 leaves 7450; the sell value of 19.87 is cut down to 19, the same way
			// as the 39 in the previous test.
			right.DrainPower(7450);
			Assert.Equal(19, right.GetCurrentSellValue());	// 50 sparks x 7450 / 15000 x 0.8
		}

		[Fact]
		public void APiggyBankEarnsInterestEachWaveUntilFull()
		{
			Play();
			// Button 6 builds the piggy bank, which starts holding 315 coins.
			Build(4, 3, 6);
			PiggyBank pig = gm.GetGameTile(4, 3).myTowerObj.GetComponent<PiggyBank>();
			// Each pass clears one wave: once all its creeps have spawned and some are alive, they
			// are all killed so the next wave begins within 5 s.
			for (int wave = 2; wave <= 3; wave++)
			{
				RunUntil(() => gm.numCreepsLeftToSpawnThisWave == 0 && gm.activeCreeps.Count > 0);
				foreach (Creep c in Creeps())
					c.SendMessage("KillMeNow", false);
				RunUntil(() => gm.currentWave == wave, 5);
				if (wave == 2)
				{
					Assert.True(pig.currentCoins == 347 && Saw("CoinFloater(Clone)/Text: +32"));	// 10% of 315, rounded
					// From 395, the next interest of about 40 would pass the cap, so the bank
					// stops at 400 and shows FULL.
					pig.currentCoins = 395;
				}
			}
			Assert.True(pig.currentCoins == 400 && Saw("FullFloater(Clone)/Text: FULL"));
			Do("tap " + Tile(4, 3), "wait 0.3");
			// Selling a full bank pays back the 400 it holds.
			Assert.True(Saw("SellUpgradeButton(Clone)/Price: 400"));
		}

		[Fact]
		public void TheSpiderActivatedFromItsMenuMovesByTiltAndSlowsCreepsToTheMostForItsTime()
		{
			Play();
			// Button 13 builds the spider at (8,5); activation waits until creeps are on the
			// board.
			Build(8, 5, 13);
			RunUntil(() => gm.activeCreeps.Count > 0);
			Activate(8, 5);
			// Activation hides the ready marker and shows the timer bar.
			Assert.True(Saw("hide: Ready") && Saw("show: SuperTimerBar"));
			GameObject spider = gm.mySpider;
			float x = spider.transform.position.x;
			// A quarter second of tilt at 0.5 moves the spider 0.2 to 0.3 units along x.
			Do("tilt 0.5 0", "wait 0.25", "tilt 0 0");
			Assert.InRange(spider.transform.position.x - x, 0.2f, 0.3f);
			// A slowAmount above 9.9 is the strongest slow, and it must be reached within 7 s.
			RunUntil(() => Creeps().Any(c => c.slowAmount > 9.9f), 7);
			Assert.True(gm.powerTowerIsActive && Creeps().Any(c => c.slowAmount > 9.9f));
			RunUntil(() => !gm.powerTowerIsActive, 7);
			// When the power ends the spider is destroyed, so both the kept reference and
			// gm.mySpider compare false.
			Assert.True(Saw("hide: SuperTimerBar") && !spider && !gm.mySpider);
		}

		[Fact]
		public void APowerChargesTwentySecondsRunsSevenAndOnlyOneRunsAtATime()
		{
			Play();
			// Pre-placed power towers start fully charged and ready.
			gm.GetGameTile(8, 5).BuildPrePlacedTower(TowerType.UFO);
			gm.GetGameTile(3, 4).BuildPrePlacedTower(TowerType.Oil);
			TowerBrain ufo = gm.GetGameTile(8, 5).myTower, oil = gm.GetGameTile(3, 4).myTower;
			Assert.True(ufo.activateIsReady && ufo.currentChargePercentage == 1);
			Activate(8, 5);
			tk2dUIProgressBar bar = Object.FindObjectOfType<SuperTimerBar>().myBar;
			// The run of about 7 s starts at activation, with the timer bar nearly full.
			Assert.InRange(gm.activeTimeRemaining, 6.9f, 7);
			Assert.True(bar.gameObject.activeSelf && bar.Value > 0.98f);
			Activate(3, 4);
			// Activating the oil while the UFO runs does nothing: the oil stays ready and the UFO
			// stays the active power.
			Assert.True(oil.activateIsReady && gm.activePowerTowerType == TowerType.UFO);
			// Running to 0.1 s before the end leaves the power on, with the UFO's charge at 0 and
			// the bar nearly empty.
			Engine.Run(gm.activeTimeRemaining - 0.1f);
			Assert.True(gm.powerTowerIsActive && ufo.currentChargePercentage == 0 && bar.Value < 0.02f);
			RunUntil(() => !gm.powerTowerIsActive, 0.2f);
			Assert.False(gm.powerTowerIsActive || ufo.isActive || bar.gameObject.activeSelf);
			// Recharging from 0 takes 20 s: the charge is at half after 10 s, still not ready at
			// 19.8 s, and ready with its marker shown at 20 s.
			Do("wait 10");
			Assert.Equal(0.5f, ufo.currentChargePercentage, 1);
			Do("wait 9.8");
			Assert.False(ufo.activateIsReady);
			Do("wait 0.2");
			Assert.True(ufo.activateIsReady && ufo.readySprite.activeSelf);
		}

		[Fact]
		public void TheUFOWearsDownTheCreepsUnderIt()
		{
			Play();
			// Button 12 builds the UFO, and the tilt steers it onto the creeps.
			Build(8, 5, 12);
			RunUntil(() => gm.activeCreeps.Count > 0);
			Activate(8, 5);
			Do("tilt 0.5 0", "wait 0.25", "tilt 0 0");
			RunUntil(() => Creeps().Any(c => c.HP < c.maxHP), 7);
			Creep worn = Creeps().First(c => c.HP < c.maxHP);
			float hp = worn.HP;
			Do("wait 0.5");	// 1% of what is left, 60 times a second
			// The 30 ticks in 0.5 s leave 0.99^30 ≈ 0.74 of the HP, well under the 0.9 checked,
			// and the health bar shrinks with it.
			Assert.True(gm.powerTowerIsActive && worn.HP < hp * 0.9f && worn.myHealthBar.barSprite.scale.x < 0.9f);
		}

		[Fact]
		public void TheTornadoRunsTheRoadByTiltCarriesTheCreepsItMeetsAndDropsThemStunned()
		{
			Play();
			// Button 14 builds the tornado; activation waits until a creep stands in row j = 2.
			Build(8, 5, 14);
			RunUntil(() => gm.activeCreeps.Any(c => c.parentTile_j == 2));
			Activate(8, 5);
			Tornado tornado = gm.mySpider.GetComponent<Tornado>();
			// The tornado appears on tile (6,1), and 2.2 s of tilt at −0.5 walks it to (2,1).
			Assert.Equal((6, 1), (tornado.tile1_X, tornado.tile1_Y));
			Do("tilt -0.5 0", "wait 2.2", "tilt 0 0");
			Assert.Equal((2, 1), (tornado.tile1_X, tornado.tile1_Y));
			RunUntil(() => Creeps().Count(c => c.isRidingTornado) == 2, 4);
			Creep[] riders = Creeps().Where(c => c.isRidingTornado).ToArray();
			// A rider is reparented under a CreepHook so it moves with the tornado.
			Assert.True(riders.Length == 2 && riders[0].transform.parent.GetComponent<CreepHook>());
			RunUntil(() => !gm.powerTowerIsActive, 7);
			// When the power ends, each rider goes back under the creeps group, and at least one
			// is left stunned for about a second.
			Assert.All(riders, c => Assert.True(!c.isRidingTornado && c.transform.parent == gm.creepsGroup.transform));
			Assert.Contains(riders, c => c.stunTimeRemaining > 0.9f);	// stunned 0.01 s, then 1.01 s...
		}

		[Fact]
		public void OilShowsOnTheTilesAndTiltPushesTheCreepsFasterOrSlower()
		{
			Play();
			// Button 15 builds the oil, whose slick shows on the tiles, (0,0) among them.
			Build(8, 5, 15);
			Activate(8, 5);
			Assert.True(Saw("show: Oil") && gm.GetGameTile(0, 0).myOilSprite.activeSelf);
			RunUntil(() => gm.activeCreeps.Count > 0);
			Transform creep = gm.activeCreeps[0].transform;
			float x = creep.position.x;
			Do("tilt 0.5 0", "wait 0.5");
			// withTilt is how far the creep moves in 0.5 s with the tilt pushing it; the reverse
			// tilt must cut this below a fifth without stopping the creep.
			float withTilt = creep.position.x - x;
			x = creep.position.x;
			Do("tilt -0.5 0", "wait 0.5");
			Assert.InRange(creep.position.x - x, 0.01f, withTilt / 5);	// 0.2 against 1.8 of the speed
			RunUntil(() => !gm.powerTowerIsActive, 7);
			Assert.True(Saw("hide: Oil") && !gm.GetGameTile(0, 0).myOilSprite.activeSelf);
		}

		[Fact]
		public void TheNewbieTutorialPausesAndWalksItsStepsOnItsTiles()
		{
			// Clearing the seen flag and starting level index 0 opens the newbie tutorial, which
			// pauses time at scale 0.
			GlobalData._alreadySeenNewbieTutorial = false;
			Play(index: 0);
			Assert.True(Saw("open: NewbieTutorial") && Time2.timeScale == 0);
			// After the first two steps a blaster stands at (3,3) and time runs again.
			Do("tap NewbieTutorial/Newbie1/OkButton", "wait 0.3", "tap NewbieTutorial/Newbie2/OkButton");
			Assert.True(gm.GetGameTile(3, 3).myTower.towerType == TowerType.Blaster && Time2.timeScale == 1);
			// About 4 s later step 4 pauses again, and its OK makes the rock on (4,4) the target.
			Do("wait 4.1");
			Assert.True(Saw("open: Newbie4") && Time2.timeScale == 0);
			GameObject rock = gm.GetGameTile(4, 4).myObstacle;
			Do("tap NewbieTutorial/Newbie4/OkButton");
			Assert.Same(rock, gm.currentDoodadTarget);
			// By the end of step 6 the target is cleared while the rock still stands; steps 8 and
			// 9 then upgrade the blaster to level 2 and unpause.
			Do("wait 4.1", "tap NewbieTutorial/Newbie6/OkButton", "wait 5.1");
			Assert.True(rock && gm.currentDoodadTarget == null);
			Do("tap NewbieTutorial/Newbie8/OkButton", "wait 0.3", "tap NewbieTutorial/Newbie9/OkButton", "wait 0.3");
			Assert.True(gm.GetGameTile(3, 3).myTower.towerLevel == 2 && Time2.timeScale == 1);
			// Step 10's tap on its tile targets the rock again without opening a build or sell
			// menu, and the step closes within 6 s.
			Do("tap NewbieTutorial/Newbie10/TapTile");
			Assert.True(gm.currentDoodadTarget == rock && !Object.FindObjectOfType<BuildMenu>() && !Object.FindObjectOfType<SellUpgradeMenu>());
			Do("wait 6");
			Assert.True(Saw("close: Newbie10"));
		}

		[Fact]
		public void ADoorbusterAndEachNewTowerShowTheirNoteOnceWhichPausesUntilOK()
		{
			Play(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
			// Both seen flags are cleared, then the level is restarted, so the doorbuster note
			// opens first and pauses play until OK.
			GlobalData._alreadySeenDoorbusterTutorial = GlobalData._alreadySeenSpiderTutorial = false;
			Restart();
			Assert.True(Saw("open: DoorbusterTutorial") && Time2.timeScale == 0);
			Do("tap DoorbusterTutorial/OkButton");
			Assert.True(Time2.timeScale == 1 && !GameObject.Find("DoorbusterTutorial"));
			// Once seen, the doorbuster note stays away, so the next restart shows the spider note
			// instead.
			Restart();
			Assert.True(Saw("open: SpiderTutorial") && Time2.timeScale == 0);
			Do("tap SpiderTutorial/OkButton");
			Assert.Equal(1, Time2.timeScale);
			Restart();
			// The third restart shows no spider note, so output holds exactly one open of it.
			Assert.Equal(1, output.Count(l => l == "open: SpiderTutorial"));
		}
	}
}

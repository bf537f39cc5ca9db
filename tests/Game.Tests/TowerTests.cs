/*
 * Plays a level through scripted taps to check building, upgrading and selling towers, how towers
 * choose between creeps and doodads, what kills and broken doodads pay, and how survival and
 * doorbuster levels are won. A build menu has one button per tower type and marks what the coins
 * can't buy. A tower's own menu has upgrade as button 1 and sell as button 2. A tapped creep or
 * doodad becomes the target the towers shoot first. Play's level starts with 1000 coins, and gm
 * holds its GameManager.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TowerTests : BoardTest
	{
		/// <summary>
		/// Every loaded object of type T, found by a search of the scene.
		/// </summary>
		static T[] All<T>() where T : Component
		{
			return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		string Menu(int i, int j, int n)
		{
			return "tap " + Tile(i, j) + "/SellUpgradeMenu(Clone)/SellUpgradeButton(Clone)#" + n;
		}

		[Fact]
		public void AnEmptyTileOpensTheBuildMenuWhoseTowerIsBuiltAndPaid()
		{
			Play();
			Do("tap " + Tile(5, 4), "wait 0.3");
			// The build menu has one button for each TowerType before None, in any order.
			Assert.Equal(Enumerable.Range(0, (int)TowerType.None).Cast<TowerType>(), All<BuildMenuButton>().Select(b => b.towerType).OrderBy(t => t));
			Assert.True(Saw("text BuildButton(Clone)/Price: 180") && Saw("text BuildButton(Clone)/Price: 600"));
			Do("tap " + Tile(5, 4) + "/BuildMenu(Clone)/BuildButton(Clone)#2", "wait 0.3");
			Assert.Equal(TowerType.Blaster, gm.GetGameTile(5, 4).myTower.towerType);
			// Button 2 is the blaster at 180, so 1000 − 180 = 820, and building closes the menu.
			Assert.True(Saw("text HUD/Left/Coins: 820") && !gm.GetGameTile(5, 4).myBuildMenu);
		}

		[Fact]
		public void TowersTooDearOrAtTheirLimitAreNotBuilt()
		{
			Play();
			// 1000 − 850 leaves 150, which is below the blaster's 180 but enough for glue, so only
			// the blaster is marked and tapping it builds nothing.
			gm.AddToCoins(-850);
			Do("tap " + Tile(5, 4), "wait 0.3");
			BuildMenuButton[] buttons = All<BuildMenuButton>();
			Assert.True(buttons.Single(b => b.towerType == TowerType.Blaster).myNoSmokingSign.gameObject.activeSelf);
			Assert.False(buttons.Single(b => b.towerType == TowerType.Glue).myNoSmokingSign.gameObject.activeSelf);
			Do("tap " + Tile(5, 4) + "/BuildMenu(Clone)/BuildButton(Clone)#2", "wait 0.3");
			Assert.Null(gm.GetGameTile(5, 4).myTowerObj);
			Assert.Equal(150, gm.numCoins);
			gm.AddToCoins(1000);
			Do("tap " + Tile(3, 4), "wait 0.3");	// beside the menu, which closes
			Build(3, 4, 6);
			// Once a piggy bank stands, it no longer appears in the build menus.
			Assert.Equal(TowerType.PiggyBank, gm.GetGameTile(3, 4).myTower.towerType);
			Do("tap " + Tile(4, 3), "wait 0.3");
			Assert.DoesNotContain(TowerType.PiggyBank, All<BuildMenuButton>().Select(b => b.towerType));
			// (2,6) takes no tower, and the second tap there shows its no-smoking sign.
			Do("tap " + Tile(2, 6), "wait 0.3", "tap " + Tile(2, 6));
			Assert.NotNull(gm.GetGameTile(2, 6).myNoSmokingSign);
		}

		[Fact]
		public void ATapBesideAnOpenMenuClosesItAndDoesNothingElse()
		{
			Play();
			Build(5, 4, 2);
			Build(8, 4, 2);
			// With a menu open, tapping another tower only closes that menu; a further tap opens
			// the new one.
			Do("tap " + Tile(5, 4), "wait 0.3", "tap " + Tile(8, 4), "wait 0.3");
			Assert.False(gm.GetGameTile(5, 4).mySellUpgradeMenu || gm.GetGameTile(8, 4).mySellUpgradeMenu);
			Do("tap " + Tile(8, 4), "wait 0.3");
			Assert.True(gm.GetGameTile(8, 4).mySellUpgradeMenu);

			// The first tap closes the open sell menu and the second opens a build menu; the speed
			// button doubles time scale while that menu stays open.
			Do("tap " + Tile(3, 4), "wait 0.3", "tap " + Tile(3, 4), "wait 0.3", "tap HUD/Right/SpeedX1Button");
			Assert.True(gm.GetGameTile(3, 4).myBuildMenu && Time2.timeScale == 2);
			// Tapping the tower at (8,4) then closes the build menu, opens nothing and builds
			// nothing.
			Do("tap " + Tile(8, 4), "wait 0.3");
			Assert.False(gm.GetGameTile(3, 4).myBuildMenu || gm.GetGameTile(8, 4).mySellUpgradeMenu || gm.GetGameTile(3, 4).myTowerObj);
			Do("tap " + Tile(4, 5), "wait 0.3");
			Assert.True(gm.GetGameTile(4, 5).myBuildMenu);
		}

		[Fact]
		public void ACrossbowBoltBreaksATargetedDoodadAndFliesOn()
		{
			Play();
			// The doodad at (6,4) is targeted before the crossbow goes up at (3,4); its bolt
			// breaks that doodad and flies on into the present at (7,4).
			Do("tap " + Tile(6, 4));
			Build(3, 4, 8);
			Obstacle present = gm.GetGameTile(7, 4).myObstacle.GetComponent<Obstacle>();
			RunUntil(() => !gm.GetGameTile(6, 4).myObstacle, 30);
			Assert.True(!gm.GetGameTile(6, 4).myObstacle && present.health < present.maxHP);
			gm.AddToCoins(1000);
			// A piggy bank built and sold on the freed tile leaves a smashed bank, which the tap
			// targets next.
			Build(6, 4, 6);
			Do("tap " + Tile(6, 4), "wait 0.3", Menu(6, 4, 2), "wait 0.3", "tap " + Tile(6, 4));
			RunUntil(() => !gm.GetGameTile(6, 4).myObstacle, 30);
			Assert.Null(gm.GetGameTile(6, 4).myObstacle);	// the smashed bank breaks too: a reused bolt's hit list is fresh
		}

		[Fact]
		public void ATowerIsUpgradedAndSoldFromItsMenu()
		{
			Play();
			Build(5, 4, 2);
			Do("tap " + Tile(5, 4), "wait 0.3");
			Assert.True(gm.GetGameTile(5, 4).myTower.myTurret.myRangeSprite.gameObject.activeSelf);
			Do(Menu(5, 4, 1), "wait 0.3");
			Assert.Equal(2, gm.GetGameTile(5, 4).myTower.towerLevel);
			// The upgrade costs 150: 820 − 150 = 670.
			Assert.Equal(670, gm.numCoins);
			Do("tap " + Tile(5, 4), "wait 0.3", Menu(5, 4, 2), "wait 0.3");
			Assert.Null(gm.GetGameTile(5, 4).myTowerObj);
			// The sale refunds 165, half of the 180 + 150 paid, giving 835, and the blaster count
			// drops back to 0.
			Assert.True(Saw("text _Pools/CoinFloaters/CoinFloater(Clone)/Text: +165") && gm.numCoins == 835 && gm.soldSomething);
			Assert.Equal(0, gm.numTowersBuilt[(int)TowerType.Blaster]);
		}

		[Fact]
		public void SoldPiggyBanksAndBatteriesRefundWhatTheyHold()
		{
			Play();
			Build(5, 4, 6);
			PiggyBank pig = gm.GetGameTile(5, 4).myTowerObj.GetComponent<PiggyBank>();
			Assert.Equal(315, pig.currentCoins);
			gm.BroadcastMessage("AddInterest", SendMessageOptions.DontRequireReceiver);
			// One AddInterest adds 32 to the 315 a new bank holds.
			Assert.Equal(347, pig.currentCoins);
			Do("tap " + Tile(5, 4), "wait 0.3", Menu(5, 4, 2), "wait 0.3");
			// The bank cost 350 and refunds its 347 coins; the smashed bank stays, and the count
			// stays at 1.
			Assert.Equal(1000 - 350 + 347, gm.numCoins);
			Assert.Equal(DoodadType.eSmashedPiggyBank, gm.GetGameTile(5, 4).myObstacle.GetComponent<Obstacle>().doodadType);
			Assert.Equal(1, gm.numTowersBuilt[(int)TowerType.PiggyBank]);
			gm.AddToSparks(50);
			// With the piggy bank gone from the menu, button 6 is the battery; it takes all 50
			// sparks and sells back 50 × 0.8 = 40.
			Build(3, 4, 6);
			Assert.True(gm.GetGameTile(3, 4).myTowerObj.GetComponent<Battery>() && gm.numSparks == 0);
			Do("tap " + Tile(3, 4), "wait 0.3", Menu(3, 4, 2), "wait 0.3");
			Assert.Equal(40, gm.numSparks);
		}

		[Fact]
		public void EachTowerHitsTheCreepsInItsRange()
		{
			foreach (int n in new[] { 1, 2, 3, 4, 5, 8, 9, 10, 11 })	// ... Flashlight, then (after PiggyBank, Battery) Crossbow, PotOGold's pulse, JackOBlaster's and PunchingGlove's blasts
			{
				Play();
				Build(5, 4, n);
				// Each pass restarts the level; tower 1 only has to slow a creep, while every
				// other tower must also kill one within 40 s.
				RunUntil(() => Creeps().Any(c => c.HP < c.maxHP), 30);
				Creep hit = Creeps().First(c => c.HP < c.maxHP);
				Assert.True(hit.myHealthBar.barSprite.scale.x < 1 && hit.myHealthBar.gameObject.activeSelf);
				Assert.True(n != 1 || hit.slowAmount > 0);
				RunUntil(() => gm.numCreepsKilled > 0, 40);
				Assert.True(n == 1 || gm.numCreepsKilled > 0 && gm.currentScore > 0, "tower " + n);
			}
		}

		[Fact]
		public void ADeadCreepPaysItsCoinsAndPoints()
		{
			Play();
			// Wave 3 sets the boss to 240 × 4 = 960 HP, so 1000 beam damage kills it in one hit.
			gm.currentWave = 3;
			Creep boss = (Object.Instantiate(gm.creepBossNormal1Prefab) as GameObject).GetComponent<Creep>();
			boss.SetParentTile(2, 6);
			boss.Init();
			Assert.Equal(240 * 4, boss.maxHP);	// 80 a wave from the level's start level 1
			boss.secondsOld = 13.4f;
			boss.ApplyBeamDamage(1000, false);
			// 12 x 5 coins; 10 x wave 3 x 5 points, doubled for its 13.4 s of age
			Assert.True(gm.numCoins == 1060 && gm.currentScore == 300 && gm.numCreepsKilled == 1 && gm.numBossesKilled == 1);
			// The 60 coins over the starting 1000 show in the floater as +60.
			Assert.True(Saw("text _Pools/CoinFloaters/CoinFloater(Clone)/Text: +60"));
			Assert.Contains(All<C1Explosion>(), e => e.name == "Explosion(Clone)");
		}

		[Fact]
		public void TowersAimAtTheTappedCreepFirstElseAtTheOldest()
		{
			Play();
			gm.def.creepDiffStartLevel = 20;
			Build(3, 5, 2);
			TowerTurret turret = gm.GetGameTile(3, 5).myTower.myTurret;
			RunUntil(() => Creeps().Length >= 3);
			Do("wait 0.1");
			// With nothing tapped, the turret aims at the first creep in Creeps().
			Assert.Same(Creeps()[0].gameObject, turret.targetObj);
			// Tapping the third creep targets it and shows the arrow; the turret switches to it
			// within 3 s, and a second tap clears the target.
			Player.Tap(Creeps()[2].mySprite.gameObject);
			Assert.True(Saw("open: TargetArrow") && gm.currentDoodadTarget == Creeps()[2].gameObject);
			RunUntil(() => turret.targetObj == Creeps()[2].gameObject, 3);
			Assert.Same(Creeps()[2].gameObject, turret.targetObj);
			Player.Tap(Creeps()[2].mySprite.gameObject);
			Assert.Null(gm.currentDoodadTarget);
		}

		[Fact]
		public void DoodadsBreakForTheirRewardAndFreeTheirTiles()
		{
			Play();
			// The present at (7,4) is targeted for tower 5 at (7,3); breaking it pays 50 sparks
			// and leaves one small scorch.
			Do("tap " + Tile(7, 4));
			Assert.True(Saw("open: TargetArrow"));
			Build(7, 3, 5);
			Obstacle present = gm.GetGameTile(7, 4).myObstacle.GetComponent<Obstacle>();
			RunUntil(() => present.health < present.maxHP, 5);
			Assert.True(present.GetComponentInChildren<HealthBar>().barSprite.scale.x < 1);
			RunUntil(() => !gm.GetGameTile(7, 4).myObstacle, 20);
			Assert.Equal(50, gm.numSparks);
			Assert.True(Saw("text _Pools/SparkFloaters/SparkFloater(Clone)/Text: +50"));
			Assert.Single(GameObject.FindGameObjectsWithTag("Scorch S"));
			Do("tap " + Tile(6, 4));
			RunUntil(() => !gm.GetGameTile(6, 4).myObstacle, 20);
			// Once (6,4) falls too, both doodads are counted and none remain.
			Assert.True(gm.numTerrainDestroyed == 2 && gm.numSparksCollected == 50 && gm.AllDoodadsAreDestroyed());
			// The eL1 placed at (3,3) also fills (4,3), (3,4) and (4,4); killing it through (4,4)
			// frees them and leaves one large scorch.
			gm.AddRemoveDoodad(3, 3, DoodadType.eL1);
			// A boomerang present becomes a boomerang tower when killed.
			gm.AddRemoveDoodad(5, 4, DoodadType.ePresent_Boomerang);
			gm.GetGameTile(4, 4).myObstacle.GetComponent<Obstacle>().KillMeNow();
			gm.GetGameTile(5, 4).myObstacle.GetComponent<Obstacle>().KillMeNow();
			Assert.True(!gm.GetGameTile(3, 3).myObstacle && !gm.GetGameTile(4, 3).myObstacle && !gm.GetGameTile(3, 4).myObstacle);
			Assert.Single(GameObject.FindGameObjectsWithTag("Scorch L"));
			Assert.Equal(TowerType.Boomerang, gm.GetGameTile(5, 4).myTower.towerType);
			// A plate can't be targeted: tapping it shows the no-smoking sign instead.
			gm.AddRemoveDoodad(3, 3, DoodadType.ePlate_S_Flat);
			Do("tap " + Tile(3, 3));
			Assert.True(gm.GetGameTile(3, 3).myNoSmokingSign && gm.currentDoodadTarget == null);
		}

		[Fact]
		public void PresentsVanishOnTheTimerAndSweatersRubAndSpark()
		{
			Play();
			// The sweater is rubbing by 5.1 s and idle with a spark by 8.1 s; the added present is
			// gone by 10.1 s, while the level's own present at (7,4) stays.
			gm.AddRemoveDoodad(4, 4, DoodadType.ePresent);
			gm.AddRemoveDoodad(3, 4, DoodadType.eSweater);
			Sweater sweater = gm.GetGameTile(3, 4).myObstacle.GetComponent<Sweater>();
			Do("wait 5.1");
			Assert.True(sweater.mySpriteAnim.IsPlaying("rub"));
			Do("wait 3");
			Assert.True(sweater.mySpriteAnim.IsPlaying("idle") && GameObject.Find("SweaterSpark(Clone)"));
			Do("wait 2");
			Assert.Null(gm.GetGameTile(4, 4).myObstacle);
			Assert.NotNull(gm.GetGameTile(7, 4).myObstacle);
		}

		[Fact]
		public void ASurvivalLevelBeatenByTowersIsWonAndUnlocksTheNext()
		{
			Play();
			// Starting the analytics session and the Google Play connection makes their calls show
			// in output, which is checked at the end.
			FlurryAgent.SetAPIKey("key");
			FlurryAgent.StartSession();
			Singletone<GooglePlayConnection>.instance.start(0);
			gm.AddToCoins(1000);
			Build(5, 4, 2);
			Build(3, 4, 2);
			Build(8, 4, 2);
			Build(4, 3, 5);
			Build(5, 5, 5);
			// Three blasters and two of tower 5 hold the road; the present is broken first, then
			// (6,4) is targeted until the game ends.
			Do("tap " + Tile(7, 4));
			RunUntil(() => !gm.GetGameTile(7, 4).myObstacle, 20);
			Do("tap " + Tile(6, 4));
			RunUntil(() => gm.gameOverSummaryDialog.activeSelf);
			// bedHP still at 10 after wave 5 gives the win, the perfect badge, and unlocks levels
			// 3 and 4.
			Assert.True(gm.bedHP == 10 && gm.currentWave == 5);
			Assert.True(Saw("text GameOverSummary/WinOrLose: Congratulations, You Win!") && Saw("text GameOverSummary/UnlockedNewLevel: New Level Unlocked!"));
			Assert.True(Creeps1FileIO.IsLevelUnlocked(4) && Creeps1FileIO.IsLevelUnlocked(3));
			GameOverSummary s = gm.gameOverSummaryDialog.GetComponent<GameOverSummary>();
			Assert.True(s.badge_win.activeSelf && s.badge_creeps.activeSelf && s.badge_perfect.activeSelf);
			Assert.True(Saw("google play: submit score leaderboard_survival") && Saw("google play: report achievement achievement_one_for_the_road"));
			Assert.Contains(output, l => l.Contains("logEvent") && l.Contains("Game_Over"));
		}

		[Fact]
		public void ADoorbusterIsWonByBreakingTheDoor()
		{
			Play(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
			// A blaster at (2,5) shooting the targeted door at (1,6) ends the game; the door is
			// hidden, and about 2 s later the summary shows the win with level 26 unlocked.
			Build(2, 5, 2);
			Do("tap " + Tile(1, 6));
			Assert.True(Saw("open: TargetArrow"));
			RunUntil(() => gm.gameOver, 60);
			Assert.False(gm.GetGameTile(1, 6).myObstacle.activeSelf);
			Do("wait 2.1");
			Assert.True(Saw("text GameOverSummary/WinOrLose: Congratulations, You Win!") && Creeps1FileIO.IsLevelUnlocked(26));
		}
	}
}

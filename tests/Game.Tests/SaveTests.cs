/*
 * Checks that a game quit through the pause menu and resumed from the main menu comes back as it
 * was. State turns the board into text: one header line of GameManager counters and timers, then
 * one sorted line for each doodad, scorch, creep, tower and projectile, with positions rounded to
 * three decimals. QuitAndResume compares that text before and after. The other tests check when
 * the save file is written, that an active power resumes with what it summoned, and that a
 * finished game leaves nothing to resume.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveTests : BoardTest
	{
		/// <summary>
		/// Three decimals for each component, so positions can be compared as text in State.
		/// </summary>
		static string F(Vector3 v) { return v.x.ToString("F3") + "," + v.y.ToString("F3") + "," + v.z.ToString("F3"); }

		static IEnumerable<T> Tagged<T>(string tag) where T : Component
		{
			return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<T>());
		}

		/// <summary>What a save holds, as text: one line of the game, then a sorted line per thing on the board.</summary>
		string State()
		{
			// gm is found again on every call because quitting and resuming loads a new
			// GameManager.
			gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			GameObject summoned = GameObject.FindGameObjectWithTag("SuperTowerSummonedThing");
			var lines = new List<string>();
			lines.AddRange(Tagged<Obstacle>("Obstacle").Select(o => "doodad " + o.myGameTileID + " " + o.doodadType + " " + o.health + (gm.currentDoodadTarget == o.gameObject ? " target" : "")));
			lines.AddRange(Tagged<Transform>("Scorch L").Concat(Tagged<Transform>("Scorch S")).Select(t => t.gameObject.tag + " " + F(t.position)));
			lines.AddRange(Creeps().Select(c => "creep " + c.ID + " " + c.creepType + " " + F(c.transform.position) + " " + c.HP + " " + c.slowAmount + " " + c.stunTimeRemaining + (gm.currentDoodadTarget == c.gameObject ? " target" : "")));
			lines.AddRange(Tagged<TowerBrain>("Tower").Select(t => "tower " + t.transform.parent.GetComponent<GameTile>().ID + " " + t.towerType + " " + t.towerLevel + " " + t.currentChargePercentage + " " + t.activateIsReady + " " + t.isActive
				+ (t.myTurret ? " " + t.myTurret.transform.eulerAngles.z.ToString("F1") + " " + t.myTurret.currentCooldownTimeInSeconds + " " + t.myTurret.currentBeamDamageAmount : "")
				+ (t.GetComponent<PiggyBank>() ? " coins " + t.GetComponent<PiggyBank>().currentCoins : "") + (t.GetComponent<Battery>() ? " power " + t.GetComponent<Battery>().power : "")));
			// A projectile with no creep target is written with the target −1.
			lines.AddRange(Tagged<Projectile>("Projectile").Select(p => "projectile " + p.towerType + " " + p.towerLevel + " " + F(p.transform.position) + " " + p.transform.eulerAngles.z.ToString("F1")
				+ " -> " + (p.targetObj && p.targetObj.GetComponent<Creep>() ? p.targetObj.GetComponent<Creep>().ID : -1)));
			// Sorting makes the lines independent of the order the tag searches return them; the
			// header is inserted after sorting so it stays first.
			lines.Sort();
			// The header reads the health of the obstacle on the spawn tile, so the level needs
			// one there; a summoned power object adds its position, otherwise "-".
			lines.Insert(0, string.Join(" ", gm.def.levelID, gm.currentGameDifficulty, gm.currentScore, gm.numCoins, gm.numSparks, gm.currentWave, gm.startGameTimer, gm.waveTimer, gm.nextCreepTimer,
				gm.numCreepsLeftToSpawnThisWave, gm.bedHP, gm.GetGameTile(gm.Spawn_i, gm.Spawn_j).myObstacle.GetComponent<Obstacle>().health, Creep.nextCreepID,
				gm.powerTowerIsActive, gm.activePowerTowerType, gm.activeTimeRemaining, summoned ? F(summoned.transform.position) : "-"));
			return string.Join("\n", lines);
		}

		/// <summary>Quits from the pause menu (saving), resumes from the main menu and finds the game as it was.</summary>
		string QuitAndResume(params string[] whilePaused)
		{
			// Backgrounding opens the pause menu and foregrounding leaves it open, so whilePaused,
			// the snapshot and the quit all happen while paused.
			Do("background", "foreground");
			Do(whilePaused);
			string saved = State();
			Do("tap PauseMenu/QuitButton", "wait 1.5", "tap MainMenu/ResumeButton", "wait 3");
			// The resumed game must match the snapshot and start paused, with the score line
			// reading Paused and time scale at 0.
			Assert.Equal(saved, State());
			Assert.True(Saw("scene: LoadingScreenScene") && Saw("text HUD/Left/Score: Paused") && Time2.timeScale == 0);
			return saved;
		}

		[Fact]
		public void AGameQuitFromThePauseMenuIsResumedFromTheMainMenuAsItWas()
		{
			Play();
			Build(4, 5, 1);
			Build(5, 5, 2);
			// Button 1 of the blaster's menu upgrades it to level 2, which the pattern below looks
			// for.
			Do("tap " + Tile(5, 5), "wait 0.3", "tap " + Tile(5, 5) + "/SellUpgradeMenu(Clone)/SellUpgradeButton(Clone)#1", "wait 0.3");
			Build(8, 5, 4);
			gm.GetGameTile(3, 4).BuildPrePlacedTower(TowerType.UFO);
			gm.GetGameTile(4, 4).BuildPrePlacedTower(TowerType.Flashlight);
			gm.GetGameTile(3, 5).BuildPrePlacedTower(TowerType.PiggyBank);
			gm.GetGameTile(5, 3).BuildPrePlacedTower(TowerType.Battery);
			Obstacle doodad = gm.GetGameTile(6, 4).myObstacle.GetComponent<Obstacle>();
			// Targeting the present at (7,4) breaks it for sparks; the doodad at (6,4) is then
			// targeted until hurt, and a second tap clears the target again.
			Do("tap " + Tile(7, 4));
			RunUntil(() => gm.numSparks > 0);
			Do("tap " + Tile(6, 4));
			RunUntil(() => doodad.health < doodad.maxHP);
			Do("tap " + Tile(6, 4));
			// Waits for a state with plenty of detail to save: wave 2 or later, two creeps, a
			// slowed creep and a projectile locked onto a creep.
			RunUntil(() => gm.currentWave >= 2 && gm.activeCreeps.Count >= 2 && gm.activeCreeps.Any(c => c.slowAmount > 0)
				&& Tagged<Projectile>("Projectile").Any(p => !p.canAcquireNewTargets && p.targetObj && p.targetObj.GetComponent<Creep>()));
			// A stun set to 0.5 s must come back unchanged after the resume.
			gm.activeCreeps[0].stunTimeRemaining = 0.5f;
			// The tap while paused targets the hurt doodad again, so the snapshot contains a
			// target.
			string saved = QuitAndResume("tap " + Tile(6, 4));
			// a score, the present's sparks, a later wave, the hurt doodad targeted, a shot at a creep, a scorch, the upgrade
			Assert.Matches(@"^2 normal [1-9]\d* \d+ 50 [2-9] (.|\n)*doodad 54 eS1 (?!200 )[.\d]+ target\nprojectile Blaster 2 .* -> \d(.|\n)*Scorch S (.|\n)*tower 65 Blaster 2 ", saved);
			Assert.True(gm.activeCreeps.Any(c => c.slowAmount > 0) && gm.activeCreeps.Any(c => c.stunTimeRemaining == 0.5f));
		}

		[Fact]
		public void BackgroundAndEveryFourthWaveSaveAndCountTheStatsOnce()
		{
			Play();
			Build(5, 5, 2);
			// Backgrounding saves at once: the in-progress flag and gip_u.txt are written, and the
			// towers-built stat counts the one blaster.
			Do("background");
			Assert.True(Saw("open: PauseMenu") && Creeps1FileIO.GetIsGameInProgress() && File.Exists(Path.Combine(dataDir, "gip_u.txt")));
			Assert.Equal(1, Creeps1FileIO.GetTowersBuilt());
			// With the file deleted, a new save shows up: moving to wave 3 means reaching wave 4
			// must write the file again, while the stat stays at 1 and is not counted twice.
			File.Delete(Path.Combine(dataDir, "gip_u.txt"));
			Do("foreground", "tap PauseMenu/ResumeButton");
			RunUntil(() => gm.activeCreeps.Count > 0);
			gm.currentWave = 3;
			RunUntil(() => gm.currentWave == 4);
			Assert.True(File.Exists(Path.Combine(dataDir, "gip_u.txt")));
			Assert.Equal(1, Creeps1FileIO.GetTowersBuilt());
		}

		[Theory]
		[InlineData(TowerType.Spider)]
		[InlineData(TowerType.UFO)]
		[InlineData(TowerType.Whirlwind)]
		[InlineData(TowerType.Oil)]
		public void AnActivePowerIsResumedWithWhatItSummonedThenEnds(TowerType type)
		{
			Play();
			gm.GetGameTile(3, 4).BuildPrePlacedTower(type);
			// Activates the power and lets 1 s of it run before the save.
			Do("tap " + Tile(3, 4), "wait 0.3", "tap " + Tile(3, 4) + "/SellUpgradeMenu(Clone)/SellUpgradeButton(Clone)#1", "wait 1");
			// The header holds powerTowerIsActive and the tower type, so " True <type>" shows the
			// power was saved while running.
			Assert.Contains(" True " + type, QuitAndResume());
			// 1 s of the 7 s run passed before the save, so 6.5 s after play resumes covers the
			// rest, and the summoned thing must be gone by then.
			Do("tap HUD/Right/PlayButton", "wait 6.5");
			Assert.False(gm.powerTowerIsActive || GameObject.FindGameObjectWithTag("SuperTowerSummonedThing"));
		}

		[Fact]
		public void AFinishedGameLeavesNothingToResume()
		{
			Creeps1FileIO.SetIsGameInProgress(true);	// an earlier game's save, which a new level replaces
			Play();
			// Plays to the end; after that, backgrounding must not mark a game in progress, and
			// the main menu must hide Resume.
			RunUntil(() => gm.gameOverSummaryDialog.activeSelf);
			Do("background");
			Assert.False(Creeps1FileIO.GetIsGameInProgress());
			Do("tap GameOverSummary/QuitButton");
			Load("MainMenuScene");
			Assert.False(Creeps1FileIO.GetIsGameInProgress() || Host.Player.Find("MainMenu/ResumeButton").activeSelf);
		}
	}
}

/*
 * Starts pack 0 levels in GameScene_4_JP as the level select would and checks play on the board
 * through host commands, frames and GameManager fields. BoardTest sets the GlobalData fields the
 * game scene reads, loads it and keeps its GameManager; its helpers turn tile coordinates into
 * host paths, build towers through the menus, step frames until a condition holds and list live
 * creeps. The tests cover the board layout, wave spawning and pathing, bed damage and losing,
 * score and badge saving, doorbuster drain, pause and speed, restart, saving an unfinished game
 * and what follows a finished one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A level of pack 0 started as the level select starts it (level 2 of its list by default).</summary>
	public abstract class BoardTest : GameTest
	{
		/// <summary>
		/// Set by Play after the scene loads; empty until then.
		/// </summary>
		protected GameManager gm;

		protected void Play(LEVEL_TYPE type = LEVEL_TYPE.LEVEL_TYPE_NORMAL, int index = 1, Difficulty difficulty = Difficulty.normal)
		{
			Assert.NotNull(GlobalData.levelDefs);	// loads the levels, which clears the tutorial flags
			GlobalData.SetLevelPack(0);
			// These come after the level load above so they stay set, and no tutorial interrupts a
			// test.
			GlobalData._alreadySeenDoorbusterTutorial = GlobalData._alreadySeenPotOGoldTutorial = GlobalData._alreadySeenPiggyBankTutorial = GlobalData._alreadySeenBatteryTutorial = true;
			GlobalData._alreadySeenUFOTutorial = GlobalData._alreadySeenWhirlwindTutorial = GlobalData._alreadySeenOilTutorial = GlobalData._alreadySeenSpiderTutorial = true;
			GlobalData._resumeGIP = false;
			GlobalData._currentLevelType = type;
			GlobalData._currentLevelIndex = index;
			GlobalData._currentGameDifficulty = difficulty;
			GlobalData._sceneToLoad = "GameScene_4_JP";
			// Load also runs 1.5 seconds, so the game timer has started before a test begins.
			Load("GameScene_4_JP");
			gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		}

		/// <summary>The host path of tile (i, j): tiles are made column by column.</summary>
		protected static string Tile(int i, int j)
		{
			// Tiles are numbered from 1, eight to a column; tile (5, 4) is number 5 * 8 + 4 + 1 =
			// 45.
			return "_Managers/GameManager/GameTilesGroup/GameTile(Clone)#" + (i * 8 + j + 1);
		}

		/// <summary>Taps the tile, then the n-th tower of its build menu (1 Glue, 2 Blaster, 3 Boomerang, 4 Shuriken, 5 Flashlight).</summary>
		protected void Build(int i, int j, int n)
		{
			// The waits give the build menu time to open and the tower time to be placed.
			Do("tap " + Tile(i, j), "wait 0.3", "tap " + Tile(i, j) + "/BuildMenu(Clone)/BuildButton(Clone)#" + n, "wait 0.3");
		}

		protected void RunUntil(Func<bool> done, float seconds = 200)
		{
			// Steps one frame at a time until done returns true or the simulated seconds run out;
			// a timeout does not fail by itself, so callers assert afterwards.
			for (float t = 0; t < seconds && !done(); t += Engine.frameStep)
				Engine.Frame();
		}

		protected static Creep[] Creeps()
		{
			// Ordered by ID, which the wave test takes as spawn order.
			return UnityEngine.Object.FindObjectsOfType(typeof(Creep)).Cast<Creep>().OrderBy(c => c.ID).ToArray();
		}
	}

	public class PlayTests : BoardTest
	{
		[Fact]
		public void TheBoardIsLaidFromTheLevel()
		{
			Play();
			Assert.True(Saw("text HUD/Left/Coins: 1000") && Saw("text HUD/Left/Score: Score 0") && Saw("text HUD/Left/Wave: Wave 1/5") && Saw("text BedHP/HP: 10"));
			// Scans all 96 tiles of the 12 by 8 board, i from n % 12 and j from n / 12; 24 of them
			// are road.
			Assert.Equal(24, Enumerable.Range(0, 96).Count(n => gm.GetGameTile(n % 12, n / 12).myRoadTile));
			Assert.True(gm.GetGameTile(1, 6).myObstacle.GetComponent<Obstacle>().isTheDoor);
			Assert.Same(gm.myFancyBed.gameObject, gm.GetGameTile(6, 1).myFancyBed);
			Assert.Equal(96, GameObject.FindObjectsOfType(typeof(GameTile)).Length);
		}

		[Fact]
		public void WavesSpawnAtTheDoorOneByOneAndWalkTheRoadToTheBed()
		{
			Play();
			// The first creep is expected between 4.4 and 4.7 seconds after the load, on the door
			// tile (1, 6), and the second within 0.9 seconds more.
			Do("wait 4.4");
			Assert.Empty(Creeps());
			Do("wait 0.3");
			Assert.Single(Creeps());
			Assert.Equal((1, 6), (Creeps()[0].parentTile_i, Creeps()[0].parentTile_j));
			Do("wait 0.9");
			Assert.Equal(2, Creeps().Length);
			CreepType[] wave = GlobalData.waveDefs[gm.currentWaveDefID];
			Assert.Equal(new[] { wave[0], wave[1] }, Creeps().Select(c => c.creepType));
			// For 150 frames, every creep must stand on a road tile or the door tile.
			for (int i = 0; i < 150; i++)
			{
				Engine.Frame();
				foreach (Creep c in Creeps())
					Assert.True(gm.GetGameTile(c.parentTile_i, c.parentTile_j).myRoadTile || (c.parentTile_i, c.parentTile_j) == (1, 6));
			}
			RunUntil(() => gm.bedHP < 10);
			Assert.True(gm.myFancyBed.jumping);
			Assert.True(Saw("text BedHP/HP: 9"));
		}

		[Fact]
		public void TheNextWaveComesWhenTheFieldIsClear()
		{
			Play();
			// Waits until the whole wave has spawned and some creeps are alive, so killing them
			// clears the field.
			RunUntil(() => gm.numCreepsLeftToSpawnThisWave == 0 && gm.activeCreeps.Count > 0);
			foreach (Creep c in Creeps())
				c.SendMessage("KillMeNow", false);
			// The next wave is expected between 2.4 and 2.6 seconds after the field clears.
			Do("wait 2.4");
			Assert.Equal(1, gm.currentWave);
			Do("wait 0.2");
			Assert.Equal(2, gm.currentWave);
			Assert.True(Saw("text HUD/Left/Wave: Wave 2/5"));
		}

		[Fact]
		public void TheBedLosesItsPointsAndTheGameIsLostWithItsSummary()
		{
			Play();
			GameObject boss = UnityEngine.Object.Instantiate(gm.creepBossNormal1Prefab) as GameObject;
			// The boss starts one tile before the bed and must cost it 3 points when it reaches
			// it.
			boss.GetComponent<Creep>().SetParentTile(gm.Dest_i - 1, gm.Dest_j);
			boss.transform.position = gm.GetGameTilePos(gm.Dest_i - 1, gm.Dest_j);
			boss.GetComponent<Creep>().Init();
			int before = gm.bedHP;
			RunUntil(() => !boss);
			Assert.Equal(before - 3, gm.bedHP);
			RunUntil(() => gm.gameOver);
			Assert.Equal(0, gm.bedHP);
			// The summary is expected to open between 1.9 and 2.1 seconds after the game is lost.
			Do("wait 1.9");
			Assert.False(gm.gameOverSummaryDialog.activeSelf);
			Do("wait 0.2");
			Assert.True(Saw("open: GameOverSummary") && Saw("text GameOverSummary/WinOrLose: Game Over!"));
			GameOverSummary s = gm.gameOverSummaryDialog.GetComponent<GameOverSummary>();
			Assert.False(s.badge_win.activeSelf);
			Assert.True(s.badge_normal.activeSelf && !s.badge_obstacles.activeSelf);
			// 1000 coins x 10 and wave 1 x 1000; the doodads stand, nothing is unlocked
			Assert.True(Saw("text GameOverSummary/Total: 11000"));
			Assert.Equal(11000, Creeps1FileIO.GetHighScoreForLevel(2));
			// Flag bit 11 alone is saved for this lost normal game.
			Assert.Equal(2u << 10, Creeps1FileIO.GetBadgeFlagsForLevel(2));
			Assert.False(Creeps1FileIO.IsLevelUnlocked(4));
		}

		[Fact]
		public void ScoresOnlyRiseAndBadgesOnlyAdd()
		{
			Play();
			// The lower second score leaves 500 stored, while flags 1 and 4 combine to 5.
			gm.ReportScoreForLevel(2, 500, 1);
			gm.ReportScoreForLevel(2, 300, 4);
			Assert.Equal(500, Creeps1FileIO.GetHighScoreForLevel(2));
			Assert.Equal(5u, Creeps1FileIO.GetBadgeFlagsForLevel(2));
		}

		[Fact]
		public void ADoorbusterScoreDrainsToALoss()
		{
			// A doorbuster starts at 1,000,000 and is expected to drain 1000 to 1400 a second; at
			// 400, it reaches 0 within half a second, which loses the game.
			Play(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
			Assert.True(Saw("text HUD/Left/Score: Score 1000000") && Saw("text HUD/Left/Wave: Wave 1"));
			int score = gm.currentScore;
			Do("wait 1");
			Assert.InRange(score - gm.currentScore, 1000, 1400);
			gm.currentScore = 400;
			Do("wait 0.5");
			Assert.True(gm.gameOver && Saw("text HUD/Left/Score: Score 0"));
			Do("wait 2");
			Assert.True(Saw("text GameOverSummary/WinOrLose: Game Over!") && Saw("text GameOverSummary/DefeatAllCreeps: Didn't Sell"));
			Assert.False(Creeps1FileIO.IsLevelUnlocked(26));
		}

		[Fact]
		public void PauseAndSpeedButtonsAndThePauseMenu()
		{
			Play();
			Do("tap HUD/Right/PauseButton");
			Assert.True(Saw("text HUD/Left/Score: Paused") && Saw("open: PlayButton"));
			// While paused the start timer is frozen; at x2 speed one second moves it by about 2.
			float timer = gm.startGameTimer;
			Do("wait 1");
			Assert.Equal(timer, gm.startGameTimer);
			Do("tap HUD/Right/PlayButton", "tap HUD/Right/SpeedX1Button");
			Assert.True(Saw("open: SpeedX2Button") && Time2.timeScale == 2);
			timer = gm.startGameTimer;
			Do("wait 1");
			Assert.InRange(timer - gm.startGameTimer, 1.9f, 2.3f);
			Do("tap HUD/Right/MenuButton");
			// The pause menu sets the time scale to 0, and Resume restores the x2 speed chosen
			// before.
			Assert.True(Saw("open: PauseMenu") && Time2.timeScale == 0);
			Do("tap PauseMenu/ResumeButton");
			Assert.True(Saw("close: PauseMenu") && Time2.timeScale == 2);
			Do("tap HUD/Right/SpeedX2Button");
			Assert.Equal(1, Time2.timeScale);
		}

		[Fact]
		public void RestartAsksFirst()
		{
			Play();
			Do("tap HUD/Right/MenuButton", "tap PauseMenu/RestartButton");
			Assert.True(Saw("open: RestartConfirmation") && Saw("close: PauseMenu"));
			Do("tap RestartConfirmation/NoButton");
			Assert.True(gm.pauseMenuDialog.activeSelf && !gm.restartConfirmationDialog.activeSelf);
			Do("tap PauseMenu/RestartButton", "tap RestartConfirmation/YesButton", "wait 0.5");
			// Two loads of the game scene: the first play and the restart.
			Assert.Equal(2, output.Count(l => l == "scene: GameScene_4_JP"));
			Assert.Equal(1, Time2.timeScale);
		}

		[Fact]
		public void QuittingAnUnfinishedGameSavesItForTheMainMenu()
		{
			Play();
			Build(5, 4, 2);
			// The 7 seconds let creeps enter the board before quitting saves the game.
			Do("wait 7", "tap HUD/Right/MenuButton", "tap PauseMenu/QuitButton", "wait 1.5");
			Assert.True(Saw("scene: MainMenuScene") && Creeps1FileIO.GetIsGameInProgress());
			Assert.True(File.Exists(Path.Combine(dataDir, "gip_u.txt")));
			Do("tap MainMenu/ResumeButton", "wait 3");
			gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			Assert.Equal(TowerType.Blaster, gm.GetGameTile(5, 4).myTower.towerType);
			// The resumed game keeps the built tower, the live creeps and the spent coins, and is
			// expected to start at time scale 0.
			Assert.True(gm.activeCreeps.Count > 0 && Time2.timeScale == 0 && gm.numCoins < 1000);
		}

		void Lose()
		{
			// Nothing is built, so creeps reach the bed until the game is lost.
			Play();
			RunUntil(() => gm.gameOverSummaryDialog.activeSelf);
		}

		static void Show(GameManager gm, int what)
		{
			// Sets the private field whatToShow from an int, converted to the field's own enum
			// type.
			FieldInfo f = typeof(GameManager).GetField("whatToShow", BindingFlags.NonPublic | BindingFlags.Instance);
			f.SetValue(gm, Enum.ToObject(f.FieldType, what));
		}

		[Fact]
		public void QuittingAFinishedGameShowsAnAdThenTheLevelSelect()
		{
			Lose();
			Show(gm, 2);
			Do("tap GameOverSummary/QuitButton", "wait 0.5");
			Assert.True(Saw("scene: LevelSelectScene"));
			// After this lost game the counter read by GetGamesWon is 1, and no game is left in
			// progress.
			Assert.Equal(1u, Creeps1FileIO.GetGamesWon());
			Assert.False(Creeps1FileIO.GetIsGameInProgress());
		}

		[Fact]
		public void TheSixthFinishedGameAsksForARating()
		{
			// With the counter at 5, this sixth finished game asks for a rating; answering "1"
			// goes on to the level select and sets the counter back to 0.
			Creeps1FileIO.SetGamesWon(5);
			Lose();
			Do("tap GameOverSummary/QuitButton");
			Assert.True(Saw("native dialog AndroidRateUsPopUp"));
			UnityEngine.Object.FindObjectOfType<AndroidRateUsPopUp>().onPopUpCallBack("1");
			Do("wait 0.5");
			Assert.True(Saw("scene: LevelSelectScene"));
			Assert.Equal(0u, Creeps1FileIO.GetGamesWon());
		}

		[Fact]
		public void QuittingAFinishedGameMayShowTheNews()
		{
			Lose();
			// With value 1, Quit closes the summary and opens the after-game news, whose OK button
			// leads to the level select.
			Show(gm, 1);
			Do("tap GameOverSummary/QuitButton");
			Assert.True(Saw("close: GameOverSummary") && Saw("open: AfterGameNews"));
			Do("wait 1.2", "tap AfterGameNews/OkButton", "wait 0.5");
			Assert.True(Saw("scene: LevelSelectScene"));
		}
	}
}

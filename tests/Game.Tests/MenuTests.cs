/*
 * Drives the splash screen, main menu and help screens through host commands. The tests check
 * scene changes, dialogs, button routing by saved game state, help paging, the lifetime stats page
 * and the Google Play paths, including the outdated-services prompt. A saved game is faked by
 * writing its level file and setting the in-progress flag before the first scene loads.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TheStartReachesTheMainMenuAndTheSplashRemovesItself()
		{
			// The first scene is the splash; within Load's 1.5 seconds it must reach the main menu
			// and remove itself.
			Load(Scenes.firstScene);

			Assert.True(Saw("scene: MainMenuScene"));
			Assert.Null(GameObject.Find("SplashScreen"));
			Assert.NotNull(GameObject.Find("_MotherBrain_MainMenu"));
			Assert.True(Saw("FlurryAgent.onStartSession"));
			Assert.True(Saw("Google Play: player connected"));
		}

		[Fact]
		public void ATapReachesTheButtonsMethodButATouchThatMovesTooFarDoesNot()
		{
			Load(Scenes.firstScene);
			GameObject credits = GameObject.Find("_MotherBrain_MainMenu").GetComponent<MotherBrain_MainMenu>().creditsDialog;

			// A 200 pixel drag moves too far to count as a tap, so the credits stay closed.
			Do("drag MainMenu/CreditsButton 0 200");
			Assert.False(credits.activeSelf);

			Do("tap MainMenu/CreditsButton");
			Assert.True(credits.activeSelf && Saw("open: CreditsDialog"));
			Do("tap CreditsDialog/CloseButton");
			Assert.True(Saw("close: CreditsDialog"));
		}
	}

	public class MainMenuTests : GameTest
	{
		/// <summary>
		/// Writes the level ID as the 4 bytes of BitConverter, in the machine's byte order, into
		/// the save folder's game file; level 0 is expected to resume into GameScene_1_Graveyard.
		/// </summary>
		void SaveGameOnLevel(int levelID)
		{
			File.WriteAllBytes(Path.Combine(dataDir, "gip_u.txt"), System.BitConverter.GetBytes(levelID));
			Creeps1FileIO.SetIsGameInProgress(true);
		}

		[Fact]
		public void StartAndTheStoreGoToTheLevelSelectWhenNoGameIsSaved()
		{
			Load(Scenes.firstScene);
			// Without a saved game the resume button is hidden.
			Assert.False(Player.Find("MainMenu/ResumeButton").activeSelf);

			Do("tap MainMenu/StoreButton");
			Assert.True(Saw("scene: LevelSelectScene"));

			output.Clear();
			Load("MainMenuScene");
			Do("tap MainMenu/StartButton");
			Assert.True(Saw("scene: LevelSelectScene"));
		}

		[Fact]
		public void StartAndTheStoreAskFirstWhenAGameIsSaved()
		{
			SaveGameOnLevel(0);
			Load(Scenes.firstScene);

			Do("tap MainMenu/StoreButton");
			Assert.True(Saw("open: AreYouSureDialog"));
			Do("tap AreYouSureDialog/NoButton");
			// Cleared so the checks below see only the Start button's dialog.
			output.Clear();

			Do("tap MainMenu/StartButton");
			Assert.True(Saw("open: AreYouSureDialog"));
			Do("tap AreYouSureDialog/NoButton");
			Assert.True(Saw("close: AreYouSureDialog"));
			Assert.False(Saw("scene: LevelSelectScene"));

			Do("tap MainMenu/StartButton", "tap AreYouSureDialog/YesButton");
			Assert.True(Saw("scene: LevelSelectScene"));
		}

		[Fact]
		public void ResumeLoadsTheSavedLevelsSceneThroughTheLoadingScreen()
		{
			SaveGameOnLevel(0);
			Load(Scenes.firstScene);

			Do("tap MainMenu/ResumeButton");

			Assert.True(GlobalData._resumeGIP);
			Assert.Equal("GameScene_1_Graveyard", GlobalData._sceneToLoad);
			Assert.True(Saw("scene: LoadingScreenScene"));
		}

		[Fact]
		public void HelpPagesWrapAtBothEndsAndBackReturnsToTheMainMenu()
		{
			Load(Scenes.firstScene);
			Do("tap MainMenu/HelpButton", "wait 1.5");
			MotherBrain_Help help = GameObject.Find("_MotherBrain_Help").GetComponent<MotherBrain_Help>();

			// From page 0, Prev wraps to page 3 and Next wraps back to 0.
			Do("tap HelpButtons/PrevButton");
			Assert.Equal(3, help.currentHelpScreenIndex);
			Assert.True(help.helpScreens[3].activeSelf);
			Assert.False(help.helpScreens[0].activeSelf);
			Do("tap HelpButtons/NextButton");
			Assert.Equal(0, help.currentHelpScreenIndex);

			Do("tap HelpButtons/BackButton");
			Assert.NotNull(GameObject.Find("_MotherBrain_MainMenu"));
		}

		[Fact]
		public void TheStatsPageShowsTheLifetimeCountersAndGoldStars()
		{
			Creeps1FileIO.AddToCreepsKilled(42);
			Creeps1FileIO.AddToTowersSold(5);
			// Bits 6 and 16 of level 0 are expected to count as 2 gold stars; the total is three
			// times GetGrandTotalGoldStars(true).
			Creeps1FileIO.SetBadgeFlagsForLevel(0, (1 << 6) | (1 << 16));
			Load("HelpMenuScene");
			// One Prev tap from the first help page reaches the stats page.
			Do("tap HelpButtons/PrevButton");

			Assert.True(Saw("text _MotherBrain_Help/HelpStatsScreen/CreepsDefeated: 42"));
			Assert.True(Saw("text _MotherBrain_Help/HelpStatsScreen/TowersSold: 5"));
			int possible = Creeps1FileIO.GetGrandTotalGoldStars(true) * 3;
			Assert.True(Saw("text _MotherBrain_Help/HelpStatsScreen/GoldStars: 2/" + possible));
		}

		[Fact]
		public void LeaderboardsAndAchievementsGoToGooglePlay()
		{
			Load(Scenes.firstScene);
			Do("tap MainMenu/LeaderboardsButton", "tap MainMenu/AchievementsButton");
			Assert.True(Saw("google play: show leaderboards"));
			Assert.True(Saw("google play: show achievements"));
		}

		[Fact]
		public void AFailedConnectionAsksToUpdateGooglePlayServices()
		{
			// Static state, so it is restored in the finally block even when an assert fails;
			// otherwise later tests would also get a failed connection.
			GooglePlayConnection.servicesOutdated = true;
			try
			{
				Load(Scenes.firstScene);
				Assert.True(GlobalData._googlePlayServicesConnectionFailed);

				// Answer 1 only shows the dialog; answer 0 opens the store page and asks the app
				// to quit, and neither answer shows a Google Play screen.
				Do("tap MainMenu/LeaderboardsButton", "answer 1");
				Assert.True(Saw("native dialog AndroidDialog: Update Required"));
				Assert.False(Engine.quitRequested);

				Do("tap MainMenu/AchievementsButton", "answer 0");
				Assert.True(Saw("open url: https://play.google.com/store/apps/details?id=com.google.android.gms"));
				Assert.True(Engine.quitRequested);
				Assert.False(Saw("google play: show"));
			}
			finally
			{
				GooglePlayConnection.servicesOutdated = false;
				GlobalData._googlePlayServicesConnectionFailed = false;
			}
		}
	}
}

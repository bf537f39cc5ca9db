// Builders of the first scene, the main menu, the help screens and the loading screen.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The first scene: the splash with its progress bar, and the sound manager with its music.</summary>
		static void BuildSplash()
		{
			BuildSoundManager();
			SplashScreen_MainMenuLoader splash = Add<SplashScreen_MainMenuLoader>("SplashScreen");
			splash.progressBar = Add<tk2dUIProgressBar>("ProgressBar", splash.gameObject);
		}

		/// <summary>The sound manager with its music objects, as the first scene holds it; it outlives every scene load.</summary>
		public static void BuildSoundManager()
		{
			GameObject go = Obj("_SoundManager");
			go.SetActive(false);	// wakes with its music set, in a scene or out of one
			SoundManager sound = go.AddComponent<SoundManager>();
			sound.minTimeBetweenLikeSounds = 0.1f;
			sound.gameMusicObj = Music("GameMusic", go);
			// The high-pass filter is added to the game music only and starts disabled; the menu
			// music gets no filter.
			sound.gameMusicObj.AddComponent<AudioHighPassFilter>().enabled = false;
			sound.menuMusicObj = Music("MenuMusic", go);
			go.SetActive(true);
		}

		/// <summary>
		/// Makes a looping AudioSource that does not play on awake. Its clip comes from Clip(name),
		/// which caches one blank clip per name, so calling this twice with the same name shares
		/// one clip.
		/// </summary>
		static GameObject Music(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = Clip(name);
			source.playOnAwake = false;
			source.loop = true;
			go.AddComponent<SoundBehavior>();
			return go;
		}

		static void BuildMainMenu()
		{
			// The buttons below are placed in the local units of this size-1 orthographic camera,
			// with y running from 0.8 to -0.8.
			MainCamera(1);
			MotherBrain_MainMenu brain = Add<MotherBrain_MainMenu>("_MotherBrain_MainMenu");
			GameObject mb = brain.gameObject;
			GameObject menu = Obj("MainMenu");
			// Each button sends its release message to mb by name. These strings are not checked
			// by the compiler, so renaming a handler silently breaks the button.
			Button("StartButton", menu, 0, 0.3f, mb, "OnStartButton");
			brain.resumeButton = Button("ResumeButton", menu, 0, 0, mb, "ResumeGIP").gameObject;
			Button("HelpButton", menu, 0, -0.3f, mb, "OpenHelpMenu");
			Button("StoreButton", menu, 0, -0.6f, mb, "OpenLevelPackStore");
			Button("CreditsButton", menu, -1.2f, -0.8f, mb, "ShowCredits");
			GameObject sfx = Button("SFXButton", menu, 1.2f, -0.8f, mb, "ToggleSFX").gameObject;
			brain.sfxButtonNoSmokingSprite = Obj("NoSmoking", sfx);
			Button("LeaderboardsButton", menu, 1.2f, 0.8f, mb, "ShowGameCenterLeaderboard");
			Button("AchievementsButton", menu, -1.2f, 0.8f, mb, "ShowGameCenterAchievements");

			// Dialog builds each one inactive and adds it to dialogs, so PrintDialog reports its
			// opening and closing. Its buttons are children and hide with it.
			brain.creditsDialog = Dialog("CreditsDialog");
			Button("CloseButton", brain.creditsDialog, 0, -0.5f, mb, "HideCredits");
			brain.areYouSureDialog = Dialog("AreYouSureDialog");
			Button("YesButton", brain.areYouSureDialog, -0.4f, -0.3f, mb, "GoToLevelSelect");
			Button("NoButton", brain.areYouSureDialog, 0.4f, -0.3f, mb, "HideAreYouSure");
		}

		static void BuildHelp()
		{
			MotherBrain_Help brain = Add<MotherBrain_Help>("_MotherBrain_Help");
			GameObject mb = brain.gameObject;
			brain.mainCamera = MainCamera(1);
			// The array holds four screens: HelpScreen1 to HelpScreen3 at indices 0–2 and the
			// stats screen at index 3. The array size and the loop bound must change together.
			brain.helpScreens = new GameObject[4];
			for (int i = 0; i < 3; i++)
				brain.helpScreens[i] = Obj("HelpScreen" + (i + 1), mb);
			GameObject statsScreen = brain.helpScreens[3] = Obj("HelpStatsScreen", mb);
			// All four screens are registered so the host prints their showing and hiding. Unlike
			// Dialog, this leaves them active here.
			dialogs.UnionWith(brain.helpScreens);
			HelpStats stats = statsScreen.AddComponent<HelpStats>();
			stats.goldStarsText = Text("GoldStars", statsScreen);
			stats.creepsDefeatedText = Text("CreepsDefeated", statsScreen);
			stats.bossesDefeatedText = Text("BossesDefeated", statsScreen);
			stats.terrainDestroyedText = Text("TerrainDestroyed", statsScreen);
			stats.towersBuiltText = Text("TowersBuilt", statsScreen);
			stats.towersSoldText = Text("TowersSold", statsScreen);
			stats.towersUpgradedText = Text("TowersUpgraded", statsScreen);
			stats.sparksCollectedText = Text("SparksCollected", statsScreen);
			// HelpButtons is a root object, not a child of mb or of any screen, so it is not
			// hidden along with a screen.
			GameObject buttons = Obj("HelpButtons");
			Button("NextButton", buttons, 1.2f, -0.8f, mb, "HelpNext");
			Button("PrevButton", buttons, -1.2f, -0.8f, mb, "HelpPrev");
			Button("BackButton", buttons, -1.2f, 0.8f, mb, "OpenMainMenu");
		}

		static void BuildLoadingScreen()
		{
			MainCamera(1);
			LoadingScreen loading = Add<LoadingScreen>("LoadingScreen");
			// As in BuildSplash, the progress bar is a child of the object whose script fills it.
			loading.progressBar = Add<tk2dUIProgressBar>("ProgressBar", loading.gameObject);
		}
	}
}

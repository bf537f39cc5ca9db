/*
 * Drives the level select screen through host commands and checks the printed output and the scene
 * objects. The screens covered are the pack covers and their scroller, a pack's level list and
 * previews, difficulty choice, store purchases, news, Facebook and the resume path after a game.
 * Each test seeds the save through Creeps1FileIO or GlobalData first, then loads a scene. The
 * helpers turn host paths into positions and sprite names. The constructor resets shared static
 * flags so each test starts on the covers with the news already seen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelSelectTests : GameTest
	{
		/// <summary>
		/// Host paths are built from these prefixes; an object's children are addressed by
		/// appending "/" and a name, and "#n" picks the n-th of several children with the same
		/// name.
		/// </summary>
		const string Covers = "LevelPackCoverUIGroup_Android/";
		const string Strip = Covers + "LevelPackCoverAnchor/LevelPackCover_";
		const string List = "LevelSelectUIGroup/LevelSelectPreviewAnchor/";
		/// <summary>
		/// The full prefix of the printed line for the level-name text; LevelName closes the quote.
		/// </summary>
		const string Name = "text LevelSelectUIGroup/LevelName: \"";

		public LevelSelectTests()
		{
			// A new start of the app: no store connection yet, the news already seen.
			typeof(GPaymentManager).GetField("_isInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			// With both flags false the scene opens on the pack covers; the after-game test sets
			// them true to reopen on a pack and type.
			GlobalData._resumeLevelSelect = GlobalData._showAdAfterLoadingLevelSelectScene = false;
			Creeps1FileIO.SetLastSeenNewsID(1);
			GlobalData._levelSelectPreviewAnchorOffset = 0;
		}

		static GameObject Find(string path) { return Host.Player.Find(path); }

		static float X(string path) { return Find(path).transform.position.x; }

		/// <summary>
		/// The closing quote makes a name that is a prefix of another, such as "A" and "AB", match
		/// only itself, since Saw matches by Contains.
		/// </summary>
		static string LevelName(int levelID) { return Name + GlobalData.levelDefs[levelID].name + "\""; }

		/// <summary>
		/// Walks only the direct children of the object, in order, and names each child that has a
		/// tk2dSprite through its collection's spriteNames indexed by spriteId; children without
		/// one are skipped.
		/// </summary>
		static List<string> SpriteList(string path)
		{
			var names = new List<string>();
			foreach (Transform t in Find(path).transform)
			{
				tk2dSprite s = t.GetComponent<tk2dSprite>();
				if (s)
					names.Add(s.Collection.spriteNames[s.spriteId]);
			}
			return names;
		}

		static string Sprites(string path) { return string.Join(" ", SpriteList(path)); }

		[Fact]
		public void CoversShowEachPackLockedOrWithItsWinsAndStarsAndTheStripDrags()
		{
			// Level 0 gets flag bits 7, 6 and 17; the cover is then expected to show 2 wins and 1
			// star out of 90.
			Creeps1FileIO.SetBadgeFlagsForLevel(0, (1 << 7) | (1 << 6) | ((1 << 7) << 10));
			Load("MainMenuScene");
			Do("tap MainMenu/StartButton", "wait 1.5");
			Assert.True(Saw("text " + Strip + "0/WinsText: 2/90"));
			Assert.True(Saw("text " + Strip + "0/StarsText: 1/90"));
			// Pack 0 never opens a buy button, while each of packs 1 to 5, locked in a fresh save,
			// does.
			Assert.False(Saw("open: BuyButton_0"));
			for (int pack = 1; pack <= 5; pack++)
				Assert.True(Saw("open: BuyButton_" + pack));

			// The expected values fit a linear map of anchor x from 0 to -3.3 onto thumb x from
			// -1.2 to 1.2; anchor -1 gives -1.2 + 2.4 / 3.3, about -0.473, and an 800 pixel thumb
			// drag clamps both ends at 1.2 and -3.3.
			Do("drag " + Covers + "LevelPackCoverScroller -400 0");
			Assert.Equal(-1f, X(Covers + "LevelPackCoverAnchor"), 3);
			Assert.Equal(-1.2f + 2.4f / 3.3f, X(Covers + "Slider/SliderThumb"), 3);
			Do("drag " + Covers + "Slider/SliderThumb 800 0");
			Assert.Equal(1.2f, X(Covers + "Slider/SliderThumb"), 3);
			Assert.Equal(-3.3f, X(Covers + "LevelPackCoverAnchor"), 3);
		}

		[Fact]
		public void AnOpenedPackListsItsLevelsByTypeScrollsSnapsAndGoesBack()
		{
			Creeps1FileIO.SetHighScoreForLevel(2, 1234);
			Creeps1FileIO.SetBadgeFlagsForLevel(2, (1 << 0) | (1 << 7));
			Load("LevelSelectScene");
			// Opening pack 0 shows its survival list first, with level 0 and its wave count.
			Do("tap " + Strip + "0", "wait 0.5");
			Assert.True(Saw("open: LevelSelectUIGroup"));
			Assert.True(Saw(LevelName(0) + ": " + GlobalData.levelDefs[0].numWaves + " Waves"));
			Assert.True(Saw("text LevelSelectUIGroup/GameTypeSurvival: Survival"));

			// A 400 pixel left drag on the first preview, with 3 seconds to snap, settles the list
			// one step over at -1.75, where level 2 shows with the seeded score and badges.
			Do("drag " + List + "LSP_Anchor#1 -400 0", "wait 3");
			Assert.Equal(-1.75f, X(List.TrimEnd('/')), 3);
			Assert.True(Saw(LevelName(2)));
			Assert.True(Saw("text LevelSelectUIGroup/HighScore: Best Score: 1234"));
			// Flag bits 0 and 7 of level 2 give these two badges in the Easy group.
			Assert.Equal("badgeEasy", Sprites("LevelSelectUIGroup/BadgeGroup_Easy/Badges_Left"));
			Assert.Equal("badgeWin", Sprites("LevelSelectUIGroup/BadgeGroup_Easy/Badges_Right"));
			LevelDef d = GlobalData.levelDefs[2];
			bool[] on = { d.enableBlaster, d.enableGlue, d.enableBoomerang, d.enableShuriken, d.enableFlashlight, d.enableBattery, d.enableCrossbow,
				d.enablePotOGold, d.enableJackOBlaster, d.enableUFO, d.enableSpider, d.enableWhirlwind, d.enableOil, d.enablePiggyBank, d.enablePunchingGlove };
			string[] icons = { "biBlaster", "biGlue", "biBoomerang", "biShuriken", "biFlashlight", "biBattery", "biCrossbow",
				"biPotOGold", "biJack", "biUFO", "biSpider", "biWhirlwind", "biOil", "biPiggyBank", "biPunchingGlove" };
			// The icons shown must be exactly the enabled defenses, kept in the order of the two
			// parallel arrays above.
			Assert.Equal(string.Join(" ", icons.Where((icon, i) => on[i])), Sprites("LevelSelectUIGroup/AvailableDefensesGroup"));

			// The preview is expected to hold 96 blank tiles, then the doodad sprites, with bed
			// and door last; so the doodad count is the total minus those 98.
			List<string> preview = SpriteList(List + "LSP_Anchor#2");
			Assert.Equal(96, preview.FindAll(n => n == "mp_blank").Count);
			Assert.Equal(new[] { "mp_bed", "mp_door" }, preview.GetRange(preview.Count - 2, 2));
			Assert.Equal(d.doodadArray.Cast<DOODAD>().Count(x => x != DOODAD.DOODAD_NONE), preview.Count - 98);
			// The locked path holds one piece fewer than the level's road tiles.
			Assert.Equal(d.numRoadTiles - 1, SpriteList(List + "LSP_Anchor#2/PreviewPath_Locked(Clone)").Count);

			// Each Down tap moves to the next type: survival, then endurance with level 1, then
			// doorbuster with level 24; Up goes back to endurance.
			Do("tap LevelSelectUIGroup/DownButton", "wait 1");
			Assert.True(Saw(LevelName(1)));
			Assert.True(Saw("text LevelSelectUIGroup/GameTypeEndurance: Endurance"));
			Do("tap LevelSelectUIGroup/DownButton", "wait 1");
			Assert.True(Saw(LevelName(24)));
			// the endurance list had more locked pieces than the doorbuster list takes: they wait in the pool
			Assert.NotEmpty(SpriteList("_MotherBrain_LevelSelect/PreviewPool/Auto Pool (PreviewTile_Locked)"));
			Do("tap LevelSelectUIGroup/UpButton", "wait 1");
			Assert.Equal(LEVEL_TYPE.LEVEL_TYPE_ENDLESS, GlobalData._currentLevelType);

			// Back from the list opens the covers; back from the covers returns to the main menu.
			Do("tap LevelSelectUIGroup/BackButton");
			Assert.True(Saw("open: LevelPackCoverUIGroup_Android"));
			Do("tap " + Covers + "BackButton", "wait 0.1");
			Assert.True(Saw("scene: MainMenuScene"));
		}

		[Fact]
		public void AnUnlockedLevelStartsOnTheChosenDifficultyThroughTheLoadingScreen()
		{
			Load("LevelSelectScene");
			// In a fresh save the second preview is locked and opens no dialog, while the first
			// opens the difficulty dialog.
			Do("tap " + Strip + "0", "wait 0.5", "tap " + List + "LSP_Anchor#2");
			Assert.False(Saw("open: ChooseDifficultyDialog"));
			Do("tap " + List + "LSP_Anchor#1", "tap ChooseDifficultyDialog/CloseButton");
			Assert.True(Saw("close: ChooseDifficultyDialog"));
			Do("tap " + List + "LSP_Anchor#1", "tap ChooseDifficultyDialog/HardButton", "wait 0.5");
			Assert.Equal(Difficulty.hard, GlobalData._currentGameDifficulty);
			// The index is the level's place in its list, not its level ID.
			Assert.Equal(0, GlobalData._currentLevelIndex);
			Assert.True(Saw("scene: LoadingScreenScene"));
			Assert.True(Saw("scene: GameScene_1_Graveyard"));
		}

		[Fact]
		public void AfterAGameTheLevelSelectReopensOnThePackAndTypeAndShowsTheChosenAd()
		{
			GlobalData.SetLevelPack(0);
			GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
			GlobalData._resumeLevelSelect = GlobalData._showAdAfterLoadingLevelSelectScene = true;
			GlobalData._revMobObj = new GameObject("_RevMobObj");
			// RevMobTest is attached so the ad request goes through it; the test expects the
			// object destroyed afterwards, so the Unity bool check gives false.
			GlobalData._revMobObj.AddComponent<RevMobTest>();
			Load("LevelSelectScene");
			Assert.True(Saw(LevelName(1)));
			Assert.True(Saw("revmob: show fullscreen ad"));
			Assert.True(Saw(">>> AdDisplayed: Fullscreen"));
			Assert.False(GlobalData._revMobObj);
		}

		[Fact]
		public void ALockedPackStaysLockedUnpaidAndUnlocksOnlyWhenTheStoreOwnsIt()
		{
			Load("LevelSelectScene");
			Do("tap " + Strip + "1");
			Assert.True(Saw("open: ConnectingToStoreDialog"));
			// Because the constructor left the store uninitialized, the tap first opens the
			// connecting dialog, which closes once the store answers.
			Do("wait 0.2", "tap BuyLevelPackDialogs/BuyLevelPackDialog_1/BuyBundleButton", "wait 0.2");
			Assert.True(Saw("close: ConnectingToStoreDialog"));
			Assert.True(Saw("text BuyLevelPackDialogs/BuyLevelPackDialog_1/BundlePrice: $1.99"));
			Assert.True(Saw("billing: purchase bundle_01_dinosaurs_and_monsters"));
			// Restore with nothing owned restores no purchase, and every checked pack stays
			// locked.
			Do("tap " + Covers + "RestoreButton", "wait 0.2");
			Assert.True(Saw("Restored 0 purchases."));
			foreach (int pack in new[] { 1, 2, 3, 20 })
				Assert.False(Creeps1FileIO.IsLevelPackUnlocked(pack));

			// Once the inventory owns the pack, buying it again reports the ownership and unlocks
			// it, hiding its buy button and showing its star count.
			Singletone<AndroidInAppPurchaseManager>.instance.inventory.MarkOwnedForTest(GPaymentManager.LEVEL_PACK_01);
			Do("tap " + Strip + "1", "tap BuyLevelPackDialogs/BuyLevelPackDialog_1/BuyPackButton", "wait 3");
			Assert.True(Saw("You already own this!"));
			Assert.True(Creeps1FileIO.IsLevelPackUnlocked(1));
			Assert.True(Saw("close: BuyButton_1"));
			Assert.True(Saw("text " + Strip + "1/StarsText: 0/36"));
			// Un-buying consumes the purchase and relocks the pack, so its buy button opens a
			// second time.
			Do("tap " + Covers + "UnBuyButton", "wait 0.2");
			Assert.True(Saw("billing: consume level_pack_01_dinosaur_danger"));
			Assert.False(Creeps1FileIO.IsLevelPackUnlocked(1));
			Assert.Equal(2, output.FindAll(l => l == "open: BuyButton_1").Count);
		}

		[Fact]
		public void NewNewsShowsByItselfOnceAndItsPictureOpensTheLink()
		{
			// Last seen news 0 is older than the listing's news, so it shows by itself and the
			// stored ID becomes 1.
			Creeps1FileIO.SetLastSeenNewsID(0);
			Load("LevelSelectScene");
			Assert.True(Saw("open: NewsLoadedBar"));
			Assert.Equal(1, Creeps1FileIO.GetLastSeenNewsID());
			Do("tap NewsFlyout/NewsPanel/NewsImageAnchor/NewsSprite(Clone)/WebSprite/MySprite", "wait 0.5");
			Assert.True(Saw("open url: http://www.news-host.example/news_creeps/"));
			// By then the level select scene is expected to have loaded twice.
			Assert.Equal(2, output.FindAll(l => l == "scene: LevelSelectScene").Count);

			// a new start: the same news does not show by itself, the news button shows it
			Engine.Reset();
			output.Clear();
			Load("LevelSelectScene");
			Assert.False(Saw("open: NewsLoadedBar"));
			Do("tap NewsButton", "wait 0.5");
			Assert.True(Saw("open: NewsLoadedBar"));
			Assert.Equal(1.23f, Find("NewsFlyout/NewsPanel").transform.localPosition.x, 3);
		}

		[Fact]
		public void NewsFromAnUnreachableHostShowsNothing()
		{
			// With no hosts mapped, the news request fails and the stored news ID stays 0.
			Engine.wwwHosts.Clear();
			Creeps1FileIO.SetLastSeenNewsID(0);
			Load("LevelSelectScene");
			Assert.True(Saw("Could not resolve host"));
			Assert.False(Saw("open: NewsLoadedBar"));
			Assert.Equal(0, Creeps1FileIO.GetLastSeenNewsID());

			// the listing loads but its picture is missing: no picture shows
			string news = Path.Combine(dataDir, "news_creeps");
			Directory.CreateDirectory(news);
			// The listing names gone.png, which is never written, so the picture request gets a
			// 404 and no news bar opens.
			File.WriteAllText(Path.Combine(news, "iphone_r.txt"), "12345;1;gone.png;http://www.news-host.example/news_creeps/");
			// Maps the news host onto the test's save folder, which serves the listing file
			// written above.
			Engine.wwwHosts["www.news-host.example"] = dataDir;
			Engine.Reset();
			Load("LevelSelectScene");
			Assert.False(Saw("open: NewsLoadedBar"));
			Assert.True(Saw("404 Not Found"));
		}

		[Fact]
		public void TheFacebookButtonInitsLogsInAndPostsTheLike()
		{
			Load("LevelSelectScene");
			Do("tap " + Covers + "FacebookButton");
			Assert.True(Saw("facebook: init"));
			Assert.True(Saw("facebook: login (email,publish_actions)"));
			Assert.True(Saw("facebook: POST /me/og.likes"));
			Assert.True(Saw("Callback! result"));
		}

		[Fact]
		public void APackShowsOnlyTheTypesItHas()
		{
			// Pack 2 is expected to hold only doorbuster levels, so the list opens on that type
			// with both type buttons hidden.
			Creeps1FileIO.UnlockLevelPack(2);
			Load("LevelSelectScene");
			Do("tap " + Strip + "2", "wait 0.5");
			Assert.Equal(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER, GlobalData._currentLevelType);
			Assert.True(Saw(LevelName(44)));
			Assert.False(Find("LevelSelectUIGroup/UpButton").activeSelf);
			Assert.False(Find("LevelSelectUIGroup/DownButton").activeSelf);
		}
	}
}

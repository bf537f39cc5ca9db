// Builder of the level select: the level pack covers (strip, slider, buy dialogs), the level list with its
// previews, the difficulty dialog, the news flyout, and the store and Facebook buttons.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The index is the pack ID. Pack 0 has no SKU, and Cover returns before it would use one.
		/// The array's length sets how many covers are built.
		/// </summary>
		static readonly string[] packSKUs = { null, GPaymentManager.LEVEL_PACK_01, GPaymentManager.LEVEL_PACK_02,
			GPaymentManager.LEVEL_PACK_03, GPaymentManager.LEVEL_PACK_04, GPaymentManager.LEVEL_PACK_05 };

		/// <summary>
		/// Every preview tile prefab gets all of these names.
		/// </summary>
		static readonly string[] previewSprites = { "mp_blank", "mp_doodad_small1", "mp_doodad_small2", "mp_doodad_small3",
			"mp_doodad_large1", "mp_doodad_large2", "mp_present", "mp_plate_small1", "mp_plate_small2", "mp_plate_large1", "mp_bed", "mp_door" };

		/// <summary>
		/// Road prefab r of each set uses roadSprites[r], in the same road order as the game
		/// scene's road prefabs.
		/// </summary>
		static readonly string[] roadSprites = { "mp_road_ew", "mp_road_ne", "mp_road_ns", "mp_road_nw", "mp_road_se", "mp_road_sw", "mp_road_end" };

		static readonly string[] iconSprites = { "biGlue", "biBlaster", "biBoomerang", "biShuriken", "biFlashlight", "biPiggyBank",
			"biBattery", "biCrossbow", "biPotOGold", "biJack", "biUFO", "biSpider", "biWhirlwind", "biOil", "biPunchingGlove",
			"badgeEasy", "badgeNormal", "badgeHard", "badgeCreeps", "badgeSell", "badgeObstacles", "badgePerfect", "badgeWin" };

		/// <summary>
		/// Objects here come from Prefab directly, so nothing goes into made. The build icon sprite
		/// is the only object handed to Engine.MakePrefab in this builder.
		/// </summary>
		static void BuildLevelSelect()
		{
			MainCamera(1);
			MotherBrain_LevelSelect brain = Add<MotherBrain_LevelSelect>("_MotherBrain_LevelSelect");
			GameObject mb = brain.gameObject;
			brain.previewObjectPoolManager = Add<GameObjectPoolManager>("PreviewPool", mb);
			brain.scrollDrag = 40;
			brain.centerSpeed = 3;
			brain.upSpeed = -10;
			brain.downSpeed = 10;
			brain.iconSpacing = 0.05f;
			brain.iconSpan = 2.5f;
			brain.adScale = 1;

			// Preview pieces, one prefab per tileset and one more for locked levels.
			int sets = (int)Tileset.eLocked + 1;
			brain.previewTilePrefabs = new GameObject[sets];
			brain.previewPathPrefabs = new GameObject[sets];
			for (int i = 0; i < sets; i++)
			{
				// Dropping the first character of the enum name turns eLocked into "Locked",
				// giving names such as "PreviewTile_Locked" and "Road_Locked3".
				string set = ((Tileset)i).ToString().Substring(1);
				brain.previewTilePrefabs[i] = PreviewPiece("PreviewTile_" + set, previewSprites);
				CreepsPath path = Prefab("PreviewPath_" + set).AddComponent<CreepsPath>();
				brain.previewPathPrefabs[i] = path.gameObject;
				path.pathDirections = new List<GameTile.Direction>();
				path.roadTilePrefabs = new GameObject[7];
				for (int r = 0; r < 7; r++)
					path.roadTilePrefabs[r] = PreviewPiece("Road_" + set + r, roadSprites[r]);
			}
			brain.corner_nw = Prefab("Corner_NW");
			brain.corner_ne = Prefab("Corner_NE");
			brain.corner_sw = Prefab("Corner_SW");
			brain.corner_se = Prefab("Corner_SE");
			brain.genericBuildIconSpritePrefab = Sprite("BuildIcon", null, 0, 0, iconSprites);
			Engine.MakePrefab(brain.genericBuildIconSpritePrefab.gameObject);

			// Level pack covers: a strip dragged by the scroller below it, and the slider thumb.
			GameObject covers = brain.levelPackCoverUIGroup_Android = Obj("LevelPackCoverUIGroup_Android");
			dialogs.Add(covers);
			// The strip of covers sits at y 0.15.
			LevelPackCoverAnchor strip = Add<LevelPackCoverAnchor>("LevelPackCoverAnchor", covers, 0, 0.15f);
			strip.maxOffset = -3.3f;
			// The scroller is a wide, flat button below the strip, scaled to 3.2 × 0.3. Press,
			// hold and release all go to the strip, even when the finger has moved far.
			rui_instantbutton3 scroller = Button("LevelPackCoverScroller", covers, 0, -0.55f, strip.gameObject, "OnLevelPackCoverRelease", "OnLevelPackCoverPress");
			scroller.holdMessageName = "OnLevelPackCoverHold";
			scroller.allowInputEvenIfMovedTooFar = true;
			scroller.transform.localScale = new Vector3(3.2f, 0.3f, 1);
			GameObject slider = Obj("Slider", covers, 0, -0.85f);
			rui_instantbutton3 thumbButton = Button("SliderThumb", slider, -1.2f, 0, null, "OnThumbRelease", "OnThumbPress");
			// Button was given no target, so the thumb becomes its own target and also the strip's
			// myThumb.
			thumbButton.targetObject = strip.myThumb = thumbButton.gameObject;
			thumbButton.holdMessageName = "OnThumbHold";
			thumbButton.allowInputEvenIfMovedTooFar = true;
			// The thumb reports its position to the strip through SetSliderPosition.
			SliderThumb thumb = thumbButton.gameObject.AddComponent<SliderThumb>();
			thumb.objectToNotify = strip.gameObject;
			thumb.sliderNotificationFunctionName = "SetSliderPosition";
			Button("BackButton", covers, -1.4f, 0.85f, mb, "OnBackButton");
			Button("RestoreButton", covers, 1.4f, -0.85f, mb, "OnRestore");
			Button("UnBuyButton", covers, 1.4f, -0.6f, mb, "OnUnBuyLevelPacks");
			Button("FacebookButton", covers, -1.4f, -0.85f, GlobalData.Instance.gameObject, "CallFBInit");

			brain.buyLevelPackDialogs = Obj("BuyLevelPackDialogs", null, 0, 0, -3);
			// Covers are placed 1.1 apart, from x -1.1 for pack 0 to 4.4 for pack 5. A strip
			// offset of -3.3 is three covers' spacing, so it brings packs 3 to 5 to where packs 0
			// to 2 began.
			for (int pack = 0; pack < packSKUs.Length; pack++)
				Cover(brain, strip.gameObject, pack, pack * 1.1f - 1.1f);

			brain.connectingToStoreDialog = Dialog("ConnectingToStoreDialog", null, -3);

			// The level list of the opened pack; the previews are made under it by the scripts.
			GameObject levels = brain.levelSelectUIGroup = Dialog("LevelSelectUIGroup", null, 0);
			brain.levelSelectUpButton = Button("UpButton", levels, 1.45f, 0.3f, mb, "LevelSelectUp").gameObject;
			brain.levelSelectDownButton = Button("DownButton", levels, 1.45f, -0.3f, mb, "LevelSelectDown").gameObject;
			Button("BackButton", levels, -1.4f, 0.85f, mb, "ShowLevelPackCoverUI");
			brain.textLevelName = Text("LevelName", levels, 0, 0.7f);
			brain.textHighScore = Text("HighScore", levels, 0, -0.6f);
			brain.textLevelPack = Text("LevelPack", levels, 0, 0.85f);
			brain.textGameTypeSurvival = Text("GameTypeSurvival", levels, -1.3f, 0.6f);
			brain.textGameTypeSurvival.text = "Survival";
			// The three game type texts share one place at (-1.3, 0.6).
			brain.textGameTypeEndurance = Text("GameTypeEndurance", levels, -1.3f, 0.6f);
			brain.textGameTypeEndurance.text = "Endurance";
			brain.textGameTypeDoorbuster = Text("GameTypeDoorbuster", levels, -1.3f, 0.6f);
			brain.textGameTypeDoorbuster.text = "Doorbuster";

			GameObject difficulty = brain.chooseDifficultyDialog = Dialog("ChooseDifficultyDialog", null, -2);
			// The difficulty buttons and Close all send to the mother brain's object.
			Button("EasyButton", difficulty, -0.5f, 0, mb, "StartEasyGame");
			Button("NormalButton", difficulty, 0, 0, mb, "StartNormalGame");
			Button("HardButton", difficulty, 0.5f, 0, mb, "StartHardGame");
			Button("CloseButton", difficulty, 0, -0.5f, mb, "HideChooseDifficulty");

			// The news flyout: hidden off the left edge, it slides in when its picture has loaded.
			GameObject flyout = Obj("NewsFlyout", null, -2.2f, 0, -2);
			NewsPanel1 news = Add<NewsPanel1>("NewsPanel", flyout);
			news.newsImageAnchor = Obj("NewsImageAnchor", news.gameObject);
			news.loadingBar = Obj("NewsLoadingBar", news.gameObject);
			dialogs.Add(news.loadingBar);
			news.loadedBar = Dialog("NewsLoadedBar", news.gameObject, 0);
			NewsPanel2 newsSprite = Prefab("NewsSprite").AddComponent<NewsPanel2>();
			// The news sprite starts with an empty listing.
			newsSprite.wwwListing = new List<string>();
			news.newsSpritePrefab = newsSprite.gameObject;
			Button("NewsButton", null, 1.4f, 0.85f, news.gameObject, "OnNewsButton");
		}

		/// <summary>One level pack cover on the strip, with its buy dialog (packs for sale only).</summary>
		static void Cover(MotherBrain_LevelSelect brain, GameObject strip, int pack, float x)
		{
			rui_instantbutton3 button = Button("LevelPackCover_" + pack, strip, x, 0, null, "OnTap");
			// The cover is its own tap target and receives OnTap.
			GameObject go = button.targetObject = button.gameObject;
			go.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			LevelPackCover cover = go.AddComponent<LevelPackCover>();
			cover.levelPackID = pack;
			// Only pack 2 starts with the doorbuster level type.
			cover.startingType = pack == 2 ? LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER : LEVEL_TYPE.LEVEL_TYPE_NORMAL;
			cover.winIcon = Obj("WinIcon", go, -0.3f, -0.3f);
			cover.starIcon = Obj("StarIcon", go, 0.1f, -0.3f);
			cover.winsText = Text("WinsText", go, -0.2f, -0.3f);
			cover.starsText = Text("StarsText", go, 0.2f, -0.3f);
			cover.winsText.gameObject.SetActive(false);
			cover.starsText.gameObject.SetActive(false);
			cover.buyButton = Dialog("BuyButton_" + pack, go, -0.1f);
			cover.explosionPrefab = Prefab("Explosion");
			cover.pinkPuffPrefab = Prefab("PinkPuff");
			cover.poofSound = Clip("poof");
			// Pack 0 gets a cover but no buy dialog.
			if (pack == 0)
				return;
			GameObject dialog = cover.buyLevelPackDialog = Dialog("BuyLevelPackDialog_" + pack, brain.buyLevelPackDialogs, 0);
			BuyLevelPackDialog buy = dialog.AddComponent<BuyLevelPackDialog>();
			buy.levelPackSKU = packSKUs[pack];
			// Packs 1 to 3 are offered with the first bundle, and packs 4 and 5 with the second.
			buy.levelPackBundleSKU = pack <= 3 ? GPaymentManager.LEVEL_PACK_BUNDLE_01 : GPaymentManager.LEVEL_PACK_BUNDLE_02;
			buy.levelPackPriceText = Text("PackPrice", dialog, -0.5f, 0.2f);
			buy.levelPackBundlePriceText = Text("BundlePrice", dialog, 0.5f, 0.2f);
			Button("BuyPackButton", dialog, -0.5f, 0, dialog, "BuyLevelPack");
			Button("BuyBundleButton", dialog, 0.5f, 0, dialog, "BuyLevelPackBundle");
			Button("CloseButton", dialog, 0, -0.5f, dialog, "BuyLevelPackDialog_Hide");
		}

		/// <summary>A blank pooled preview sprite that goes back to its pool when the list is rebuilt.</summary>
		static GameObject PreviewPiece(string name, params string[] sprites)
		{
			GameObject go = Prefab(name);
			// The piece's sprite collection holds only the names given, such as a single road
			// sprite.
			go.AddComponent<tk2dSprite>().Collection = Collection(sprites);
			go.AddComponent<PreviewPiece>();
			return go;
		}
	}
}

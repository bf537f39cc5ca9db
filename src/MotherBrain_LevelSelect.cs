using UnityEngine;
using System.IO;

public class MotherBrain_LevelSelect : MonoBehaviour {
	
	public GameObject				levelPackCoverUIGroup_Android;	// shows all available level packs
	public GameObject				levelPackCoverUIGroup_iOS;	// shows all available level packs
	GameObject levelPackCoverUIGroup;
	public GameObject				buyLevelPackDialogs;						// purchase screens for level sets
	public GameObject				connectingToStoreDialog;
	public GameObject				levelSelectUIGroup;							// shows all available levels in an anchored scrolling list.
	public GameObject				levelSelectUpButton;						// the button shown on the level select screen to switch to the previous game type.
	public GameObject				levelSelectDownButton;					// the button shown on the level select screen to switch to the next game type.
	public GameObject[]				previewTilePrefabs;							// array of prefabs that combine tiles from various tilesets together.
	public GameObject[]				previewPathPrefabs;							// array of prefabs that combine path tiles from various tilesets together.
	public LevelSelectScroller		scrollButtonScroller;						// the scroller that appears behind the list to provide touchscreen scrolling functionality.
	public GameObject				corner_nw, corner_ne, corner_sw, corner_se;	// the borders around the level preview.
	public tk2dTextMesh				textLevelName;								// text in the level select screen. level name.
	public tk2dTextMesh				textHighScore;								// text in the level select screen. high score.
	public tk2dTextMesh				textLevelPack;								// text in the level select screen. level pack (graveyard? mars? etc)
	public tk2dTextMesh				textGameTypeSurvival;						// text in the level select screen. level pack (survival)
	public tk2dTextMesh				textGameTypeEndurance;						// text in the level select screen. level pack (endurance)
	public tk2dTextMesh				textGameTypeDoorbuster;						// text in the level select screen. level pack (doorbuster)
	public GameObject				levelSelectPreviewAnchor;					// the root node that contains everything in the list.
	public float					levelSelectPreviewScrollSpeed;					// number of world units per second to scroll the list.
	public float					scrollDrag;									// a deceleration factor for how fast the list stops being scrolled after the user lifts off after a drag.
	public float					centerSpeed;								// world units per second to scroll the list to one of the level centers.
	public float					lastSpeed;									// speed from the anchor when the list got dragged.
	public int						zeroFrames;									// if the list has been dragged off screen 0-speed away from the screen center, this tracks how long it has been stable. used to help us stop scrolling.
	
	public GameObject				levelPackSelectPreviewAnchor;		// the root node that contains everything in the list.
	public float					levelPackSelectPreviewScrollSpeed;	// number of world units per second to scroll the list.
	
	public Vector3					initialOffset_LP;	// world coords to line up the list on the center aligned with 0,0,0
	public float					minOffset_LP;		// used to clamp the scroll bar at min/max ends of the scale.
	public float					maxOffset_LP;
	

	public Vector3					initialOffset;	// world coords to line up the list on the center aligned with 0,0,0
	public float					minOffset;		// used to clamp the scroll bar at min/max ends of the scale.
	public float					maxOffset;
	
	
	float							currentUpSpeed;		// world units per second to raise the whole list up by if the player is switching between survival/endurance/doorbuster modes.
	public float					upSpeed;			// world units per second to raise the whole list up by if the player is switching between survival/endurance/doorbuster modes.
	public float					downSpeed;			// world units per second to lower the whole list down by if the player is switching between survival/endurance/doorbuster modes.
	bool							readyToStop = false;
	
	
	public tk2dSprite				genericBuildIconSpritePrefab;
	public string[]					towerBuildIconSpriteNames;
	public float					iconSpacing;
	public float					iconSpan;
	
	
	
	public float adScale;
	
	public int						levelPackToResume;
	public LEVEL_TYPE				levelTypeToResume;
	
	public GameObject				chooseDifficultyDialog;	// difficulty dialog. might go away if we decide to do dropdown menus
	
	
	public GameObjectPoolManager	previewObjectPoolManager;	// yep it's just what it says - a pool of objects. we use this for level preview objects.

	/// <summary>
	/// awake. set up a few things.
	/// </summary>
	void Awake() {
		GlobalData._motherBrainLevelSelect = this;
		
		levelPackToResume = GlobalData._currentLevelPack;
		levelTypeToResume = GlobalData._currentLevelType;
		
		towerBuildIconSpriteNames = new string[(int)TowerType.NumTowerTypes];
		
		towerBuildIconSpriteNames[(int)TowerType.Glue] = "biGlue";
		towerBuildIconSpriteNames[(int)TowerType.Blaster] = "biBlaster";
		towerBuildIconSpriteNames[(int)TowerType.Boomerang] = "biBoomerang";
		towerBuildIconSpriteNames[(int)TowerType.Shuriken] = "biShuriken";
		towerBuildIconSpriteNames[(int)TowerType.Flashlight] = "biFlashlight";
		towerBuildIconSpriteNames[(int)TowerType.PiggyBank] = "biPiggyBank";
		towerBuildIconSpriteNames[(int)TowerType.Battery] = "biBattery";
		towerBuildIconSpriteNames[(int)TowerType.Crossbow] = "biCrossbow";
		towerBuildIconSpriteNames[(int)TowerType.PotOGold] = "biPotOGold";
		towerBuildIconSpriteNames[(int)TowerType.JackOBlaster] = "biJack";
		towerBuildIconSpriteNames[(int)TowerType.PunchingGlove] = "biPunchingGlove";
		towerBuildIconSpriteNames[(int)TowerType.UFO] = "biUFO";
		towerBuildIconSpriteNames[(int)TowerType.Spider] = "biSpider";
		towerBuildIconSpriteNames[(int)TowerType.Whirlwind] = "biWhirlwind";
		towerBuildIconSpriteNames[(int)TowerType.Oil] = "biOil";

		levelPackCoverUIGroup = levelPackCoverUIGroup_Android;
		
		levelPackCoverUIGroup.SetActive(true);
	}

	// Use this for initialization
	void Start() {
		SoundManager.StopGameMusic();
		SoundManager.StartMenuMusic();
		currentUpSpeed = 0;
		levelSelectPreviewScrollSpeed = 0;
	}
	
	float	deltaTimeForMoveCalculations;
	
	/// <summary>
	/// update. all of this stuff deals with ui
	/// </summary>
	void Update() {
		// i dont remember why i have this here. it seems pretty silly in hindsight.
		if (GlobalData._resumeLevelSelect) {
			ShowLevelSelect(levelPackToResume, levelTypeToResume);
			GlobalData._resumeLevelSelect = false;
		}
		
		// show fullscreen advertisement when we enter level select.
		if (GlobalData._showAdAfterLoadingLevelSelectScene) {
			if (GlobalData._revMobObj != null) {
				Debug.Log("XXXXX revMobOj exists");	
				RevMobTest revMobTest = GlobalData._revMobObj.GetComponent<RevMobTest>();
				if (revMobTest.fullscreen != null) {
					Debug.Log("XXXXX fullscreen exists");	
					revMobTest.fullscreen.Show();	
				}
			} else {
				Debug.Log("XXXXX revMobOj is null");	
			}
			
			GlobalData._showAdAfterLoadingLevelSelectScene = false;
		}
		
		// handle scroll bar navigation through the level list.
		// during touchscreen, we fake this with a big collider behind the list called "LevelSelectPreviewAnchorScroller".
		// during pc, if you click any of the arrow keys, it fakes it through the keyboard input handling s/w comp.
		// handles up/down too.
		if (levelSelectPreviewAnchor) {
			
			// Update steps are capped at 0.018 s, so a long frame moves the list at most one
			// capped step instead of jumping past the clamps and snap targets below.
			const float dt = 0.018f; // slight differences between host framerate, device framerate.
			deltaTimeForMoveCalculations = Mathf.Min(dt, Time.deltaTime);
			
			// Mode-switch slide: the anchor moves vertically until it passes 2 units from centre,
			// the mode is swapped and the list rebuilt, then it jumps 2 units back the other way
			// and slides on to y = 0, so the new list appears to enter from the opposite side.
			if (currentUpSpeed != 0) {
				if (currentUpSpeed > 0) {
					// slides, then stops exactly at position 0.
					levelSelectPreviewAnchor.transform.Translate(0, currentUpSpeed * deltaTimeForMoveCalculations, 0);
					// readyToStop keeps the mode swap to once per slide; LevelSelectUp and
					// LevelSelectDown clear it before each slide starts.
					if (!readyToStop) {
						// before reaching middle.
						if (levelSelectPreviewAnchor.transform.position.y > 2f) {
							// transition to the below mode.
							readyToStop = true;
							// LevelSelectDownX rebuilds the preview list through ShowLevelSelect,
							// so the Translate below acts on the new anchor, which
							// ShowLevelSelect_Prep created and placed at y from this object's
							// transform.
							LevelSelectDownX();
							// Worked example: with y at 2.03 after the swap, this puts the anchor
							// at 0.03; the stop test below then sees y >= 0 and snaps it to
							// exactly 0.
							levelSelectPreviewAnchor.transform.Translate(0, -2f, 0);
						}
					} else {
						// after reaching middle through.
						if (levelSelectPreviewAnchor.transform.position.y >= 0f) {
							// stop
							currentUpSpeed = 0;
							// Snapping to exactly 0 removes the overshoot left by the last
							// fixed-speed step.
							Vector3 posCurrent = levelSelectPreviewAnchor.transform.position;
							posCurrent.y = 0;
							levelSelectPreviewAnchor.transform.position = posCurrent;
						}
					}
				} else if (currentUpSpeed < 0) {
					// slides, then stops exactly at position 0.
					levelSelectPreviewAnchor.transform.Translate(0, currentUpSpeed * deltaTimeForMoveCalculations, 0);
					if (!readyToStop) {
						// before reaching middle.
						if (levelSelectPreviewAnchor.transform.position.y < -2f) {
							// transition to the above mode.
							readyToStop = true;
							// A downward slide (negative speed) calls LevelSelectUpX, the mirror
							// of the upward case.
							LevelSelectUpX();
							levelSelectPreviewAnchor.transform.Translate(0, 2f, 0);
						}
					} else {
						// after reaching middle through.
						if (levelSelectPreviewAnchor.transform.position.y <= 0f) {
							// stop
							currentUpSpeed = 0;
							Vector3 posCurrent = levelSelectPreviewAnchor.transform.position;
							posCurrent.y = 0;
							levelSelectPreviewAnchor.transform.position = posCurrent;
						}
					}
				}
			}
			
			// handle the scrolling of the list if the user has lifted off a swipe (thrown the list)
			if (Mathf.Abs(levelSelectPreviewScrollSpeed) > centerSpeed) {
				levelSelectPreviewAnchor.transform.Translate(	levelSelectPreviewScrollSpeed * deltaTimeForMoveCalculations,
																0,
																0);
				
				// clamp. its possible to go past the boundaries because we are reacting to time.
				if (levelSelectPreviewAnchor.transform.position.x < minOffset) {
					Vector3 pos = levelSelectPreviewAnchor.transform.position;
					pos.x = minOffset;
					levelSelectPreviewAnchor.transform.position = pos;
					levelSelectPreviewScrollSpeed = 0;	// hit the wall, stop scrolling.
				}
				if (levelSelectPreviewAnchor.transform.position.x > maxOffset) {
					Vector3 pos = levelSelectPreviewAnchor.transform.position;
					pos.x = maxOffset;
					levelSelectPreviewAnchor.transform.position = pos;
					levelSelectPreviewScrollSpeed = 0;  // hit the wall, stop scrolling.
				}
				
				// decelerate.
				if (levelSelectPreviewScrollSpeed > 0) {
					levelSelectPreviewScrollSpeed -= scrollDrag * deltaTimeForMoveCalculations;
					if (levelSelectPreviewScrollSpeed < 0)
						levelSelectPreviewScrollSpeed = 0;
				} else if (levelSelectPreviewScrollSpeed < 0) {
					levelSelectPreviewScrollSpeed += scrollDrag * deltaTimeForMoveCalculations;
					if (levelSelectPreviewScrollSpeed > 0)
						levelSelectPreviewScrollSpeed = 0;
				}
			} else if (!LevelSelectScroller.isDragging) {
				// handle the scroll snapping to a level being displayed, if the user has lifted off the screen.
				
				// figure out which element we should be centered on.
				float nextScalarMoveTarget = 0;
				LevelSelectAnchor lsa = levelSelectPreviewAnchor.GetComponent<LevelSelectAnchor>();
				int indexCenter = lsa.CalcClosestDisplayIndex();
				// 12 tiles plus 2 spare segments give 14 segments of 0.125, so levels sit 1.75
				// units apart; for index 3 the target is -5.25. This must stay equal to the 0.125
				// * 14 spacing used in ShowLevelSelect.
				int segmentsPerLevel = 12;															// number of segments per level. must match the value in GlobalData.
				float segLength = 	0.125f;
				float totalLength =	segLength * (segmentsPerLevel + 2);								// the total number of segments. always keep 2 extras for the door and bed.
				nextScalarMoveTarget = -indexCenter * totalLength;						// the position relative to the current index.
				
				// The anchor steps at centerSpeed and is clamped onto the target so it does not
				// oscillate; once it sits on the target it takes the right-hand branch and
				// re-clamps each frame.
				if (levelSelectPreviewAnchor.transform.position.x > nextScalarMoveTarget) {
					// scroll to the left.
					levelSelectPreviewAnchor.transform.Translate(	-centerSpeed * deltaTimeForMoveCalculations,
																	0,
																	0);
					
					// clamp
					if (levelSelectPreviewAnchor.transform.position.x < nextScalarMoveTarget) {
						Vector3 pos = levelSelectPreviewAnchor.transform.position;
						pos.x = nextScalarMoveTarget;
						levelSelectPreviewAnchor.transform.position = pos;
						levelSelectPreviewScrollSpeed = 0; // done.
					}
				} else {
					// scroll to the right.
					levelSelectPreviewAnchor.transform.Translate(		centerSpeed * deltaTimeForMoveCalculations,
																		0,
																		0);
					// clamp
					if (levelSelectPreviewAnchor.transform.position.x > nextScalarMoveTarget) {
						Vector3 pos = levelSelectPreviewAnchor.transform.position;
						pos.x = nextScalarMoveTarget;
						levelSelectPreviewAnchor.transform.position = pos;
						levelSelectPreviewScrollSpeed = 0; // done.
					}
				}
			}
			
			// remember where the anchor was when switching levels sets.
			GlobalData._levelSelectPreviewAnchorOffset = levelSelectPreviewAnchor.transform.position.x;
		}
	}
	
	void OnBackButton () {
		Application.LoadLevel("MainMenuScene");
	}
	
	void ShowLevelPackCoverUI() {
		// hide the level preview.
		levelSelectUIGroup.SetActive(false);

		// show the level pack list.
		levelPackCoverUIGroup.SetActive(true);
	}
	
	// level select stuff.
	void ShowLevelSelect_Prep() {
		// hide level pack cover list
		levelPackCoverUIGroup.SetActive(false);
		
		// recycle all preview objects stored in level list.
		// clean up the level preview UI.
		if (levelSelectPreviewAnchor) {

			// Pooled tiles have to go back to the pool before Destroy, or they would be destroyed
			// along with the anchor and lost to the pool. The receiver is optional because some
			// children carry no pool component.
			levelSelectPreviewAnchor.BroadcastMessage("EverybodyBackInThePool", SendMessageOptions.DontRequireReceiver);

			// A fresh anchor is built on every call, so ShowLevelSelect can be called again, as
			// the mode switch does, without leaving stale previews behind.
			Destroy(levelSelectPreviewAnchor);
			levelSelectPreviewAnchor = null;
		}

		// set up the level preview UI anchors for children.
		levelSelectPreviewAnchor = new GameObject("LevelSelectPreviewAnchor");
		levelSelectPreviewAnchor.transform.parent = levelSelectUIGroup.transform;	// parented to the root UI node that shows the buttons and text.
		levelSelectPreviewAnchor.AddComponent<LevelSelectAnchor>();					// track which individual level icon the drag anchor is centered on.
		
		levelSelectUIGroup.SetActive(true);
		
		textLevelPack.gameObject.SetActive(false);
	}
	
	// creates preview object representing and encapsulating a level.
	LevelSelectScroller CreateLevelPreview(int levelID, int levelIndex) {
		
		GameObject anchor = new GameObject("LSP_Anchor");
		anchor.transform.position = Vector3.zero;

		LevelDef level = GlobalData.levelDefs[levelID];	// level idev data
		
		const int tilesAcross = 12;
		const int tilesUpAndDown = 8;
		
		// The grid is centred on the anchor: -0.125 * 12 * 0.5 + 0.0625 = -0.6875, so tile centres
		// run from -0.6875 to 0.6875 in x, and from -0.4375 to 0.4375 in y.
		float halfScaledUnitXOffset = -0.125f * tilesAcross * 0.5f + 0.0625f;
		float halfScaledUnitYOffset = -0.125f * tilesUpAndDown * 0.5f + 0.0625f;
		
		//rainbow corners
		const float cornerIndent = 1 / 16f;
		GameObject ocCornerNW = 
			(GameObject)(Object.Instantiate(corner_nw));
		// Z depth sets draw order: tiles -0.5, doodads -0.55, path and door -0.6, corners and bed
		// -0.65.
		ocCornerNW.transform.position = new Vector3(
			 0 + halfScaledUnitXOffset - cornerIndent, tilesUpAndDown * 0.125f - 0.125f + halfScaledUnitYOffset + cornerIndent, -0.65f);
		ocCornerNW.transform.parent = anchor.transform;
		
		
		GameObject ocCornerNE = 
			(GameObject)(Object.Instantiate(corner_ne));
		ocCornerNE.transform.position = new Vector3(
			tilesAcross * 0.125f - 0.125f + halfScaledUnitXOffset + cornerIndent, tilesUpAndDown * 0.125f - 0.125f + halfScaledUnitYOffset + cornerIndent, -0.65f);
		ocCornerNE.transform.parent = anchor.transform;
		
		GameObject ocCornerSW = 
			(GameObject)(Object.Instantiate(corner_sw));
		ocCornerSW.transform.position = new Vector3(
			 0 + halfScaledUnitXOffset - cornerIndent, 0 + halfScaledUnitYOffset - cornerIndent, -0.65f);
		ocCornerSW.transform.parent = anchor.transform;
		
		
		GameObject ocCornerSE = 
			(GameObject)(Object.Instantiate(corner_se));
		ocCornerSE.transform.position = new Vector3(
			tilesAcross * 0.125f - 0.125f + halfScaledUnitXOffset + cornerIndent, 0 + halfScaledUnitYOffset - cornerIndent, -0.65f);
		ocCornerSE.transform.parent = anchor.transform;
		
		
		// Locked levels draw every piece from the eLocked prefab, which hides the real theme. The
		// tileset value indexes both prefab arrays, so each array needs an entry for every Tileset
		// value.
		int tilesetValue = (int)(Creeps1FileIO.IsLevelUnlocked(level.levelID) ? level.tileset : Tileset.eLocked);
		
		for (int xCounter = 0; xCounter < tilesAcross; xCounter++) {
			for (int yCounter = 0; yCounter < tilesUpAndDown; yCounter++) {
				
				GameObject goTile = previewObjectPoolManager.PoolGet(previewTilePrefabs[tilesetValue]);
				tk2dSprite sgoTile = goTile.GetComponent<tk2dSprite>();
				// Pooled sprites may keep the sprite they were last given, so each one is set
				// again explicitly.
				sgoTile.SetSprite("mp_blank");
				sgoTile.transform.position = new Vector3(
					0.125f * xCounter + halfScaledUnitXOffset, 0.125f * yCounter + halfScaledUnitYOffset, -0.5f);
				goTile.transform.parent = anchor.transform;
				
				DOODAD doodad = level.doodadArray[xCounter, yCounter];
				if (doodad != DOODAD.DOODAD_NONE) {
					// have to offset some doodads to center them.
					GameObject goDoodad = previewObjectPoolManager.PoolGet(previewTilePrefabs[tilesetValue]);
					tk2dSprite sgoDoodad = goDoodad.GetComponent<tk2dSprite>();
					sgoDoodad.transform.position = new Vector3(
						0.125f * xCounter + halfScaledUnitXOffset, 0.125f * yCounter + halfScaledUnitYOffset, -0.55f);
					goDoodad.transform.parent = anchor.transform;
					
					switch(doodad) {
					case DOODAD.DOODAD_SMALL1:
						sgoDoodad.SetSprite("mp_doodad_small1");
						break;
					case DOODAD.DOODAD_SMALL2:
						sgoDoodad.SetSprite("mp_doodad_small2");
						break;
					case DOODAD.DOODAD_SMALL3:
						sgoDoodad.SetSprite("mp_doodad_small3");
						break;
					case DOODAD.DOODAD_BIG1:
						sgoDoodad.SetSprite("mp_doodad_large1");
						// Large doodads take 2x2 tiles, so they are shifted half a tile to centre
						// them on the four-tile block.
						sgoDoodad.transform.Translate(0.0625f, 0.0625f, 0f, Space.World);
						break;
					case DOODAD.DOODAD_BIG2:
						sgoDoodad.SetSprite("mp_doodad_large2");
						sgoDoodad.transform.Translate(0.0625f, 0.0625f, 0f, Space.World);
						break;
					case DOODAD.DOODAD_PRESENT:
					case DOODAD.DOODAD_XMASPRESENT_SPARKS:
					case DOODAD.DOODAD_XMASPRESENT_BOOMERANG:
					case DOODAD.DOODAD_XMASPRESENT_SHURIKEN:
					case DOODAD.DOODAD_XMASPRESENT_FLASHLIGHT:
					case DOODAD.DOODAD_XMASPRESENT_XBOW:
					case DOODAD.DOODAD_XMASPRESENT_POTOGOLD:
					case DOODAD.DOODAD_XMASPRESENT_JACKOBLASTER:
					case DOODAD.DOODAD_XMASPRESENT_UFO:
					case DOODAD.DOODAD_XMASPRESENT_WHIRLWIND:
						sgoDoodad.SetSprite("mp_present");
						break;
					case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE1_RAISED:
						sgoDoodad.SetSprite("mp_plate_small1");
						break;
					case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE2:
						sgoDoodad.SetSprite("mp_plate_small2");
						break;
					case DOODAD.DOODAD_BIG_INDESTRUCTIBLE1:
						sgoDoodad.SetSprite("mp_plate_large1");
						sgoDoodad.transform.Translate(0.0625f, 0.0625f, 0f, Space.World);
						break;
					
					// Doodad kinds not listed keep whatever sprite the pooled object already had.
					default:
						break;
					}
				}
			}
		}
		
		// paths are offset because the pools dont currently suppot location.
		GameObject pathAnchor = (GameObject)(Object.Instantiate(previewPathPrefabs[tilesetValue]));
		pathAnchor.transform.parent = anchor.transform;
		pathAnchor.transform.Translate(0.0625f, 0.0625f, -0.6f);	// recenter 2nd objects.
		CreepsPath pathAnchorPathComponent = pathAnchor.GetComponent<CreepsPath>();
		pathAnchorPathComponent.pathDirections.Clear();
		pathAnchorPathComponent.x = level.doorX;
		pathAnchorPathComponent.y = level.doorY;
		
		// The path holds numRoadTiles - 1 directions, the steps between consecutive road tiles,
		// starting from the door.
		for (int pathCounter = 0; pathCounter < level.numRoadTiles - 1; pathCounter++) {
			pathAnchorPathComponent.pathDirections.Add(level.roadDirections[pathCounter]);
		}
		
		int xBedLoc = 0;
		int yBedLoc = 0;
		GameTile.Direction directionOnScreen = GameTile.Direction.eInvalid;
		// Init walks the path and returns the bed tile and the final direction through its ref
		// arguments.
		pathAnchorPathComponent.Init(ref xBedLoc, ref yBedLoc, ref directionOnScreen);
		
		
		GameObject bedObj = previewObjectPoolManager.PoolGet(previewTilePrefabs[tilesetValue]);
		tk2dSprite sbedObj = bedObj.GetComponent<tk2dSprite>();
		// For an eLeft approach the bed moves one tile left and is mirrored in x, so it faces the
		// incoming path.
		if (directionOnScreen == GameTile.Direction.eLeft) {
			--xBedLoc;
			sbedObj.transform.localScale = new Vector3(-1, 1, 1);
		}
		sbedObj.transform.position = new Vector3(
			0.125f * xBedLoc + halfScaledUnitXOffset, 0.125f * yBedLoc + halfScaledUnitYOffset, - 0.65f);
		sbedObj.transform.parent = anchor.transform;
		
		sbedObj.SetSprite("mp_bed");
		sbedObj.transform.Translate(0.0625f, 0.0625f, 0f, Space.World);
		
		GameObject doorObj = previewObjectPoolManager.PoolGet(previewTilePrefabs[tilesetValue]);
		tk2dSprite sdoorObj = doorObj.GetComponent<tk2dSprite>();
		sdoorObj.transform.position = new Vector3(
			0.125f * level.doorX + halfScaledUnitXOffset, 0.125f * level.doorY + halfScaledUnitYOffset, -0.6f);
		doorObj.transform.parent = anchor.transform;
		
		sdoorObj.SetSprite("mp_door");
		
		// ui to detect being dragged.
		rui_instantbutton3 pButt = anchor.AddComponent<rui_instantbutton3>();
		pButt.targetObject = anchor;
		pButt.releaseMessageName = "OnDragEnd";
		pButt.allowInputEvenIfMovedTooFar = true;
		pButt.targetScale = 1.05f;
		
		// component to handle being swiped/flung left/right.
		LevelSelectScroller lss = anchor.AddComponent<LevelSelectScroller>();
		
		// Press, hold and release are routed as drag start, drag and drag end to the components on
		// this anchor; allowInputEvenIfMovedTooFar keeps a long swipe from being dropped.
		pButt.pressMessageName = "OnDragStart";
		pButt.holdMessageName = "OnDrag";
		
		anchor.layer = 13;	// moiststuff
		BoxCollider dockCollider = anchor.AddComponent<BoxCollider>();
		// Extents of 0.75 by 0.5 cover the 1.5 x 1 grid (12 x 8 tiles at 0.125).
		dockCollider.extents = new Vector3(0.75f, 0.5f, 0.1f);
		
		// keeps track of which level the preview represents.
		LevelPreview lp = anchor.AddComponent<LevelPreview>();
		lp.levelIndex = levelIndex;
		
		return lss;
	}

	// report the new location in list coords that the anchor should be placed at to center on a level box for a given world coord
	public Vector3 GetNewUncappedPreviewAnchorPos(Vector3 worldCoords) {
		
		Vector3 anchorPos = levelSelectPreviewAnchor.transform.position;
		
		// Only x follows the touch; y and z stay as they are, so vertical finger movement never
		// shifts the list. The result is not clamped.
		return new Vector3((worldCoords + initialOffset).x, anchorPos.y, anchorPos.z);
	}
	
	
	// report the new location in list coords that the anchor should be placed at to center on a level box for a given world coord
	public Vector3 GetNewUncappedPreviewAnchorPos_LP(Vector3 worldCoords) {
		Vector3 anchorPos = levelPackSelectPreviewAnchor.transform.position;		
		return new Vector3((worldCoords + initialOffset_LP).x, anchorPos.y, anchorPos.z);
	}
	
	
	// set the scroll position of the level select part of the menu.
	public void SetScrollPos(Vector3 worldCoords) {
		
		Vector3 pos = levelSelectPreviewAnchor.transform.position;
		Vector3 delta = worldCoords + initialOffset;
		// The position is clamped to [minOffset, maxOffset] and saved for the next rebuild.
		delta = new Vector3(Mathf.Min(delta.x, maxOffset), delta.y, delta.z);
		delta = new Vector3(Mathf.Max(delta.x, minOffset), delta.y, delta.z);
		
		levelSelectPreviewAnchor.transform.position =
			new Vector3(delta.x, pos.y, pos.z);
		
		
		GlobalData._levelSelectPreviewAnchorOffset = delta.x;
	}
	
	// set the scroll position of the level pack part of the menu.
	public void SetScrollPos_LP(Vector3 worldCoords) {
		
		Vector3 pos = levelPackSelectPreviewAnchor.transform.position;
		Vector3 delta = worldCoords + initialOffset_LP;
		delta = new Vector3(Mathf.Min(delta.x, maxOffset_LP), delta.y, delta.z);
		delta = new Vector3(Mathf.Max(delta.x, minOffset_LP), delta.y, delta.z);
		
		levelPackSelectPreviewAnchor.transform.position =
			new Vector3(delta.x, pos.y, pos.z);
		
		
		GlobalData._levelPackSelectPreviewAnchorOffset = delta.x;
	}
	
	
	// display the level select preview, showing all available levels in a list. as well as all the other components in level select.
	public void ShowLevelSelect(int levelPackID, LEVEL_TYPE levelType) {
		
		// The level type has to be set before SetLevelPack and GetCurrentLevelIDArray, which work
		// from the current type.
		GlobalData._currentLevelType = levelType;
		
		ShowLevelSelect_Prep();
		
		GlobalData.SetLevelPack(levelPackID);
		
		float initialPadding = 0.6f;
		
		
		// build the preview list.
		int[] currentLevelIDs = GlobalData.GetCurrentLevelIDArray();
		for (int counter = 0; counter < currentLevelIDs.Length; ++counter) {
			float moveRightAmount = counter * 0.125f * (14);
			LevelSelectScroller lss = CreateLevelPreview(currentLevelIDs[counter], counter);
			lss.transform.parent = levelSelectPreviewAnchor.transform;
			lss.transform.Translate(moveRightAmount, 0, 0, Space.World);
		}
		
		// each level preview lis (14 segments per level + a 4x2 UI border above and below).
		// so, 14 segments * 0.125(segment length in world units). add padding for the border on the left, and the existing gap below our final level.
		// this says the maximum list length for the current levels in the level pack.
		minOffset = -((currentLevelIDs.Length - 1) * 14 * 0.125f) - initialPadding;
		
		// level preview list starts at 0,0,0.
		maxOffset = initialPadding;

		// The saved offset is restored but not clamped, so a value from a longer list is only
		// pulled back into range by the scroll code in Update.
		levelSelectPreviewAnchor.transform.position =
			new Vector3(GlobalData._levelSelectPreviewAnchorOffset, base.transform.position.y, base.transform.position.z);
			
		// show the up/down arrows should we have more than one type of level pack.
		int availableGameModeCount = 0;
		if (GlobalData._survivalLevelIDs != null && GlobalData._survivalLevelIDs.Length > 0) {
			availableGameModeCount++;
		}
		if (GlobalData._enduranceLevelIDs != null && GlobalData._enduranceLevelIDs.Length > 0) {
			availableGameModeCount++;
		}
		if (GlobalData._doorbusterLevelIDs != null && GlobalData._doorbusterLevelIDs.Length > 0) {
			availableGameModeCount++;
		}
		
		// With one mode or none there is nothing to switch to, so both arrows are hidden.
		if (availableGameModeCount > 1) {
			levelSelectUpButton.SetActive(true);
			levelSelectDownButton.SetActive(true);
		} else {
			levelSelectUpButton.SetActive(false);
			levelSelectDownButton.SetActive(false);
		}
	}
	
	// switch between easy/normal/hard mode.
	void LevelSelectUpX() {
		bool survivalModeIsAvailable = 		GlobalData._survivalLevelIDs != null && GlobalData._survivalLevelIDs.Length > 0;
		bool enduranceModeIsAvailable = 	GlobalData._enduranceLevelIDs != null && GlobalData._enduranceLevelIDs.Length > 0;
		bool doorbusterModeIsAvailable =	GlobalData._doorbusterLevelIDs != null && GlobalData._doorbusterLevelIDs.Length > 0;
		
		if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_NORMAL) {
			if (doorbusterModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
			else if (enduranceModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
		}
		else if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS) {
			if (survivalModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
			else if (doorbusterModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
		}
		else if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER) {
			if (enduranceModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
			else if (survivalModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
		}
		ShowLevelSelect(GlobalData._currentLevelPack, GlobalData._currentLevelType);
	}
	
	// switch between easy/normal/hard mode.
	void LevelSelectDownX () {
		
		bool survivalModeIsAvailable = 		GlobalData._survivalLevelIDs != null && GlobalData._survivalLevelIDs.Length > 0;
		bool enduranceModeIsAvailable = 	GlobalData._enduranceLevelIDs != null && GlobalData._enduranceLevelIDs.Length > 0;
		bool doorbusterModeIsAvailable =	GlobalData._doorbusterLevelIDs != null && GlobalData._doorbusterLevelIDs.Length > 0;
		
		if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_NORMAL) {
			if (enduranceModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
			else if (doorbusterModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
		} else if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS) {
			if (doorbusterModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
			else if (survivalModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
		} else if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER) {
			if (survivalModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
			else if (enduranceModeIsAvailable)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
		}
		ShowLevelSelect(GlobalData._currentLevelPack, GlobalData._currentLevelType);
	}
	
	// switch between easy/normal/hard mode.
	void LevelSelectUp () {
		readyToStop = false;
		// Only the speed is set here; Update carries out the slide and the mode change over the
		// next frames.
		currentUpSpeed = upSpeed;
		
		// must reset world X location again. this is because of the moiststuff overlay logic
		// trying to remove the level title when moving onto the easy/normal/hard list.
		// it would teleport the anchor to reset to abs 0.
		Vector3 pos = levelSelectPreviewAnchor.transform.position;
		pos.x = 0;
		levelSelectPreviewAnchor.transform.position = pos;
	}
	
	// switch between easy/normal/hard mode.
	void LevelSelectDown () {
		readyToStop = false;
		currentUpSpeed = downSpeed;
		
		// must reset world X location again. this is because of the moiststuff overlay logic
		// trying to remove the level title when moving away from the easy/normal/hard list.
		// it would teleport the anchor to reset to abs 0.
		Vector3 pos = levelSelectPreviewAnchor.transform.position;
		pos.x = 0;
		levelSelectPreviewAnchor.transform.position = pos;
	}
	
	Tileset GetTilesetForLevel(int levelID) {
		return GlobalData.levelDefs[levelID].tileset;
	}
	
	void SetGameScene() {
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";	// start the... game.
		
		int[] currentLevelIDs = GlobalData.GetCurrentLevelIDArray();
		
		// _currentLevelIndex has to be a valid index into the current level ID array.
		Tileset tileSetValue = GetTilesetForLevel(currentLevelIDs[GlobalData._currentLevelIndex]);
		
		switch (tileSetValue) {
		case Tileset.eGraveyard:
			GlobalData._sceneToLoad = "GameScene_1_Graveyard";
			break;
		case Tileset.eMars:
			GlobalData._sceneToLoad = "GameScene_2_Mars";
			break;
		case Tileset.eOcean:
			GlobalData._sceneToLoad = "GameScene_3_Ocean";
			break;
		case Tileset.eJurassicPark:
			GlobalData._sceneToLoad = "GameScene_4_JP";
			break;
		case Tileset.eValentinesDay:
			GlobalData._sceneToLoad = "GameScene_5_VDay";
			break;
		case Tileset.eStPatricksDay:
			GlobalData._sceneToLoad = "GameScene_6_Patty";
			break;
		case Tileset.eEaster:
			GlobalData._sceneToLoad = "GameScene_7_Easter";
			break;
		case Tileset.e4thOfJuly:
			GlobalData._sceneToLoad = "GameScene_8_July";
			break;
		case Tileset.eHalloween:
			GlobalData._sceneToLoad = "GameScene_9_Halloween";
			break;
		case Tileset.eThanksgiving:
			GlobalData._sceneToLoad = "GameScene_10_Thanksgiving";
			break;
		case Tileset.eChristmas:
			GlobalData._sceneToLoad = "GameScene_11_XMas";
			break;
		case Tileset.eFuturama:
			GlobalData._sceneToLoad = "GameScene_12_Robots";
			break;
		// Tilesets not listed, such as eLocked, fall back to the graveyard scene set above.
		default:
			break;
		}
	}
	
	void StartEasyGame() {
		GlobalData._currentGameDifficulty = Difficulty.easy;
		SetGameScene();		
		Application.LoadLevel("LoadingScreenScene");
	}
	
	
	void StartNormalGame() {
		GlobalData._currentGameDifficulty = Difficulty.normal;
		SetGameScene();		
		Application.LoadLevel("LoadingScreenScene");
	}
	
	void StartHardGame() {
		GlobalData._currentGameDifficulty = Difficulty.hard;
		SetGameScene();		
		Application.LoadLevel("LoadingScreenScene");
	}
	
	void HideChooseDifficulty() {
		chooseDifficultyDialog.SetActiveRecursively(false);
	}
	
	
	
	
	
	
	
	// store stuff
	void OnPaymentManagerInitialized() {
		// This runs once the payment manager finishes initializing, so a restore that was deferred
		// is carried out.
		OnRestore();
	}
	
	
	void OnRestore()
	{
		Debug.LogWarning("OnRestore");
		if(GPaymentManager.isInited)
		{
			GPaymentManager.RestorePurchases();
		}
		else
		{
			// The manager is not ready yet: register for the init callback and show the connecting
			// dialog until it arrives.
			GPaymentManager._notifyThisObjectOnceInitialized = this.gameObject;
			connectingToStoreDialog.SetActive(true);
			GPaymentManager.init();
		}

		
	}
	
	
	/// <summary>
	/// Consumes at most one owned product per call, in the listed order, so calling it repeatedly
	/// clears them one by one until the message shows.
	/// </summary>
	void OnUnBuyLevelPacks ()
	{
		if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("level_pack_01_dinosaur_danger"))
		{
			GPaymentManager.consume("level_pack_01_dinosaur_danger");
		}
		else if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("level_pack_02_dinosaur_doorbusters"))
		{
			GPaymentManager.consume("level_pack_02_dinosaur_doorbusters");
		}
		else if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("level_pack_03_more_monsters"))
		{
			GPaymentManager.consume("level_pack_03_more_monsters");
		}
		else if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("level_pack_04_turkey_time"))
		{
			GPaymentManager.consume("level_pack_04_turkey_time");
		}
		else if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("level_pack_05_christmas_crazyness"))
		{
			GPaymentManager.consume("level_pack_05_christmas_crazyness");
		}
		else if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("bundle_01_dinosaurs_and_monsters"))
		{
			GPaymentManager.consume("bundle_01_dinosaurs_and_monsters");
		}
		else if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("bundle_02_turkey_christmas"))
		{
			GPaymentManager.consume("bundle_02_turkey_christmas");
		}
		else
		{
			AndroidMessage.Create("No more", "All purchases consumed");
		}
		
	}

}

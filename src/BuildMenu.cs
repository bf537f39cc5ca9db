/*
 * Builds, places and animates a menu of tower build buttons in one or two rows around this
 * object's position. Show counts every tower type that is enabled in gameManager.def and below its
 * build limit, then splits the count into rows. It destroys the previous buttons and creates new
 * ones in a fixed type order through CreateNextBuildableTowerButton, which uses
 * nextBuildableTowerButtonIndex as a cursor that ResetBuildableTowerButtonPrefabIndex rewinds.
 * Update moves currentProgress forward while appearing and backward while disappearing, and
 * broadcasts the 0..1 fraction as SetAppearanceProgress to this object and its children. Hide
 * starts the fade-out, and the menu destroys itself when the fade-out ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildMenu : MonoBehaviour
{
	/// <summary>
	/// Side length of one button in world units, used for row spacing, screen-edge clamping and
	/// darkener sizing.
	/// </summary>
	public float buttonWH;
	/// <summary>
	/// Gap between neighbouring buttons, and the smallest gap kept between a row and the left or
	/// right screen edge.
	/// </summary>
	public float buttonHorizontalBufferDist;
	/// <summary>
	/// Vertical step from the menu to a row; which way a row steps depends on how high the menu
	/// sits.
	/// </summary>
	public float rowVertOffset;
	
	public Camera orthoCamera;
	
	public int numTopRowButtons;
	public List<GameObject> topRowButtons;
	public int numBottomRowButtons;
	public List<GameObject> bottomRowButtons;
	
	/// <summary>
	/// Position, counted among the currently buildable types only, of the type the next created
	/// button gets; it is -1 after a reset, so the first call makes it 0.
	/// </summary>
	int nextBuildableTowerButtonIndex;
	
	/// <summary>
	/// Static, so every menu shares one reference and only the first Awake does the scene lookup.
	/// </summary>
	private static GameManager gameManager;
	private static TowerData towerData;
	/// <summary>
	/// Indexed by (int)TowerType, with length NumTowerTypes, so the biNone entry only works if
	/// None's value is below NumTowerTypes.
	/// </summary>
	public string[] towerBuildIconSpriteNames;
	
	public bool appearing;
	public bool disappearing;
	/// <summary>
	/// Measured in seconds of appear time and kept between 0 and appearSeconds; dividing by
	/// appearSeconds gives the broadcast fraction.
	/// </summary>
	public float currentProgress;
	public float appearSeconds;
	public float disappearSeconds;
	
	/// <summary>
	/// Degrees added per slot to each button's starting spin; see appearanceRotation in Show.
	/// </summary>
	public float rotationIncrement;
	
	/// <summary>
	/// Backing sprites shown behind a row only when that row holds two or more buttons.
	/// </summary>
	public tk2dSprite myTopRowDarkener;
	public tk2dSprite myBottomRowDarkener;
	
	// Use this for initialization
	void Awake ()
	{
		// Both darkeners start hidden; Show turns on only the ones it needs.
		myTopRowDarkener.gameObject.SetActiveRecursively(false);
		myBottomRowDarkener.gameObject.SetActiveRecursively(false);
		
		// A new menu fades in at once, starting from progress 0.
		appearing = true;
		disappearing = false;
		currentProgress = 0.0f;
		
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
		towerBuildIconSpriteNames[(int)TowerType.None] = "biNone";
		
		topRowButtons = new List<GameObject>();
		bottomRowButtons = new List<GameObject>();
		
		// If the named object is missing, Find returns null and the GetComponent call throws.
		if(!gameManager)
		{
			GameObject tempGO = GameObject.Find("_Managers/GameManager");
			gameManager = tempGO.GetComponent<GameManager>();
		}
		
		if(!towerData)
		{
			GameObject tempGO = GameObject.Find("_TowerData");
			towerData = tempGO.GetComponent<TowerData>();
		}
		
		// Only the camera's aspect is used, as the screen's half-width in world x when rows are
		// clamped.
		GameObject cameraGO = GameObject.Find("Main Camera");
		orthoCamera = cameraGO.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(appearing)
		{
			currentProgress += Time.deltaTime;
			// Example: with appearSeconds 0.5 and frames of 0.1 s, the fractions are 0.2, 0.4 and
			// so on; at 0.5 the value is clamped, so a final 1.0 is still broadcast this frame.
			if(currentProgress >= appearSeconds)
			{
				currentProgress = appearSeconds;
				appearing = false;
			}

			float progress = currentProgress / appearSeconds;
			gameObject.BroadcastMessage("SetAppearanceProgress", progress);
		}
		
		if(disappearing)
		{
			// Disappearing counts down from wherever appearing stopped, so hiding part way through
			// shortens the fade-out. Progress stays in appear seconds, so a full fade-out lasts
			// disappearSeconds.
			currentProgress -= Time.deltaTime * appearSeconds / disappearSeconds;
			// Destruction takes effect after the frame, so the broadcast below still runs once,
			// with a fraction at or below zero.
			if(currentProgress <= 0.0f)
			{
				DestroyObject(gameObject);
			}

			float progress = currentProgress / appearSeconds;
			gameObject.BroadcastMessage("SetAppearanceProgress", progress);
		}
	}
	
	void SetAppearanceProgress(float percent)
	{
		// Every channel, alpha included, equals percent, so at 0.5 the tint is (0.5, 0.5, 0.5,
		// 0.5) and the darkener fades in from transparent black.
		Color c = new Color(percent, percent, percent, percent);
		
		// Inactive darkeners keep their old tint; Show resets the visuals with a broadcast of 0
		// after it turns darkeners on.
		if(myTopRowDarkener.gameObject.active)
		{
			myTopRowDarkener.color = c;
		}
		
		if(myBottomRowDarkener.gameObject.active)
		{
			myBottomRowDarkener.color = c;
		}
	}
	
	void ResetBuildableTowerButtonPrefabIndex()
	{
		nextBuildableTowerButtonIndex = -1;
	}
	
	// main purpose of this is to make one simple method that builds the button
	GameObject CreateBuildButton(TowerType towerType)
	{
		// Every button comes from one generic prefab; only the icon sprite, looked up by name,
		// tells the types apart.
		GameObject buttonObj = (GameObject)Instantiate(towerData.buildButtonPrefab_GenericTower);
		BuildMenuButton buttonScr = buttonObj.GetComponent<BuildMenuButton>();
		buttonScr.towerType = towerType;
		buttonScr.mySprite.spriteId =
					buttonScr.mySprite.GetSpriteIdByName(
								towerBuildIconSpriteNames[(int)towerType]);
		// Price and affordability are drawn at once, so they don't wait for the button's own
		// Update.
		buttonScr.UpdateAppearance();
		
		return buttonObj;
	}
	
	// main purpose of this is to allow for specific override behavior depending on tower types
	// like max allowed for example
	bool TooManyAlreadyBuilt(TowerType type)
	{
		// A type drops out of the menu as soon as its built count reaches its limit.
		return gameManager.numTowersBuilt[(int)type] >= towerData.towerMaxAllowed[(int)type];
	}
	
	// this is where we test each tower type, looking for the next one to return, depending on
	// what our nextBuildableTowerButtonIndex currently is set to
	GameObject CreateNextBuildableTowerButton()
	{
		// The walk goes through the types in a fixed order. currentIndex counts the buildable
		// types seen so far, and the method returns when that count matches the cursor. Example:
		// with only Blaster, Shuriken and Oil buildable and cursor 1, Blaster brings currentIndex
		// to 0 and Shuriken to 1, so a Shuriken button is made.
		nextBuildableTowerButtonIndex++;
		int currentIndex = -1;
		
		if(gameManager.def.enableGlue && !TooManyAlreadyBuilt(TowerType.Glue))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Glue);
		}
		
		if(gameManager.def.enableBlaster && !TooManyAlreadyBuilt(TowerType.Blaster))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Blaster);
		}
		
		if(gameManager.def.enableBoomerang && !TooManyAlreadyBuilt(TowerType.Boomerang))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Boomerang);
		}
		
		if(gameManager.def.enableShuriken && !TooManyAlreadyBuilt(TowerType.Shuriken))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Shuriken);
		}
		
		if(gameManager.def.enableFlashlight && !TooManyAlreadyBuilt(TowerType.Flashlight))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Flashlight);
		}
		
		if(gameManager.def.enablePiggyBank && !TooManyAlreadyBuilt(TowerType.PiggyBank))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.PiggyBank);
		}
		
		if(gameManager.def.enableBattery && !TooManyAlreadyBuilt(TowerType.Battery))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Battery);
		}
		
		if(gameManager.def.enableCrossbow && !TooManyAlreadyBuilt(TowerType.Crossbow))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Crossbow);
		}
		
		if(gameManager.def.enablePotOGold && !TooManyAlreadyBuilt(TowerType.PotOGold))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.PotOGold);
		}
		
		if(gameManager.def.enableJackOBlaster && !TooManyAlreadyBuilt(TowerType.JackOBlaster))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.JackOBlaster);
		}
		
		if(gameManager.def.enablePunchingGlove && !TooManyAlreadyBuilt(TowerType.PunchingGlove))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.PunchingGlove);
		}
		
		if(gameManager.def.enableUFO && !TooManyAlreadyBuilt(TowerType.UFO))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.UFO);
		}
		
		if(gameManager.def.enableSpider && !TooManyAlreadyBuilt(TowerType.Spider))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Spider);
		}
		
		if(gameManager.def.enableWhirlwind && !TooManyAlreadyBuilt(TowerType.Whirlwind))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Whirlwind);
		}
		
		if(gameManager.def.enableOil && !TooManyAlreadyBuilt(TowerType.Oil))
		{
			currentIndex++;
		}
		if(currentIndex == nextBuildableTowerButtonIndex)
		{
			return CreateBuildButton(TowerType.Oil);
		}
		
		// With nothing buildable, currentIndex stays -1 and a None button is made, matching the
		// single slot Show forces. A null comes back once the cursor passes the last buildable
		// type, so Show must count with the same conditions as this walk.
		if(currentIndex == -1)
		{
			return CreateBuildButton(TowerType.None);
		}
		
		return null;
	}
	
	void Show()
	{
		appearing = true;
		disappearing = false;
		// Each row's darkener is turned on again below only if that row has two or more buttons.
		myTopRowDarkener.gameObject.SetActiveRecursively(false);
		myBottomRowDarkener.gameObject.SetActiveRecursively(false);
		
		// These conditions must stay identical to those in CreateNextBuildableTowerButton, or the
		// rows ask for more or fewer buttons than the walk can give.
		int numTowers = 0;
		if(gameManager.def.enableGlue && !TooManyAlreadyBuilt(TowerType.Glue))
		{
			numTowers++;
		}
		if(gameManager.def.enableBlaster && !TooManyAlreadyBuilt(TowerType.Blaster))
		{
			numTowers++;
		}
		if(gameManager.def.enableBoomerang && !TooManyAlreadyBuilt(TowerType.Boomerang))
		{
			numTowers++;
		}
		if(gameManager.def.enableShuriken && !TooManyAlreadyBuilt(TowerType.Shuriken))
		{
			numTowers++;
		}
		if(gameManager.def.enableFlashlight && !TooManyAlreadyBuilt(TowerType.Flashlight))
		{
			numTowers++;
		}
		if(gameManager.def.enablePiggyBank && !TooManyAlreadyBuilt(TowerType.PiggyBank))
		{
			numTowers++;
		}
		if(gameManager.def.enableBattery && !TooManyAlreadyBuilt(TowerType.Battery))
		{
			numTowers++;
		}
		if(gameManager.def.enableCrossbow && !TooManyAlreadyBuilt(TowerType.Crossbow))
		{
			numTowers++;
		}
		if(gameManager.def.enablePotOGold && !TooManyAlreadyBuilt(TowerType.PotOGold))
		{
			numTowers++;
		}
		if(gameManager.def.enableJackOBlaster && !TooManyAlreadyBuilt(TowerType.JackOBlaster))
		{
			numTowers++;
		}
		if(gameManager.def.enablePunchingGlove && !TooManyAlreadyBuilt(TowerType.PunchingGlove))
		{
			numTowers++;
		}
		if(gameManager.def.enableUFO && !TooManyAlreadyBuilt(TowerType.UFO))
		{
			numTowers++;
		}
		if(gameManager.def.enableSpider && !TooManyAlreadyBuilt(TowerType.Spider))
		{
			numTowers++;
		}
		if(gameManager.def.enableWhirlwind && !TooManyAlreadyBuilt(TowerType.Whirlwind))
		{
			numTowers++;
		}
		if(gameManager.def.enableOil && !TooManyAlreadyBuilt(TowerType.Oil))
		{
			numTowers++;
		}
		
		// A count of zero still produces one row with the None button.
		if(numTowers == 0)
		{
			// error check!
			numTowers = 1;
		}
		
		// Up to four buttons fit on one row; above that the bottom row gets half, rounded down.
		// Example: 5 gives 3 on top and 2 below, 7 gives 4 and 3.
		if(numTowers <= 4)
		{
			numTopRowButtons = numTowers;
			numBottomRowButtons = 0;
		}
		else
		{
			numBottomRowButtons = numTowers/2;
			numTopRowButtons = numTowers - numBottomRowButtons;
		}
		
		// Buttons from any earlier Show are destroyed, so Show can be called again on a live menu.
		for(int i = 0; i < topRowButtons.Count; ++i)
		{
			DestroyObject(topRowButtons[i]);
		}
		topRowButtons.Clear();
		
		for(int i = 0; i < bottomRowButtons.Count; ++i)
		{
			DestroyObject(bottomRowButtons[i]);
		}
		bottomRowButtons.Clear();
		
		// Rewinding the cursor here makes the top row take the first buildable types and the
		// bottom row the rest.
		ResetBuildableTowerButtonPrefabIndex();
		
		for(int i = 0; i < numTopRowButtons; ++i)
		{
			GameObject buildButton = CreateNextBuildableTowerButton();
			
			buildButton.transform.position = transform.position;
			
			buildButton.transform.rotation = transform.rotation;
			
			// figure out which direction to go
			float vertDist = transform.position.y >= 0.375f ? -rowVertOffset : rowVertOffset;
			// A menu at y 0.375 or higher puts the top row one step below it; otherwise the row
			// goes one step above. A menu at y -0.375 or lower that has two rows lifts the top row
			// to two steps above, leaving the bottom row one step above.
			if(transform.position.y <= -0.375f &&
			   numTowers > 4)
			{
				vertDist += rowVertOffset;
			}
			
			// find horizontal expanse of top row
			float expanse =((float)numTopRowButtons)*buttonWH/2.0f +
							(((float)(numTopRowButtons - 1))/2.0f)*buttonHorizontalBufferDist;
			// expanse is half the row width: n buttons plus n-1 gaps, halved. Example: buttonWH
			// 0.2, gap 0.05, n 3 gives expanse 0.35, and the buttons are centred at -0.25, 0 and
			// 0.25.
			float buttonHorizDist = -expanse + buttonWH/2.0f;
			
			// Keeps the first button's left edge at least one gap inside the left screen edge,
			// taking -orthoCamera.aspect as that edge.
			float minHorizDist = -orthoCamera.aspect + buttonHorizontalBufferDist
								 - transform.position.x + buttonWH/2.0f;
			if(buttonHorizDist < minHorizDist)
			{
				buttonHorizDist = minHorizDist;
			}
			
			// Keeps the last button's right edge one gap inside the right edge. This clamp runs
			// second, so it wins when a row is wider than the screen.
			float maxHorizDist = orthoCamera.aspect + buttonWH/2.0f - 2.0f*expanse
				- buttonHorizontalBufferDist - transform.position.x;
			if(buttonHorizDist > maxHorizDist)
			{
				buttonHorizDist = maxHorizDist;
			}
			
			// Each later button steps right by one width plus one gap from the clamped start.
			buttonHorizDist += (float)i*(buttonWH + buttonHorizontalBufferDist);
			
			buildButton.transform.position = new Vector3(
						transform.position.x + buttonHorizDist,
						transform.position.y + vertDist,
						transform.position.z
						);
			
			// Parenting makes the menu's broadcasts reach the button and the menu's destruction
			// remove it.
			buildButton.transform.parent = transform;
			
			topRowButtons.Add(buildButton);
			
			BuildMenuButton buttonScr = buildButton.GetComponent<BuildMenuButton>();
			// The starting spin is a whole number of increments for each slot. Example: n 3 gives
			// -1, 0, 1; n 4 gives -2, -1, 1, 2, with the right half shifted by one so no button
			// gets zero.
			float halfWay = (float)numTopRowButtons/2.0f;	
			buttonScr.appearanceRotation = (((float)i - halfWay) +
				((numTopRowButtons % 2 == 0 && i >= halfWay) ? 1.0f : 0) +
				(numTopRowButtons % 2 != 0 ? 0.5f : 0)) * rotationIncrement;
			
			if(i == 0)
			{
				// first one, add darkener
				if(numTopRowButtons > 1)
				{
					// 2 or more buttons to darken!
					float width = 3.0f * buttonWH;
					float topMargin = buttonWH * 0.1f;
					
					// The darkener spans the row plus three button widths plus an eighth of a
					// button. Example: expanse 0.35 and buttonWH 0.2 give 1.325, so x scale is
					// 1.325 / 0.7625 ≈ 1.738; y scale is fixed at 3.
					float totalWidth = 2.0f * expanse + width + buttonWH * 0.125f;
					
					float baseSpriteWidth = 0.7625f;
					Vector3 scale = new Vector3(totalWidth/baseSpriteWidth, 3.0f, 1.0f);
					
					myTopRowDarkener.gameObject.transform.localScale = scale;
					
					myTopRowDarkener.gameObject.SetActiveRecursively(true);
					
					Vector3 newPosition = buttonScr.transform.position;
					// The darkener is shifted left of the first button's centre by half a button
					// plus half the extra width, and raised by a tenth of a button.
					newPosition.x -= buttonWH * 0.5f + width * 0.5f;
					newPosition.y += topMargin;
					myTopRowDarkener.gameObject.transform.position = newPosition;
				}
			}
		}
		
		// The bottom row repeats the top row's layout, with its own vertical rule and mirrored
		// spins.
		for(int i = 0; i < numBottomRowButtons; ++i)
		{
			GameObject buildButton = CreateNextBuildableTowerButton();
		
			buildButton.transform.position = transform.position;
			buildButton.transform.rotation = transform.rotation;
		
			// figure out which direction to go
			float vertDist = transform.position.y <= -0.375f 
						   ? rowVertOffset : -rowVertOffset;
			
			if(transform.position.y >= 0.375f)
			{
				vertDist -= rowVertOffset;
			}
			
			// find horizontal expanse of bottom row
			float expanse =((float)numBottomRowButtons)*buttonWH/2.0f + 
							( ((float)(numBottomRowButtons - 1)) /2.0f)*buttonHorizontalBufferDist;
			float buttonHorizDist = -expanse + buttonWH/2.0f;
			
			float minHorizDist = -orthoCamera.aspect + buttonHorizontalBufferDist
								 - transform.position.x + buttonWH/2.0f;
			if(buttonHorizDist < minHorizDist)
			{
				buttonHorizDist = minHorizDist;
			}
			
			float maxHorizDist = orthoCamera.aspect + buttonWH/2.0f - 2.0f*expanse
				- buttonHorizontalBufferDist - transform.position.x;
			if(buttonHorizDist > maxHorizDist)
			{
				buttonHorizDist = maxHorizDist;
			}
			
			buttonHorizDist += (float)i*(buttonWH + buttonHorizontalBufferDist);
			
			buildButton.transform.position = new Vector3(
					transform.position.x + buttonHorizDist,
					transform.position.y + vertDist,
					transform.position.z);
			
			buildButton.transform.parent = transform;
			
			bottomRowButtons.Add(buildButton);
			
			BuildMenuButton buttonScr = buildButton.GetComponent<BuildMenuButton>();
			float halfWay = (float)numBottomRowButtons/2.0f;	
			// The spin signs are negated, so n 3 gives 1, 0, -1 increments, mirroring the top row.
			buttonScr.appearanceRotation = (-((float)i - halfWay) -
				((numBottomRowButtons % 2 == 0 && i >= halfWay) ? 1.0f : 0) -
				(numBottomRowButtons % 2 != 0 ? 0.5f : 0)) * rotationIncrement;
			
			if(i == 0)
			{
				// first one, add darkener
				if(numBottomRowButtons > 1)
				{
					// 2 or more buttons to darken!
					float width = 3.0f * buttonWH;
					float topMargin = buttonWH * 0.1f;
					
					float totalWidth = 2.0f * expanse + width + buttonWH * 0.125f;
					
					float baseSpriteWidth = 0.7625f;
					Vector3 scale = new Vector3(totalWidth/baseSpriteWidth, 3.0f, 1.0f);
					
					myBottomRowDarkener.gameObject.transform.localScale = scale;
					
					myBottomRowDarkener.gameObject.SetActiveRecursively(true);
					
					Vector3 newPosition = buttonScr.transform.position;
					newPosition.x -= buttonWH * 0.5f + width * 0.5f;
					newPosition.y += topMargin;
					myBottomRowDarkener.gameObject.transform.position = newPosition;
				}
			}
		}
		
		// New buttons are reset to progress 0 at once, so they don't show at full size before the
		// next Update.
		gameObject.BroadcastMessage("SetAppearanceProgress", 0.0f);
	}
	
	/// <summary>
	/// Update then counts progress down and destroys the menu at zero; a Show before then resumes
	/// fading in from the current progress.
	/// </summary>
	void Hide()
	{
		disappearing = true;	
		appearing = false;
	}
}

/*
 * Runs the main menu. On awake it registers itself in shared global state and sets the frame rate
 * and screen sleep. On start it syncs the sound-effects icon, switches to menu music, resets
 * level-select state and shows the resume button only when a game is reported in progress. The
 * private handlers load scenes, ask for confirmation before starting over an unfinished game, or
 * open Google Play screens unless the connection was flagged as failed. Resuming reads a level ID
 * from a saved file, stores the matching game scene name in shared state, and loads through a
 * loading scene.
 */
using UnityEngine;

public class MotherBrain_MainMenu : MonoBehaviour
{
	public GameObject creditsDialog;
	public GameObject areYouSureDialog;
	public GameObject sfxButtonNoSmokingSprite;
	public GameObject resumeButton;
	
	private void ShowCredits()
	{
		creditsDialog.SetActiveRecursively(true);
	}
	
	private void HideCredits()
	{
		creditsDialog.SetActiveRecursively(false);
	}
	
	private void ShowAreYouSure()
	{
		areYouSureDialog.SetActive(true);
	}
	
	private void HideAreYouSure()
	{
		areYouSureDialog.SetActive(false);
	}
	
	void Awake()
	{
		// Publishes this instance in shared state so other code can reach the menu.
		GlobalData._motherBrainMainMenu = this;
		
		Application.targetFrameRate = 30;
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on while the app runs.
		Screen.sleepTimeout = -1;
	}

	// Use this for initialization
	void Start ()
	{
		GooglePlayConnection.CheckState();
		
		UpdateSFXButton();
		SoundManager.StopGameMusic();
		SoundManager.StartMenuMusic();
		// Level-select state is reset on every visit to the menu.
		GlobalData._resumeLevelSelect = false;
		GlobalData._levelSelectPreviewAnchorOffset = 0;
		
		// The same in-progress check also decides, in OnStartButton, whether confirmation is
		// needed.
		if(Creeps1FileIO.GetIsGameInProgress() == true)
		{
			resumeButton.SetActiveRecursively(true);
		}
		else
		{
			resumeButton.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	private void OpenLevelPackStore()
	{
		// Reuses the start path, so an unfinished game still brings up the confirmation dialog
		// first.
		OnStartButton();
	}
	
	private void OpenHelpMenu()
	{	
		Application.LoadLevel("HelpMenuScene");
	}
	
	
	private void GoToLevelSelect()
	{
		Application.LoadLevel("LevelSelectScene");
	}
	
	private void OnStartButton()
	{
		// With a game in progress, the confirmation dialog opens instead of going straight to
		// level select.
		if(Creeps1FileIO.GetIsGameInProgress() == true)
		{
			ShowAreYouSure();
		}
		else
		{
			GoToLevelSelect();
		}
	}
	
	private void ShowGameCenterLeaderboard()
	{
		// After a failed Google Play connection, the user is told to update services instead of
		// getting the leaderboard.
		if (GlobalData._googlePlayServicesConnectionFailed)
        {
            GlobalData.NotifyUserToUpdateGooglePlayServices();
		}
		else
		{
			GooglePlayManager.instance.showLeaderBoardsUI();
		}
	}
	
	private void ShowGameCenterAchievements()
	{
		if (GlobalData._googlePlayServicesConnectionFailed)
        {
            GlobalData.NotifyUserToUpdateGooglePlayServices();
		}
		else
		{
			GooglePlayManager.instance.showAchivmentsUI();
		}
	}
	
	private void UpdateSFXButton()
	{
		// The crossed-out sprite shows while SFX are disabled, so it must be refreshed after every
		// toggle.
		sfxButtonNoSmokingSprite.SetActiveRecursively(!SoundManager.IsSFXEnabled());
	}
	
	private void ToggleSFX()
	{
		SoundManager.ToggleEnableSFX();
		UpdateSFXButton();
		
		// Reads the state after toggling and stores 1 for enabled, 0 for disabled.
		Creeps1FileIO.SetSFXEnabled((SoundManager.IsSFXEnabled() == true)? 1:0);
	}

	private Tileset GetTilesetForLevel(int levelID)
	{
		// levelID indexes levelDefs directly, so an out-of-range ID throws.
		return GlobalData.levelDefs[levelID].tileset;
	}
	
	private void SetGameScene(int levelID)
	{
		// Set first because the default case leaves the value unchanged, so an unmatched tileset
		// loads the graveyard scene.
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";

		Tileset tileset = GetTilesetForLevel(levelID);
		
		switch(tileset)
		{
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
			
			default:	
				break;
		}
	}
	
	private void ResumeGIP()
	{
		// FileMode.Open throws if the file is missing; the file's first four bytes are read as the
		// level ID.
		System.IO.FileStream file = new System.IO.FileStream(Application.persistentDataPath + "/gip_u.txt", System.IO.FileMode.Open);
		System.IO.BinaryReader reader = new System.IO.BinaryReader(file);
		
		int levelID = reader.ReadInt32();
		
		reader.Close();
		file.Close();
		
		// The scene choice and the resume flag go into shared state before the loading scene
		// starts.
		SetGameScene(levelID);
		GlobalData._resumeGIP = true;
		Application.LoadLevel("LoadingScreenScene");
	}
}

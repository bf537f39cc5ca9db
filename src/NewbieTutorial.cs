/*
 * Runs a first-play tutorial as a chain of ten overlay objects, where each tap handler hides one
 * step and shows the next. Tap handlers also act on the board through GameManager: they press
 * tiles (3,3) and (4,4), build a Blaster on (3,3) and upgrade it. Steps 3, 5, 7 and 10 are timed:
 * while one is active, Update counts timer1 down with Time2.deltaTime and then advances. Steps 3,
 * 5 and 7 pause the game again when they advance. Start pauses the game at once, so the first step
 * appears over a frozen board.
 */
using UnityEngine;

public class NewbieTutorial : MonoBehaviour
{
	
	
	public GameObject Newbie1;
	public GameObject Newbie2;
	public GameObject Newbie3;
	public GameObject Newbie4;
	public GameObject Newbie5;
	public GameObject Newbie6;
	public GameObject Newbie7;
	public GameObject Newbie8;
	public GameObject Newbie9;
	public GameObject Newbie10;
	
	/// <summary>
	/// A single countdown shared by the timed steps. Each tap that opens a timed step resets it
	/// first: 4 seconds for steps 3 and 5, 5 for step 7 and 6 for step 10.
	/// </summary>
	float timer1;
	
	GameManager gameManager;
	
	void Start()
	{
		if (!gameManager)
		{
			GameObject go = GameObject.Find("GameManager");
			gameManager = go.GetComponent<GameManager>();
		}
		gameManager.PauseGame();
		
	}
	
	void Update()
	{
		
		if (Newbie3.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			
			if (timer1 < 0)
			{
				Newbie3.SetActive(false);
				Newbie4.SetActive(true);
				
				gameManager.PauseGame();
			}
		}
		
		if (Newbie5.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			
			if (timer1 < 0)
			{
				Newbie5.SetActive(false);
				Newbie6.SetActive(true);
				
				gameManager.PauseGame();
			}
		}
		
		if (Newbie7.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			
			if (timer1 < 0)
			{
				Newbie7.SetActive(false);
				Newbie8.SetActive(true);
				
				gameManager.PauseGame();
			}
		}
		
		if (Newbie10.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			
			if (timer1 < 0)
			{
				// The last step only hides itself. No further step opens and the game is not
				// paused.
				Newbie10.SetActive(false);
			}
		}
				
		
	}
	
	void OnTap_Newbie1()
	{
		Newbie1.SetActive(false);
		Newbie2.SetActive(true);
		
		GameTile gameTile;
		
		gameTile = gameManager.GetGameTile(3,3);
		
	
		gameTile.SendMessage("OnRelease");
	}
	

	void OnTap_Newbie2()
	{
		Newbie2.SetActive(false);
		Newbie3.SetActive(true);
		
		timer1 = 4;
		
		GameTile gameTile;
		
		gameTile = gameManager.GetGameTile(3,3);
		
	
		// Builds a Blaster tower on tile (3,3) directly, then hides that tile's build menu.
		gameTile.SendMessage("BuildTowerNormally",TowerType.Blaster);
		
		gameTile.myBuildMenu.SendMessage("Hide");
		
		gameManager.UnpauseGame();
		
		gameManager.startGameTimer = 0.01f;
	}
	
	void OnTap_Newbie4()
	{
		Newbie4.SetActive(false);
		Newbie5.SetActive(true);
		
		timer1 = 4;
		
		GameTile gameTile;
		
		gameTile = gameManager.GetGameTile(4,4);
		
	
		gameTile.SendMessage("OnRelease");
		

		gameManager.UnpauseGame();
		// Both GameManager timers are zeroed here, while the other steps that change them use
		// 0.01.
		gameManager.startGameTimer = 0;
		gameManager.waveTimer = 0;
	}
	
	void OnTap_Newbie6()
	{
		Newbie6.SetActive(false);
		Newbie7.SetActive(true);
		
		timer1 = 5;
		
		GameTile gameTile;
		
		gameTile = gameManager.GetGameTile(4,4);
		
	
		gameTile.SendMessage("OnRelease");
		
		gameManager.UnpauseGame();
	}
	
	void OnTap_Newbie8()
	{
		Newbie8.SetActive(false);
		Newbie9.SetActive(true);

		

		GameTile gameTile;
		
		gameTile = gameManager.GetGameTile(3,3);
		
	
		gameTile.SendMessage("OnRelease");
	}
	
	void OnTap_Newbie9()
	{
		Newbie9.SetActive(false);
		Newbie10.SetActive(true);
		timer1 = 6;
		
		
		GameTile gameTile;
		
		
		gameTile = gameManager.GetGameTile(3,3);
		
	
		gameTile.SendMessage("UpgradeTower",false);
		
		gameTile.mySellUpgradeMenu.SendMessage("Hide");
		
		gameManager.UnpauseGame();
		
		gameManager.startGameTimer = 0.01f;
		gameManager.waveTimer = 0.01f;
	}
}

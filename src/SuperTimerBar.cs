using UnityEngine;

/// <summary>
/// The bar on the backdrop that counts down the active power tower's time.
/// </summary>
public class SuperTimerBar : MonoBehaviour
{
	public tk2dUIProgressBar myBar;
	
	static GameManager gameManager;
	
	void Awake()
	{
		if( !gameManager)
		{
			GameObject go = GameObject.Find( "GameManager");
			gameManager = go.GetComponent< GameManager>();
		}
	}
	
	void Update()
	{
		myBar.Value = gameManager.activeTimeRemaining / gameManager.maxActiveTime;
	}
	
	// sent by the tower that was activated
	void ShowSuperTimerBar( TowerBrain tower)
	{
		myBar.gameObject.SetActiveRecursively( true);
	}
	
	void HideSuperTimerBar()
	{
		myBar.gameObject.SetActiveRecursively( false);
	}
}

using UnityEngine;

public class PiggyBank : MonoBehaviour
{
	// built in
	public int 		currentCoins;
	public int		maxCoins;
	
	public float	interestPercentage;
	
	// local cache
	GameManager		gameManager;
	
	void Start()
	{
		// fetch GameManager and store locally
	 	GameObject go = GameObject.Find( "GameManager");
		gameManager = go.GetComponent< GameManager>();
	}
	
	void Update()
	{
	}
	
	public void AddInterest()
	{
		// compute the amount of interest
		int numInterestCoins = (int)((float)currentCoins * interestPercentage + 0.5f);
		
		// never allow the coins added to overflow the bank
		numInterestCoins = Mathf.Min( numInterestCoins, maxCoins - currentCoins);
		
		// add the coins!
		AddCoins( numInterestCoins, true);
	}
	
	public void AddCoins( int numCoins, bool showFloater)
	{
		currentCoins += numCoins;
		
		// AddCoins clamps too, since direct callers are not capped.
		if( currentCoins > maxCoins)
			currentCoins = maxCoins;
		
		if( showFloater)
		{
			// A full bank shows FULL instead of the amount, even when the deposit was capped.
			if( currentCoins == maxCoins)
			{
				// fetch a coin floater
				GameObject coinObj = gameManager.fullfloaterPool.Get();

				// position it!
				coinObj.transform.position = transform.position;
				coinObj.transform.Translate( 0f, 0.15f, -0.15f);

				// fetch its floater component and update its words
				Floater oF = coinObj.GetComponent< Floater>();
				oF.myText.text = "FULL";
				oF.myText.Commit();
				coinObj.SendMessage( "PoolPostInit");
			}
			else
			{
				// fetch a coin floater
				GameObject coinObj = gameManager.coinfloaterPool.Get();

				// position it!
				coinObj.transform.position = transform.position;
				coinObj.transform.Translate( 0f, 0.15f, -0.15f);

				// fetch its floater component and update its words
				Floater oF = coinObj.GetComponent< Floater>();
				// Shows the amount requested, not the amount actually stored after clamping.
				oF.myText.text = "+" + numCoins;
				oF.myText.Commit();
				coinObj.SendMessage( "PoolPostInit");
			}
		}
	}

	public int GetCurrentSellValue()
	{
		return currentCoins;
	}
}

using UnityEngine;

/// <summary>
/// Pauses the game for as long as this dialog exists; OK unpauses and removes it.
/// </summary>
public class DoorbusterTutorialDialog : MonoBehaviour
{
	
	GameManager gameManager;
	
	void Awake()
	{
		
		if (!gameManager)
		{
			GameObject go = GameObject.Find("GameManager");
			gameManager = go.GetComponent<GameManager>();
		}
		
		gameManager.PauseGame();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
	void OnOk()
	{
		gameManager.UnpauseGame();
		DestroyObject(gameObject);
	
	}
}

/*
 * Shows one help screen at a time, with HelpNext and HelpPrev wrapping around the array. Each
 * frame it sets the camera's orthographic size to the larger of 1.5 / aspect and 1; for example, a
 * 16:9 aspect gives 0.84, raised to 1, while 4:3 gives 1.125.
 */
using UnityEngine;

public class MotherBrain_Help : MonoBehaviour 
{
	public GameObject[] helpScreens;
	public int currentHelpScreenIndex = new int();
	public Camera mainCamera;
	
	void ShowHelpScreen(int helpScreenIndex)
	{
		// An index past the end is ignored, which leaves the current screen shown.
		if (helpScreenIndex >= helpScreens.Length)
			return;
		
		for (int i=0; i<helpScreens.Length; i++)
			helpScreens[i].SetActiveRecursively(false);
		
		helpScreens[helpScreenIndex].SetActiveRecursively(true);
	}
	
	void Start () 
	{
		currentHelpScreenIndex = 0;
		ShowHelpScreen(currentHelpScreenIndex);		
	}
	
	// Update is called once per frame
	void Update () 
	{
		float targetH = 1.5f;
		float currentH = 1 / mainCamera.aspect;
		
		float hRatio = Mathf.Max(targetH * currentH, 1);
		
		mainCamera.orthographicSize = hRatio;
	}
		
	void OpenMainMenu()
	{
		Application.LoadLevel("MainMenuScene");			
	}
	
	void HelpNext()
	{
		currentHelpScreenIndex++;
		
		if (currentHelpScreenIndex >= helpScreens.Length)
			currentHelpScreenIndex = 0;
		
		ShowHelpScreen(currentHelpScreenIndex);
	}
	
	void HelpPrev()
	{
		currentHelpScreenIndex--;
		
		if (currentHelpScreenIndex < 0)
			currentHelpScreenIndex = helpScreens.Length-1;
		
		ShowHelpScreen(currentHelpScreenIndex);	
	}
	
		
}

/*
 * Handles a tap on one level preview. The level ID at levelIndex is taken from the GlobalData
 * array for the current level type and checked for unlock. Only an unlocked level records the
 * index, clears _resumeGIP and opens the difficulty dialog; a locked level, or any other type,
 * does nothing.
 */
using UnityEngine;

public class LevelPreview : MonoBehaviour 
{
	public int levelIndex;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
		
	void OnTap()
	{
		bool levelUnlocked = false;
		if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_NORMAL)	
			levelUnlocked = Creeps1FileIO.IsLevelUnlocked( GlobalData._survivalLevelIDs[levelIndex] );
		if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS)	
			levelUnlocked = Creeps1FileIO.IsLevelUnlocked( GlobalData._enduranceLevelIDs[levelIndex] );
		if (GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)	
			levelUnlocked = Creeps1FileIO.IsLevelUnlocked( GlobalData._doorbusterLevelIDs[levelIndex] );
		
		if (levelUnlocked)
		{
			GlobalData._resumeGIP = false;
			GlobalData._currentLevelIndex = levelIndex;
			GlobalData._motherBrainLevelSelect.chooseDifficultyDialog.SetActiveRecursively( true );
		}
	}
}

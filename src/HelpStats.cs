/*
 * Fills a stats screen once at start. Each saved lifetime total from Creeps1FileIO is turned into
 * text, written into its tk2d text mesh and followed by Commit, so the mesh rebuilds with the new
 * string. The gold star line pairs two totals as "earned/possible".
 */
using UnityEngine;

public class HelpStats : MonoBehaviour 
{
	public tk2dTextMesh goldStarsText;
	public tk2dTextMesh creepsDefeatedText;
	public tk2dTextMesh bossesDefeatedText;
	public tk2dTextMesh terrainDestroyedText;
	public tk2dTextMesh towersBuiltText;
	public tk2dTextMesh towersSoldText;
	public tk2dTextMesh towersUpgradedText;
	public tk2dTextMesh sparksCollectedText;

	// Use this for initialization
	void Start () 
	{
		int grandTotalSurvivalLevelGoldStars = Creeps1FileIO.GetGrandTotalGoldStars( true );
		int grandTotalGoldStars = Creeps1FileIO.GetGrandTotalGoldStars( false );
		
		// The possible count is the total returned for true, times three. For example, 17 from
		// false and 10 from true show as "17/30". The leading empty string makes the + operators
		// build a string instead of adding numbers.
		goldStarsText.text = "" + grandTotalGoldStars + "/" + (grandTotalSurvivalLevelGoldStars*3);
		goldStarsText.Commit();
		creepsDefeatedText.text = "" + Creeps1FileIO.GetCreepsKilled();
		creepsDefeatedText.Commit();
		bossesDefeatedText.text = "" + Creeps1FileIO.GetBossesKilled();
		bossesDefeatedText.Commit();
		terrainDestroyedText.text = "" + Creeps1FileIO.GetTerrainDestroyed();
		terrainDestroyedText.Commit();
		towersBuiltText.text = "" + Creeps1FileIO.GetTowersBuilt();
		towersBuiltText.Commit();
		towersSoldText.text = "" + Creeps1FileIO.GetTowersSold();
		towersSoldText.Commit();
		towersUpgradedText.text = "" + Creeps1FileIO.GetTowerUpgrades();
		towersUpgradedText.Commit();
		sparksCollectedText.text = "" + Creeps1FileIO.GetSparksCollected();
		sparksCollectedText.Commit();
		
		DumpLevelTypeStats();
	}
	
	/// <summary>
	/// Counts level definitions that match both the given type and tileset. Null entries, and
	/// entries with a null or empty name, are skipped rather than counted.
	/// </summary>
	int GetTotalNumLevelsOfType( LEVEL_TYPE type, Tileset tileset)
	{
		int count = 0;
		for (int i = 0; i < GlobalData.levelDefs.Length; i++)
		{
			LevelDef def = GlobalData.levelDefs[i];
			if (def != null && def.name != null && def.name.Length > 0 && def.levelType == type && def.tileset == tileset )
			{
				count++;
			}
		}
		
		return count;
	}
	
	void DumpLevelTypeStats()
	{
		int totalLevels = 0;
		for (int i=0; i<3; i++)
		{
			for (int j=0; j<12; j++)
			{
				totalLevels += GetTotalNumLevelsOfType( (LEVEL_TYPE)i, (Tileset)j );
			}
		}
	}
		
	// Update is called once per frame
	void Update () 
	{
	}
}

/*
 * Checks that, for level packs 0 to 5, the survival, endurance and doorbuster lists name only
 * defined levels of that type, each with a name, 25 road tiles and the feature flags asserted
 * below.
 */
using Xunit;

namespace Game.Tests
{
	public class LevelDataTests : GameTest
	{
		[Fact]
		public void EveryPackListHoldsLevelsOfItsType()
		{
			for (int pack = 0; pack <= 5; pack++)
			{
				GlobalData.SetLevelPack(pack);
				Check(GlobalData.GetSurvivalIDs(), LEVEL_TYPE.LEVEL_TYPE_SURVIVAL);
				Check(GlobalData.GetEnduranceIDs(), LEVEL_TYPE.LEVEL_TYPE_ENDLESS);
				Check(GlobalData.GetDoorbusterIDs(), LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
			}
		}

		static void Check(int[] levelIDs, LEVEL_TYPE type)
		{
			// A null list is skipped rather than failed, so a pack need not have every type.
			if (levelIDs == null)
				return;
			foreach (int levelID in levelIDs)
			{
				LevelDef def = GlobalData.levelDefs[levelID];
				Assert.NotNull(def);
				Assert.False(string.IsNullOrEmpty(def.name));
				Assert.Equal(type, def.levelType);
				Assert.Equal(25, def.numRoadTiles);
				// the newest layout: every tower past the first classic level, health for wave-1 creeps and for doodads
				Assert.True(levelID == 0 || def.enableCrossbow && def.enablePotOGold && def.enableJackOBlaster && def.enablePunchingGlove);
				Assert.True(def.creepDiffStartLevel == 1 && def.doodadHealthArray[6, 4] > 0);
			}
		}
	}
}

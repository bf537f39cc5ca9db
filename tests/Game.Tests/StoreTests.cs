/*
 * Checks SqliteR, which runs SQL on a file in dataDir and returns rows as a DataTable with named
 * columns, and the Creeps1FileIO values, both across an engine reset and at their defaults.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : GameTest
	{
		[Fact]
		public void SqliteRRunsStatementsAndReturnsRowsWithTheirColumns()
		{
			SqliteR db = new SqliteR("test.db");
			db.ExecuteNonQuery("CREATE TABLE scores (name TEXT, score INTEGER)");
			db.ExecuteNonQuery("INSERT INTO scores VALUES ('ann', 12)");
			db.ExecuteNonQuery("INSERT INTO scores VALUES ('bob', 7)");

			DataTable table = db.ExecuteQuery("SELECT name, score FROM scores ORDER BY score");

			Assert.Equal(new[] { "name", "score" }, table.Columns);
			Assert.Equal(2, table.Rows.Count);
			Assert.Equal("bob", table[0]["name"]);
			// INTEGER values come back as long, hence 12L, and the rows follow ORDER BY, so bob's
			// 7 comes first.
			Assert.Equal(12L, table[1]["score"]);
			Assert.True(File.Exists(Path.Combine(dataDir, "test.db")));
		}

		[Fact]
		public void AFailedStatementReturnsNullAndTheNextQueryStillWorks()
		{
			SqliteR db = new SqliteR("test.db");
			db.ExecuteNonQuery("CREATE TABLE t (v INTEGER)");

			// A failing query returns null instead of throwing, and the same connection keeps
			// working afterwards.
			Assert.Null(db.ExecuteQuery("SELECT nothing FROM missing"));
			db.ExecuteNonQuery("INSERT INTO t VALUES (3)");
			Assert.Single(db.ExecuteQuery("SELECT v FROM t").Rows);
		}

		[Fact]
		public void StoredValuesSurviveANewStart()
		{
			Creeps1FileIO.UnlockLevel(2);
			Creeps1FileIO.SetHighScoreForLevel(2, 500);
			Creeps1FileIO.SetSFXEnabled(0);
			Creeps1FileIO.AddToCreepsKilled(3);
			Creeps1FileIO.AddToCreepsKilled(4);

			// The reset stands for a new start; each value must come back from storage, with the
			// kill count adding up to 3 + 4 = 7.
			Engine.Reset();

			Assert.True(Creeps1FileIO.IsLevelUnlocked(2));
			Assert.Equal(500, Creeps1FileIO.GetHighScoreForLevel(2));
			Assert.Equal(0, Creeps1FileIO.GetSFXEnabled());
			Assert.Equal(7, Creeps1FileIO.GetCreepsKilled());
		}

		[Fact]
		public void DefaultsUnlockPackZeroAndTheFirstSurvivalAndDoorbusterLevelOfEachPack()
		{
			Assert.True(Creeps1FileIO.IsLevelPackUnlocked(0));
			Assert.False(Creeps1FileIO.IsLevelPackUnlocked(1));
			Assert.Equal(1, Creeps1FileIO.GetSFXEnabled());
			// Checks packs 0 to 5, skipping any level type a pack has no list for: the first
			// survival level and the first doorbuster level start open, while the second survival
			// level and the first endurance level start locked.
			for (int pack = 0; pack < 6; pack++)
			{
				GlobalData.SetLevelPack(pack);
				if (GlobalData.GetSurvivalIDs() != null)
				{
					Assert.True(Creeps1FileIO.IsLevelUnlocked(GlobalData.GetSurvivalIDs()[0]));
					Assert.False(Creeps1FileIO.IsLevelUnlocked(GlobalData.GetSurvivalIDs()[1]));
				}
				if (GlobalData.GetDoorbusterIDs() != null)
					Assert.True(Creeps1FileIO.IsLevelUnlocked(GlobalData.GetDoorbusterIDs()[0]));
				if (GlobalData.GetEnduranceIDs() != null)
					Assert.False(Creeps1FileIO.IsLevelUnlocked(GlobalData.GetEnduranceIDs()[0]));
			}
		}
	}
}

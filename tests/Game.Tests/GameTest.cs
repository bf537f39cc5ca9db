using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts the engine anew with the host's scenes and a save folder of its own, and fails
	/// when a script logged an exception.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataDir;
		protected readonly List<string> output = new List<string>();

		protected GameTest()
		{
			Engine.Reset();
			dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataDir);
			Scenes.Setup();
			Engine.output = output.Add;
		}

		/// <summary>Builds a scene as LoadLevel would and lets its input wake up.</summary>
		protected void Load(string scene)
		{
			if (scene != Scenes.firstScene && !GameObject.Find("_SoundManager"))
				Scenes.BuildSoundManager();	// the first scene's, which this test skips
			Engine.LoadScene(scene);
			Engine.Run(1.5f);
		}

		/// <summary>Runs host commands, as typed.</summary>
		protected void Do(params string[] commands)
		{
			foreach (string command in commands)
				Program.Command(command);
		}

		protected bool Saw(string text)
		{
			return output.Exists(line => line.Contains(text));
		}

		public void Dispose()
		{
			int exceptions = Engine.exceptionCount;
			Engine.output = Console.WriteLine;
			Engine.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
			Assert.True(exceptions == 0, "a script threw:\n" + string.Join("\n", output.FindAll(l => l.Contains("xception"))));
		}
	}
}

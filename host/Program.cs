// The start: does the engine's part for the game's scripts. Builds the first scene, runs the frames
// and reads the player's commands from standard input (see README.md).
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Setup();
			Engine.LoadScene(Scenes.firstScene);
			Engine.Run(0.5f);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Engine.Print("> " + line);
				if (!Command(line) || Engine.quitRequested)
					break;
			}
			Engine.ApplicationQuit();
			return 0;
		}

		/// <summary>Runs one typed command; false when the player quits.</summary>
		public static bool Command(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "tap":
					Player.Tap(Player.Find(words[1]));
					break;
				case "drag":
					Player.Drag(Player.Find(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "wait":
					Engine.Run(Number(words[1]));
					break;
				case "tilt":
					Engine.acceleration = new Vector3(Number(words[1]), Number(words[2]), -1);
					Engine.Frame();
					break;
				case "background":
					Engine.ApplicationPause(true);
					Engine.Frame();
					break;
				case "foreground":
					Engine.ApplicationPause(false);
					Engine.Frame();
					break;
				case "answer":
					AndroidPopUpBase popUp = UnityEngine.Object.FindObjectOfType<AndroidPopUpBase>();
					if (popUp)
						popUp.onPopUpCallBack(words[1]);
					Engine.Frame();
					break;
				case "quit":
					return false;
				default:
					Engine.Print("unknown command: " + words[0]);
					break;
			}
			return true;
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}
	}
}

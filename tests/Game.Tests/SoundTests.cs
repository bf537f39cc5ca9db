/*
 * Checks the sound manager: one-shot sounds and their callback, button clicks, the switch between
 * menu and game music, the minimum gap before a clip repeats, and the effects switch kept across a
 * new start. The constructor loads the first scene, so each test begins in the main menu.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests : BoardTest
	{
		/// <summary>
		/// Receives the SoundEnded message by name and counts how often it arrives.
		/// </summary>
		class Ear : MonoBehaviour
		{
			public int heard;
			void SoundEnded() { heard++; }
		}

		public SoundTests()
		{
			Load(Scenes.firstScene);
		}

		[Fact]
		public void ButtonsClickAndAOneShotCallsBackAndRemovesItself()
		{
			Ear ear = new GameObject("Ear").AddComponent<Ear>();
			OneShotSound sound = SoundManager.PlayOneShot(Scenes.Clip("boom"), 0.5f, 1, ear.gameObject, "SoundEnded");
			// A one-shot's pitch is varied by up to 6% either side of 1.
			Assert.InRange(sound.audio.pitch, 0.94f, 1.06f);
			// At 0.9 s the sound still plays with no callback; by 1.2 s it has destroyed itself
			// and called back exactly once.
			Engine.Run(0.9f);
			Assert.True(sound && ear.heard == 0);
			Engine.Run(0.3f);
			Assert.False(sound);
			Assert.Equal(1, ear.heard);

			Do("tap MainMenu/HelpButton");
			Assert.True(Saw("sound: play button_down") && Saw("sound: play button_up"));
		}

		[Fact]
		public void MenuMusicPlaysInTheMenusAndGameMusicInAGame()
		{
			AudioSource game = Player.Find("_SoundManager/GameMusic").GetComponent<AudioSource>();
			AudioSource menu = Player.Find("_SoundManager/MenuMusic").GetComponent<AudioSource>();
			Assert.True(menu.isPlaying && !game.isPlaying);
			Play();
			Assert.True(game.isPlaying && !menu.isPlaying);
			RunUntil(() => gm.gameOverSummaryDialog.activeSelf);
			Do("tap GameOverSummary/QuitButton", "wait 0.5");
			Assert.True(Saw("scene: LevelSelectScene") && menu.isPlaying && !game.isPlaying);
		}

		[Fact]
		public void TheSameClipWaitsTheMinimumTime()
		{
			AudioClip boom = Scenes.Clip("boom");
			Assert.NotNull(SoundManager.PlayOneShot(boom));
			// The same clip played again at once gives null while another clip still plays; after
			// 0.15 s the same clip plays again.
			Assert.Null(SoundManager.PlayOneShot(boom));
			Assert.NotNull(SoundManager.PlayOneShot(Scenes.Clip("bang")));
			Engine.Run(0.15f);
			Assert.NotNull(SoundManager.PlayOneShot(boom));
		}

		[Fact]
		public void EffectsTurnedOffInTheMainMenuStayOffAndSilenceButtons()
		{
			Do("tap MainMenu/SFXButton");
			// The reset and reload stand for a new start; output is cleared so Saw only sees what
			// follows.
			Engine.Reset();
			output.Clear();
			Load(Scenes.firstScene);
			Assert.False(SoundManager.IsSFXEnabled());
			Assert.True(Player.Find("MainMenu/SFXButton/NoSmoking").activeSelf);
			Assert.Null(SoundManager.PlayOneShot(Scenes.Clip("boom")));
			Do("tap MainMenu/HelpButton");
			Assert.True(Saw("scene: HelpMenuScene"));
			// With effects off, buttons still work but play no click.
			Assert.False(Saw("sound: play button"));
		}
	}
}

using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests : GameTest
	{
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
			Assert.InRange(sound.audio.pitch, 0.94f, 1.06f);
			Engine.Run(0.9f);
			Assert.True(sound && ear.heard == 0);
			Engine.Run(0.3f);
			Assert.False(sound);
			Assert.Equal(1, ear.heard);

			Do("tap MainMenu/HelpButton");
			Assert.True(Saw("sound: play button_down") && Saw("sound: play button_up"));
		}

		[Fact]
		public void MusicCallsActOnTheScenesMusicObjects()
		{
			AudioSource game = Player.Find("_SoundManager/GameMusic").GetComponent<AudioSource>();
			AudioSource menu = Player.Find("_SoundManager/MenuMusic").GetComponent<AudioSource>();
			SoundManager.StartMenuMusic();
			Engine.Run(2);
			Assert.True(menu.isPlaying);
			SoundManager.StopMenuMusic();
			SoundManager.gameMusicVolume = 0.5f;
			SoundManager.StartGameMusic();
			SoundManager.GameMusic_EnableHPFilter(true);
			Assert.True(game.isPlaying && game.volume == 0.5f && !menu.isPlaying);
			Assert.True(game.GetComponent<AudioHighPassFilter>().enabled);
			Assert.True(Saw("sound: stop MenuMusic") && Saw("sound: play GameMusic"));

			SoundManager.SetMusicClip(Scenes.Clip("tune"));
			Assert.False(game.isPlaying);
			SoundManager.ToggleEnableMusic();
			SoundManager.StartGameMusic();
			SoundManager.StartMenuMusic();
			Assert.False(SoundManager.IsMusicEnabled() || game.isPlaying || menu.isPlaying);
			SoundManager.ToggleEnableMusic();
			SoundManager.StartGameMusic();
			Assert.True(Saw("sound: play tune"));
		}

		[Fact]
		public void TheSameClipWaitsTheMinimumTime()
		{
			AudioClip boom = Scenes.Clip("boom");
			Assert.NotNull(SoundManager.PlayOneShot(boom));
			Assert.Null(SoundManager.PlayOneShot(boom));
			Assert.NotNull(SoundManager.PlayOneShot(Scenes.Clip("bang")));
			Engine.Run(0.15f);
			Assert.NotNull(SoundManager.PlayOneShot(boom));
		}

		[Fact]
		public void EffectsTurnedOffInTheMainMenuStayOffAndSilenceButtons()
		{
			Do("tap MainMenu/SFXButton");
			Engine.Reset();
			output.Clear();
			Load(Scenes.firstScene);
			Assert.False(SoundManager.IsSFXEnabled());
			Assert.True(Player.Find("MainMenu/SFXButton/NoSmoking").activeSelf);
			Assert.Null(SoundManager.PlayOneShot(Scenes.Clip("boom")));
			Do("tap MainMenu/HelpButton");
			Assert.True(Saw("scene: HelpMenuScene"));
			Assert.False(Saw("sound:"));
		}
	}
}

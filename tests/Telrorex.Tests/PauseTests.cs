// The round's pause menu (UiPauseMenu), opened with the round's menu button or the back key: the round stops,
// its volume sliders set the sound, Continue (or the back key again) resumes and Quit retires to the home.
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class PauseTests
	{
		static GameObject Menu() { return UiPauseMenu.Instance.m_menuRoot; }

		// Paused: the menu shows, the timer and the pieces stand still; false when the round runs.
		static bool Paused()
		{
			float timer = UiGameTimer.Timer;
			// Throws when no piece is touchable, so it needs a running round.
			var piece = PuzzleRiver.GetTouchablePieceList().First();
			float y = piece.transform.position.y;
			Game.RunUntil(() => false, 10);
			// If either the timer or the piece moved during the run, the round counts as running.
			bool still = UiGameTimer.Timer == timer && piece.transform.position.y == y;
			// The pause flag and the menu must agree with what was seen.
			Assert.Equal(still, PauseManager.isPaused);
			Assert.Equal(still, Menu().activeSelf);
			return still;
		}

		[Fact]
		public void TheMenuButtonPausesTheRoundAndContinueResumesIt()
		{
			Round.Start();
			Assert.False(Paused());
			HomeUi.Tap(Object.FindObjectOfType<UiPauseMenuButton>().gameObject);
			Assert.True(Paused());

			HomeUi.Tap(Menu().transform, "Normal/Continue");
			// Resuming may take a while after the tap; up to 300 is allowed.
			Assert.True(Game.RunUntil(() => !PauseManager.isPaused, 300));
			Assert.False(Paused());
			Assert.True(PuzzleCursor.isControllable);
		}

		[Fact]
		public void TheBackKeyPausesTheRoundAndResumesIt()
		{
			Round.Start();
			HomeUi.Back(1);
			Assert.True(Paused());
			HomeUi.Back(1);
			Assert.True(Game.RunUntil(() => !PauseManager.isPaused, 300));
			Assert.False(Paused());
		}

		[Fact]
		public void ThePauseMenusSlidersSetTheVolumes()
		{
			Round.Start();
			HomeUi.Back(1);
			Menu().transform.Find("Normal/Bgm").GetComponent<UISlider>().value = 0.3f;
			Menu().transform.Find("Normal/Se").GetComponent<UISlider>().value = 0.6f;
			Assert.Equal(0.3f, SoundManagerBase.GetKindVolume(Framework.sound.eKind.BGM), 3);
			Assert.Equal(0.6f, SoundManagerBase.GetKindVolume(Framework.sound.eKind.SE), 3);
			Assert.Equal("3", HomeUi.Text(Menu().transform, "Normal/Bgm/Label"));
			// The SE volume is saved at once, before the menu closes.
			Assert.Equal(0.6f, PlayerPrefs.GetFloat(SoundManagerBase.KEY_VOLUME_SE), 3);
			HomeUi.Back(1);
			Assert.True(Game.RunUntil(() => !PauseManager.isPaused, 300));
		}

		// Quit leaves the round for the home without a result: no GameClear.
		[Fact]
		public void QuitRetiresFromTheRoundToTheHome()
		{
			Round.Start();
			HomeUi.Tap(Object.FindObjectOfType<UiPauseMenuButton>().gameObject);
			HomeUi.Tap(Menu().transform, "Normal/Quit");
			Assert.True(Game.RunUntil(() => SceneManager.IsCurrentScene("home") && Game.AtHome(), 3000), "the home did not come back");
			Assert.False(PauseManager.isPaused);
			Assert.Equal(0, HomeUi.Calls("game/GameClear"));
		}
	}
}

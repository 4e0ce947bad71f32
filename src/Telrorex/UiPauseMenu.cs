/*
 * Pause menu: opening pauses the game, closes an open curtain and plays the window's "in"
 * animation. Closing plays "out", and LateUpdate polls until the animator reaches an "invisible"
 * state. A coroutine then reopens the curtain, waits for it and unpauses. The mode selects the
 * sub-panel (Event has its own) and the quit label key. Escape and the application going to the
 * background can also open it.
 */
using UnityEngine;
using System;
using System.Collections;
using Framework;


namespace Telrorex
{
#region Tkool

	/// <summary>
	/// ポーズメニュー
	/// </summary>
	public class UiPauseMenu : SingletonBase<UiPauseMenu>
	{
		/// <summary>
		/// The int value of a mode indexes m_quitButtonLocalizationKeyArray, so the array needs one
		/// key per mode in this order.
		/// </summary>
		public enum eMode
		{
			Puzzle,
			Player,
			Tutorial,
			Event,
		}

		public enum eState
		{
			Close,
			Open,
		}

		public GameObject m_menuRoot;
		public Animator m_windowAnimator;
		public UIWidget m_windowWidget;
		public UISprite m_spriteBg;
		[ArrayEnumLabel(typeof(eMode))]
		[Space(8f)]
		public string[] m_quitButtonLocalizationKeyArray;
		[Space(8f)]
		public UiPauseMenuSubNormal m_menuSubNormal;
		public UiPauseMenuSubNormal m_menuSubEvent;

		bool m_isEnabled;

		/// <summary>
		/// Holds the close poll set by close(). It is cleared when the window becomes invisible or
		/// the menu reopens.
		/// </summary>
		Action m_onLateUpdate;
		eMode m_mode;
		UiPauseMenuSubNormal m_menuSub;
		eState m_state;
		/// <summary>
		/// Records whether this menu closed the curtain on opening, so closing reopens only a
		/// curtain it closed.
		/// </summary>
		bool m_openCurtain;
		bool m_isCurtainControlOff;
		public static bool isEnabled { get { return Instance.m_isEnabled; } set { Instance.m_isEnabled = value; } }
		public static bool isCurtainControlOff { get { return Instance.m_isCurtainControlOff; } set { Instance.m_isCurtainControlOff = value; } }

		protected override void OnSingletonAwake()
		{
			m_state = eState.Close;

			m_spriteBg.enabled = false;
			m_menuRoot.SetActive(false);
		}

		protected override void OnSingletonDestroy()
		{
			if (m_state == eState.Open)
			{
				SeManagerBase.StopPausedSE();
			}
		}

		void Start()
		{
			set_mode(m_mode);
		}

		void Update()
		{
			if (m_isEnabled && Input.GetKeyDown(KeyCode.Escape))
			{
				// Opens or closes only when PauseManager agrees with the menu state, so a pause
				// from elsewhere is not toggled.
				if (m_state == eState.Close && !PauseManager.isPaused)
				{
					OnClickOpenButton();
				}
				else if (m_state == eState.Open && PauseManager.isPaused)
				{
					OnClickContinueButton();
				}
			}
		}

		void LateUpdate()
		{
			if(m_onLateUpdate != null)
			{
				m_onLateUpdate();
			}
		}

		void OnApplicationPause(bool in_pauseStatus)
		{
			if (in_pauseStatus && m_isEnabled && m_state == eState.Close && !PauseManager.isPaused)
			{
				OnClickOpenButton();
			}
		}

		/// <summary>
		/// 画面モードを変える
		/// </summary>
		public static void SetMode(eMode in_mode)
		{
			Instance.set_mode(in_mode);
		}

		/// <summary>
		/// メニュー強制クローズ
		/// </summary>
		public static void ForceClose()
		{
			Instance.force_close();
		}

		/// <summary>
		/// ボタン連打防止
		/// </summary>
		public void ClickGuard()
		{
			set_click_guard(true);
		}

		/// <summary>
		/// ポーズメニュー表示ボタン
		/// </summary>
		public void OnClickOpenButton()
		{
			if(m_isEnabled)
			{
				// Disables the pause button's collider; routine_close clears this bit again.
				UiPauseMenuButton.SetColliderDisable(UiPauseMenuButton.eColliderEnabledMask.PauseMenu, true);

				if (!m_isCurtainControlOff)
				{
					if (curtain_is_open)
					{
						curtain_close();
						m_openCurtain = true;
					}
					else
					{
						m_openCurtain = false;
					}
				}

				open();
			}
		}

		/// <summary>
		/// ゲーム終了ボタン
		/// </summary>
		public void OnClickQuitButton()
		{
			if (m_mode != eMode.Tutorial)
			{
				// Notifies the puzzle sequence, the player sequence and the tutorial manager in
				// turn; in tutorial mode quit does nothing.
				PuzzleSequence.OnClickMenuQuitButton();
				FairytalePlayerSequence.OnClickMenuQuitButton();
				PuzzleTutorialManager.SkipReq();
			}
		}

		/// <summary>
		/// ゲームに戻るボタン
		/// </summary>
		public void OnClickContinueButton()
		{
			close();
		}

		/// <summary>
		/// BGM音量を変更
		/// </summary>
		public void OnUpdateVolumeBGM()
		{
			set_volume(
				Framework.sound.eKind.BGM,
				m_menuSub.m_volumeLabelBGM,
				() =>
				{
					CriBgmManager<sound.eBGM_ID>.Play(sound.eBGM_ID.volume_slider, 1f, 0f);
				}
			);
		}

		/// <summary>
		/// SE音量を変更
		/// </summary>
		public void OnUpdateVolumeSE()
		{
			set_volume(
				Framework.sound.eKind.SE,
				m_menuSub.m_volumeLabelSE,
				() =>
				{
					Util.PlayConfigSE(UiConfig.eSE.Select);
				}
			);
		}

		void set_mode(eMode in_mode)
		{
			m_mode = in_mode;

			if(m_mode == eMode.Event)
			{
				m_menuSub = m_menuSubEvent;
				m_menuSubNormal.gameObject.SetActive(false);
				m_menuSubEvent.gameObject.SetActive(true);
			}
			else
			{
				m_menuSub = m_menuSubNormal;
				m_menuSubNormal.gameObject.SetActive(true);
				m_menuSubEvent.gameObject.SetActive(false);
			}

			// The quit label comes from the key at the mode's index.
			m_menuSub.m_quitButtonLabel.text = LocalizationManager.Get(m_quitButtonLocalizationKeyArray[(int)in_mode]);

			if (m_mode == eMode.Tutorial)
			{
				m_menuSub.m_quitButton.isEnabled = false;
			}

			m_menuSub.m_volumeSliderBGM.value = SoundManagerBase.GetKindVolume(Framework.sound.eKind.BGM);
			m_menuSub.m_volumeSliderSE.value = SoundManagerBase.GetKindVolume(Framework.sound.eKind.SE);
		}

		/// <summary>
		/// Clicking disables the colliders directly. open() releases the guard, so every opening
		/// starts with live controls, and the tutorial quit button stays off.
		/// </summary>
		void set_click_guard(bool in_onoff)
		{
			if (in_onoff)
			{
				if (m_mode != eMode.Tutorial)
				{
					m_menuSub.m_quitButton.GetComponent<Collider>().enabled = false;
				}
				m_menuSub.m_cotinueButton.GetComponent<Collider>().enabled = false;
                m_menuSub.m_volumeSliderBGM.GetComponentInChildren<Collider>().enabled = false;
                m_menuSub.m_volumeSliderSE.GetComponentInChildren<Collider>().enabled = false;
            }
			else
			{
				if (m_mode != eMode.Tutorial)
				{
					m_menuSub.m_quitButton.isEnabled = true;
				}
				m_menuSub.m_cotinueButton.isEnabled = true;
                m_menuSub.m_volumeSliderBGM.GetComponentInChildren<Collider>().enabled = true;
                m_menuSub.m_volumeSliderSE.GetComponentInChildren<Collider>().enabled = true;
            }
		}

		void open()
		{
			if(m_state == eState.Close)
			{
				pause();

				m_state = eState.Open;

				m_spriteBg.enabled = true;
				m_menuRoot.SetActive(true);
				// The window starts transparent so nothing shows before the "in" animation drives
				// it.
				m_windowWidget.alpha = 0.0f;
				m_windowAnimator.SetTrigger("in");

				set_click_guard(false);

				// Drops any pending close poll from an earlier close.
				m_onLateUpdate = null;

				m_menuSub.OnOpen();
			}
		}

		public void close()
		{
			if(m_state == eState.Open)
			{
				m_state = eState.Close;

				m_spriteBg.enabled = false;
				m_windowAnimator.SetTrigger("out");

				// The game stays paused during the "out" animation. The poll stops if the menu was
				// reopened; otherwise it waits for the "invisible" tag, hides the root and starts
				// routine_close.
				m_onLateUpdate = () =>
				{
					if(m_state == eState.Open)
					{
						m_onLateUpdate = null;
					}
					else if(m_windowAnimator.GetCurrentAnimatorStateInfo(0).IsTag("invisible"))
					{
						m_menuRoot.SetActive(false);

						m_onLateUpdate = null;

						StartCoroutine(routine_close());
					}
				};
			}
		}

		IEnumerator routine_close()
		{
			if (m_openCurtain && !m_isCurtainControlOff)
			{
				curtain_open();
			
				if (PuzzleCurtain.Instance != null)
				{
					// Unpausing waits until the puzzle curtain is fully open; a title curtain is
					// not waited for.
					while (!PuzzleCurtain.isOpenAll)
					{
						yield return null;
					}
				}
			}

			unpause();

			UiPauseMenuButton.SetColliderDisable(UiPauseMenuButton.eColliderEnabledMask.PauseMenu, false);

			if (PuzzleCursor.Instance != null && !PuzzleCursor.isFakeControl)
			{
				PuzzleCursor.ForceEndAction();
			}
		}

		/// <summary>
		/// Unpauses and opens the curtain at once, then starts the normal close, whose
		/// routine_close still runs after the animation.
		/// </summary>
		void force_close()
		{
			if (m_state == eState.Open)
			{
				unpause();

				if (m_openCurtain && !m_isCurtainControlOff)
				{
					curtain_open();
				}

				close();
			}
		}

		void curtain_open()
		{
			// A title curtain takes precedence over a puzzle curtain, here and in curtain_close
			// and curtain_is_open.
			if(TitleCurtain.Instance != null)
			{
				TitleCurtain.Open();
			}
			else if (PuzzleCurtain.Instance != null)
			{
				PuzzleCurtain.Open();
			}
		}

		void curtain_close()
		{
			if (TitleCurtain.Instance != null)
			{
				TitleCurtain.Close();
			}
			else if (PuzzleCurtain.Instance != null)
			{
				PuzzleCurtain.Close();
			}
		}

		bool curtain_is_open
		{
			get
			{
				if (TitleCurtain.Instance != null)
				{
					return TitleCurtain.isOpen;
				}

				if(PuzzleCurtain.Instance != null)
				{
					return PuzzleCurtain.isOpen;
				}

				// With no curtain, false is returned, so opening will not later reopen one.
				return false;
			}
		}

		/// <summary>
		/// UIProgressBar.current is the slider raising the change. Volume is applied and saved only
		/// while the menu is open; otherwise only the label changes. The label shows the step
		/// index: with 11 steps, a value of 0.5 gives "5". The preview sound plays only when that
		/// number changes.
		/// </summary>
		void set_volume(Framework.sound.eKind in_soundKind, UILabel in_label, Action in_onChangeValue)
		{
			var progressBar = UIProgressBar.current;
			if (progressBar != null)
			{
				string pre = in_label.text;
				if (m_state == eState.Open)
				{
					SoundManagerBase.SetKindVolume(in_soundKind, progressBar.value);
					SoundManagerBase.SaveKindVolume(in_soundKind, progressBar.value);
				}
				int newValue = (int)(progressBar.value * (progressBar.numberOfSteps - 1));
				string str = newValue.ToString();
				in_label.text = str;

				if (m_state == eState.Open && in_onChangeValue != null && String.Compare(pre, str) != 0)
				{
					in_onChangeValue();
				}
			}
		}

		void pause()
		{
			Util.Pause();
			if (PuzzleCutScene.Instance != null)
			{
				PuzzleCutScene.Pause();
			}
			UiSwipeSign.SetHideMask(UiSwipeSign.eHideMask.Pause, true);
		}

		void unpause()
		{
			Util.Unpause();
			if (PuzzleCutScene.Instance != null)
			{
				PuzzleCutScene.Resume();
			}
			if (PuzzleRiver.Instance != null)
			{
				// Resets the river's swipe paging once play resumes.
				PuzzleRiver.ResetSwipePaging();
			}
			UiSwipeSign.SetHideMask(UiSwipeSign.eHideMask.Pause, false);
		}

	}

#endregion
}

/*
 * Story progress window whose shared part loads a total time and a progress time, writes a
 * remaining-seconds or achievement message, and animates a progress bar with a cursor. On prepare
 * the bar is drawn at zero. Once prepared, a coroutine waits, then fills the bar at m_gaugeSpeed
 * until it reaches the progress time or the left mouse button is held. At that point it jumps to
 * the final value and starts the cursor animator. isAnimationFinished turns true only after that
 * coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System;
using Telrorex;
using Telrorex.Network;
using Framework;



namespace Telrorex
{
	public class UiStoryProgress : UiWindow
	{
		[Header("- UiStoryProgress")]
		public UiStoryProgressParts m_uiStoryProgressParts;

		bool m_isAnimationFinished;

		public bool isAnimationFinished { get { return m_isAnimationFinished; } }

		protected override void UiAwake()
		{
			base.UiAwake();

			m_uiStoryProgressParts.Initialize();
		}

		protected override void onStartPreparing()
		{
			m_uiStoryProgressParts.LoadParameter(true);
			// Loading here is synchronous, so selfPrepared is set straight after it.
			selfPrepared = true;
		}

		protected override void onPrepared()
		{
			StartCoroutine(gauge_animation());
		}

		public void SetProgressParam(float in_totalTime, float in_progressTime)
		{
			m_uiStoryProgressParts.SetProgressParam(in_totalTime, in_progressTime);
		}

		IEnumerator gauge_animation()
		{
			// ユーザーに意図してホールドしてもらいたいので、
			// 前半の数十フレームはマウスのホールド無効
			yield return new WaitForSeconds(0.5f);

			yield return StartCoroutine(m_uiStoryProgressParts.RoutineGaugeAnimation());

			m_isAnimationFinished = true;
		}
	} // class UiStoryProgress



	////////////////////////////////////////////////////////////////////////////////



	[Serializable]
	public class UiStoryProgressParts
	{
		public UIProgressBar	m_progressBar;

		[Space(8)]
		public Transform m_cursorTransform;
		public Transform m_cursorPos000;
		public Transform m_cursorPos100;
		public Animator m_cursorAnimator;

		[Space(8)]
		public UISprite m_faceIconSprite;

		[Space(8)]
		public UILabel	m_messageLabel;

		public UILabel	m_explanationLabel;	// 画面下部の説明

		[Space(8)]
		public float m_gaugeSpeed;

		bool	m_isProgressTimeInitialized = false;
		float	m_totalTime;
		float	m_progressTime;

		public void Initialize()
		{
			if (m_cursorAnimator != null) {
				// Speed 0 holds the cursor animation still until the bar has finished filling.
				m_cursorAnimator.speed = 0f;
			}
		}

		// 決まっているなら
		public void SetProgressParam(float in_totalTime, float in_progressTime)
		{
			m_totalTime = in_totalTime;
			m_progressTime = in_progressTime;
			m_isProgressTimeInitialized = true;
		}
		
		// 決まっていないなら
		public void LoadParameter(bool in_isAnimation)
		{
			// 決まっているならロードしない
			if (m_isProgressTimeInitialized == false) {
				PuzzleCutScene.CalcProgressParam(out m_totalTime, out m_progressTime);
			}

			// 画面下部の説明テキスト
			set_text(m_explanationLabel, string.Format(LocalizationManager.Get("PUZZLE_PROGRESS_REVUE_EXPLANATION"), RuleDefinition.act.GetScoreRatio(PuzzleCutScene.eAct.Revue)));

			// 顔画像
			CommonContainer.SetSpriteName(m_faceIconSprite, CommonContainer.GetSpriteId(PorthosComm.currentCharaId));

			// ゲージ
			set_progress(m_totalTime, m_progressTime);

			if (in_isAnimation) {
				// set_progress has just drawn the final value; with animation the bar and cursor
				// are put back to zero, while the message stays in its final form.
				set_progress_bar_and_cursor(0f);
			}
		}

		/// <summary>
		/// The bar advances a simulated progress time rather than a ratio, by m_gaugeSpeed per unit
		/// of Util.deltaTime, and the ratio is then taken against the total.
		/// </summary>
		public IEnumerator RoutineGaugeAnimation()
		{
			var start_time = Time.realtimeSinceStartup;
			var end_time = start_time + 0.5f;


			// A button held during this further half second skips straight to the final state.
			while (Time.realtimeSinceStartup < end_time) {
				if (Input.GetMouseButton(0)) {
					set_progress_bar_and_cursor_finish();
					yield break;
				}

				yield return null;
			}




			var current_progress_time = 0f;

			// When m_progressTime is 0 or less this loop never runs, so the bar stays at zero and
			// the cursor animator stays paused.
			while (current_progress_time < m_progressTime) {
				var delta_speed = m_gaugeSpeed * Util.deltaTime;
				current_progress_time += delta_speed;

				// Reaching the target or holding the button ends with the exact final value drawn,
				// never an overshoot.
				if (current_progress_time >= m_progressTime || Input.GetMouseButton(0)) {
					set_progress_bar_and_cursor_finish();
					break;
				}

				set_progress_bar_and_cursor(m_totalTime, current_progress_time);
				yield return null;
			}
		}

		void set_progress(float in_totalTime, float in_progressTime)
		{
			set_progress_bar_and_cursor(in_totalTime, in_progressTime);

			// ノルマ達成しているか
			if (in_progressTime >= in_totalTime) {
				m_messageLabel.text = LocalizationManager.Get("PUZZLE_PROGRESS_REVUE_ACHIEVEMENT");
			}
			else {
				var tmp_str = LocalizationManager.Get("PUZZLE_PROGRESS_ANOTHER_SECONDS_FORMAT");
				// Rounded up, so a total of 30 with progress 27.2 shows 3 seconds.
				var tmp_seconds = Mathf.CeilToInt(in_totalTime - in_progressTime);
				set_text(m_messageLabel, string.Format(tmp_str, tmp_seconds > 0 ? tmp_seconds : 1));
			}
		}

		void set_progress_bar_and_cursor(float in_totalTime, float in_progressTime)
		{
			if (in_progressTime >= in_totalTime) {
				set_progress_bar_and_cursor(1f);
			}
			else {
				float tmp_ratio;

				if (in_totalTime > 0f) {
					// Below the target the ratio is capped at 0.99, so the bar never looks full
					// until the norm is met; 29.9 of 30 shows 0.99. A total of 0 or less with
					// progress under it shows empty.
					tmp_ratio = Mathf.Clamp(in_progressTime / in_totalTime, 0f, 0.99f);
				}
				else {
					tmp_ratio = 0f;
				}

				set_progress_bar_and_cursor(tmp_ratio);
			}
		}

		void set_progress_bar_and_cursor(float in_ratio)
		{
			m_progressBar.value = in_ratio;

			var tmp_pos = m_cursorTransform.position;
			// Only x moves, linearly between the 0% and 100% markers; y and z keep their current
			// values.
			tmp_pos.x = Mathf.Lerp(m_cursorPos000.transform.position.x, m_cursorPos100.position.x, in_ratio);
			m_cursorTransform.position = tmp_pos;
		}

		void set_progress_bar_and_cursor_finish()
		{
			set_progress_bar_and_cursor(m_totalTime, m_progressTime);

			if (m_cursorAnimator != null) {
				m_cursorAnimator.speed = 1f;
			}
		}

		static void set_text(UILabel in_label, string in_str)
		{
			// ラベルの色をPremultiplyAlphaMaterialで黒くしてしまうから、一旦白くしてから設定する
			var tmp_color = in_label.color;

			in_label.color = Color.white;
			// The label's former color is carried inside the text as an NGUI color code, so it
			// still shows over the white base.
			in_label.text = NGUIText.EncodeColor(in_str, tmp_color);
		}
	}
}

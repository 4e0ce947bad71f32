/*
 * Fills the curtain-call dialog with the weekly high score, the expected current score, the held
 * diamonds and a time-extension offer, and can hold its buttons disabled for a while. UiAwake
 * initializes the story-progress parts and onStartPreparing loads their parameters before the
 * dialog is marked prepared. UiStart then writes the labels. If isButtonActiveWait was set to true
 * before UiStart ran, every button is disabled and a coroutine enables them again after
 * m_buttonActiveDelay seconds, using Framework.CoroutineUtil.WaitForRealSeconds.
 */
using UnityEngine;
using System.Collections;

namespace Telrorex
{
	public class DialogCurtainCall : UiDialog
    {
		[Header( "- DialogCurtainCall")]
	    public UILabel m_weeklyHighScoreLabel;
	    public UILabel m_currentScoreLabel;
		[Space(8)]
		public UILabel m_havingDiaLabel;
		[Space(8)]
		public UILabel m_timeExtensionLabel;
		public Color   m_timeExtensionColor;
		public UILabel m_timeExtensionDiaLabel;

        [Space(8)]
        public float m_buttonActiveDelay;
        public UIButton[] m_buttonArray;

        [Space(8)]
        public UiStoryProgressParts m_uiStoryProgressParts;

        private bool m_isButtonActiveWait = false;
        /// <summary>
        /// Write-only switch that is read only in UiStart, so setting it after UiStart has run has
        /// no effect.
        /// </summary>
        public bool isButtonActiveWait { set { m_isButtonActiveWait = value; } }

        protected override void UiAwake()
        {
            base.UiAwake();
            m_uiStoryProgressParts.Initialize();
        }

        protected override void onStartPreparing()
        {
            m_uiStoryProgressParts.LoadParameter(false);
            selfPrepared = true;    // 事前準備完了
        }

        protected override void UiStart()
        {
			Telrorex.Network.GameExtension game_extension = PorthosComm.networkData.gameExtension;
			m_weeklyHighScoreLabel.text = game_extension.weekly_high_score.ToString( "#,0" );
			m_currentScoreLabel.text    = UiScore.ExpectationValue.ToString( "#,0" );
			
			// ／「カレント・パズル」内／ （ ゲームスタート→リザルト→カーテンコール の道中）での
			// 所持ダイヤ増減はサーバサイドでは確定せず、リザルト終了時にクライアントからサーバに送信される
			// －－－－－
			// 通信エラーの場合の文字列が 所持ダイヤ：${has_cp}000 になってしまうので ToString( "#,0" ) を使用しない
			m_havingDiaLabel.text       = string.Format( "{0:#,0}", PorthosComm.networkData.userData.cp );
			
			// The label's inspector color is read before the label is reset to white, so the
			// captured color reaches the text only through the encoded color code and the label's
			// own tint stays neutral.
			Color curtn_call_color      = m_timeExtensionLabel.color;
			      m_timeExtensionLabel.color = Color.white;
			      m_timeExtensionLabel.text  = string.Format(
							Framework.LocalizationManager.Get("PUZZLE_CURTAINCALL_TIME_EXTENSION"),
							NGUIText.EncodeColor(curtn_call_color),         // 文字列はカーテンコールカラー
							NGUIText.EncodeColor(m_timeExtensionColor),     // 数値は独自色
							RuleDefinition.curtainCall.m_span
			);
			// Formatted with plain "{0}", so no thousands separator is added: an extension cost of
			// 1500 shows as "1500".
			m_timeExtensionDiaLabel.text= string.Format( "{0}", game_extension.extension_cp );
			
			// Buttons are disabled here only when the wait was requested; otherwise they keep
			// whatever state they already had.
			if(m_isButtonActiveWait)
			{
				System.Array.ForEach(m_buttonArray, (UIButton b) => {
					b.isEnabled = false;
				});

                StartCoroutine(routine_button_active());
            }
        }

        /// <summary>
        /// Enables every entry of m_buttonArray after the configured delay; it is started only from
        /// UiStart.
        /// </summary>
        private IEnumerator routine_button_active()
        {
            yield return StartCoroutine(Framework.CoroutineUtil.WaitForRealSeconds(m_buttonActiveDelay));
			
            System.Array.ForEach(m_buttonArray, (UIButton b) => {
                b.isEnabled = true;
            });
        }
    }
}

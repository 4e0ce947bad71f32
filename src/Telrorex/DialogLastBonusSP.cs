/*
 * Shows a special last-bonus breakdown of three rows (TimePlus, Magnet, Pinball), counting each
 * row up from zero and feeding the running sum into the game score. SetScore stores a row's
 * multiplier text and its target score, and the count-up reads those targets on every frame. Once
 * onPrepared fires, routine_count_up waits one second, starts a counting sound and advances all
 * rows by the same amount per frame until each has reached its target, then stops the sound and
 * enables OK a quarter second later. Holding the primary mouse button jumps every row to its
 * target at once. The sound is also stopped when the dialog is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Telrorex
{
	public class DialogLastBonusSP : UiDialog
    {
        [Header("- DialogLastBonusSP")]
        public UIButton   m_buttonOK;
        /// <summary>
        /// Indexed by (int)eColumn, so the array needs one entry per enum value in enum order; a
        /// shorter array makes SetScore throw.
        /// </summary>
        [ArrayEnumLabel(typeof(eColumn))]
        public row_t[]    m_rowArray;
        [Space(8)]
        public UILabel    m_labelTotalScore;
        [Space(8)]
        public float      m_addSpeed;

        /// <summary>
        /// Handle of the sound currently playing, or null when none is playing.
        /// </summary>
        private Framework.sound.HandleOfSE  m_handleOfSE = null;

        protected override void UiAwake()
        {
            base.UiAwake();
            foreach(row_t row in m_rowArray) {
                row.m_labelScore.text = "0";
            }
            m_labelTotalScore.text = "0";
            // OK stays disabled until routine_count_up has finished counting.
            m_buttonOK.isEnabled   = false;
        }

        protected override void onPrepared()
        {
            StartCoroutine(routine_count_up());
        }

        protected override void UiOnDestroy()
        {
            se_stop();
        }

        public enum eColumn {
            TimePlus,
            Magnet,
            Pinball,
        }
        /// <summary>
        /// Only stores the target; the displayed score is left alone and routine_count_up picks the
        /// new value up on its next frame.
        /// </summary>
        public void SetScore(eColumn in_column, int in_mul, float in_score)
        {
            row_t row = m_rowArray[(int)in_column];
            row.m_labelNumberOfPiece.text = string.Format(Framework.LocalizationManager.Get("PUZZLE_LASTBONUS_SP_MUL_FORMAT"), in_mul);
            row.m_score = in_score;
        }

		private IEnumerator routine_count_up()
        {
            yield return new WaitForSeconds(1f);

            // The score is captured once, so every frame sets UiScore to this base plus the
            // displayed total instead of adding increments: base 1000 with rows showing 200, 50
            // and 0 gives UiScore.Set(1250).
            ulong score = UiScore.Value;

            se_play( Telrorex.sound.eSE_ID.puzzle_bonus_piece_count );
            while(true) {
                bool is_skip   = Input.GetMouseButton(0);
                bool finished  = true;
                // The same per-frame step is applied to every row, so rows with smaller targets
                // finish first while the others keep counting.
                float add      = m_addSpeed * Util.deltaTime;
                float disp_total_score = 0;
                foreach(row_t row in m_rowArray) {
                    // Skipping copies the target and leaves finished true, so the loop ends on
                    // this same frame.
                    if (is_skip == true) { row.m_dispScore = row.m_score; }
                    else {
                        row.m_dispScore += add;
                        if (row.m_dispScore < row.m_score) {
                            finished = false;
                        }
                        else {
                            // Clamps overshoot: target 100, shown 95, step 10 gives 105, which is
                            // set back to 100.
                            row.m_dispScore = row.m_score;
                        }
                    }
                    row.m_labelScore.text  = string.Format("{0:#,0}", row.m_dispScore);
                    disp_total_score      += row.m_dispScore;
                }
                m_labelTotalScore.text = string.Format("{0:#,0}", disp_total_score);
                // The cast drops the fraction, so a displayed total of 249.7 adds 249.
                UiScore.Set(score + (ulong)disp_total_score);
                if (finished == true) { break; }
                yield return null;
            }
            se_stop();

            yield return new WaitForSeconds(0.25f);
            m_buttonOK.isEnabled = true;
        }

        [Serializable]
        public class row_t {
            public UILabel m_labelNumberOfPiece;
            public UILabel m_labelScore;
            /// <summary>
            /// Not serialized, so both values start at 0 on each load rather than coming from
            /// inspector data.
            /// </summary>
            [System.NonSerialized] public float m_score;
            [System.NonSerialized] public float m_dispScore;
            //--------------------------------------------------
            public row_t() { }
        }

		#region - SE -------------------------------------------------
        private void se_play(Telrorex.sound.eSE_ID in_seId)
        {
            // Stopping first means at most one sound handle is held at a time.
            se_stop();
            m_handleOfSE = Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(in_seId);
        }

        private void se_stop()
        {
            if (m_handleOfSE != null) {
                m_handleOfSE.Stop(false);
                m_handleOfSE = null;
            }
        }
		#endregion---------------------------------------------------

    }
}

/*
 * Runs a roulette bonus: an effect flies from the skill gauge to the wheel, the wheel spins and
 * slows to rest inside a slot whose score equals a chosen value, and that score is then counted
 * into the game score before OK is enabled. Initialize must run before onPrepared starts
 * routine_rotate, because it fills the slot labels from a score list, picks one slot at random
 * among those holding in_score, aims at a random point inside that slot and sets the spin distance
 * and slow-down length. The coroutine counts m_rotateTimer down toward zero, and the wheel's angle
 * is always m_targetRotZ plus the remaining timer. search_current_score_range finds the slot
 * straddling 90 degrees, and each change of that slot plays a tick sound.
 */
using UnityEngine;
using System.Collections;	// yield return を使う関係上
using System;

namespace Telrorex
{
	public class DialogLastBonusSkill : UiDialog
    {
        [Header("- DialogLastBonusSkill")]
        public UILabel    m_labelTalk;
        public UIButton   m_buttonOK;
        [Space(8)]
        public Transform  m_rouletteRoot;
        /// <summary>
        /// Degrees per second by which the remaining spin shrinks at full speed.
        /// </summary>
        public float      m_rotateSpeed;
        [Space(8)]
        public GameObject m_objGetScore;
        public UILabel    m_labelGetScore;
        public float      m_scoreAddSpeed;
        [Space(8)]
        public score_range_t[] m_scoreRangeArray;

        /// <summary>
        /// Final Z angle of the wheel; at that angle the chosen point sits at 90 degrees.
        /// </summary>
        private float m_targetRotZ;
        private int   m_targetScore;
        /// <summary>
        /// Remaining spin in degrees, added on top of the target angle.
        /// </summary>
        private float m_rotateTimer;
        /// <summary>
        /// Remaining spin, in degrees, below which the wheel starts slowing down.
        /// </summary>
        private float m_slowDownTime;

        protected override void UiAwake()
        {
            base.UiAwake();
            m_buttonOK.isEnabled = false;
            m_objGetScore.SetActive(false);
            m_labelTalk.text     = Framework.LocalizationManager.Get("PUZZLE_LASTBONUS_SKL_TALK_BEFORE");
        }

        protected override void onPrepared()
        {
            StartCoroutine(routine_rotate());
        }

        [Serializable]
        public class score_range_t {
            /// <summary>
            /// Index into the score list passed to Initialize.
            /// </summary>
            public int m_scoreIndex;
            public UILabel m_label;
            public int m_score;
            /// <summary>
            /// The two anchors mark the slot edges; the slot counts as selected when anchor0's Z
            /// angle is below 90 and anchor1's is above 90.
            /// </summary>
            public Transform m_anchor0;
            public Transform m_anchor1;
            //--------------------------------------------------
            public score_range_t() { }
        }

        public void Initialize(System.Collections.Generic.List<int> in_scoreList, int in_score)
        {
            // 表示を作る
            foreach(score_range_t range in m_scoreRangeArray) {
                // in_scoreList needs an entry at every m_scoreIndex, or the indexer throws.
                range.m_score    = in_scoreList[range.m_scoreIndex];
                range.m_label.text = string.Format("{0:#,0}", range.m_score);
            }

            // 当たりの範囲を抽選
            score_range_t current = null;
            // Several slots can carry the same score; one of the matching slots is picked at
            // random.
            score_range_t[] hit_ranges = Array.FindAll(m_scoreRangeArray, (score_range_t sr) => {
                return sr.m_score == in_score;
            });
            current = Util.SimpleRandomItem(hit_ranges);

            set_rotation(0f);   // 表示始まりを真上の0にしないと始点 ＝ 終点が真上の0になる場合ができてしまう

            // Anchor rotations are read with the wheel at 0, and the 0.2 to 0.8 blend keeps the
            // resting point away from the slot's edges.
            Quaternion rot   = Quaternion.Lerp(current.m_anchor0.transform.rotation, current.m_anchor1.rotation, UnityEngine.Random.Range(0.2f, 0.8f));
            // With the wheel at 0 the chosen point lies at angle z, so turning the wheel by 90 - z
            // brings it to 90: a point at 30 gives a target of 60.
            m_targetRotZ     = 90.0f - rot.eulerAngles.z;
            m_targetScore    = current.m_score;
            
            // Five to six full turns of spin, between 1800 and 2160 degrees.
            m_rotateTimer    = 360.0f * (5.0f + UnityEngine.Random.value);
            // Slowing covers the last 720 to 900 degrees of the spin.
            m_slowDownTime   = 360.0f * 2.0f + UnityEngine.Random.Range(0.0f, 180.0f);
            m_labelGetScore.text = string.Format("{0:#,0}", m_targetScore);

            // Starting at target plus the whole spin means the wheel lands exactly on the target
            // when the timer reaches 0.
            set_rotation(m_targetRotZ + m_rotateTimer);
        }
		
		private IEnumerator routine_rotate()
        {
            yield return new WaitForSeconds(1f);

            // エフェクトの飛来
            GameObject efc_move_obj     = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.EfcLastBonus, Framework.PoolManager.ePOOL_TYPE.OBJECT, Framework.UiManager.ePanel.MiddleHigh);
            EfcMove    efc_move         = efc_move_obj.GetComponent<EfcMove>();
            Vector3 start_pos           = Framework.SingletonBase<UiSkillGauge>.Instance.m_efcGoalTransform.position;
            Vector3 goal_pos            = m_rouletteRoot.transform.position;
            // The two control points sit a third and two thirds of the way along the straight line
            // but take the goal's x.
            Vector3 ctrl_pos_1          = Vector3.Lerp( start_pos , goal_pos , 0.3333f ); 
            Vector3 ctrl_pos_2          = Vector3.Lerp( start_pos , goal_pos , 0.6666f );
            ctrl_pos_1.x = goal_pos.x;
            ctrl_pos_2.x = goal_pos.x;

            efc_move.Initialize( start_pos , ctrl_pos_1 , ctrl_pos_2 , goal_pos );

            Framework.SingletonBase<UiSkillGauge>.Instance.SetLastBonusState();

            Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play( Telrorex.sound.eSE_ID.puzzle_light_to_roulette );
            
            yield return null;
            while(efc_move.currentRatio < 1.0f)
            {
                yield return null;
            }

            GameObject efc_goal_obj     = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.EfcLastBonusHit, Framework.PoolManager.ePOOL_TYPE.OBJECT, Framework.UiManager.ePanel.MiddleHigh);
            efc_goal_obj.transform.position = transform.position;

            // 最初の取得ポジションを判定
            score_range_t current_score_range = search_current_score_range();

            // クルクル
            while(m_rotateTimer > 0.0f) {
                bool is_break = false;
                float rotate_speed = m_rotateSpeed;
                // Holding the primary mouse button zeroes the timer, so this iteration snaps the
                // wheel straight to the target before breaking.
                if (Input.GetMouseButton(0) == true) {
                    m_rotateTimer = 0.0f;
                    is_break = true;
                }
                else if (m_rotateTimer < m_slowDownTime) {
                    // Speed falls linearly with the remaining spin: with a slow-down length of 800
                    // and 400 left, the wheel runs at half speed. Below 1 degree per second the
                    // loop stops, leaving a small remainder: with a speed of 720 and a length of
                    // 800, less than about 1.1 degrees is left.
                    rotate_speed *= (m_rotateTimer / m_slowDownTime);
                    if (rotate_speed < 1.0f) { is_break = true; }
                }

                // 最後回転前の取得ポジションを保存
                score_range_t old_score_range = current_score_range;
                // クルクル
                set_rotation(m_targetRotZ + m_rotateTimer);

                // 最新の取得ポジションを判定
                current_score_range = search_current_score_range();
                // 取得点数が切り替わる瞬間は
                if (old_score_range != current_score_range) {
                    // 切り替わりSEを再生
                    Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.puzzle_roulette);
                }

                if (is_break == true) { break; }
                m_rotateTimer -= rotate_speed * Util.deltaTime;
                yield return null;
            }

            yield return new WaitForSeconds(0.25f);
            m_labelTalk.text = Framework.LocalizationManager.Get("PUZZLE_LASTBONUS_SKL_TALK_AFTER");
            m_objGetScore.SetActive(true);
            Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.puzzle_bonus_get);

            // The base is captured once; the last step sets the exact target so the truncating
            // cast cannot leave the score short.
            ulong score      = UiScore.Value;
            float add_score  = 0f;
            while(add_score < m_targetScore)
            {
                add_score += m_scoreAddSpeed * Util.deltaTime;
                if (add_score >= m_targetScore) {
                    UiScore.Set(score + (ulong)m_targetScore);
                    break;
                }
                UiScore.Set(score + (ulong)add_score);
                yield return null;
            }
            m_buttonOK.isEnabled = true;
        }

        private void set_rotation(float in_rotZ)
        {
            m_rouletteRoot.transform.rotation = Quaternion.Euler(0.0f, 0.0f, in_rotZ);
        }

        private score_range_t search_current_score_range()
        {
            foreach(score_range_t sr in m_scoreRangeArray) {
                // eulerAngles.z is always in the range 0 to 360, so the comparison with 90 works
                // without wrapping.
                float w0 = sr.m_anchor0.transform.rotation.eulerAngles.z;
                float w1 = sr.m_anchor1.transform.rotation.eulerAngles.z;
                if (w0 < 90f && w1 > 90f) { return sr; }
            }
            // Falls back to the first slot when none straddles 90, for example when the pointer
            // sits exactly on an edge; the array must not be empty.
            return m_scoreRangeArray[0];
        }
    }
}

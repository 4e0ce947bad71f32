/*
 * Tracks the combo count and animates the displayed number toward it. increment and add raise the
 * count, cancel any pending reset, record the maximum combo and may add a room-impact score bonus.
 * On a first miss, reset_delay picks a grace time from a rule table and plays the miss animation;
 * a second miss during that grace resets at once. Update counts the grace down only while the
 * cursor is controllable and steps the NumberActivator one unit per interval toward the count.
 * When the count is zero it clears the digits only after the animator reaches an "invisible"
 * tagged state. The static members forward to the singleton instance.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiCombo : Framework.SingletonBase<UiCombo>
    {
        public NumberActivator m_activator;
        /// <summary>
        /// Seconds between single display steps upward; m_decInterval is the same for steps
        /// downward.
        /// </summary>
        public float m_incInterval;
        public float m_decInterval;
        [Space(8)]
        public Animator m_animator;
        [Space(8)]
        public Transform m_tutorialArrowTarget;

        private bool m_isActive  = false;
        private int m_count      = 0;
        private float m_countTimer   = 0f;
        /// <summary>
        /// A positive value means a miss is pending, and the combo resets when it runs out.
        /// </summary>
        private float m_resetDelayTimer = 0f;

        /// <summary>
        /// Combo steps accumulated toward the room-impact bonus threshold; the remainder carries
        /// over between bonuses.
        /// </summary>
        private int m_countForRoomImpact = 0;

        private static readonly string c_triggerComboMissReq = "comboMissReq";

        public static int    Count { get { return Framework.SingletonBase<UiCombo>.Instance.count; } }
        private int    count { get { return m_count; } }
        
        private void Start()
        {
            // Setting the activator to 0 hides the display until the first combo.
            m_count = m_activator.Count = 0;
        }

        private void Update()
        {
            if (Framework.PauseManager.isPaused == true) { return; }

            // The grace period runs only while the cursor is controllable, so the combo survives
            // phases without player control.
            if ((PuzzleCursor.isControllable == true) && (m_resetDelayTimer > 0f)) {
                m_resetDelayTimer -= Util.deltaTime;
                if (m_resetDelayTimer <= 0f) {
                    m_count = 0;
                    m_resetDelayTimer = 0f;
                }
            }

            if (m_count > 0) {
                if (m_isActive == false) {
                    // 「非アクティブからアニメーション開始」の時
                    m_activator.Count      = 0;
                    m_animator.SetBool("active", true);
                    m_animator.ResetTrigger(c_triggerComboMissReq);
                    m_isActive             = true;
                }
                if (m_count != m_activator.Count) {
                    m_countTimer -= Util.deltaTime;
                    if (m_countTimer <= 0f) {
                        if (m_count > m_activator.Count) {
                            m_animator.SetTrigger("comboUpReq");
                            // The do-while catches up several steps when a frame outlasts the
                            // interval: with a 0.05 interval and a timer at -0.12, the timer goes
                            // to -0.07, -0.02 and then 0.03, so three steps happen in one frame.
                            do {
                                m_activator.Count++;
                                m_countTimer += m_incInterval;
                            } while((m_countTimer < 0f) && (m_count != m_activator.Count));
                        }
                        else {
                            do {
                                m_activator.Count--;
                                m_countTimer += m_decInterval;
                            } while((m_countTimer < 0f) && (m_count != m_activator.Count));
                        }
                        // The timer is zeroed at the target so the next change starts stepping on
                        // the very next frame.
                        if (m_count == m_activator.Count) { m_countTimer = 0f; }
                    }
                }
            }
            else {
                if (m_isActive == true) {
                    // 「アクティブからアニメーション終了」の時
                    m_animator.SetBool("active", false);
                    m_isActive = false;
                }
                if (m_activator.Count > 0) {
                    // The digits are cleared only once the fade-out state is reached, so the
                    // number does not vanish mid-animation.
                    if (m_animator.GetCurrentAnimatorStateInfo(0).IsTag("invisible") == true) {
                        m_activator.Count = 0;
                    }
                }
            }
        }

        public static void Reset()
        {
            Framework.SingletonBase<UiCombo>.Instance.reset();
        }

        public static void ResetDelay()
        {
            Framework.SingletonBase<UiCombo>.Instance.reset_delay();
        }

        public static void Increment()
        {
            Framework.SingletonBase<UiCombo>.Instance.increment();
        }

        public static void Add(int in_number)
        {
            Framework.SingletonBase<UiCombo>.Instance.add(in_number);
        }

        private void reset()
        {
            m_count           = 0;
            m_resetDelayTimer = 0f;

            m_countForRoomImpact = 0;
        }

        private void reset_delay()
        {
            // A second miss while the grace timer is still running resets the combo at once.
            if (m_resetDelayTimer > 0f) {
                reset();
            }
            else {
                RuleDefinition.basic_t.combo_reset_delay_t[] defsArray =
                    RuleDefinition.basic.m_comboResetDelayArray;
                if ((defsArray != null)
                &&  (defsArray.Length > 0)) {
                    RuleDefinition.basic_t.combo_reset_delay_t delay = defsArray[defsArray.Length - 1];
                    // Takes the first entry whose count is at least the current combo, falling
                    // back to the last entry: with entries {10: 1s, 30: 2s}, a combo of 15 gets 2s
                    // and a combo of 50 also gets 2s.
                    foreach (RuleDefinition.basic_t.combo_reset_delay_t def in defsArray) {
                        if (def.m_count - m_count >= 0) {
                            delay = def;
                            break;
                        }
                    }
                    m_resetDelayTimer = delay.m_time;
                    m_animator.SetTrigger(c_triggerComboMissReq);
                }
                else {
                    // Without a rule table the combo resets immediately instead of waiting.
                    reset();
                }
            }
        }

        private void increment()
        {
            m_count                ++;
            m_countForRoomImpact   ++;
            // Any gain cancels a pending reset.
            m_resetDelayTimer      = 0f;
            update_add_common();
        }

        private void add(int in_number)
        {
            m_count                += in_number;
            m_countForRoomImpact   += in_number;
            m_resetDelayTimer       = 0f;
            update_add_common();
        }

        private void update_add_common()
        {
            // The maximum combo is recorded only while play data is being recorded.
            if (PuzzleStatics.PlayData.isRecord == true) {
                PuzzleStatics.playData.m_maxCombo = Mathf.Max(m_count, PuzzleStatics.playData.m_maxCombo);
            }

            int effectPieceCount = PorthosComm.networkData.gameStartData.GetRoomImpactParam(
                Telrorex.RoomDef.eItemParamType.ComboScoreUp);
            // A parameter of zero or less turns the bonus off.
            if (effectPieceCount > 0)
            {
                if (m_countForRoomImpact >= effectPieceCount)
                {
                    // Integer percent of the current score, truncated: a score of 10000 at 5
                    // percent adds 500. Only one bonus is granted per call, so a threshold of 10
                    // with a counter of 25 pays once and leaves 15 for the next call.
                    ulong addScore = UiScore.Value * RuleDefinition.roomSpImpact.addScoreByCombo_RatioPercent / 100;
                    UiScore.Add(addScore);
                    m_countForRoomImpact -= effectPieceCount;
                }
            }
        }
    }
}

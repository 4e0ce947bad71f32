/*
 * Flute note that lives for m_lifeTime seconds after Initialize. It drifts along its direction at
 * a speed that pulses with a sine timer, sways sideways, and erases touchable pieces swept between
 * its previous and new positions. isActive reports whether life time remains, and
 * Skill072_Flute_AnimEvent polls it to know when to finish. The first erase after Initialize adds
 * one combo.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;


namespace Telrorex
{
    public class Skill072_Note : MonoBehaviour
    {
        public Transform m_eraseCenter;
        public Transform m_eraseRadiusAnchor;

        [Space(8)]
        public float m_lifeTime;


        public bool isActive
        {
            get { return (m_activeTimer > 0f); }
        }


        private float m_activeTimer;
        private bool m_isAddCombo;
        /// <summary>
        /// m_basePosition is the unswayed path point; the sway is added on top each frame, so it
        /// never builds up.
        /// </summary>
        private Vector3 m_basePosition;
        private Vector3 m_moveSpeed;
        private Vector3 m_baseSideRange;
        private float m_flucTimer;

        

        private void Awake()
        {
        }


        private void Start()
        {
        }


        private void Update()
        {
            if (!SingletonBase<PuzzleRiver>.Exists) { return; }

            if (PauseManager.isPaused)
            { return; }

            // Once expired, the note stops moving and erasing but stays where it is.
            if (m_activeTimer <= 0f)
            { return; }


            m_activeTimer -= Util.deltaTime;


            Vector2 old_pos = transform.position;


            // 移動.
            {
                SkillData.EraseByFluteNotesAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseByFluteNotesAllLevelParam;

                m_flucTimer += all_level_param.m_flucSpeed * Util.deltaTime;

                // Speed factor between 0.5 and 1.0: a sine of -1 gives 0.5, 0 gives 0.75, and 1
                // gives 1.0.
                float time_scale = (Mathf.Sin(m_flucTimer) + 1f) * 0.5f * 0.5f + 0.5f;

                Vector3 to_pos = m_moveSpeed * Util.deltaTime * time_scale;
                m_basePosition += to_pos;

                // The sideways offset swings between plus and minus m_baseSideRange around the
                // base path.
                transform.position = m_basePosition + m_baseSideRange * Mathf.Sin(m_flucTimer);
            }


            // 消去.
            {
                float eraseRadius = Vector3.Distance(m_eraseCenter.transform.position, m_eraseRadiusAnchor.transform.position);

                // The sweep runs from the position before this frame's move, so fast notes do not
                // skip pieces between frames.
                List<PuzzlePiece> eraseList = PuzzleRiver.GetTouchablePieceList(old_pos, transform.position, eraseRadius);

                if (eraseList.Count > 0)
                {
                    float score_ratio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count);

                    PuzzlePiece.EraseOnSuccessBySkill(eraseList, score_ratio, PuzzlePiece.eScoreDispType.Individual, 0, true);

                    if (!m_isAddCombo)
                    {
                        UiCombo.Increment();
                        m_isAddCombo = true;
                    }
                }
            }


        }


        private void OnDestroy()
        {
        }


        public void Initialize(float in_direction)
        {
            m_activeTimer = m_lifeTime;


            SkillData.EraseByFluteNotesAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseByFluteNotesAllLevelParam;


            m_isAddCombo = false;
            m_basePosition = transform.position;

            // 移動変数初期化.
            Quaternion rotation = Quaternion.Euler(0f, 0f, in_direction);
            // Direction 0 moves up; direction 90 with speed 3 gives (-3, 0, 0), and the sway axis
            // is the rotated right vector.
            m_moveSpeed = rotation * Vector3.up * all_level_param.m_speed;
            m_baseSideRange = rotation * Vector3.right * all_level_param.m_sideRange;

            // A random start phase keeps notes from the same wave from swaying in step.
            m_flucTimer = UnityEngine.Random.Range(0f, all_level_param.m_flucFirstValueMax);
        }


    }
}

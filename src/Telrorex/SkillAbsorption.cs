/*
 * Each frame pulls touchable pieces within the level radius toward this object and erases those
 * that end inside the erase radius. Once the level span runs out, it requests self-destruction,
 * stops erasing, and fades the pull to zero over m_destroySpan. Begin must run first to set the
 * timers and squared radius from the current level params. m_isDestroyReq and m_destroyTimer link
 * the erase, timer and fade steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;


namespace Telrorex
{
    public class SkillAbsorption : MonoBehaviour
    {
        private SelfDestruction m_selfDestruction;

        private bool m_isDestroyReq;
        private float m_destroyTimer;
        private float m_impactTimer;

        private float m_destroySpan;
        private float m_eraseRadiusSq;


        private void Awake()
        {
            m_selfDestruction = GetComponent<SelfDestruction>();
        }


        private void Start()
        {
        }


        private void Update()
        {
            SkillData.AbsorptionParam levelParam = PuzzleSkill.currentLevelParam.m_absorptionParam;


            Vector2 position = transform.position;
            List<PuzzlePiece> eraseList = new List<PuzzlePiece>();


            IEnumerable<PuzzlePiece> targetList = PuzzleRiver.GetTouchablePieceList(position, levelParam.m_radius);

            foreach (PuzzlePiece piece in targetList)
            {
                Vector2 piece_pos = piece.transform.position;

                Vector2 dist = position - piece_pos;
                float mag = dist.magnitude;

                float speed = Util.deltaTime * levelParam.m_speed;
                // The step is capped so pieces stop at the center. During the fade it is scaled by
                // the time left; for example, span 0.5 with 0.25 remaining halves it.
                speed = Mathf.Min(mag, speed);
                if (m_isDestroyReq)
                {
                    speed *= (m_destroyTimer / m_destroySpan);
                }

                Vector2 next_pos = piece_pos + dist.normalized * Mathf.Min(mag, speed);
                piece.transform.position = next_pos;

                if (!m_isDestroyReq)
                {
                    // Squared distances are compared with the precomputed squared erase radius, so
                    // a radius of 0.3 becomes 0.09.
                    if (Vector2.SqrMagnitude(position - next_pos) < m_eraseRadiusSq)
                    {
                        eraseList.Add(piece);
                    }
                }
            }

            if (eraseList.Count > 0)
            {
                PuzzlePiece.EraseOnSuccessBySkill(eraseList, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count),
                                      PuzzlePiece.eScoreDispType.Individual, 0, true);

                // The combo rises by one per frame that erases anything, whatever the count.
                UiCombo.Increment();
            }


            // 指定時間で廃棄リクエスト.
            if (m_impactTimer > 0f)
            {
                // The timer only counts while positive, so the destroy request fires once.
                m_impactTimer -= Util.deltaTime;

                if (m_impactTimer <= 0f)
                {
                    m_selfDestruction.DestroyReq();
                    m_isDestroyReq = true;
                }
            }

            // 吸着力を下げる.
            if (m_isDestroyReq)
            {
                m_destroyTimer -= Util.deltaTime;
                // The clamp keeps the fade factor from turning negative, which would push pieces
                // away from the center.
                if (m_destroyTimer < 0f)
                { m_destroyTimer = 0f; }
            }


        }


        private void OnDestroy()
        {
        }


        public void Begin()
        {
            SkillData.AbsorptionParam levelParam = PuzzleSkill.currentLevelParam.m_absorptionParam;


            m_impactTimer = PuzzleSkill.currentLevelParam.m_span;

            // The full span is kept as the divisor for the fade, and the timer counts down from
            // it.
            m_destroySpan = m_destroyTimer = levelParam.m_destroySpan;
            m_eraseRadiusSq = levelParam.m_eraseRadius * levelParam.m_eraseRadius;

            m_isDestroyReq = false;
        }



    }
}

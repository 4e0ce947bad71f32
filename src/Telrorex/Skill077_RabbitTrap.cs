/*
 * Trap driven by animation events. Between RabbitTrapBegin and RabbitTrapEnd, each frame it
 * collects touchable pieces lying on a collider in mask 1 << 17 and stops their flow and touch. It
 * then pulls them toward m_centerTransform, pushes overlapping captured pieces apart, and erases
 * those still on the collider that have nearly stopped. The Update order matters, because move
 * records the old positions that collision and erase then use. RabbitTrapEnd restores the flags of
 * pieces still held and empties the list, while RabbitTrapInitialize only clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Framework;


namespace Telrorex
{
    public class Skill077_RabbitTrap_AnimEvent : MonoBehaviour
    {
        public Transform m_centerTransform;


        private List<PuzzlePiece> m_targetPieceList = new List<PuzzlePiece>();
        private bool m_isActive;



        private void Awake()
        {
        }


        private void Start()
        {
        }


        private void Update()
        {
            if (SingletonBase<PuzzleRiver>.Instance == null) { return; }
            if (!m_isActive) { return; }


            collect();
            move();
            collision();
            erase();
        }


        private void OnDestroy()
        {
        }


        public void RabbitTrapInitialize()
        {
            m_isActive = false;
            m_targetPieceList.Clear();
        }


        public void RabbitTrapBegin()
        {
            m_isActive = true;
        }


        public void RabbitTrapEnd()
        {
            m_isActive = false;

            m_targetPieceList.ForEach(p => { p.isNotFlow = false; p.isIgnoreTouch = false; });

            m_targetPieceList.Clear();
        }


        private void collect()
        {
            IEnumerable<PuzzlePiece> targetList = PuzzleRiver.GetTouchablePieceList();

            foreach (PuzzlePiece piece in targetList)
            {
                Collider2D col = Physics2D.OverlapPoint(piece.transform.position, 1 << 17);
                if (col != null)
                {
                    piece.isNotFlow = true;
                    piece.isIgnoreTouch = true;
                    m_targetPieceList.Add(piece);
                }
            }
        }


        private void move()
        {
            SkillData.RabbitTrapAllLevelparam all_level_param = PuzzleSkill.currentAllLevelParam.m_rabbitTrapAllLevelparam;


            Vector2 center_pos = m_centerTransform.position;

            foreach (PuzzlePiece piece in m_targetPieceList)
            {
                // The pre-move position is stored here, and it is the basis for both the swept
                // collision test and the stop test in erase.
                piece.UpdateOldPosition();

                Vector2 self_pos = piece.transform.position;


                Vector2 dist = center_pos - self_pos;
                float mag = dist.magnitude;

                // The step is capped at the remaining distance so a piece lands on the center
                // instead of overshooting. For example, speed 5 and deltaTime 0.02 allow 0.1, but
                // a piece 0.06 away moves 0.06.
                float speed = 1f * all_level_param.m_absorptionSpeed * Util.deltaTime;
                speed = Mathf.Min(mag, speed);

                Vector2 next_pos = self_pos + dist.normalized * speed;
                piece.transform.position = next_pos;
            }
        }


        private void collision()
        {
            float minPieceSpace = SingletonBase<PuzzleRiver>.Instance.m_minPieceSpace;

            for (int mainIdx = 0; mainIdx < m_targetPieceList.Count; mainIdx++)
            {
                PuzzlePiece mainPiece = m_targetPieceList[mainIdx];
                // Radii are padded by m_minPieceSpace so captured pieces keep a gap.
                float mainRadius = mainPiece.radius + minPieceSpace;

                // Starting after mainIdx tests each pair once.
                for (int checkIdx = mainIdx + 1; checkIdx < m_targetPieceList.Count; checkIdx++)
                {
                    PuzzlePiece checkPiece = m_targetPieceList[checkIdx];
                    float checkRadius = checkPiece.radius + minPieceSpace;

                    if (Util.JudgeCollision(mainPiece.oldPosition, mainPiece.transform.position, mainRadius,
                                            checkPiece.oldPosition, checkPiece.transform.position, checkRadius))
                    {
                        // 衝突回避.

                        Vector3 distance = (mainPiece.transform.position - checkPiece.transform.position);
                        float mag = distance.magnitude;
                        // Two pieces at exactly the same point give a zero direction, so they are
                        // not pushed apart.
                        distance = distance.normalized;

                        float radiusAmount = mainRadius + checkRadius;
                        // Padded radii 0.3 and 0.2 with centers 0.4 apart overlap by 0.1. The
                        // first piece moves 0.06 and the second 0.04, each in proportion to its
                        // own padded radius.
                        float distAmount = radiusAmount - mag;
                        if (distAmount > 0f)
                        {
                            Vector3 distAvoid = distAmount * distance;
                            mainPiece.transform.position += mainRadius / radiusAmount * distAvoid;
                            checkPiece.transform.position -= checkRadius / radiusAmount * distAvoid;
                        }
                    }
                }
            }
        }


        private void erase()
        {
            SkillData.RabbitTrapAllLevelparam all_level_param = PuzzleSkill.currentAllLevelParam.m_rabbitTrapAllLevelparam;


            List<PuzzlePiece> erase_list = new List<PuzzlePiece>();

            // Squared threshold per frame. For example, 1 with deltaTime 0.02 allows 0.02 units of
            // movement, or 0.0004 squared.
            float stop_threshold = all_level_param.m_stopThreshold * Util.deltaTime;
            stop_threshold *= stop_threshold;


            m_targetPieceList.ForEach(p =>
                {
                    // A piece that has left the collider is not erased even if it has stopped.
                    if (Physics2D.OverlapPoint(p.transform.position, 1 << 17) != null)
                    {
                        if ((p.oldPosition - p.transform.position).sqrMagnitude < stop_threshold)
                        {
                            erase_list.Add(p);
                        }
                    }
                }
            );


            // Erased pieces leave the list so RabbitTrapEnd does not restore flags on them.
            erase_list.ForEach(p => { m_targetPieceList.Remove(p); });


            int eraseCnt = erase_list.Count;


            if (eraseCnt > 0)
            {
                PuzzlePiece.EraseOnSuccessBySkill(erase_list, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count),
                                      PuzzlePiece.eScoreDispType.Individual, 0, true);

                // The combo rises by the number erased this frame, not by one.
                UiCombo.Add(eraseCnt);
            }
        }
    }
}

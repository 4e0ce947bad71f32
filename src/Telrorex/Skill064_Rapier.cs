/*
 * Erases river pieces that overlap any collider on layer mask 1 << 17, but only between EraseBegin
 * and EraseEnd. Callers switch on one collider object at a time with SetActiveCollider. In each
 * unpaused LateUpdate inside that window, every touchable piece is tested. Hits are erased with a
 * combo-based score ratio, and the combo rises at most once per window. Initialize and EraseEnd
 * close the window and hide all colliders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Telrorex.sound;


namespace Telrorex
{
    public class Skill064_Rapier : MonoBehaviour
    {

        public GameObject[] m_colliderObjArray;

        private bool m_isActive;
        private bool m_isAddCombo;


        private void Awake()
        {
        }


        private void Start()
        {
        }


        private void Update()
        {
        }


        private void LateUpdate()
        {
            if (!SingletonBase<PuzzleRiver>.Exists) { return; }

            if (PauseManager.isPaused)
            { return; }

            if (!m_isActive) { return; }


            List<PuzzlePiece> eraseList = new List<PuzzlePiece>();
            IEnumerable<PuzzlePiece> targetList = PuzzleRiver.GetTouchablePieceList();
            foreach (PuzzlePiece piece in targetList)
            {
                // A piece counts as hit when a circle of its own radius at its position overlaps
                // any collider in the mask.
                Collider2D col = Physics2D.OverlapCircle(piece.transform.position, piece.radius, 1 << 17);
                if (col != null)
                {
                    eraseList.Add(piece);
                }
            }

            if (eraseList.Count > 0)
            {
                // The ratio is computed from the combo count before this window's single
                // increment.
                float score_ratio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count);
                PuzzlePiece.EraseOnSuccessBySkill(eraseList, score_ratio, PuzzlePiece.eScoreDispType.Individual, 0, true);

                // m_isAddCombo is reset only by Initialize and EraseBegin, so one swing adds one
                // combo however many frames it erases.
                if (!m_isAddCombo)
                {
                    UiCombo.Increment();
                    m_isAddCombo = true;
                }
            }
        }


        private void OnDestroy()
        {
        }


        public void Initialize()
        {
            m_isActive = false;
            m_isAddCombo = false;

            Array.ForEach<GameObject>(m_colliderObjArray, obj => { obj.SetActive(false); });
        }


        public void EraseBegin()
        {
            m_isActive = true;
            m_isAddCombo = false;

            Array.ForEach<GameObject>(m_colliderObjArray, obj => { obj.SetActive(false); });

            CriSeManager<eSE_ID>.Play(eSE_ID.skill_064);
        }



        public void SetActiveCollider(int in_idx)
        {
            for (int i = 0; i < m_colliderObjArray.Length; i++)
            {
                // Exactly one collider is on when in_idx is in range; an out-of-range index turns
                // all of them off.
                m_colliderObjArray[i].SetActive(i == in_idx);
            }
        }


        public void EraseEnd()
        {
            m_isActive = false;
            Array.ForEach<GameObject>(m_colliderObjArray, obj => { obj.SetActive(false); });
        }


    }
}

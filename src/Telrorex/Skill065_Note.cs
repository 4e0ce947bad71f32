/*
 * Moves a note in a straight line at the velocity given to Initialize. Each unpaused frame it
 * erases touchable pieces along the segment from its previous to its new position, within a
 * radius, keeping only pieces inside the move-limit area. The first erasing frame after each pool
 * pop adds one combo.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;


namespace Telrorex
{
    public class Skill065_Note : MonoBehaviour
    {
        public Transform m_eraseCenter;
        public Transform m_radiusAnchor;


        private bool m_isAddCombo;
        private Vector3 m_speed;
        private float m_activeTimer;


        private void Awake()
        {
        }


        /// <summary>
        /// Clearing the flag here lets each reuse of the pooled note add its one combo again.
        /// </summary>
        void OnPopFromPool()
        {
            m_isAddCombo = false;
        }


        private void Start()
        {
        }


        private void LateUpdate()
        {
            if (PauseManager.isPaused)
            { return; }

            if (!SingletonBase<PuzzleRiver>.Exists) { return; }


            Vector3 oldPos = transform.position;
            Vector3 newPos = oldPos;

            newPos += m_speed * Util.deltaTime;

            transform.position = newPos;

            
            // The erase radius is the world distance between two child transforms, so it follows
            // the object's scale.
            float eraseRadius = Vector3.Distance(m_eraseCenter.position, m_radiusAnchor.position);

            List<PuzzlePiece> eraseList = PuzzleRiver.GetTouchablePieceList(oldPos, newPos, eraseRadius);
            // Pieces outside the move-limit area are dropped (margin 0) before erasing.
            eraseList = eraseList.FindAll(p => UiPosition.MoveLimit.IsInside(p.transform.position, 0f));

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


        private void OnDestroy()
        {
        }


        public void Initialize(Vector3 in_startPosition, Vector3 in_speed)
        {
            // The position and speed are set while the object is inactive, so it becomes active
            // already at its start point.
            gameObject.SetActive(false);

            transform.position = in_startPosition;
            m_speed = in_speed;

            gameObject.SetActive(true);
        }
    }
}

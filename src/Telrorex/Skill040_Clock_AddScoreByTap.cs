/*
 * Runs a tap-driven skill on a touch board. Each accepted tap adds the level's tap score, scaled
 * during fever, and spawns a rising score object and a board effect. Taps are spaced at least
 * m_touchRepeatSpan apart. OnTouch writes m_score and m_scoreObjList, and OnUpdate reads them: it
 * counts the label up toward m_score, turns two clock hands from the skill's impact timer, and
 * moves score objects upward until they go inactive. OnPopFromPool resets the counters, the hands
 * and the list each time the object is reused.
 */
using Framework;
using Telrorex.sound;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Telrorex
{
    public class Skill040_Clock_AddScoreByTap : SkillTouchBoardBase
    {
        [Header("- Skill040_Clock_AddScoreByTap")]
        public Animator m_animator;

        [Space(8)]
        public UILabel m_scoreLabel;
        /// <summary>
        /// Count-up rate as a multiple of the tap score per second, so a tap score of 100 with a
        /// value of 2 raises the shown number by 200 a second.
        /// </summary>
        public float m_scoreAddSpeed;

        [Space(8)]
        public Transform m_longHandTransform;
        public Transform m_shortHandTransform;
        /// <summary>
        /// Over one span the short hand sweeps only a 30 degree arc (330 to 360) while the long
        /// hand makes a full turn.
        /// </summary>
        private const float c_shortHandAng_From = 330f;
        private const float c_shortHandAng_To = 360f;
        private const float c_longHandAng_From = 0f;
        private const float c_longHandAng_To = 360f;

        [Space(8)]
        public float m_touchRepeatSpan;

        /// <summary>
        /// Two corners of the rectangle inside which score objects appear.
        /// </summary>
        [Space(8)]
        public Transform m_scorePosLT;
        public Transform m_scorePosRB;
        public float m_scoreSpeed;



        /// <summary>
        /// m_score is the real total; m_dispScore is the shown value, which trails it and never
        /// exceeds it.
        /// </summary>
        private int m_score;
        private int m_dispScore;
        private float m_touchRepeatTimer;
        private List<GameObject> m_scoreObjList = new List<GameObject>();


        protected override void OnPopFromPool()
        {
            base.OnPopFromPool();


            // 初期化.

            m_score = 0;
            m_dispScore = 0;

            update_score_label();

            m_shortHandTransform.localRotation = Quaternion.Euler(0f, 0f, -c_shortHandAng_From);
            m_longHandTransform.localRotation = Quaternion.Euler(0f, 0f, -c_longHandAng_From);

            m_scoreObjList.Clear();
        }


        protected override void OnUpdate()
        {
            // The level parameters and the impact timer both come from PuzzleSkill, so nothing
            // updates while it is absent.
            if (!SingletonBase<PuzzleSkill>.Exists) { return; }


            SkillData.LevelParam levelParam = PuzzleSkill.currentLevelParam;


            // ===================================================
            // スコアの表示.
            // ===================================================

            if (m_dispScore < m_score)
            {
                SkillData.AddScoreByTapParam levelParam_addTap = levelParam.m_addScoreByTapParam;

                // Example: shown 900, target 1000, tap score 100, speed 3 and deltaTime 0.5 give
                // 1050, which the Min caps at 1000 so the label never overshoots.
                float next = m_dispScore;
                next += levelParam_addTap.m_score * m_scoreAddSpeed * Util.deltaTime;
                m_dispScore = Mathf.Min((int)next, m_score);

                update_score_label();
            }


            // ===================================================
            // 時計の表示.
            // ===================================================

            float t = 1f - PuzzleSkill.impactTimer / levelParam.m_span;

            // 短針.
            m_shortHandTransform.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Lerp(c_shortHandAng_From, c_shortHandAng_To, t));


            // 長針.
            m_longHandTransform.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Lerp(c_longHandAng_From, c_longHandAng_To, t));



            // ===================================================
            // 表示したスコアの移動と廃棄.
            // ===================================================

            if (m_touchRepeatTimer > 0f)
            { m_touchRepeatTimer -= Util.deltaTime; }

            // Score objects stay in the list until they become inactive, and only active ones
            // drift up by m_scoreSpeed units per second.
            if (m_scoreObjList.Count > 0)
            {
                // Removing items from m_scoreObjList inside its own foreach would throw, so
                // finished objects are gathered here and removed after the loop.
                List<GameObject> destList = new List<GameObject>();

                foreach (GameObject scoreObj in m_scoreObjList)
                {
                    if (Util.IsActive(scoreObj))
                    {
                        scoreObj.transform.position += new Vector3(0f, m_scoreSpeed * Util.deltaTime, 0f);
                    }
                    else
                    {
                        destList.Add(scoreObj);
                    }
                }

                // リストから廃棄.
                if (destList.Count > 0)
                {
                    destList.ForEach(go => { m_scoreObjList.Remove(go); });
                }
            }

        }


        protected override void OnTouch()
        {
            if (m_touchRepeatTimer <= 0f)
            {
                m_animator.SetTrigger("tapReq");
                CriSeManager<eSE_ID>.Play(eSE_ID.skill_040);


               // 盤面表示.
                GameObject boardObj = PuzzleSkill.efcPrefab.m_boardArray[1];
                PuzzleContainer.CreateByPool(boardObj, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);

                int score = PuzzleSkill.currentLevelParam.m_addScoreByTapParam.m_score;


                // スコア表示.
                GameObject scoreObj = null;
                // X and Y take separate random values, so the score can appear anywhere in the
                // rectangle between the two corners, at LT's depth.
                Vector3 pos = new Vector3(Mathf.Lerp(m_scorePosLT.transform.position.x, m_scorePosRB.transform.position.x, UnityEngine.Random.value),
                                          Mathf.Lerp(m_scorePosLT.transform.position.y, m_scorePosRB.transform.position.y, UnityEngine.Random.value),
                                          m_scorePosLT.transform.position.z);

                if (PuzzleFever.isFever)
                {
                    // フィーバー中比率.
                    score = Mathf.RoundToInt(score * RuleDefinition.fever.m_scoreRatio * 1000.0f) / 1000;

                    scoreObj = PieceScore.CreateFever(pos, score);
                }
                else
                {
                    scoreObj = PieceScore.CreateNormal(pos, score);
                }

                // The fever-scaled value is added here, so the label counts up to the same total
                // the score objects showed.
                m_score += score;

                // 右下のスコア.
                UiScore.Add((ulong)score);


                m_scoreObjList.Add(scoreObj);
                // The cooldown restarts only after an accepted tap.
                m_touchRepeatTimer = m_touchRepeatSpan;
            }
        }


        private void update_score_label()
        {
            // The format pads to nine digits with group separators, so 12345 shows as 000,012,345.
            m_scoreLabel.text = m_dispScore.ToString("000,000,000");
        }


    }
}

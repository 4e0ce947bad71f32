/*
 * Waits for a touch on one of two casket colliders. The chosen side sets the animator trigger that
 * Skill068_SelfDestruction fires on its destroy request, and the touch also ends the skill impact
 * early. On each pool pop a random side is preset as the trigger, so a side is still picked if no
 * touch arrives. The animation later calls OnSelectLeft or OnSelectRight, which spawn a ring of
 * special pieces at that casket. m_isActive gates touch checks and is cleared by a touch or by the
 * destruction callback.
 */
using Framework;
using System;
using UnityEngine;


namespace Telrorex
{
    public class Skill068_SelectCasket : MonoBehaviour
    {
        private Skill068_SelfDestruction m_selfDestrcution;
        private bool m_isActive;


        private const string c_selectLeftReq = "selectLeftReq";
        private const string c_selectRightReq = "selectRightReq";


        public Animator m_animator;
        public Collider2D m_leftCollider2D;
        public Collider2D m_rightCollider2D;


        private void Awake()
        {
            // 自身廃棄コンポーネント取得.
            m_selfDestrcution = GetComponent<Skill068_SelfDestruction>();
            // Once destruction starts, touch handling stops, so a late tap cannot change the
            // trigger.
            m_selfDestrcution.onDestruction = () => { m_isActive = false; };
        }


        private void OnPopFromPool()
        {
            // Default pick, roughly half left and half right.
            m_selfDestrcution.trigger = (UnityEngine.Random.value > 0.5f) ? c_selectLeftReq : c_selectRightReq;
            m_isActive = true;
        }


        private void Start()
        {
        }


        private void Update()
        {
            if (m_isActive)
            {
                Collider2D col = find_touch_collider();

                if (col != null)
                {
                    m_isActive = false;

                    // Any collider other than the left one, including other colliders in the mask,
                    // selects right.
                    m_selfDestrcution.trigger = (col == m_leftCollider2D) ? c_selectLeftReq : c_selectRightReq;

                    // 演出ストップ.
                    PuzzleSkill.ForceImpactFinish();
                }
            }
        }


        private void OnDestroy()
        {
        }


        public void OnSelectLeft()
        {
            create_special_piece(m_leftCollider2D.transform.position);
        }


        public void OnSelectRight()
        {
            create_special_piece(m_rightCollider2D.transform.position);
        }


        private Collider2D find_touch_collider()
        {
            Collider2D col = null;

            // Only the first touch that began this frame is tested; later touches are ignored even
            // if the first one misses.
            int touchCnt = Input.touchCount;
            for (int i = 0; i < touchCnt; ++i)
            {
                Touch touch = Input.touches[i];

                if (touch.phase == TouchPhase.Began)
                {
                    Vector2 touchPos = UICamera.mainCamera.ScreenToWorldPoint(touch.position);
                    col = Physics2D.OverlapPoint(touchPos, 1 << 17);

                    break;
                }
            }

            return col;
        }



        private void create_special_piece(Vector3 in_position)
        {
            SkillData.SelectCasketAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_selectCasketAllLevelParam;
            SkillData.SelectCasketParam each_level_param = PuzzleSkill.currentLevelParam.m_selectCasketParam;

            // One special kind is drawn at random and used for every piece in this call.
            PieceParam.eSpecialKindID special_kind_id = Util.SimpleRandomItem(all_level_param.m_specialKindIDArray);

            // Pieces are spread evenly 0.05 units from the casket. For example, 4 pieces sit 90
            // degrees apart; a count of 0 creates nothing.
            float interval_degree = 360f / each_level_param.m_specialPieceNum;
            for (int i = 0; i < each_level_param.m_specialPieceNum; ++i)
            {
                Vector3 offset = Quaternion.Euler(0f, 0f, interval_degree * i) * Vector3.right * 0.05f;
                PuzzleRiver.CreateSpecialPieceReqByAbility(special_kind_id, each_level_param.m_specialPieceLevel, in_position + offset, true);
            }
        }
    }
}

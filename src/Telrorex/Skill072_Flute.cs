/*
 * EraseBegin spawns one pooled flute note per direction in the all-level params at m_createPos and
 * initialises each with its direction. The coroutine then checks every frame until no note is
 * still showing, and then requests this object's destruction. A note stops counting once its slot
 * is null, it is no longer active in the pool, or its life timer has run out. The prefab is chosen
 * from the level's lifetime enum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Telrorex.sound;


namespace Telrorex
{
    public class Skill072_Flute_AnimEvent : MonoBehaviour
    {
        public SelfDestructionBase m_selfDestruction;
        public Transform m_createPos;


        private void Awake()
        {
        }


        private void Start()
        {
        }


        private void Update()
        {
        }


        private void OnDestroy()
        {
        }


        public void EraseBegin()
        {
            StartCoroutine(routine_create_note());
        }


        private IEnumerator routine_create_note()
        {
            SkillData.EraseByFluteNotesAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseByFluteNotesAllLevelParam;
            SkillData.EraseByFluteNotesParam each_level_param = PuzzleSkill.currentLevelParam.m_eraseByFluteNotesParam;

            // 生成ノート.
            GameObject note_prefab = PuzzleSkill.efcPrefab.GetPiecePrefab((int)each_level_param.m_lifeTime);

            // ノートの生成.
            List<GameObject> note_obj_list = new List<GameObject>();

            foreach (float direction in all_level_param.m_directionArray)
            {
                GameObject note_obj = PuzzleContainer.CreateByPool(note_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
                note_obj_list.Add(note_obj);

                // Position comes before Initialize because Skill072_Note.Initialize records
                // transform.position as its base position.
                note_obj.transform.position = m_createPos.transform.position;

                Skill072_Note skill = note_obj.GetComponent<Skill072_Note>();
                skill.Initialize(direction);
            }


            // 生成したノートの表示が消えるまで待機.
            while (true)
            {
                // Yielding first gives new notes at least one frame before they are checked.
                yield return null;

                for (int i = 0; i < note_obj_list.Count; ++i)
                {
                    GameObject note_obj = note_obj_list[i];

                    // A null slot belongs to a note already counted as finished.
                    if (note_obj != null)
                    {
                        if (PoolManager.IsActive(note_obj))
                        {
                            Skill072_Note skill_note = note_obj.GetComponent<Skill072_Note>();
                            if (!skill_note.isActive)
                            {
                                // Slots are set to null rather than removed, so indices stay valid
                                // during the loop.
                                note_obj_list[i] = null;
                            }
                        }
                        else
                        {
                            note_obj_list[i] = null;
                        }
                    }
                }

                // 表示中のノートが無くなったら抜ける.
                if (!note_obj_list.Exists(go => go != null))
                { break; }
            }

            // With an empty direction list nothing spawns, and this runs after one frame.
            m_selfDestruction.DestroyReq();
        }



    }
}

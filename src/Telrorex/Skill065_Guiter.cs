/*
 * BeginCreateNotes starts a coroutine, but only if PuzzleSkill exists. The coroutine fires
 * m_loopNum waves of notes. Each wave spawns one pooled note per angle in the all-level direction
 * list, gives it the shared speed, plays the sound and waits the interval. After the last wave it
 * asks m_selfDestruction to destroy this object. The note prefab is picked by the level's lifetime
 * enum.
 */
using System.Collections;
using UnityEngine;
using Framework;
using Telrorex.sound;


namespace Telrorex
{
    public class Skill065_Guiter : MonoBehaviour
    {
        public SelfDestructionBase m_selfDestruction;

        [Space(8)]
        [ArrayEnumLabel(typeof(SkillData.EraseByGuitarNotesParam.eLifeTime))]
        public GameObject[] m_notePrefabArray;

        [Space(8)]
        public Transform m_noteCreateTransform;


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


        public void BeginCreateNotes()
        {
            if (SingletonBase<PuzzleSkill>.Exists)
            {
                StartCoroutine(routine_create_notes());
            }
        }


        private IEnumerator routine_create_notes()
        {
            SkillData.EraseByGuitarNotesAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseByGuitarNotesAllLevelParam;
            SkillData.EraseByGuitarNotesParam each_level_param = PuzzleSkill.currentLevelParam.m_eraseByGuitarNotesParam;
            GameObject note_prefab = m_notePrefabArray[(int)each_level_param.m_lifeTime];


            int loop_num = each_level_param.m_loopNum;
            // A loop count of zero or less spawns nothing and goes straight to the destroy
            // request.
            while (loop_num > 0)
            {
                foreach (int angle in all_level_param.m_dirAngleArray)
                {
                    GameObject go = PuzzleContainer.CreateByPool(note_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);

                    Skill065_Note note = go.GetComponent<Skill065_Note>();
                    // The velocity is the up vector rotated by angle around Z, so angle 90 with
                    // speed 2 gives (-2, 0, 0).
                    note.Initialize(m_noteCreateTransform.position, Quaternion.Euler(0f, 0f, angle) * Vector3.up * all_level_param.m_speed);
                }

                CriSeManager<eSE_ID>.Play(eSE_ID.skill_065);

                --loop_num;
                // The wait also follows the last wave, so destruction is requested one interval
                // after the final notes appear.
                yield return new WaitForSeconds(all_level_param.m_interval);
            }


            m_selfDestruction.DestroyReq();
        }

    }
}

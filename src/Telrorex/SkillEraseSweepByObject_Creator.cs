/*
 * Spawns the current level's count of sweep objects one at a time, each parented to a transform
 * taken from m_randomPosition, with a random pause between spawns. CreateSweepObject starts this
 * only while PuzzleSkill.Instance exists. The count comes from the per-level parameters and the
 * pause range from the all-level parameters. Once every object is out, the coroutine waits until
 * no attach position has children, then sets the self-destruction timer to 0.5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex
{
	[RequireComponent(typeof(SelfDestructionBase))]
	public class SkillEraseSweepByObject_Creator : MonoBehaviour {

		public GameObject m_sweepObjPrefab;
		public Transform[] m_attachPositionArray;

		private SelfDestructionBase m_selfDestruction;
		private Util.no_reappearance_random_t<Transform> m_randomPosition = new Util.no_reappearance_random_t<Transform>();

		private void Awake()
		{
			m_selfDestruction = GetComponent<SelfDestructionBase>();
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

		public void CreateSweepObject()
		{
			if (PuzzleSkill.Instance != null)
			{
				StartCoroutine(routine_create_sweep_object());
			}
		}

		private System.Collections.IEnumerator routine_create_sweep_object()
		{
			m_randomPosition.initialize(m_attachPositionArray);

			List<GameObject> create_obj_list = new List<GameObject>();

			SkillData.EraseSweepByObjectAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseSweepByObjectAllLevelParam;
			SkillData.EraseSweepByObjectParam each_level_param = PuzzleSkill.currentLevelParam.m_eraseSweepByObjectParam;

			int count = each_level_param.m_num;
			float interval_min = all_level_param.m_intervalMin;
			float interval_max = all_level_param.m_intervalMax;

			while (count > 0)
			{
				// The local transform is reset so the object sits exactly on the chosen attach
				// point.
				GameObject go = PuzzleContainer.CreateByPool(m_sweepObjPrefab, PoolManager.ePOOL_TYPE.OBJECT, m_randomPosition.value);

				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;

				Skill027_Kaki skill_kaki = go.GetComponentInChildren<Skill027_Kaki>();
				if (skill_kaki != null)
				{
					if (go.transform.position.x > 0.0f)
					{
						skill_kaki.PlayRight();
					}
					else
					{
						skill_kaki.PlayLeft();
					}
				}

				create_obj_list.Add(go);

				count--;

				// Waits fall only between spawns, so m_num 3 gives two waits. An interval of zero
				// or less spawns the next object in the same frame.
				if (count > 0)
				{
					float interval = UnityEngine.Random.Range(interval_min, interval_max);

					if (interval > 0.0f)
					{
						yield return new WaitForSeconds(interval);
					}
				}
			}

			// Polled once per frame until the summed child count over all attach positions reaches
			// zero.
			while (true)
			{
				int total_child_count = 0;
				System.Array.ForEach(m_attachPositionArray, t => total_child_count += t.childCount);

				if (total_child_count <= 0)
				{
					break;
				}

				yield return null;
			}

			m_selfDestruction.timer = 0.5f;
		}
	}
}

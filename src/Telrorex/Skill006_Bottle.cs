/*
 * Handles taps on a bottle that throws out kompeito. JumpOutKompeitoReq only sets a flag. Update
 * starts the appear coroutine when that flag is set and no run is active, so requests made during
 * a run merge into a single later run. Each run spawns a prefab from the no-reappearance random
 * helper and adds a score at a random point between two corner transforms. It also counts taps
 * toward a time bonus. Update moves each spawned score object upward until it goes inactive, then
 * drops it from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	public class Skill006_Bottle : MonoBehaviour {

		public Animator m_animator;
		[Space(8)]
		public GameObject[] m_kompeitoPrefabArray;

		[Space(8)]
		//スコア移動先座標
		public Transform	m_scorePosLT;
		public Transform	m_scorePosRB;

		public float		m_scoreSpeed;

		bool	m_isRequested;
		Coroutine	m_coroutine;

		/// <summary>
		/// Taps left before the next time bonus. It is reloaded from m_tapCount on every pool pop
		/// and after each bonus.
		/// </summary>
		int m_addTimeDecCounter;

		Util.no_reappearance_random_t<GameObject> m_randomKompeitoPrefab = new Util.no_reappearance_random_t<GameObject> ();
		List<GameObject>	m_scoreObjList = new List<GameObject> ();

		void OnPopFromPool() {
			m_isRequested = false;
			m_coroutine = null;

			m_scoreObjList.Clear ();

			m_addTimeDecCounter = PuzzleSkill.currentAllLevelParam.m_jumpOutKompeitoAllLevelParam.m_tapCount;
		}

		void OnPushToPool()
		{
		}

		void Awake() {
			m_randomKompeitoPrefab.initialize (m_kompeitoPrefabArray);

			//最初は最大数使用するので事前に出す
			foreach (GameObject go in m_kompeitoPrefabArray) {
				// Creates two pooled instances of each prefab ahead of use.
				PoolManager.Prepare (go, 2);
			}
		}

		void Start() {
		}

		void Update() {
			if (m_isRequested == true) {
				if (m_coroutine == null) {
					m_isRequested = false;
					m_coroutine = StartCoroutine (routine_appear_kompeito ());
				}
			}

			if (m_scoreObjList.Count > 0) {
				// Inactive objects are collected first and removed afterwards, because removing
				// from m_scoreObjList inside its own foreach would break the enumerator.
				List<GameObject> delList = new List<GameObject>();
				foreach (GameObject go in m_scoreObjList) {
					if (go.IsActive ()) {
						go.transform.position += new Vector3 (0, m_scoreSpeed * Util.deltaTime, 0);
					} else {
						delList.Add (go);
					}
				}

				if (delList.Count > 0) {
					delList.ForEach ((GameObject go) => {
						m_scoreObjList.Remove (go);
					}
					);
				}
			}
		}

		public void JumpOutKompeitoReq() {
			m_isRequested = true;
		}

		IEnumerator routine_appear_kompeito() {

			CriSeManager<sound.eSE_ID>.Play (sound.eSE_ID.skill_006);
			//プレハブ表示
			GameObject go = m_randomKompeitoPrefab.value;
			GameObject kompeito = PuzzleContainer.CreateByPool (go, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);

			//アニメーション実行
			this.m_animator.SetTrigger ("tapReq");

			float score = PuzzleSkill.currentLevelParam.m_jumpOutKompeitoParam.m_score;

			// Each axis lerps with its own random value, so the point falls anywhere in the
			// rectangle the two transforms span, at the first transform's depth.
			Vector3 score_pos = new Vector3 (
				Mathf.Lerp( m_scorePosLT.transform.position.x, m_scorePosRB.transform.position.x, UnityEngine.Random.value ),
				Mathf.Lerp( m_scorePosLT.transform.position.y, m_scorePosRB.transform.position.y, UnityEngine.Random.value ),
				m_scorePosLT.transform.position.z
			);

			GameObject score_obj;
			//フィーバー中の場合フィーバーのスコアを出す
			if (PuzzleFever.isFever) {
				//フィーバースコアは通常表示のスコアエフェクトを使用する
				score *= RuleDefinition.fever.m_scoreRatio;
				score_obj = PieceScore.CreateFever (score_pos, (int)score);
			} else {
				score_obj = PieceScore.CreateNormal (score_pos, (int)score);
			}

			// Fever scaling is applied before both the display and UiScore.Add. The int and ulong
			// casts drop any fraction.
			UiScore.Add( (ulong)score );

			if (score_obj != null) {
				m_scoreObjList.Add (score_obj);
			}

			// For example, with m_tapCount 5 the fifth run adds m_addTime to the game timer and
			// resets the counter to 5. A tap count of 0 or less gives no bonus.
			if (m_addTimeDecCounter > 0) {
				--m_addTimeDecCounter;
				if (m_addTimeDecCounter <= 0) {
					var all_level_param = PuzzleSkill.currentAllLevelParam.m_jumpOutKompeitoAllLevelParam;
							UiGameTimer.AddAndShowEffect (all_level_param.m_addTime);
							m_addTimeDecCounter = all_level_param.m_tapCount;
				}
			}

			// The coroutine stays set during this wait, so runs start at least 0.1 s apart.
			yield return new WaitForSeconds ( 0.1f );

			m_coroutine = null;
		}
	}
}

/*
 * Hides the poster behind numbered cover pieces. Pieces for missions cleared on earlier visits are
 * hidden at once, and pieces for missions cleared just now are removed one by one with an
 * animation. Initialize must run before Start, because Start reads the mission list that
 * Initialize stores. Start gathers the child pieces and starts co_panel_animation. That coroutine
 * drives the parent HomeMakePosterSelect through panel selection, clear marks and OpenComplete
 * while each piece fades out through ErasePanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
    /// <summary>
    /// ポスターを隠しているフタMAIN
    /// </summary>
    public class PosterCover : MonoBehaviour
    {
        // ナンバーは1スタート(ミッションアチーブメントNoが1スタートだから)

        // パネル数
        public const int PIECE_NUM = 20;

        // ミッションデータ
        private MissionData[] m_missionDataList;

        // ピース
        private List<PosterCoverPiece> m_pieceList = new List<PosterCoverPiece>();

        // 今回クリアしたミッションのID
        private List<int> m_justCleardMissionIDList = new List<int>();



        private void Awake()
        {
        }



        private void Start()
        {
            // ピースを取得
            PosterCoverPiece[] pieceArray = this.gameObject.GetComponentsInChildren<PosterCoverPiece>();
            // GetComponentsInChildren with no argument returns only pieces on active objects, so
            // pieces must be active here for the later lookups by number to find them.
            m_pieceList.AddRange(pieceArray);
            
            // クリア済みのパネルを消す
            foreach (MissionData mission in m_missionDataList)
            {
                // Only an is_clear value of 1 counts as cleared; any other value leaves the piece
                // showing.
                if (mission.is_clear != 1) continue;

                // 今回クリアしたものは消さない
                if (m_justCleardMissionIDList.Exists(d => d == mission.id)) continue;

                // Pieces are matched by m_number against the mission id, so both must count from
                // the same base.
                PosterCoverPiece piece = m_pieceList.Find(d => d.m_number == mission.id);
                piece.gameObject.SetActive(false);
            }

            // 今回クリアしたミッションがある場合、演出を再生する
            if (0 < m_justCleardMissionIDList.Count)
            {
                StartCoroutine(this.co_panel_animation());
            }
            
        }



        private void Update()
        {
        }



        private void OnDestroy()
        {
        }



        /// <summary>
        /// データ取得完了後に呼ばれ、初期化を開始する
        /// </summary>
        /// <param name="in_mission_data_list">ミッションの情報</param>
        /// <param name="in_just_cleard_mission_id_list">今回クリアしたミッションのID</param>
        public void Initialize(MissionData[] in_mission_data_list, int[] in_just_cleard_mission_id_list)
        {
            m_missionDataList = in_mission_data_list;

            // Clearing first makes a second call replace the just-cleared ids rather than append
            // to them. A null array leaves the list empty, so Start plays no animation.
            m_justCleardMissionIDList.Clear();
            if (in_just_cleard_mission_id_list != null)
            {
                m_justCleardMissionIDList.AddRange(in_just_cleard_mission_id_list);
            }

        }



        /// <summary>
        /// 指定したナンバーのパネルを消す
        /// </summary>
        /// <param name="in_number">指定したナンバー</param>
        /// <returns>消したパネル</returns>
        public PosterCoverPiece ErasePanel(int in_number)
        {
            // Looks the piece up by its number, starts its fade coroutine, and returns it so the
            // caller can wait for it to deactivate.
            int idx = m_pieceList.FindIndex(d => d.m_number == in_number);
            m_pieceList[idx].ErasePanel();

            return m_pieceList[idx];
        }



        /// <summary>
        /// 今回クリアされたミッションのパネルを消す演出
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator co_panel_animation()
        {
            HomeMakePosterSelect top = this.GetComponentInParent<HomeMakePosterSelect>();

            // 画面が完全に開いていなければ待つ（初回※2回目以降はOpenedがそのままだからスルー)
            while (!top.Opened) yield return null;

            // パネルがタッチされないように
            foreach(PosterCoverPiece piece in m_pieceList)
            {
                // Presses on a piece go through OnPushPanel, which returns early while
                // disableButton is set.
                piece.disableButton = true;
            }

            foreach (int id in m_justCleardMissionIDList)
            {
                bool skip = false;

                // クリアしたミッションのパネルを選択
                top.SelectMissionPanel(id);

                // パネルを消す処理を開始し、パネルがなくなるまで待つ
                PosterCoverPiece piece = this.ErasePanel(id);

                //sound 
                Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.sys_mission_clear);

                // GetMouseButtonDown is true only in the frame of the press, so a tap during the
                // fade cuts it short through ErasePanelImm.
                while (piece.gameObject.activeSelf)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        piece.ErasePanelImm();
                        skip = true;
                        break;
                    }
                    yield return null;
                }

                // クリア完了の表示
                if (skip)
                {
                    top.SetClearMarkImm();
                    // Waiting one frame keeps the same press from also skipping the next panel's
                    // fade within this frame.
                    yield return null;
                }
                else
                { 
                    top.SetClearMark();

                    // 1秒か、タッチされるまで待つ
                    float elapsed_time = 0;
                    // Time accumulates from Util.deltaTime. If each frame adds 0.02, the clear
                    // mark animation gets 50 frames before the next panel starts.
                    while (elapsed_time < 1f)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            top.SetClearMarkImm();
                            yield return null;
                            break;
                        }
                        elapsed_time += Util.deltaTime;
                        yield return null;
                    }
                }
            }

            // パネルがタッチされるように
            foreach (PosterCoverPiece piece in m_pieceList)
            {
                // Pieces become pressable again only after every just-cleared panel has been
                // handled, and only then is the parent told the opening has finished.
                piece.disableButton = false;
            }

            top.OpenComplete();

        }

    }
}

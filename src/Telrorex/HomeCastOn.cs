/*
 * Shows one owned character as a home list entry with icon, level, experience gauge and badges,
 * and passes taps to the parent HomeCharactersList. Start sets the icon and calls Refresh, which
 * looks up the character again in PorthosComm.ownCharacterDataList by id and redraws from that
 * entry. Refresh clears overwrite_max, so the next Update checks once whether the level is at the
 * cap and, if so, forces a full gauge and the localized max text. m_data must be assigned with a
 * character id before Start runs.
 */
using UnityEngine;

namespace Telrorex
{
    /// <summary>
    /// Home画面の表向きのキャラ
    /// </summary>
    public class HomeCastOn : MonoBehaviour
    {

        [Header("- On/Off Object")]
        public GameObject m_titleRole;      // タイトルロール

        public GameObject m_newRibbon;      // NEWアイコン

        public GameObject m_lockButton;     // ロック解除ボタン

        public GameObject m_noticeBadge;    // ドキドキバッジ

        public GameObject m_storyBadge;     // 再生済みバッジ

        [Header("- Character")]
        public UISprite m_character;        // キャラ画像

        [Header("- LevelText")]
        public UILabel m_level;             // レベル数値

        [Header("- Gauge")]
        public UIProgressBar m_gauge;       // 経験値ゲージ

        public UILabel m_gaugeValue;        // 経験値数値

        [Header("- Data")]
        public Telrorex.Network.CharacterData m_data;        // キャラ情報

        /// <summary>
        /// Passed to the parent when tapped and shown through m_titleRole on each Refresh.
        /// </summary>
        public bool m_isTitleRole;          // 今どっち

        [Header("- Parent")]
        public HomeCharactersList m_parent;                 // 親コンポーネント

        // -------------------------------------------------------------------------------

        private bool overwrite_max;         // 経験値の端数修正用

        // -------------------------------------------------------------------------------

        //====================================
        // Use this for initialization
        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
        }

        /// <summary>
        /// Start
        /// </summary>
        private void Start()
        {
            Framework.Generic.Pair<UIAtlas, string> _pair = CommonContainer.FindMiddleIconSpriteData(m_data.character_id);
            m_character.atlas = _pair.first;
            m_character.spriteName = _pair.second;

            Refresh();
        }
        //====================================
        /// <summary>
        /// Update
        /// </summary>
        private void Update()
        {
            if (!overwrite_max)
            {
                // At the cap, for example 50 of 50, the gauge is forced full and the max text
                // replaces the number.
                if (m_data.lv >= m_data.max_level)
                {
                    m_gauge.value = 1.0f;
                    m_gaugeValue.text = Localization.Get("CHARA_INFO_LEVEL_MAX");
                }
                overwrite_max = true;
            }
        }

        /// <summary>
        /// OnDestroy
        /// </summary>
        private void OnDestroy()
        {
        }
        // ==============================================

        /// <summary>
        //詳細表示ボタン処理
        /// </summary>
        public void OnPushButton()
        {
            if (m_parent != null)
            {
                // The parent receives this entry's data and title role state, which the detail
                // window reads when opened.
                m_parent.SetPushedCharacterID(m_data, m_isTitleRole);
                m_newRibbon.SetActive(false);
                // Only the local new flag is cleared; Refresh reads the list entry again and would
                // show the ribbon if that entry still holds new_flg 1.
                m_data.new_flg = 0;     // 押したら消えたみたいに見せたいので、NEW情報のみ即時反映
            }
        }

        // 表示更新
        public void Refresh()
        {
            int chara_id = m_data.character_id;
            // The id must be in the owned list, since the found entry is dereferenced straight
            // away.
            m_data = PorthosComm.ownCharacterDataList.Find(d => d.character_id == chara_id);

            m_level.text = m_data.lv.ToString();
            // Full only when exp equals need_exp exactly; otherwise clamped below 0.99, so 30/40
            // gives 0.75 and 40/40 gives 1.
            m_gauge.value = m_data.exp == m_data.need_exp ? 1.0f : Mathf.Clamp((float)m_data.exp / (float)m_data.need_exp, 0.0f, 0.99f);
            // put_on == 1 shows the lock button, the same test the detail window uses.
            m_lockButton.SetActive(m_data.level_cap.put_on == 1);
            m_titleRole.SetActive(m_isTitleRole);
            m_newRibbon.SetActive(m_data.new_flg == 1);
            m_noticeBadge.SetActive(m_data.new_story_flg == 1);
            m_storyBadge.SetActive(m_data.review_stage == 1);
            // Lets the next Update apply the max-level override to the redrawn gauge.
            overwrite_max = false;
        }
    }
}

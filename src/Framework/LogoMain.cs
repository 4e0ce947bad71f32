/*
 * Shows each logo prefab in turn with white fades while FirstDownload in FIXED mode runs in
 * parallel from Start. The scene changes to m_nextScene only once the logos are done and the
 * download has finished. m_updateMode drives the seq_ methods: seq_logo creates a logo and fades
 * it in, seq_logo_phase2 holds it, seq_logo_phase3 destroys it, and the chain returns to seq_logo.
 * fade_wait is passed alongside a next step and reports whether a fade is still running. OnDestroy
 * removes any logo and background that remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework.Extension;

namespace Framework
{
    public class LogoMain : MonoBehaviour
    {
        /// <summary> シーン推移後のシーン</summary>
        public SceneManager.Scene m_nextScene;
        public GameObject[] m_logoPrefabs;
        public GameObject m_bgPrefab;

        /// <summary> フェードアウト時間 </summary>
        public float m_fadeTime;

        /// <summary> 表示時間 </summary>
        public float m_displayTime;

        /// <summary> ロゴ間の間隔 </summary>
        public float m_spaceTime;

        int m_logoPrefabIdx = 0;
        GameObject m_logo;
        GameObject m_bg;
        float m_elapsedTime = 0f;

    	/// <summary>
    	/// Set only when the download coroutine returns; seq_next_scene checks it every frame.
    	/// </summary>
    	bool m_downloadFinished = false;

        TinyMode m_updateMode = new TinyMode( );                              //!< アップデートモード

        Color m_whiteAlphaZero = new Color(1, 1, 1, 0);

        private IEnumerator Start()
        {
            if (m_logoPrefabs.Length > 0)
            {
                // With logos, the fades start from white and the background is created; with no
                // logos, the fade colour is black and the chain goes straight to the scene change.
                Fade.SetColor(Color.white);
                m_bg = SingletonBase<UiManager>.Instance.Instantiate(m_bgPrefab, UiManager.TAG_DEFAULT);
                m_updateMode.Req(seq_logo);
            }
            else
            {
                Fade.SetColor(Color.black);
                m_updateMode.Req(seq_next_scene);
            }

            // The download runs in this coroutine while Update plays the logos, so the two proceed
            // side by side.
            yield return StartCoroutine(DownloadUtil.FirstDownload(AssetBundleData.eMODE.FIXED));
            m_downloadFinished = true;
        }

        private void Update()
        {
            m_updateMode.Exec(Time.deltaTime);
        }
        private void OnDestroy()
        {
            // 破棄
            if (m_logo != null)
            {
                m_logo.CallDestroy();
                m_logo = null;
            }

            // 破棄
            if (m_bg != null)
            {
                m_bg.CallDestroy();
                m_bg = null;
            }
        }

        /// <summary>
        /// タップ判定
        /// </summary>
        bool is_touch()
        {
            return Input.GetKeyDown(KeyCode.Mouse0);
        }

        /// <summary>
        /// フェード終了待ち
        /// </summary>
        bool fade_wait(float in_elapsedTime)
        {
            // The parameter is unused; the method returns true while Fade has not finished.
            return Fade.IsDone == false;
        }

        /// <summary>
        /// ロゴ生成
        /// </summary>
        void seq_logo()
        {
            // Returns early each frame until StaticManager.ResolutionChanged is set, so no logo is
            // created before then.
            if(!StaticManager.ResolutionChanged)
            {
                return;
            }

            if (m_logoPrefabIdx < m_logoPrefabs.Length)
            {
                m_logo = SingletonBase<UiManager>.Instance.Instantiate(m_logoPrefabs[m_logoPrefabIdx], UiManager.TAG_DEFAULT);
                ++m_logoPrefabIdx;
                // Fading to transparent white reveals the new logo; m_elapsedTime is reset so the
                // display time counts from here.
                Fade.Start(m_whiteAlphaZero, m_fadeTime);
                m_elapsedTime = 0f;
                m_updateMode.Req(seq_logo_phase2, fade_wait);
            }
            else
            {
                m_updateMode.ReqExec(seq_next_scene);
            }
        }

        /// <summary>
        /// ロゴ表示
        /// </summary>
        void seq_logo_phase2()
        {
            m_elapsedTime += Time.deltaTime;
            // The logo leaves after m_displayTime seconds or on a left click or tap, whichever
            // comes first.
            if (m_elapsedTime >= m_displayTime || is_touch())
            {
                // The last logo is not faded out; it stays on screen until the scene changes and
                // OnDestroy removes it.
                if (m_logoPrefabIdx < m_logoPrefabs.Length)
                {
                    Fade.Start(Color.white, m_fadeTime);
                    m_updateMode.Req(seq_logo_phase3, fade_wait);
                }
                else
                {
                    m_updateMode.ReqExec(seq_next_scene);
                }
            }
        }

        /// <summary>
        /// ロゴ破棄
        /// </summary>
        void seq_logo_phase3()
        {
            m_logo.CallDestroy();
            m_logo = null;
            // m_spaceTime is passed along with the return to seq_logo as the gap between logos.
            m_updateMode.Req(seq_logo, m_spaceTime);
        }

        /// <summary>
        /// シーン推移
        /// </summary>
        void seq_next_scene()
        {
    		// Repeats each frame until the download finishes; then it changes scene once and
    		// Req(null) stops the chain.
    		if( m_downloadFinished ) {
            change_scene();
            m_updateMode.Req(null);
        }
        }

        /// <summary>
        /// シーン推移
        /// </summary>
        protected virtual void change_scene()
        {
            // Virtual, so a subclass can override the destination or how the scene change is made.
            SceneManager.ChangeScene(m_nextScene.name, m_nextScene.type, m_nextScene.stack, 0.5f, true);
        }
    }
}

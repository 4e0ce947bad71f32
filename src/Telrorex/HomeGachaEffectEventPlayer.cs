/*
 * Plays the sounds of the gacha result sequence and keeps handles so they can be stopped. The
 * fanfare BGM handle is stopped on destroy or before a new fanfare starts. The stage SE handle is
 * replaced on each play and cleared on stop.
 */
using UnityEngine;
using Framework;

namespace Telrorex {
    // ガチャの演出イベントの再生クラス
    public class HomeGachaEffectEventPlayer : MonoBehaviour {
        private Framework.sound.HandleOfSE _stage_se_handle;
        private Framework.sound.HandleOfBGM _get_bgm_handle;
        void Awake() {
        }

        void Start() {

        }

        void Update() {

        }

        void OnDestroy() {
            // ファンファーレ再生中だったら破棄時に停止
            if(_get_bgm_handle != null && _get_bgm_handle.IsValid())
            {
                            _get_bgm_handle.Stop();
            }
        }

        // 取得の演出
        public void PlayInformation() {
            // 一度でも見たことがある場合にはSEは流さないように
            if(!HomeGacha.UI.Information.IsPlayed()) {
                // ファンファーレ再生中だったら停止
                if(_get_bgm_handle != null && _get_bgm_handle.IsValid())
                {
                    _get_bgm_handle.Stop();
                }
                _get_bgm_handle = CriBgmManager<Telrorex.sound.eBGM_ID>.Play(Telrorex.sound.eBGM_ID.audition_get);
                HomeGacha.UI.Information.Play();
            }
        }

        public void PlayStageSE() {
            // Overwrites any earlier handle without stopping that sound.
            _stage_se_handle = CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.gacha_audition_door_open);
        }

        public void StopStageSE() {
            if(_stage_se_handle != null) {
                _stage_se_handle.Stop(false);
                // The handle is cleared, so a second StopStageSE call does nothing.
                _stage_se_handle = null;
            }
        }
    }
}

/*
 * Drives the panel shown at the end of a gacha draw. Play activates it and starts the intro
 * animation and the co_effect coroutine. The coroutine waits for the idle state, may animate the
 * skill gauge, may run a tutorial step, then announces the end and enables the OK button.
 * IsFinished combines the animator state, the gauge and the OK button. Stop hides the panel, and
 * IsPlayed reports visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex {
    // 情報
    public class HomeGachaEffectInformation : MonoBehaviour {
        [SerializeField]    private Animator _animator;             // メインアニメーション
        [SerializeField]    private GameObject _top_info;           // キャラクターのスプリットアウト情報部分
        [SerializeField]    private HomeGachaEffectInformationSkill _skill_info;            // スキル情報
        [SerializeField]    private Framework.UIPhaseGaugeController _skill_gauge;          // スキルゲージ
        [SerializeField]    private HomeGachaEffectInformationRoomItem _room_item_info;     // 置物情報
        [SerializeField]    private UISprite _sprite_new;
        [SerializeField]    private UISprite _sprite_lvUp;
        [SerializeField]    private UILabel _character_name;
        [SerializeField]    private UIButton _OKButton;

        public HomeGachaEffectInformationSkill SkillInfo {
            get { return _skill_info; }
        }

        public UIButton OKButton {
            get { return _OKButton; }
        }

        /// <summary>
        /// Handle of the running co_effect, so a new Play can stop the old run before starting
        /// again.
        /// </summary>
        private Coroutine co_handle = null;
        private Network.CharacterBase _character_base = null;           // 演出キャラクターの基礎パラメータ
        /// <summary>
        /// -1 means no value is set; the skill gauge animation runs only when this differs from -1.
        /// </summary>
        private int after_exp = -1;                                     // 演出後の経験値

        void Start() {
            // The panel starts hidden until Play is called.
            Stop();
        }

        void Update() {

        }

        // 再生開始
        public void Play(float speed = 1.0f) {
            gameObject.SetActive(true);

            // お迎え成功後のアニメーションとして再生
            _animator.speed = speed;                        // 再生速度
            // Restarts the intro state on all layers from normalized time 0. The Update(0) call
            // that follows applies that pose at once.
            _animator.Play("gacha_info_in", -1, 0.0f);      // ステートを構えポーズからの再生に
            _animator.Update(0);                            // フレームワーク切り替え一瞬の間の割り込み回避のための根本処理

            if(co_handle != null) {
                StopCoroutine(co_handle);
                co_handle = null;
            }
            co_handle = StartCoroutine(co_effect());
        }

        public bool IsPlayed() {
            return gameObject.activeSelf;
        }

        // 再生終了
        public void Stop() {
            gameObject.SetActive(false);
        }

        // スキップ　即終了させる。
        public void Skip() {
            // Running the animator at 100 times speed pushes it to the idle state within a few
            // frames instead of cutting it off.
            _animator.speed = 100;
        }

        // 演出が終了したかどうか
        public bool IsFinished() {
            // スキルの演出が必要な場合
            if(_skill_info.gameObject.activeSelf) {
                // With skill info shown, all three must hold: the idle state is current, the gauge
                // has stopped, and co_effect has enabled the OK button. Without skill info the
                // result is true at once.
                if(isFinised(_animator, "gacha_info_stay", true) 
                && !_skill_gauge.Animated
                && _OKButton.isEnabled) {
                    return true;
                }
                return false;
            } else {
                return true;
            }
        }

        // OKボタンクリック時
        public void OnClick_OK() {
            HomeGacha.EffectController.Finish();
        }

        // スキルレベル変更時
        void callbackOnSkillPhaseChanged(int prev, int current) {
            _skill_info.LvUp = true;
            // Sets the level label to the new phase against the character's maximum skill level.
            _skill_info.SetLevel(current, _character_base.skill_level_max);
        }

        // 該当ステートが終了したかどうか
        private bool isFinised(Animator target, string state_name, bool ignore_time = false) {
            AnimatorStateInfo info = target.GetCurrentAnimatorStateInfo(0);

            if(info.IsName(state_name)) {
                // If ignore_time is true, being in the state is enough. Otherwise the state must
                // have played at least once: normalizedTime 0.4 gives false, 1.0 gives true.
                if(ignore_time || info.normalizedTime >= 1.0f) {
                    return true;
                }
            }
            return false;
        }

        // 演出用コルーチン
        private IEnumerator co_effect() {
            // 演出の終わった状態になるまで待機
            while(!isFinised(_animator, "gacha_info_stay", true)) {
                yield return null;
            }

            // スキルの演出が必要な場合
            if(_skill_info.gameObject.activeSelf && after_exp != -1) {
                // Starts the gauge animation toward after_exp.
                _skill_gauge.Begin(after_exp, 1);

                // レベルアップ演出終了までループ
                while(_skill_gauge.Animated) {
                    // Copies the gauge's animated fill into the percent label each frame.
                    _skill_info.Percent = _skill_gauge.AnimatedPhaseRate;

                    // スキップ
                    if(HomeGacha.Input.Tapped) {
                        // A tap in that frame ends the gauge animation at its final value.
                        _skill_gauge.End();
                    }

                    yield return null;
                }

                // ゲージ表示モードで終わりたい場合
                if(_skill_gauge.Phase == _character_base.skill_level_max) {
                    _skill_info.PercentText = Localization.Get("CHARA_INFO_LEVEL_MAX");
                }
                else {
                    _skill_info.Percent = _skill_gauge.PhaseRate;
                }
            }

            // チュートリアル処理
            if (!Framework.SingletonBase<PuzzleTutorialManager>.Exists && Framework.SingletonBase<HomeStatics>.Instance.m_startup == Home.eStartup.Tutorial) {
                yield return StartCoroutine(UiDialogFactory.OpenTutorialHooBalloon(DialogTutorialHooBalloon.ePosition.Middle, true, false, "TUTORIAL_6_7", "TUTORIAL_6_8").WaitForResponse());

                GameObject arrowObj = Framework.SingletonBase<HomeManager>.Instance.arrorObj;
                arrowObj.SetActive(true);
                arrowObj.transform.position = this._OKButton.transform.position;
                arrowObj.transform.rotation = Quaternion.Euler(0, 0, 145);
            }

			// The end is announced before the OK button is enabled, and the enabled button is one
			// of the conditions IsFinished checks.
			HomeGacha.Notify(HomeGacha.eEvent.OnInformationEffectEnded);
            _OKButton.isEnabled = true;
        }
    }
}

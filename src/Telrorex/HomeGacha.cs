/*
 * Runs one gacha from request to end. The main coroutine gets results from the server or builds
 * the tutorial result. It opens the effect UI and doors, plays the stage until it ends or is
 * forced off, then shows one result's details or the result list. Finally it closes everything.
 * Static members expose the running instance and send progress through Event.
 */
using System.Collections;
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex {
    // ガチャの進行役. 抽選結果を受け取り, ドア→舞台(本/箱)→情報表示(10連は結果一覧)の順に演出して終了を通知する.
    public class HomeGacha : MonoBehaviour {
        public enum eSequence {
            Normal,                     // ガチャ一覧から引く
            GetFirstCharacter,          // チュートリアルで初回キャストを迎える
            GetFirstCharacterAtHome,    // ホームで初回キャストを迎える
        }

        public enum eEvent {
            OnFirstOpenCurtain,         // ドアが開いた
            OnInformationEffectEnded,   // 情報表示の演出が終わった
            OnEnd,                      // ガチャ終了
        }

        private const string PREFAB_FILE = "Assets\\Resources\\Prefabs\\Gacha\\HomeGacha.prefab";

        public static System.Action<eEvent> Event;      // 演出イベントの通知先
        /// <summary>
        /// Reset by each Start. Setting it cuts short both the stage loop and the final wait.
        /// </summary>
        public static bool ForceFinish;                 // 外から演出を打ち切る

        [SerializeField]    private GameObject _uiPrefab;           // HomeGachaEffectUI
        [SerializeField]    private HomeGachaStage _stage;          // 舞台
        [SerializeField]    private HomeGachaInput _input;          // タップ入力

        private static HomeGacha _instance = null;
        private HomeGachaEffectUI _ui = null;
        private bool _finished = false;                             // OKボタンが押された

        /// <summary>
        /// Valid only while a gacha runs, because _instance is null before Start and after finish.
        /// </summary>
        public static HomeGachaEffectUI UI { get { return _instance._ui; } }
        public static HomeGachaInput Input { get { return _instance._input; } }
        public static HomeGacha EffectController { get { return _instance; } }

        public static void Start(eSequence in_sequence) {
            ForceFinish = false;
            // Each call replaces _instance. An earlier gacha that is still running is not stopped
            // here.
            _instance = Instantiate(ResourceLoader.Load<GameObject>(PREFAB_FILE)).GetComponent<HomeGacha>();
            _instance.StartCoroutine(_instance.co_main(in_sequence));
        }

        public static void Notify(eEvent in_event) {
            if(Event != null) {
                Event(in_event);
            }
        }

        // 情報表示(結果一覧)を閉じて次へ進む
        public void Finish() {
            _finished = true;
        }

        private IEnumerator co_main(eSequence in_sequence) {
            GameDef.eGACHA_TYPE type = GameDef.eGACHA_TYPE.NORMAL;
            GachaResultData[] results;

            // Only Normal asks the server. The other two sequences build one result with new_flg 1
            // from the tutorial character id, and type stays NORMAL.
            if(in_sequence == eSequence.Normal) {
                // 抽選
                HomeGachaSelector selector = HomeGachaSelector.Instance;
                GameGachaExecResponse response = null;
                bool done = false;
                type = selector.RequestedGachaType;
                // The callback leaves response null on failure or when the reply is not a
                // GameGachaExecResponse. done lets the coroutine poll for the reply.
                gameObject.AddComponent<SimServerComm>().RequestComm(GameGachaExecRequest.Create(selector.RequestedGachaID, selector.RequestedGachaCount),
                    (bool success, ServerWebResponse r) => { response = success ? r as GameGachaExecResponse : null; done = true; });
                while(!done) {
                    yield return null;
                }
                // A failed draw skips all effects and goes straight to finish, which still sends
                // OnEnd.
                if(response == null) {
                    finish();
                    yield break;
                }
                PorthosComm.networkData.Set(response);
                results = response.result;
            }
            else {
                // 選んだ初回キャストを迎える
                results = new GachaResultData[] { new GachaResultData { character_id = PorthosComm.networkData.userData.tutorial_chara_id, new_flg = 1 } };
            }

            _ui = UiManager.CommandReq(UiManager.eCommand.Push, _uiPrefab).InstanceAs<HomeGachaEffectUI>();
            // The skip button calls the stage's Skip directly.
            _ui.SkipButton.onClick.Add(new EventDelegate(_stage.Skip));
            while(!_ui.Opened) {
                yield return null;
            }

            // ドアを開けて舞台を始める. 舞台は一番高いレアリティで演出する
            int rarity = 0;
            // The stage uses the highest rarity, e.g. rarities 2, 4 and 3 give 4.
            foreach(GachaResultData result in results) {
                rarity = Mathf.Max(rarity, result.rarity);
            }
            _stage.EventType = type;
            _stage.Rarity = rarity;
            _stage.Reset();
            _ui.Apperance.Play();
            _ui.Action.Open();
            // Waits until layer 0 of the door Animator is in a state tagged open.
            while(!_ui.Action.IsOpened) {
                yield return null;
            }
            Notify(eEvent.OnFirstOpenCurtain);

            _stage.StartEffect();
            _ui.SkipButton.Visible = true;
            while(!_stage.IsEffectEnd && !ForceFinish) {
                // A tap advances the stage only while it waits for input. Taps at other times are
                // not acted on here.
                if(_stage.IsWaitingForInput && _input.Tapped) {
                    _stage.AdvanceEffectSeq();
                }
                yield return null;
            }
            _ui.SkipButton.Visible = false;

            // Cleared here so that only a Finish call made from this point on ends the wait below.
            _finished = false;
            // A single result shows its details instead of the list. Either way, the loop below
            // waits for Finish or ForceFinish.
            if(results.Length == 1) {
                yield return StartCoroutine(co_information(results[0]));
            }
            else {
                _ui.Result.Show(results);
            }
            while(!_finished && !ForceFinish) {
                yield return null;
            }
            finish();
        }

        // 1体(1個)の情報表示
        private IEnumerator co_information(GachaResultData in_result) {
            // Only a prize of type ROOM_ITEM is shown as an item, with the skill panel hidden.
            // Anything else, including a null prize, is treated as a character.
            bool is_room_item = (in_result.prize != null && in_result.prize.prize_type == (int)GameDef.ePRIZE_TYPE.ROOM_ITEM);
            HomeGachaEffectInformationSkill skill = _ui.Information.SkillInfo;

            skill.gameObject.SetActive(!is_room_item);
            if(is_room_item) {
                yield return StartCoroutine(_ui.Doll.LoadRoomItem(in_result.prize.prize_id));
            }
            else {
                yield return StartCoroutine(_ui.Doll.LoadDoll(in_result.character_id, false));

                CharacterBase chara = PorthosComm.GetCharacterBase(in_result.character_id);
                skill.Name = chara.name;
                skill.Explanation = chara.skill_description;
                skill.New = (in_result.new_flg == 1);
                // LvUp needs both skill records. If either is missing, it counts as no level up.
                skill.LvUp = (in_result.skill_old != null && in_result.skill != null && in_result.skill_old.lv != in_result.skill.lv);
                // A missing skill is shown as level 1.
                skill.SetLevel(in_result.skill != null ? in_result.skill.lv : 1, chara.skill_level_max);
                // exp_percent is divided by 100, e.g. 75 gives 0.75.
                skill.Percent = in_result.exp_percent / 100.0f;
            }
            _ui.Doll.Visible = true;

            // 舞台のアニメーションイベントで始まっていなければここで始める
            if(!_ui.Information.IsPlayed()) {
                _ui.Information.Play();
            }
        }

        private void finish() {
            if(_ui != null) {
                // _instance is cleared before OnEnd is sent, so listeners see no running gacha.
                UiManager.CommandReq(UiManager.eCommand.Close, _ui.gameObject);
            }
            Destroy(gameObject);
            _instance = null;
            Notify(eEvent.OnEnd);
        }
    }
}

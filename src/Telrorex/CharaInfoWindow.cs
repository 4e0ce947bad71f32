/*
 * Shows one owned character in a detail window: name, piece sprites, a loaded 3D doll, story name,
 * score, level and skill gauges, skill charge count and title role state, plus buttons to lift the
 * level cap, use a skill-up ticket and take the title role. Setting CharacterId loads the base and
 * owned data from PorthosComm and fills most of the display, so it must happen before UiStart,
 * which does nothing while either record is null. InfoType must be set before CharacterList,
 * because that setter copies the title role flag only in normal view. UiStart then enables
 * buttons, or for a first visit starts one of three tutorial coroutines. Each button coroutine
 * opens dialogs, sends a request through the SimServerComm added in UiAwake, stores the response
 * in PorthosComm, re-reads the owned entry and redraws.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Telrorex
{
    using Framework;
    using Telrorex.Network;
    using Telrorex.sound;

    //==================================================
    // キャラクター詳細ウィンドウ
    //==================================================
    public class CharaInfoWindow : UiWindow
    {
        [Header("- Character")]
        [SerializeField]
        private UILabel _charactorName = null;          // キャラクター名
        [SerializeField]
        private Transform _characterRoot = null;        // キャラクターモデル原点

        [Header("- Piece")]
        [SerializeField]
        private GameObject _titleRole = null;           // タイトルロール表示オブジェクト
        /// <summary>
        /// Receives the same sprite_id as _pieceImageMul in the CharacterId setter.
        /// </summary>
        [SerializeField]
        private UISprite _pieceImageAdd = null;
        [SerializeField]
        private UISprite _pieceImageMul = null;

        [Header("- Story")]
        [SerializeField]
        private UILabel _storyName = null;              // ストーリー名
        [SerializeField]
        private GameObject _storyButtonObj = null;      // 再生ボタン表示オブジェクト
        [SerializeField]
        private UIButton _storyButton = null;           // 再生ボタン
        [SerializeField]
        private GameObject _storyBadgeObj = null;       // バッジ表示オブジェクト

        [Header("- Score")]
        [SerializeField]
        private UILabel _score = null;                  // スコア

        [Header("- Exp/Lv")]
        [SerializeField]
        private UILabel _expLevel = null;               // Lv
        [SerializeField]
        private UIProgressBar _expGauge = null;         // 経験値ゲージ
        [SerializeField]
        private UILabel _expGaugeLabel = null;          // 経験値ゲージ値

        [SerializeField]
        private GameObject _expLock = null;             // ロックボタン表示オブジェクト

        [Header("- Skill")]
        [SerializeField]
        private UILabel _skillLevel = null;             // スキルLv
        [SerializeField]
        private UIProgressBar _skillGauge = null;       // スキル経験値ゲージ
        [SerializeField]
        private UILabel _skillGaugeLabel = null;        // スキル経験値ゲージ値
        [SerializeField]
        private GameObject _skillUpButtonObj = null;    // スキルアップボタン表示オブジェクト
        [SerializeField]
        private UIButton _skillUpButton = null;         // スキルアップボタン
        [SerializeField]
        private UILabel _skillExplanation = null;       // スキル説明
        [SerializeField]
        private UILabel _skillChargeNum = null;         // スキルチャージ貯まるピース数

        [Header("- TitleRole")]
        [SerializeField]
        private GameObject _titleRoleButtonObj = null;  // タイトルロールボタン表示オブジェクト
        [SerializeField]
        private UIButton _titleRoleButton = null;       // タイトルロールボタン

        /// <summary>
        /// -1 means no character; the CharacterId setter loads data only for values of zero or
        /// more, and UiOnDestroy unloads the doll only for values above zero.
        /// </summary>
        private int _characterId = -1;                  // キャラクターID
        /// <summary>
        /// Added in UiAwake and used by unlock_level and use_skillup_ticket to send server
        /// requests.
        /// </summary>
        private SimServerComm _comm;
        private Network.CharacterBase _chara_base;      // キャラクター基礎データ
        /// <summary>
        /// Looked up by id in PorthosComm.ownCharacterDataList, and looked up again after each
        /// server response so the display follows the updated list entry.
        /// </summary>
        private Network.CharacterData _chara_data;      // キャラクターデータ

        //  表示タイプ
        public enum charaInfoType
        {
            normal,         // 通常表示
            gacha,          // ガチャ結果表示
        };

        /// <summary>
        /// Copied from the list in normal view and set to true once set_title_role finishes; it
        /// drives the title role object, which main or sub tutorial runs, and whether the title
        /// role button is enabled.
        /// </summary>
        private bool _isTitleRole;                      // 現在のロール判定用
        /// <summary>
        /// Write-only switch that shows or hides five button-related objects together; in normal
        /// view UiStart sets it to true and then sets _expLock again from the level cap.
        /// </summary>
        public bool ButtonAvailable { set
            {
                _storyButtonObj.SetActive(value);
                _storyBadgeObj.SetActive(value);
                _expLock.SetActive(value);
                _skillUpButtonObj.SetActive(value);
                _titleRoleButtonObj.SetActive(value);
            }}
        private charaInfoType _infoType;                // 表示タイプ
        public charaInfoType InfoType { get { return _infoType; } set { _infoType = value; } }
        private HomeCharactersList _characterList;      // キャラクター表示リスト
        /// <summary>
        /// The setter reads _infoType, so assigning this before InfoType leaves _isTitleRole false
        /// in normal view.
        /// </summary>
        public HomeCharactersList CharacterList
        {
            get { return _characterList; }
            set
            {
                _characterList = value;
                if (_infoType == charaInfoType.normal)
                {
                    _isTitleRole = value.m_isTitleRole;
                }
            }
        }

        /// <summary>
        /// Once SetSkillParamText has pushed skill values, later CharacterId assignments skip
        /// set_skill_param_disp so those values are not replaced by the stored skill data.
        /// </summary>
        private bool _skillBarIsSet = false;            // スキルゲージがセットされたらtrue

        
        /// <summary>
        /// Null until set_character_doll finishes loading, and stays null if loading gives nothing;
        /// every user checks it first.
        /// </summary>
        private Animator _doll_animator;                // ドール用アニメーター
        /// <summary>
        /// Assigning an id of zero or more requires that id to be in the owned list, since
        /// _chara_data is dereferenced straight away.
        /// </summary>
        public int CharacterId
        {
            get { return _characterId; }
            set
            {
                _characterId = value;
                if (value >= 0)
                {
                    _chara_base = PorthosComm.GetCharacterBase(_characterId);
                    _chara_data = PorthosComm.ownCharacterDataList.Find(d => d.character_id == _characterId);

                    CommonContainer.SetSpriteName(_pieceImageAdd, _chara_base.sprite_id);
                    CommonContainer.SetSpriteName(_pieceImageMul, _chara_base.sprite_id);
                    
                    _charactorName.text = _chara_base.name;
                    // Runs as a coroutine, so the doll appears only after the asset bundle load
                    // completes, some frames after the setter returns.
                    StartCoroutine(set_character_doll());
                    
                    _storyName.text = PorthosComm.GetFairytaleName(_chara_base.fairytale_id);

                    _score.text = _chara_data.score.ToString();
                    set_level_param_disp();

                    _skillExplanation.text = _chara_base.skill_description;
                    if (!_skillBarIsSet)
                    {
                        set_skill_param_disp();
                    }
                }
            }
        }

        // チュートリアルされたか
        private bool _is_firstExecute;
        /// <summary>
        /// Main and Sub are mutually exclusive because only one is evaluated, depending on
        /// _isTitleRole; LevelCap is checked only when the cap can be lifted.
        /// </summary>
        private bool _is_firstExecuteMain;
        private bool _is_firstExecuteSub;
        private bool _is_firstExecuteLevelCap;

        /// <summary>
        /// Created only when a tutorial will run; show_arrow and hide_arrow use it without a null
        /// check and are called only from tutorial coroutines.
        /// </summary>
        private GameObject _arrowObj;

        #region Monobehaviour methods

        protected override void UiAwake()
        {
            // In the gacha scene the base prefab type is switched before base.UiAwake runs.
            if (SceneManager.CurrentScene.name == "gacha")
            {
                windowBasePrefab = Home.eWindowBasePrefab.Type1;
            }
            base.UiAwake();
            _comm = gameObject.AddComponent<SimServerComm>();
        }
        protected override void UiStart()
        {
            // Both records exist only after CharacterId has been set to an owned id; otherwise the
            // window leaves its buttons untouched.
            if (_chara_base != null && _chara_data != null)
            {
                if (_infoType == charaInfoType.normal)
                {
                    if (_isTitleRole)
                    { _is_firstExecuteMain = !PorthosComm.networkData.CheckTutorialFlag(Network.GameDef.eTUTORIAL_FLAG_TYPE.CHARACTER_MAIN); }
                    else
                    { _is_firstExecuteSub = !PorthosComm.networkData.CheckTutorialFlag(Network.GameDef.eTUTORIAL_FLAG_TYPE.CHARACTER_SUB); }

                    // put_on == 1 marks a level cap that can be lifted; the same test shows the
                    // lock button and triggers the level cap tutorial.
                    if (_chara_data.level_cap.put_on == 1)
                    { _is_firstExecuteLevelCap = !PorthosComm.networkData.CheckTutorialFlag(Network.GameDef.eTUTORIAL_FLAG_TYPE.LEVEL_CAP); }

                    // Any one pending tutorial is enough to create the arrow and take the tutorial
                    // branch below.
                    _is_firstExecute = _is_firstExecuteMain || _is_firstExecuteSub || _is_firstExecuteLevelCap;
                    if (_is_firstExecute)
                    { _arrowObj = HomeManager.Instance.InitializeArrow(); }
                }

                // Shows the title role object and starts its idle animation for a title role
                // character in either view type; gacha view never sets _isTitleRole, so it stays
                // hidden there.
                _titleRole.SetActive(_isTitleRole);
                if (_isTitleRole)
                {
                    Animator anim = _titleRole.GetComponentInChildren<Animator>();
                    if (anim != null)
                    {
                        anim.Play("title_role_stay");
                    }
                }

                switch (_infoType)
                {
                    case charaInfoType.normal:

                        ButtonAvailable = true;
                        _expLock.SetActive(_chara_data.level_cap.put_on == 1);

                        if (_is_firstExecute)
                        {
                            // Disables the window's buttons for the tutorial; the tutorial's end
                            // or the level cap flow turns them back on with the opposite
                            // arguments.
                            Util.SetEnableButtons(gameObject, false, true);
                            // ストーリー再生ボタン非活性
                            if (_chara_data.review_stage == 0)
                            {
                                // A story not yet reviewable keeps an enabled collider but a
                                // disabled button for the tutorial's duration.
                                _storyButton.GetComponent<Collider>().enabled = true;
                                _storyButton.isEnabled = false;
                            }
                            // タイトルロールボタン非活性
                            if (_isTitleRole)
                            {
                                _titleRoleButton.GetComponent<Collider>().enabled = true;
                                _titleRoleButton.isEnabled = false;
                            }
                            // Only one tutorial runs per opening: level cap first, then main, then
                            // sub.
                            if (_is_firstExecuteLevelCap)
                            {   // （レベルキャップ解除）限界レベルボタンがタッチできるかアロー
                                StartCoroutine(tutorial_level_cap());
                            }
                            else if (_is_firstExecuteMain)
                            {   // （メイン）ストーリー→タイトルロールボタンがタッチできるかアロー
                                StartCoroutine(tutorial_title_role());
                            }
                            else if (_is_firstExecuteSub)
                            {   // （サブ）タイトルロールボタンがタッチできるかアロー
                                StartCoroutine(tutorial_not_title_role());
                            }
                        }
                        else
                        {
                            // Without a tutorial, buttons take their state straight from the
                            // character data.
                            enable_buttons();
                        }

                        break;
                    case charaInfoType.gacha:

                        // Gacha results hide all five button objects, so no lock, skill-up, story
                        // or title role action is offered.
                        ButtonAvailable = false;
                        break;
                }
            }
        }

        protected override void UiOnDestroy()
        {
            // Clears the parent list's record of which character was pushed to open this window.
            if (_characterList != null)
            {
                _characterList.ResetPushedCharacterID();
            }
            if (_characterId > 0)
            {
                // Releases the doll's asset bundle requested in set_character_doll.
                unload_doll(_characterId);
            }
            base.UiOnDestroy();
        }
        #endregion

        #region Button push methods

        public void OnPushLockButton()
        {
            CriSeManager<eSE_ID>.Play(eSE_ID.sys_select);
            // The level unlock flow runs as a coroutine; during the level cap tutorial this is
            // what opens the item-use dialog that tutorial_level_cap waits for.
            StartCoroutine(unlock_level());
        }

        public void OnPushSkillupButton()
        {
            CriSeManager<eSE_ID>.Play(eSE_ID.sys_select);
            StartCoroutine(use_skillup_ticket());
        }
        #endregion

        /// <summary>
        /// 称号もらえるよダイアログ展開
        /// </summary>
        public void SetTitleRole()
        {
            // Entry point for the title role flow; the coroutine disables buttons until its dialog
            // closes.
            StartCoroutine(set_title_role());
        }

        /// <summary>
        /// スキル経験値情報受信
        /// </summary>
        public void SetSkillParamText(int in_exp, int in_need_exp, int in_level, int in_max)
        {
            // Uses _chara_base, so CharacterId must already be set, and in_level must be at least
            // 1 because set_skill_charge_num indexes the level array with in_level - 1.
            _skillBarIsSet = true;
            _skillLevel.text = string.Format("{0}/{1}", in_level, in_max);
            set_skill_progress_bar(in_exp, in_need_exp, in_level, in_max);
            set_skill_charge_num(_chara_base.skill_id, in_level);
        }
        public void SetEnableButtonAll(bool in_enable)
        {
            // Covers every UIButton under this window, unlike ButtonAvailable, which toggles the
            // objects.
            UIButton[] buttonArray = GetComponentsInChildren<UIButton>();
            foreach (UIButton button in buttonArray)
            { button.isEnabled = in_enable; }
        }
        /// <summary>
        /// Turns on the title role button and returns its world position.
        /// </summary>
        public Vector3 Tutorial_TitleButtonEnableAndPosition()
        {
            _titleRoleButton.isEnabled = true;
            return _titleRoleButton.transform.position;
        }
        /// <summary>
        /// Reads the active state of the title role object, which UiStart and set_title_role keep
        /// in step with _isTitleRole.
        /// </summary>
        public bool IsTitleRole()
        {
            return _titleRole.activeSelf;
        }

        // 経験値ゲージ経験値計算
        #region Gauge

        public void setLevelBarPercent(int chara_level)
        {
            // The level counts as maxed when chara_level reaches _chara_data.max_level, for
            // example 50 of 50.
            setProgressBarPercent(_expGauge, _expGaugeLabel, chara_level >= _chara_data.max_level);
        }
        public void setSkillBarPercent(bool in_maxLevelReach)
        {
            setProgressBarPercent(_skillGauge, _skillGaugeLabel, in_maxLevelReach);
        }
        private void setProgressBarPercent(UIProgressBar curProgressBar, UILabel in_label, bool in_maxLevelReach)
        {
            // The label is derived from the bar's current value, so callers set the bar first; for
            // example 0.456 rounds to "46%". At max level the bar is forced full and shows the
            // localized max text instead.
            float percent = curProgressBar.value;
            if (!in_maxLevelReach)
            {
                in_label.text = Mathf.RoundToInt(percent * 100.0f) + "%";
            }
            else
            {
                curProgressBar.value = 1.0f;
                in_label.text = Localization.Get("CHARA_INFO_LEVEL_MAX");
            }
        }
        #endregion

        #region Doll

        public void OnDollClick()
        {
            if (_doll_animator != null)
            {
                // Only sets the greeting flag; resetting it is left to the animator.
                _doll_animator.SetBool("greeting", true);
            }
        }
        public void OnPlayTheatherClick()
        {
            _characterList.OnPushStory(_chara_data, _chara_base.fairytale_id);
        }

        private IEnumerator set_character_doll()
        {
            // Without a CommonContainer instance no doll is loaded and _doll_animator stays null.
            if (CommonContainer.Instance != null)
            {
                CommonContainer.AssetBundle.Character.AddRequest(_characterId);
                // Queues the character's bundle, then waits for the load or download to finish
                // before instantiating.
                yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec());
                GameObject doll = CommonContainer.InstantiateCharacter(_characterId);
                if (doll != null)
                {
                    // Passing false keeps the doll's local position, rotation and scale relative
                    // to _characterRoot.
                    doll.transform.SetParent(_characterRoot, false);
                    _doll_animator = doll.GetComponent<Animator>();
                    if (_doll_animator != null)
                    {
                        _doll_animator.Play("character_mot_stay");
                    }
                }
            }
        }
        private void unload_doll(int in_id)
        {
            CommonContainer.AssetBundle.Character.UnloadRequest(in_id);
            AssetBundleManager.UnloadExec();
        }
        #endregion

        #region Request

        ///////////////////////////////////////////////////
        //      称号をもらえるように変更                 //
        ///////////////////////////////////////////////////
        private IEnumerator set_title_role()
        {
            CriSeManager<eSE_ID>.Play(eSE_ID.sys_ok);
            Util.SetEnableButtons(gameObject, false, true);
            // Buttons stay disabled while the change request runs and until the dialog below
            // closes.
            yield return StartCoroutine(SingletonBase<PorthosComm>.Instance.Coroutine_RequestChangeChara(_characterId));
            _titleRole.SetActive(true);
            Animator animator = _titleRole.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                // Waits for the title role animation to reach a state tagged "stay" before the
                // information dialog opens.
                while (!animator.GetCurrentAnimatorStateInfo(0).IsTag("stay"))
                { yield return null; }
            }
            UiDialogHandle handle = UiDialogFactory.OpenConfirmation(
                "DIALOG_INFORMATION",
                "CHARA_INFO_TITLE_ROLE", UiManager.ePanel.Middle, false, false);
            // The flag and the parent list are updated before waiting on the dialog, so the list
            // already shows the new title role while it is open.
            _isTitleRole = true;
            _characterList.SetTitleRole(_characterId);
            yield return StartCoroutine(handle.WaitForResponse());
            Util.SetEnableButtons(gameObject, true, false);
            // enable_buttons now sees _isTitleRole true and leaves the title role button disabled.
            enable_buttons();
        }
        ///////////////////////////////////////////////////
        //      レベル上限を解放                         //
        ///////////////////////////////////////////////////
        private IEnumerator unlock_level()
        {
            Network.CharaLevelCap _level_cap = _chara_data.level_cap;
            int _coin = PorthosComm.userData.coin;

            UiDialogHandle handle;
            bool is_coin_ok = false;
            // The level cap tutorial passes whatever the coin balance and shows a price of 0. For
            // example, with need_coin 100 and 80 coins outside the tutorial, the coin message
            // shows 100 and the shop's lack-of-money flow follows.
            if (_level_cap.need_coin <= _coin || _is_firstExecuteLevelCap)
            {
                is_coin_ok = true;
                string msg = LocalizationManager.Get("CHARA_INFO_MAX_LEVEL_RESULT");
                msg = msg.Replace("[before]", _level_cap.now_max.ToString());
                msg = msg.Replace("[after]", _level_cap.next_max.ToString());
                handle = UiDialogFactory.OpenItemUse("CHARA_INFO_MAX_LEVEL_TITLE", msg,
                    GameDef.ePRIZE_TYPE.DP, 0, _is_firstExecuteLevelCap ? 0 : _level_cap.need_coin, UiManager.ePanel.Middle);
            }
            else
            {
                string msg = LocalizationManager.Get("CHARA_INFO_MAX_LEVEL_MESSAGE");
                msg = msg.Replace("[coin]", _level_cap.need_coin.ToString());
                handle = UiDialogFactory.OpenConfirmation("CHARA_INFO_MAX_LEVEL_TITLE", msg, UiManager.ePanel.Middle, false, false);
            }
            yield return StartCoroutine(handle.WaitForResponse());

            // After the shortage notice closes, the shop flow is started but not awaited, and this
            // coroutine ends without re-enabling buttons, since it never disabled them.
            if (!is_coin_ok)
            {
                StartCoroutine(ShopManager.Instance.OpenLackMoneyProcess(HomeShopMoney.eShopType.COIN, UiManager.ePanel.Middle));
                yield break;
            }
            else if (handle.Result == UiDialogHandle.eResult.Yes)
            {
                // The callback sets exactly one of ok or ng; a failed call or a response of
                // another type counts as ng.
                bool ok = false;
                bool ng = false;
                Network.GameUnlockCharaLevelCapResponse cap_response = null;

                Util.SetEnableButtons(gameObject, false, true);
                // The second argument is 1 during the level cap tutorial and 0 otherwise.
                _comm.RequestComm(
                    Network.GameUnlockCharaLevelCapRequest.Create(_characterId, _is_firstExecuteLevelCap ? 1 : 0),
                    delegate(bool success, ServerWebResponse response)
                    {
                        if (success)
                        { cap_response = response as Network.GameUnlockCharaLevelCapResponse; }

                        if (cap_response != null)
                        { ok = true; }
                        else
                        { ng = true; }
                    }
                ); // send
                while (!ok && !ng)
                { yield return new WaitForEndOfFrame(); }
                if (ok)
                {
                    // The response is written into the shared network data before the owned entry
                    // is looked up again, so the redraw below uses the new cap and level.
                    PorthosComm.networkData.Set(cap_response);
                    _chara_data = PorthosComm.ownCharacterDataList.Find(d => d.character_id == _characterId);

                    if (_is_firstExecuteLevelCap)
                    { PorthosComm.SendTutorialFlag(Network.GameDef.eTUTORIAL_FLAG_TYPE.LEVEL_CAP, false); }

                    _expLock.SetActive(false);
                    set_level_param_disp();
                    // Keeps the parent list's gauge for this character in step with the window.
                    _characterList.RefreshLevelGauge(_chara_data.character_id);
                    if (_doll_animator != null)
                    {
                        _doll_animator.SetBool("Lvup", true);
                        // Waiting one frame after setting Lvup lets the animator leave the "stay"
                        // state; otherwise the loop could see "stay" at once and skip the
                        // animation.
                        yield return new WaitForEndOfFrame();
                        while (!_doll_animator.GetCurrentAnimatorStateInfo(0).IsTag("stay"))
                        { yield return null; }
                    }
                    handle = UiDialogFactory.OpenConfirmation(
                        "DIALOG_INFORMATION",
                        "CHARA_INFO_UNLEASHED_LEVEL", UiManager.ePanel.Middle, false, false);
                    yield return StartCoroutine(handle.WaitForResponse());

                    // The rest of the level cap tutorial runs only after the success dialog
                    // closes.
                    if (_is_firstExecuteLevelCap)
                    { yield return StartCoroutine(tutorial_level_cap_after()); }
                }
                // Reached after both success and failure, so buttons always come back after a
                // request has been sent.
                Util.SetEnableButtons(gameObject, true, false);
                enable_buttons();
            }
        }
        ///////////////////////////////////////////////////
        //      スキル経験値チケットを使用               //
        ///////////////////////////////////////////////////
        private IEnumerator use_skillup_ticket()
        {
            string msg = LocalizationManager.Get("CHARA_INFO_SKILL_UP_ITEM");
            // [n] is replaced by the current skill-up ticket count.
            msg = msg.Replace("[n]", PorthosComm.skillUpTicket.ToString());
            UiDialogHandle handle = UiDialogFactory.OpenYesNo("CHARA_INFO_SKILL_TICKET", msg, 
                "DIALOG_NO", "DIALOG_YES", UiManager.ePanel.Middle);
            yield return StartCoroutine(handle.WaitForResponse());
            if (handle.Result == UiDialogHandle.eResult.Yes)
            {
                Network.GameSkillUpCharacterResponse skillup_response = null;
                _comm.RequestComm(
                    Network.GameSkillUpCharacterRequest.Create(_characterId),
                    delegate(bool success, ServerWebResponse response)
                    {
                        if (success)
                        { skillup_response = response as Network.GameSkillUpCharacterResponse; }

                        // The response is stored inside the callback, before the waiting loop
                        // below sees the request finish.
                        if (skillup_response != null)
                        { PorthosComm.networkData.Set(skillup_response); }
                    }
                );
                // Waits on the communication flag rather than on flags set in the callback.
                while (_comm.isCommunicating)
                { yield return null; }
                if (skillup_response != null)
                {
                    handle = UiDialogFactory.OpenConfirmation("CHARA_INFO_SKILL", "CHARA_INFO_GET_SKILL_EXP", UiManager.ePanel.Middle, false, false);
                    int id = _chara_data.character_id;
                    // The entry is looked up again, and then the four skill fields are copied from
                    // the response onto it.
                    _chara_data = PorthosComm.ownCharacterDataList.Find(d => d.character_id == id);
                    _chara_data.skill.exp = skillup_response.skill.exp;
                    _chara_data.skill.lv = skillup_response.skill.lv;
                    _chara_data.skill.max_lv = skillup_response.skill.max_lv;
                    _chara_data.skill.need_exp = skillup_response.skill.need_exp;
                    // Redraws the gauge, and shows the skill-up button only while tickets remain
                    // and the skill is below max.
                    set_skill_param_disp();
                    yield return StartCoroutine(handle.WaitForResponse());

                    // A second dialog appears only when the skill level changed, for example from
                    // 2 to 3.
                    if (skillup_response.skill_old.lv != skillup_response.skill.lv)
                    {
                        msg = LocalizationManager.Get("CHARA_INFO_SKILL_LEVEL_UP");
                        msg = msg.Replace("[before]", skillup_response.skill_old.lv.ToString());
                        msg = msg.Replace("[after]", skillup_response.skill.lv.ToString());
                        handle = UiDialogFactory.OpenConfirmation("CHARA_INFO_SKILL", msg, UiManager.ePanel.Middle, false, false);
                        yield return StartCoroutine(handle.WaitForResponse());
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// スキル経験値バー設定
        /// </summary>
        /// <param name="skill_exp"></param>
        /// <param name="skill_need_exp"></param>
        private void set_skill_progress_bar(int skill_exp, int skill_need_exp,
                                            int skill_lv, int skill_lv_max)
        {            
            // A need of 0 shows a full bar. Otherwise the bar is full only when exp equals need
            // exactly; any other ratio is clamped to 0.99, so 99/100 and 120/100 both give 0.99
            // while 45/50 gives 0.9.
            float value = 0.0f;
            if (skill_need_exp == 0)
            { value = 1.0f; }
            else
            {
                value = skill_exp == skill_need_exp ? 1.0f : Mathf.Clamp((float)skill_exp / (float)skill_need_exp, 0.0f, 0.99f);
            }
            _skillGauge.value = value;
            // At or above max level the label shows the max text instead of a percentage.
            setSkillBarPercent(skill_lv >= skill_lv_max);
        }

        /// <summary>
        /// スキルチャージ貯まるピース数セット
        /// </summary>
        /// <param name="in_level"></param>
        private void set_skill_charge_num(int in_skill_id, int in_skill_lv)
        {
            SkillDefinition skillDefinition = CommonContainer.LoadSkillDefinition(in_skill_id);
            // Skill level 1 maps to array index 0, so the level must be between 1 and the array
            // length.
            _skillChargeNum.text = skillDefinition.m_skillData.m_levelParamArray[in_skill_lv - 1].m_chargePieceNum.ToString();
        }

        #region Excecute Disp
        private void set_level_param_disp()
        {
            _expLevel.text = string.Format("{0}/{1}", _chara_data.lv, _chara_data.max_level);

            // Same rule as the skill bar, but with no zero guard: 0/0 counts as equal and gives 1,
            // while a positive exp over a need of 0 divides to infinity and is clamped to 0.99.
            _expGauge.value = (_chara_data.exp == _chara_data.need_exp) ? 1.0f : Mathf.Clamp((float)_chara_data.exp / (float)_chara_data.need_exp, 0.0f, 0.99f);
            setLevelBarPercent(_chara_data.lv);
        }

        private void set_skill_param_disp()
        {
            _skillLevel.text = string.Format("{0}/{1}", _chara_data.skill.lv, _chara_data.skill.max_lv);
            set_skill_progress_bar(_chara_data.skill.exp, _chara_data.skill.need_exp,
                                   _chara_data.skill.lv, _chara_data.skill.max_lv);
            // Hidden when the player has no tickets or the skill is already at max_lv.
            _skillUpButton.gameObject.SetActive(
                    PorthosComm.skillUpTicket > 0 &&
                    _chara_data.skill.lv < _chara_data.skill.max_lv);
            set_skill_charge_num(_chara_base.skill_id, _chara_data.skill.lv);
        }

        #endregion

        private void enable_buttons()
        {
            // The story button works only when review_stage is 1, the badge shows only when
            // new_story_flg is 1, and the title role button is disabled once the character holds
            // the title role.
            _storyButton.isEnabled = _chara_data.review_stage == 1;
            _storyBadgeObj.SetActive(_chara_data.new_story_flg == 1);
            _titleRoleButton.isEnabled = !_isTitleRole;
        }

        #region Tutorial

        // （メイン）チュートリアル
        private IEnumerator tutorial_title_role()
        {
            // Disables the home status buttons and waits half a second before the balloons open.
            yield return StartCoroutine(initialize_tutorial());

            //#   吹き出し1
            UiDialogHandle dialog_handle = null;
            dialog_handle = UiDialogFactory.OpenTutorialHooBalloon(DialogTutorialHooBalloon.ePosition.Middle, false, false,
                    "TUTORIAL_HOME_CHARALIST_2_1",
                    "TUTORIAL_HOME_CHARALIST_2_2",
                    "TUTORIAL_HOME_CHARALIST_2_3",
                    "TUTORIAL_HOME_CHARALIST_2_4");
            yield return StartCoroutine(DialogTutorialHooBalloon.Lock(dialog_handle, "TUTORIAL_HOME_CHARALIST_2_4"));
            //#   アロー処理
            show_arrow(_titleRoleButton.transform.position, 145);
            DialogTutorialHooBalloon.Unlock(dialog_handle);
            yield return StartCoroutine(dialog_handle.WaitForResponse());
            hide_arrow();

            //#   吹き出し2
            dialog_handle = UiDialogFactory.OpenTutorialHooBalloon(DialogTutorialHooBalloon.ePosition.Low, false, false,
                    "TUTORIAL_HOME_CHARALIST_3_1",
                    "TUTORIAL_HOME_CHARALIST_3_2",
                    "TUTORIAL_HOME_CHARALIST_3_3");
            yield return StartCoroutine(DialogTutorialHooBalloon.Lock(dialog_handle, "TUTORIAL_HOME_CHARALIST_3_2"));
            //#   アロー処理
            show_arrow(_storyButton.transform.position, -35);
            DialogTutorialHooBalloon.Unlock(dialog_handle);
            yield return StartCoroutine(DialogTutorialHooBalloon.Lock(dialog_handle, "TUTORIAL_HOME_CHARALIST_3_3"));
            hide_arrow();
            DialogTutorialHooBalloon.Unlock(dialog_handle);
            yield return StartCoroutine(dialog_handle.WaitForResponse());

            // Re-enables all buttons and sends the CHARACTER_MAIN flag so this tutorial does not
            // run again.
            finalize_tutorial(GameDef.eTUTORIAL_FLAG_TYPE.CHARACTER_MAIN);
        }
        // （サブ）チュートリアル
        private IEnumerator tutorial_not_title_role()
        {
            yield return StartCoroutine(initialize_tutorial());
            yield return new WaitForSeconds(0.5f);
            // The arrow is shown before the balloon opens and stays up through all four pages.
            show_arrow(_titleRoleButton.transform.position, 145);
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
                "TUTORIAL_HOME_CHARALIST_4_1",
                "TUTORIAL_HOME_CHARALIST_4_2",
                "TUTORIAL_HOME_CHARALIST_4_3",
                "TUTORIAL_HOME_CHARALIST_4_4");
            hide_arrow();
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
                "TUTORIAL_HOME_CHARALIST_4_5");

            // Sends the CHARACTER_SUB flag after the closing balloon.
            finalize_tutorial(GameDef.eTUTORIAL_FLAG_TYPE.CHARACTER_SUB);
        }
        // （レベルキャップ解除）チュートリアル
        private IEnumerator tutorial_level_cap()
        {
            yield return StartCoroutine(initialize_tutorial());
            yield return new WaitForSeconds(0.5f);

            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
                "TUTORIAL_HOME_CHARALIST_5_1");
            // Points at the lock button during the 6_x pages.
            show_arrow(_expLock.transform.position, 145);
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
                "TUTORIAL_HOME_CHARALIST_6_1",
                "TUTORIAL_HOME_CHARALIST_6_2",
                "TUTORIAL_HOME_CHARALIST_6_3",
                "TUTORIAL_HOME_CHARALIST_6_4",
                "TUTORIAL_HOME_CHARALIST_6_5");
            //#   押下処理(本当ならダイアログ起動から押せる)
            UIButton btn = _expLock.GetComponentInChildren<UIButton>();
            // Only the lock button is enabled, so the player's one way forward is the unlock flow
            // that opens the item-use dialog.
            if (btn != null)
            { btn.isEnabled = true; }
            GameObject dialog = null;
            // Polls each frame for the item-use dialog by its instantiated object name until
            // OnPushLockButton opens it.
            while (dialog == null)
            { yield return null; dialog = GameObject.Find("Dialog_itemuse(Clone)"); }
            //#   押せるまでは矢印表示しない
            //#   NOに押せないように
            hide_arrow();
            DialogPrize dialog_prize = dialog.GetComponent<DialogPrize>();
            // No is disabled, so the tutorial dialog can only be accepted.
            dialog_prize.buttonNo.isEnabled = false;
            //#   アロー
            show_arrow(dialog_prize.buttonYes.transform.position, 35);
            //#   ダイアログがなくなるまで待機
            while (dialog != null)
            { yield return null; }
            hide_arrow();
        }
        private IEnumerator tutorial_level_cap_after()
        {
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, true,
                "TUTORIAL_HOME_CHARALIST_6_6",
                "TUTORIAL_HOME_CHARALIST_6_7");

            // INVALID skips sending a flag, because unlock_level has already sent LEVEL_CAP.
            finalize_tutorial(GameDef.eTUTORIAL_FLAG_TYPE.INVALID);
        }

        /// <summary>
        /// チュートリアル初期化
        /// </summary>
        private IEnumerator initialize_tutorial()
        {
            // Disables the home status buttons; finalize_tutorial enables them again.
            HomeStatus.SetButtonEnable(false, true);

            //#   ダイアログ展開されてからキャラリストから落としてきたときに
            //#   ゲージアニメーションを走らせるために、一拍おく
            yield return new WaitForSeconds(0.5f);
        }
        /// <summary>
        /// チュートリアル終了
        /// </summary>
        private void finalize_tutorial(GameDef.eTUTORIAL_FLAG_TYPE in_game_def)
        {
            // Reverses the SetEnableButtons call made when the tutorial began, then restores each
            // button's own state.
            Util.SetEnableButtons(gameObject, true, false);
            enable_buttons();

            HomeStatus.SetButtonEnable(true, false);
            if (in_game_def != GameDef.eTUTORIAL_FLAG_TYPE.INVALID)
            { PorthosComm.SendTutorialFlag(in_game_def, false); }
        }

        private Coroutine start_hoo_balloon(DialogTutorialHooBalloon.ePosition in_position, bool in_isFade, params string[] in_keyArray)
        {
            // Returns the Coroutine so callers can yield on it and wait until the balloon is
            // answered.
            return StartCoroutine(UiDialogFactory.OpenTutorialHooBalloon(in_position, in_isFade, false, in_keyArray).WaitForResponse());
        }

        /// <summary>
        /// Rotates about the z axis only; the default is 35 degrees, and 145 and -35 are used
        /// elsewhere.
        /// </summary>
        private void show_arrow(Vector3 in_position, float in_degree = 35.0f)
        {
            _arrowObj.SetActive(true);
            _arrowObj.transform.position = in_position;
            _arrowObj.transform.rotation = Quaternion.Euler(0, 0, in_degree);
        }
        private void hide_arrow()
        {
            _arrowObj.SetActive(false);
        }

        #endregion
    }
}

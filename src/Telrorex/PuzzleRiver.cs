/*
 * Runs the puzzle river, a per-frame loop that scrolls every registered PuzzlePiece, spawns new
 * pieces from a PieceTimelinePlayer as the river advances, and pushes overlapping pieces apart.
 * Pieces move only while no eFlowStopFlag bit is set. Speed eases toward a target taken from an
 * override, a skill or the rule defaults, and downward swipes can push it further with decaying
 * inertia. Other code reaches the single instance through static wrappers. These queue explosions
 * and special-piece or collection-object creation, which Update drains after moving pieces, and
 * run skill effects that hide, replace, enlarge or erase pieces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex
{
    /// <summary>
    /// Each public static member forwards to the singleton Instance. Most do not check it for null,
    /// so they need the component to exist. DoFinalization, SetProgress, ResetRiver and
    /// ResetSwipePaging skip the call when it is missing.
    /// </summary>
    public class PuzzleRiver : SingletonBase<PuzzleRiver>
    {
        /// <summary>
        /// Straight-down reference direction. A flick counts as a swipe only when its angle from
        /// this vector is below the rule's recognised range.
        /// </summary>
        private static readonly Vector2 c_vecDown = new Vector2(0, -1);

        /// <summary>
        /// Extra gap added to every piece radius when modify_piece_position separates overlapping
        /// pieces, so pieces settle apart rather than just touching.
        /// </summary>
        public float m_minPieceSpace;

        private bool m_enableUpdate = false;

        /// <summary>
        /// Bit flags, so several stop reasons can be set at once. The river moves only while all
        /// are clear, that is, while the value equals Flowing (0).
        /// </summary>
        [System.FlagsAttribute]
        public enum eFlowStopFlag
        {
            Flowing = 0,
            Sequence = 1 << 0,
            UseSkill = 1 << 1,
            Finalize = 1 << 2,
            SkillImpact = 1 << 3,
        }

        /// <summary>
        /// Combined stop reasons. It is changed through set_flow_stop_flag so that clearing the
        /// last bit can reset swipe inertia, except in do_finalization, which overwrites it with
        /// Finalize alone.
        /// </summary>
        private eFlowStopFlag m_flowStopFlag;

        // For Speed Change
        private float m_currentFlowSpeed;

        // For Override Speed
        private bool m_isOverrideFlowSpeed = false;
        /// <summary>
        /// Target speed and acceleration used in place of the rule or skill values, only while
        /// m_isOverrideFlowSpeed is true. Outside code can only write them, through the static
        /// setters.
        /// </summary>
        private float m_overrideFlowTargetSpeed;
        private float m_overrideFlowAddSpeed;

        // 進行データ
        private class progress_data_t
        {
            /// <summary>
            /// Supplies timelines for one progress step. Each read of its value draws from the
            /// PieceTimelineData entries held by the Util.no_reappearance_random_t helper.
            /// </summary>
            private random_piece_timeline_data_t m_randomPieceTimelineData;

            /// <summary>
            /// Fills the helper's value array from the scene parameter's m_pieceTimelineDataArray
            /// through Util.CopyArray.
            /// </summary>
            public progress_data_t(StageDefinition.scene_progress_param_t in_sceneProgressParam)
            {
                m_randomPieceTimelineData = new random_piece_timeline_data_t();
                Util.CopyArray(ref m_randomPieceTimelineData.m_valueArray, in_sceneProgressParam.m_pieceTimelineDataArray);
            }

            public random_piece_timeline_data_t randomPieceTimelineData
            {
                get { return m_randomPieceTimelineData; }
            }

            public class random_piece_timeline_data_t : Util.no_reappearance_random_t<PieceTimelineData>
            {
            }
        }

        /// <summary>
        /// One entry per scene progress parameter, built by initiallize_progress. It stays null
        /// until then, and set_progress does nothing while it is null.
        /// </summary>
        private progress_data_t[] m_progressDataArray = null;
        /// <summary>
        /// Progress step chosen by set_progress. Update draws a new timeline from it whenever the
        /// player finishes, so it must be set by the time flowing runs out the first timeline.
        /// </summary>
        private progress_data_t m_currentProgressData = null;

        // スワイプページング
        private class swipe_paging_t
        {
            public float m_inputValue = 0;    // スワイプ入力値
            public float m_inertia = 0;       // 慣性値

            /// <summary>
            /// Returns the distance the inertia covers during this frame, then lowers the inertia
            /// by m_slowDown times deltaTime, never below zero. The distance is computed from the
            /// inertia before the decrease.
            /// </summary>
            public float calc_delta_inertia_and_update(float in_deltaTime)
            {
                RuleDefinition.flow_t.swipe_paging_t rule_swipe_paging = RuleDefinition.flow.m_swipePaging;

                float delta_inertia = calc_delta_inertia(rule_swipe_paging, in_deltaTime);

                m_inertia -= rule_swipe_paging.m_slowDown * in_deltaTime;
                if (m_inertia < 0f)
                {
                    m_inertia = 0f;
                }

                return delta_inertia;
            }

            private float calc_delta_inertia(RuleDefinition.flow_t.swipe_paging_t in_ruleSwipePaging, float in_deltaTime)
            {
                // Distance under constant deceleration, v·t − ½·a·t². With inertia 5, m_slowDown
                // 10 and deltaTime 0.02 this is 0.1 − 0.002 = 0.098, after which the caller drops
                // inertia to 4.8. A large slowdown can make the result negative, which Update then
                // treats as smaller than the flow step.
                float result = -0.5f * in_ruleSwipePaging.m_slowDown * (in_deltaTime * in_deltaTime) + m_inertia * in_deltaTime;
                return result;
            }
        }

        /// <summary>
        /// Shared between the flick handler registered in Start, which raises m_inputValue, and
        /// Update, which consumes it once per flowing frame and turns it into inertia.
        /// </summary>
        private swipe_paging_t m_swipePaging = new swipe_paging_t();

        // ピースリスト
        private List<PuzzlePiece> m_pieceList = new List<PuzzlePiece>();

        /// <summary>
        /// Pieces waiting to explode. AddExplodeRequest fills it and Update empties it, and each
        /// piece's isExplodeReq flag keeps it from being queued twice.
        /// </summary>
        private List<PuzzlePiece> m_explodeReqPieceList = new List<PuzzlePiece>();

        // PieceTimeline再生機
        private PieceTimelinePlayer m_pieceTimelinePlayer = new PieceTimelinePlayer();

        /// <summary>
        /// Tracks which piece kinds may appear. m_activeHash holds the kinds being shown, and
        /// m_deactiveDict maps each hidden kind to the kind used instead. Update passes both
        /// records' dictionaries to the timeline player.
        /// </summary>
        private class piece_active_data_t
        {
            public HashSet<int> m_activeHash = new HashSet<int>();           // 出現中のピースKind
            public Dictionary<int, int> m_deactiveDict = new Dictionary<int, int>(); // 不出現中のピースKindです。表示する場合は　Value のピースデータに差し替えて出現します。

            public void reset()
            {
                // Starts from a new set built from PuzzleStatics.activePieceKindHashSet, so later
                // Add and Remove calls on m_activeHash leave that source set untouched.
                m_activeHash = new HashSet<int>(PuzzleStatics.activePieceKindHashSet);
                m_deactiveDict.Clear();
            }
        }

        private piece_active_data_t m_pieceActiveDataSkill = new piece_active_data_t(); // Skillによる差し替え用ピースの記録
        private piece_active_data_t m_pieceActiveDataFever = new piece_active_data_t(); // Feverによる差し替え用ピースの記録

        /// <summary>
        /// While true, the match-based create_special_piece_req returns at once, so player matches
        /// and skill erasures make no special pieces. Direct CreateSpecialPiece calls and ability
        /// requests are not affected.
        /// </summary>
        private bool m_isCreateSpecialPieceOff = false;

        /// <summary>
        /// While charging, Update counts m_skillChargeTimer down. Each time it reaches zero, Update
        /// adds a charge effect to every piece and restarts the timer at the rule's interval.
        /// </summary>
        private bool m_isSkillCharge = false;
        private float m_skillChargeTimer = 0;

        public static bool isFlow { get { return Instance.is_flow; } }
        private bool is_flow { get { return m_flowStopFlag == eFlowStopFlag.Flowing; } }

        public static float currentFlowSpeed { get { return Instance.m_currentFlowSpeed; } }

        public static bool isOverrideFlowSpeed
        {
            get { return Instance.m_isOverrideFlowSpeed; }
            set { Instance.m_isOverrideFlowSpeed = value; }
        }
        public static float overrideFlowTargetSpeed { set { Instance.m_overrideFlowTargetSpeed = value; } }
        public static float overrideFlowAddSpeed { set { Instance.m_overrideFlowAddSpeed = value; } }

        public static bool isNoSpecialPiece
        {
            // True when no non-vanishing piece has a kind ID of 10000 or more. Vanishing pieces
            // are ignored even if they fall in that range.
            get { return !Instance.m_pieceList.Exists(p => !p.isVanish && p.kindId >= 10000); }
        }

        public static bool isCreateSpecialPieceOff
        {
            get { return Instance.m_isCreateSpecialPieceOff; }
            set { Instance.m_isCreateSpecialPieceOff = value; }
        }

        /// <summary>
        /// Turning charge on from off zeroes the timer, so the first charge effect appears on the
        /// next Update. Setting true while already true keeps the running countdown.
        /// </summary>
        public static bool isSkillCharge { set { if (!Instance.m_isSkillCharge && value) { Instance.m_skillChargeTimer = 0; } Instance.m_isSkillCharge = value; } }

        private bool m_is_time_plus_auto_explode_off = false;
        /// <summary>
        /// When set, kind 10001 special pieces created afterwards are no longer given an automatic
        /// delayed explosion.
        /// </summary>
        public static bool isTimePlusAutoExplodeOff { set { Instance.m_is_time_plus_auto_explode_off = value; } }

        /// <summary>
        /// Decides, per call, whether a special-piece request becomes a collection object instead.
        /// It returns false when the collection event is off or its quota is used up, and true for
        /// the first object. Otherwise Random.Range(0, 1000), which yields 0 to 999, is compared
        /// against frequencyPerMill, so 250 gives a chance of 250 in 1000. Every read after the
        /// first object consumes a random roll.
        /// </summary>
        private bool is_create_random_collection_object
        {
            get
            {
                if (!PuzzleSequence.Event.Collection.isEnabled)
                {
                    return false;
                }

                int num = PuzzleStatics.playData.m_event.m_collection.m_appearedCollectionObj;
                if (num >= PuzzleSequence.Event.Collection.numberOfCollectionObj)
                {
                    return false;
                }

                if (num == 0)
                {
                    return true;
                }

                return Random.Range(0, 1000) < PuzzleSequence.Event.Collection.frequencyPerMill;
            }
        }

        /// <summary>
        /// Queued position for a treasure-box collection object. Update offsets and clamps it
        /// before spawning.
        /// </summary>
        public class create_collection_object_req_t
        {
            public Vector3 m_position;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnSingletonAwake()
        {
            // The river starts stopped by the Sequence flag. Another component has to clear it
            // with SetFlowStopFlag before pieces move.
            set_flow_stop_flag(eFlowStopFlag.Sequence, true);
        }

        protected override void OnSingletonDestroy()
        {
        }

        /// <summary>
        /// Deferred special-piece creation. Update builds these after this frame's flow, separation
        /// and explosions, so a piece made from a request is not flowed in the frame it is created.
        /// </summary>
        private class create_special_piece_req_t
        {
            public PieceParam.eSpecialKindID m_specialPieceKind;
            public int m_level;
            public Vector3 m_position;
            public bool m_isAutoExplode;
        }

        /// <summary>
        /// Both request lists are filled from outside Update and drained and cleared at its end.
        /// reset_river clears only the special-piece list.
        /// </summary>
        private List<create_special_piece_req_t> m_createSpecialPieceReqList = new List<create_special_piece_req_t>();
        private List<create_collection_object_req_t> m_createCollectionObjectReqList = new List<create_collection_object_req_t>();

        /// <summary>
        /// スタート
        /// </summary>
        IEnumerator Start()
        {
            // Update stays disabled until this coroutine finishes, because both the flick handler
            // and the river rules read RuleDefinition, which may not exist yet on the first
            // frames.
            while (RuleDefinition.Instance == null)
            {
                yield return null;
            }

            PuzzleCursor.Flick.OnMoved += delegate (Vector2 diff)
            {
                // Only downward drags (negative y) are considered, so upward movement never speeds
                // the river.
                if (diff.y < 0)
                {
                    RuleDefinition.flow_t.swipe_paging_t rule_swipe_paging = RuleDefinition.flow.m_swipePaging;

                    // For example, a drag of (0.1, −0.5) is about 11.3° from straight down, so it
                    // counts when m_recognizedRangeDeg is larger than that.
                    float angle_deg_from_down = Vector2.Angle(c_vecDown, diff);
                    if (angle_deg_from_down < rule_swipe_paging.m_recognizedRangeDeg)
                    {
                        // Keeps the largest downward distance seen since Update last consumed it.
                        // Several small flicks in one frame therefore count as the biggest one,
                        // not as their sum.
                        m_swipePaging.m_inputValue = Mathf.Max(-diff.y, m_swipePaging.m_inputValue);

                        if (PuzzleStatics.PlayData.isRecord)
                        {
                            // Swipe length is stored in thousandths, rounded, so a 0.5 downward
                            // drag adds 500.
                            PuzzleStatics.playData.m_swipeLength += (ulong)Mathf.Round(-diff.y * 1000);
                        }
                    }
                }
            };

            m_enableUpdate = true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // ゲーム進行が止まっている間は、処理を進めない
            if (PauseManager.isPaused)
            {
                return;
            }

            // Disable の間は処理を進めない
            if (!m_enableUpdate)
            {
                return;
            }

            // 流れる
            if (is_flow)
            {
                // 流れる
                float targetSpeed = 0f;
                float addSpeed = 0f;

                // An explicit override beats the ChangeFlowSpeed skill, which beats the rule's
                // normal speed. The skill case still uses the normal acceleration.
                if (m_isOverrideFlowSpeed)
                {
                    targetSpeed = m_overrideFlowTargetSpeed;
                    addSpeed = m_overrideFlowAddSpeed;
                }
                else if (PuzzleSkill.IsImpact(SkillData.eAbility.ChangeFlowSpeed))
                {
                    targetSpeed = PuzzleSkill.currentAllLevelParam.m_changeFlowSpeedParamAllLevel.m_speed;
                    addSpeed = RuleDefinition.flow.m_normal.m_acceleration;
                }
                else
                {
                    targetSpeed = RuleDefinition.flow.m_normal.m_speed;
                    addSpeed = RuleDefinition.flow.m_normal.m_acceleration;
                }

                //流れるスピードの更新
                update_flow_speed(targetSpeed, addSpeed);

                // Base distance for this frame. Swipe inertia and swipe input can only raise it,
                // never lower it.
                float delta_pos = m_currentFlowSpeed * Util.deltaTime;

                // 慣性
                if (m_swipePaging.m_inertia > 0)
                {
                    // Inertia from earlier swipes is applied before this frame's input. If it
                    // would move less than normal flow, it is dropped to zero, so inertia never
                    // slows the river below its base speed.
                    float delta_inertia = m_swipePaging.calc_delta_inertia_and_update(Util.deltaTime);
                    if (delta_inertia > delta_pos)
                    {
                        delta_pos = delta_inertia;
                    }
                    else
                    {
                        m_swipePaging.m_inertia = 0;
                    }
                }

                // スワイプページング
                if (m_swipePaging.m_inputValue > 0)
                {
                    RuleDefinition.flow_t.swipe_paging_t rule_swipe_paging = RuleDefinition.flow.m_swipePaging;

                    float max_range = rule_swipe_paging.m_maxRange * (Util.deltaTime * 60f); // 30FRAME分のつもりの値なのに60FRAMEで実行しちゃった機能を互換維持のために辻褄を会わせる補正

                    // Caps the swipe to the frame-scaled range. For example, input 0.3 with
                    // m_maxRange 0.2 and deltaTime 1/60 gives max_range 0.2, and a step of 0.2
                    // when that beats the flow step.
                    float member_value = Mathf.Min(m_swipePaging.m_inputValue, max_range);

                    // The whole step is added to the tutorial's swipe length, but only when the
                    // swipe beats the flow step.
                    if (member_value > delta_pos)
                    {
                        delta_pos = member_value;

                        if (PuzzleTutorialManager.Exists)
                        {
                            PuzzleTutorialManager.swipeLength += delta_pos;
                        }
                    }

                    // Turns the capped distance into a speed for later frames: 0.2 over a
                    // deltaTime of 0.016 gives 12.5. Inertia only grows here, and the
                    // zero-deltaTime guard avoids a division by zero on a frame that did not
                    // advance.
                    float member_inertia = Util.deltaTime > 0 ? member_value / Util.deltaTime : 0;
                    if (member_inertia > m_swipePaging.m_inertia)
                    {
                        m_swipePaging.m_inertia = member_inertia;
                    }

                    // Input is consumed on every flowing frame that sees it, whether or not it
                    // replaced the flow step.
                    m_swipePaging.m_inputValue = 0;
                }

                // Asks the timeline for the elements due after advancing delta_pos, passing the
                // skill map and then the fever map.
                List<PieceTimeline.Element> elementList = m_pieceTimelinePlayer.GetNextSet(delta_pos, new Dictionary<int, int>[] { m_pieceActiveDataSkill.m_deactiveDict, m_pieceActiveDataFever.m_deactiveDict });
                create_piece_by_timeline(elementList);

                // When the loaded timeline runs out, another is drawn from the current progress
                // step, so m_currentProgressData must already be set by SetProgress.
                if (m_pieceTimelinePlayer.isFinished)
                {
                    m_pieceTimelinePlayer.Load(m_currentProgressData.randomPieceTimelineData.value);
                }
            
                // Pieces move by the negative of the distance. Each piece's Flow reports whether
                // it should be erased, and those pieces are collected during the loop and erased
                // in one batch afterwards.
                float up = -delta_pos;
                List<PuzzlePiece> localFlowReqPieceList = new List<PuzzlePiece>();

                foreach(var piece in m_pieceList)
                {
                    if (piece.Flow(up))
                    {
                        localFlowReqPieceList.Add(piece);
                    }
                }

                if (localFlowReqPieceList.Count > 0)
                {
                    PuzzlePiece.EraseImmediate(localFlowReqPieceList);
                }

                // 位置修正
                modify_piece_position();
            }

            // スキルチャージエフェクト生成
            if (m_isSkillCharge)
            {
                // The countdown runs even while the river is stopped, because this block sits
                // outside the flow check.
                m_skillChargeTimer -= Util.deltaTime;

                if (m_skillChargeTimer <= 0)
                {
                    m_pieceList.ForEach(p => p.AddSKillChargeEffect());

                    m_skillChargeTimer = RuleDefinition.skill.m_chargeEfcGenerateInterval;
                }
            }

            // ピースのアルファ値
            if (m_pieceList.Count > 0)
            {
                RuleDefinition.piece_t.alpha_param_t alpha_param = RuleDefinition.piece.m_alphaParam;
                // With the Slip skill in effect and the cursor holding pieces, pieces use
                // capture-based fading bounded by m_minAlpha. Otherwise alpha only rises at
                // m_addSpeed.
                if (PuzzleSkill.IsImpact(SkillData.eAbility.Slip) && PuzzleCursor.isCaptured)
                {
                    this.m_pieceList.ForEach(p => p.UpdateAlphaByCapture(alpha_param.m_addSpeed, alpha_param.m_subSpeed, alpha_param.m_minAlpha));
                }
                else
                {
                    this.m_pieceList.ForEach(p => p.UpdateAlphaAdd(alpha_param.m_addSpeed));
                }
            }

            // Explode処理要求を処理
            while (m_explodeReqPieceList.Count > 0)
            {
                // Copying and clearing before exploding means any requests added during
                // PuzzlePiece.Explode land in the emptied list. The while loop keeps going until a
                // pass adds none, so chains finish within the same frame.
                List<PuzzlePiece> local_list = new List<PuzzlePiece>(m_explodeReqPieceList);
                m_explodeReqPieceList.Clear();

                PuzzlePiece.Explode(local_list);
            }

            // スペシャルピースの生成要求を処理
            if (m_createSpecialPieceReqList.Count > 0)
            {
                foreach (create_special_piece_req_t in_req in m_createSpecialPieceReqList)
                {
                    // Requests are built in queued order. Each new piece is clamped inside the
                    // movement limit by its radius before its spawn effect is attached to
                    // m_efcRoot.
                    GameObject go = create_special_piece(in_req.m_specialPieceKind, in_req.m_level, in_req.m_position);
                    PuzzlePiece piece = go.GetComponent<PuzzlePiece>();

                    piece.transform.position = UiPosition.MoveLimit.Modify(piece.transform.position, piece.radius);

                    PuzzleContainer.CreateByPool(
                        PuzzleContainer.ePrefab.EfcGenerateSpecialPiece,
                        PoolManager.ePOOL_TYPE.OBJECT,
                        piece.m_efcRoot);

                    // Only requests from CreateSpecialPieceReqByAbility can carry m_isAutoExplode.
                    if (in_req.m_isAutoExplode)
                    {
                        piece.ExplodeDelayReq(0.25f);   // アニメーションに合わせてタイミングを変更
                    }

                    if (PuzzleTutorialManager.Exists)
                    {
                        PuzzleTutorialManager.AttachTapArrow(piece.m_efcRoot);
                    }
                }
                m_createSpecialPieceReqList.Clear();
            }

            // ランダムコレクションオブジェの生成要求を処理
            if (m_createCollectionObjectReqList.Count > 0)
            {
                // Offset, radius and lifetime come from the collection-object rules and are read
                // once for all queued requests.
                Vector3 dispOffset = new Vector3(0, RuleDefinition.collectionObject.m_dispOffset, 0);
                float radius       = RuleDefinition.collectionObject.m_radius;
                float span         = RuleDefinition.collectionObject.m_span;

                foreach (create_collection_object_req_t in_req in m_createCollectionObjectReqList)
                {
                    // The vertical display offset is added before clamping, so the box stays
                    // inside the movement limit after being raised.
                    Vector3 position = UiPosition.MoveLimit.Modify(in_req.m_position + dispOffset, radius);

                    // オブジェクト生成
                    GameObject cloneGameObject = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiTreasureBox, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
                    cloneGameObject.transform.position = position;
                    SelfDestructionBase selfDestructionBase = cloneGameObject.GetComponent<SelfDestructionBase>();
                    selfDestructionBase.timer = span;

                    // エフェクト生成
                    GameObject cloneEffect = PuzzleContainer.CreateByPool(
                        PuzzleContainer.ePrefab.EfcGenerateSpecialPiece,
                        PoolManager.ePOOL_TYPE.OBJECT,
                        UiManager.ePanel.MiddleLow);
                    cloneEffect.transform.position = position;
                }
                m_createCollectionObjectReqList.Clear();
            }
        }

        /// <summary>
        /// クラス外からの停止に使用
        /// 停止中は新規で生成しない！
        /// </summary>
        static public void SetFlowStopFlag(eFlowStopFlag in_flag, bool in_onoff)
        {
            // Flow resumes only after every stop flag set through this method has been cleared
            // again.
            Instance.set_flow_stop_flag(in_flag, in_onoff);
        }

        /// <summary>
        /// 終了処理
        /// リザルト遷移なので積極的に呼ぶ必要はないかな
        /// </summary>
        public static void DoFinalization()
        {
            if (Instance != null)
            {
                Instance.do_finalization();
            }
        }

        /// <summary>
        /// Only removes the piece from the registry; nothing else is done to the piece or its game
        /// object.
        /// </summary>
        public static void ReleasePiece(PuzzlePiece in_piece)
        {
            Instance.release_piece(in_piece);
        }

        public static void PieceReaction(string in_trigger, int in_kindId)
        {
            Instance.piece_reaction(in_trigger, in_kindId);
        }

        /// <summary>
        /// 進行データの初期化
        /// </summary>
        /// <param name="in_sceneProgressParamArray"></param>
        public static void InitializeProgress(StageDefinition.scene_progress_param_t[] in_sceneProgressParamArray)
        {
            Instance.initiallize_progress(in_sceneProgressParamArray);
        }

        public static void CreatePieceFirstSetHalf()
        {
            Instance.create_piece_first_set_half();
        }

        public static void CreatePieceFirstSetFull()
        {
            Instance.create_piece_first_set_full();
        }

        /// <summary>
        /// 進行IDの設定
        /// </summary>
        /// <param name="in_id"></param>
        public static void SetProgress(int in_id)
        {
            if (Instance != null)
            {
                Instance.set_progress(in_id);
            }
        }

        /// <summary>
        /// リバーリセット
        /// </summary>
        public static void ResetRiver()
        {
            if (Instance != null)
            {
                Instance.reset_river();
            }
        }

        /// <summary>
        /// スワイプページングのリセット
        /// </summary>
        public static void ResetSwipePaging()
        {
            if (Instance != null)
            {
                Instance.reset_swipe_paging();
            }
        }

        /// <summary>
        /// 掃引コリジョン用のピースリストを取得
        /// </summary>
        /// <param name="in_oldPosition"></param>
        /// <param name="in_currentPosition"></param>
        /// <param name="in_radius"></param>
        /// <returns></returns>
        public static List<PuzzlePiece> GetSweepPieceList(Vector3 in_oldPosition, Vector3 in_currentPosition, float in_radius)
        {
            // Vanishing pieces and pieces already targeted by a magnet bomb are left out. The rest
            // are tested as swept shapes, from oldPosition to current position, against the
            // caller's swept shape.
            return Instance.m_pieceList.FindAll(p => !p.isVanish && !p.isMagnetBombTarget && Util.JudgeCollision(p.oldPosition, p.transform.position, p.radius, in_oldPosition, in_currentPosition, in_radius));
        }

        /// <summary>
        /// タッチ可能なピースリストを取得
        /// </summary>
        /// <returns></returns>
        public static List<PuzzlePiece> GetTouchablePieceList()
        {
            return Instance.m_pieceList.FindAll(delegate (PuzzlePiece p)
            {
                return p.isTouchable;
            }
            );
        }

        /// <summary>
        /// タッチ可能なピースリストを取得
        /// </summary>
        /// <returns></returns>
        public static List<PuzzlePiece> GetTouchablePieceList(Vector3 in_oldPosition, Vector3 in_currentPosition, float in_radius)
        {
            return Instance.m_pieceList.FindAll(p => p.isTouchable && Util.JudgeCollision(p.oldPosition, p.transform.position, p.radius, in_oldPosition, in_currentPosition, in_radius));
        }

        /// <summary>
        /// タッチ可能なピースリストを取得
        /// </summary>
        /// <returns></returns>
        public static List<PuzzlePiece> GetTouchablePieceList(Vector3 in_position, float in_radius)
        {
            // Passing the same point for both ends of the sweep checks a single stationary
            // position.
            return GetTouchablePieceList(in_position, in_position, in_radius);
        }

        /// <summary>
        /// ピースリストからランダムに指定した数取得する
        /// </summary>
        /// <returns></returns>
        public static List<PuzzlePiece> GetRandomPieceList(int in_num)
        {
            return Instance.get_random_piece_list(in_num);
        }

        /// <summary>
        /// Fever開始
        /// </summary>
        public static bool StartFever(float in_leaderPieceRatio)
        {
            return Instance.start_fever(in_leaderPieceRatio);
        }

        /// <summary>
        /// Fever終了
        /// </summary>
        public static void EndFever()
        {
            Instance.end_fever();
        }

        /// <summary>
        /// ピースの生成
        /// </summary>
        /// <param name="in_kind"></param>
        /// <param name="in_position"></param>
        /// <returns></returns>
        public static PuzzlePiece CreatePiece(int in_kind, PieceParam.eSize in_size, Vector3 in_position)
        {
            // Registering in m_pieceList is what makes the piece flow, take part in separation and
            // appear in the pick lists.
            GameObject go = PuzzleContainer.CreatePiece(in_kind, in_size);
            PuzzlePiece piece = go.GetComponent<PuzzlePiece>();
            piece.InitialzePosition(in_position);
            Instance.m_pieceList.Add(piece);
            return piece;
        }

        /// <summary>
        /// スペシャルピースの生成
        /// </summary>
        /// <param name="in_kind"></param>
        /// <param name="in_position"></param>
        /// <returns></returns>
        public static GameObject CreateSpecialPiece(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position)
        {
            return Instance.create_special_piece(in_kind, in_level, in_position);
        }

        /// <summary>
        /// スペシャルピースの生成（Req）
        /// </summary>
        /// <param name="in_kind"></param>
        /// <param name="in_level"></param>
        /// <param name="in_position"></param>
        public static void CreateSpecialPieceReq(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position)
        {
            Instance.create_special_piece_req(in_kind, in_level, in_position);
        }

        /// <summary>
        /// スキル能力によるスペシャルピースの生成（Req）
        /// </summary>
        /// <param name="in_kind"></param>
        /// <param name="in_level"></param>
        /// <param name="in_position"></param>
        /// <param name="in_isAutoExplode"></param>
        public static void CreateSpecialPieceReqByAbility(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position, bool in_isAutoExplode)
        {
            Instance.create_special_piece_req_by_ability(in_kind, in_level, in_position, in_isAutoExplode);
        }

        /// <summary>
        /// スペシャルピースの生成（Req）
        /// </summary>
        /// <param name="in_pieceList"></param>
        /// <param name="in_createSpecialPiecePosition"></param>
        public static void CreateSpecialPieceReq(List<PuzzlePiece> in_pieceList, eCreateSpecialPiecePosition in_createSpecialPiecePosition)
        {
            Instance.create_special_piece_req(in_pieceList, in_createSpecialPiecePosition);
        }

        /// <summary>
        /// 爆発リクエスト追加；PuzzlePieceのExplodeReqから呼び出す
        /// </summary>
        /// <param name="in_piece"></param>
        public static void AddExplodeRequest(PuzzlePiece in_piece)
        {
            // The piece's own isExplodeReq flag stops a second request from queuing it again
            // before Update processes the first.
            if (!in_piece.isExplodeReq)
            {
                in_piece.isExplodeReq = true;
                Instance.m_explodeReqPieceList.Add(in_piece);
            }
        }

        /// <summary>
        /// ピースを複数のマイクロピースに変更
        /// コールすると指定ピースは消えます
        /// </summary>
        /// <param name="in_piece"></param>
        public static void ChangeMicroPiece(PuzzlePiece in_piece, int in_microNum, float in_radius)
        {
            Instance.change_micro_piece(in_piece, in_microNum, in_radius);
        }

        /// <summary>
        /// 中心を囲むように指定数のマイクロピースを生成
        /// </summary>
        /// <param name="in_crenter"></param>
        /// <param name="in_radius"></param>
        /// <param name="in_pieceKind"></param>
        /// <param name="in_microNum"></param>
        public static void CreateMicroPiece(Vector3 in_crenter, float in_radius, int in_pieceKind, int in_microNum)
        {
            Instance.create_micro_piece(in_crenter, in_radius, in_pieceKind, in_microNum);
        }

        /// <summary>
        /// ピース種の減少（開始）
        /// </summary>
        public static void ReducePieceKindBegin()
        {
            Instance.reduce_piece_kind_begin();
        }

        /// <summary>
        /// ピース種の減少（終了）
        /// </summary>
        public static void ReducePieceKindFinish()
        {
            Instance.reduce_piece_kind_finish();
        }

        /// <summary>
        /// 画面上のメジャーピースを消去
        /// </summary>
        public static void EraseMajorPiece()
        {
            Instance.erase_major_piece();
        }

        /// <summary>
        /// 画面内のメジャー以外のピースを消去
        /// </summary>
        public static void EraseOtherPiece()
        {
            Instance.erase_other_piece();
        }

        /// <summary>
        /// スペシャルピースの追加
        /// </summary>
        public static void AddSpecialPiece()
        {
            // Runs as a coroutine on this instance, so it stops if this object is destroyed or
            // deactivated before the delay ends.
            Instance.StartCoroutine(Instance.routine_add_special_piece());
        }

        /// <summary>
        /// 大ピース化（開始）
        /// </summary>
        public static void LargePieceBegin()
        {
            Instance.large_piece_begin();
        }

        /// <summary>
        /// ランダムピースの消去
        /// </summary>
        public static void EraseRandomPiece()
        {
            Instance.erase_random_piece();
        }

        /// <summary>
        /// ランダムピース種の消去
        /// </summary>
        public static void EraseRandomPieceKind()
        {
            Instance.erase_random_piece_kind();
        }

        /// <summary>
        /// ランダムピースの消去（アニメーションイベントから呼ばれる）
        /// </summary>
        public static void EraseRandomPieceByAnimEvent()
        {
            Instance.erase_random_piece_by_anim_event();
        }

        /// <summary>
        /// ランダムな大ピースを大大ピースに変更
        /// </summary>
        public static void ChangeLargeLargePiece()
        {
            Instance.change_large_large_piece();
        }

        /// <summary>
        /// ランダムにヒョウテキ（スペシャルピース）を選択状態にする
        /// </summary>
        public static void SkillImpactSelectRandomPiece()
        {
            Instance.skill_impact_select_random_piece();
        }

        /// <summary>
        /// ヒョウテキ（スペシャルピース）化
        /// </summary>
        public static void SkillImpactChangeSpecialPiece()
        {
            Instance.skill_impact_change_special_piece();
        }


        /// <summary>
        /// Sets or clears the given bits. For example, with Sequence|UseSkill set, clearing
        /// UseSkill leaves Sequence and nothing else happens. Clearing Sequence next reaches
        /// Flowing and resets swipe input and inertia, so a flick made while stopped does not
        /// launch the river.
        /// </summary>
        void set_flow_stop_flag(eFlowStopFlag in_flag, bool in_onoff)
        {
            eFlowStopFlag old_flow_stop_flag = m_flowStopFlag;

            if (in_onoff)
            {
                m_flowStopFlag |= in_flag;
            }
            else
            {
                m_flowStopFlag &= ~in_flag;

                // クリアされた時に、慣性値をリセットする
                if (old_flow_stop_flag != eFlowStopFlag.Flowing && m_flowStopFlag == eFlowStopFlag.Flowing)
                {
                    reset_swipe_paging();
                }
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        void do_finalization()
        {
            // 流れ停止
            m_flowStopFlag = eFlowStopFlag.Finalize;

            // 全てのピースを破棄
            m_pieceList.Clear();

            // ピース爆発リクエスト削除
            m_explodeReqPieceList.Clear();
        }

        /// <summary>
        /// 進行データの初期化
        /// </summary>
        void initiallize_progress(StageDefinition.scene_progress_param_t[] in_sceneProgressParamArray)
        {
            // Rebuilds the progress steps from scratch, one per parameter, and resets both
            // replacement records. m_currentProgressData keeps pointing at the old step until
            // set_progress is called.
            m_progressDataArray = new progress_data_t[in_sceneProgressParamArray.Length];

            for (int i = 0; i < in_sceneProgressParamArray.Length; ++i)
            {
                m_progressDataArray[i] = new progress_data_t(in_sceneProgressParamArray[i]);
            }

            m_pieceActiveDataSkill.reset();
            m_pieceActiveDataFever.reset();
        }

        /// <summary>
        /// ピースのロード ※ハーフ画面分
        /// </summary>
        void create_piece_first_set_half()
        {
            // The half and full variants differ only in the span passed to GetFirstSet, 1.0 versus
            // 2.0.
            create_piece_by_timeline(m_pieceTimelinePlayer.GetFirstSet(1.0f));
        }

        /// <summary>
        /// ピースのロード ※フル画面分
        /// </summary>
        void create_piece_first_set_full()
        {
            create_piece_by_timeline(m_pieceTimelinePlayer.GetFirstSet(2.0f));
        }

        /// <summary>
        /// 進行IDの設定
        /// </summary>
        /// <param name="in_id"></param>
        void set_progress(int in_id)
        {
            if (m_progressDataArray != null)
            {
                // Out-of-range IDs are clamped: with 5 steps, 7 selects step 4 and −1 selects step
                // 0. The array must hold at least one step for the clamped index to be valid.
                int index = Mathf.Clamp(in_id, 0, m_progressDataArray.Length - 1);

                m_currentProgressData = m_progressDataArray[index];

                // Loading starts a freshly drawn timeline at once, replacing whatever was playing.
                m_pieceTimelinePlayer.Load(m_currentProgressData.randomPieceTimelineData.value);
            }
        }

        /// <summary>
        /// タッチ可能なピースリストを取得
        /// </summary>
        /// <returns></returns>
        List<PuzzlePiece> get_touchable_piece_list(Vector3 in_position, float in_radius)
        {
            // Compares squared distances to avoid a square root. Only piece centres are tested,
            // without adding the pieces' radii, and a centre exactly at in_radius is excluded
            // because the test is strict.
            float radius_sq = in_radius * in_radius;

            return m_pieceList.FindAll(p => p.isTouchable && Vector3.SqrMagnitude(p.transform.position - in_position) < radius_sq);
        }

        /// <summary>
        /// リバーリセット
        /// </summary>
        void reset_river()
        {
            // 演出中でないピースを消去
            PuzzlePiece.EraseImmediate(m_pieceList.FindAll(p => { return !p.isVanish; }));

            // スペシャルピース生成要求を削除
            m_createSpecialPieceReqList.Clear();
        }

        /// <summary>
        /// 流れるスピードの更新
        /// </summary>
        void update_flow_speed(float in_targetSpeed, float in_addSpeed)
        {
            // The one-rate form uses the same value for speeding up and for slowing down.
            update_flow_speed(in_targetSpeed, in_addSpeed, in_addSpeed);
        }

        void update_flow_speed(float in_targetSpeed, float in_addSpeed, float in_subSpeed)
        {
            // Moves the speed toward the target by rate times deltaTime and snaps to the target
            // when it would overshoot. For example, speed 1, target 3, rate 2 and deltaTime 0.5
            // give 2 this frame and 3 the next, not 4.
            if (m_currentFlowSpeed > in_targetSpeed)
            {
                m_currentFlowSpeed -= in_subSpeed * Util.deltaTime;

                if (this.m_currentFlowSpeed < in_targetSpeed)
                {
                    this.m_currentFlowSpeed = in_targetSpeed;
                }
            }
            else if (this.m_currentFlowSpeed < in_targetSpeed)
            {
                this.m_currentFlowSpeed += in_addSpeed * Util.deltaTime;

                if (this.m_currentFlowSpeed > in_targetSpeed)
                {
                    this.m_currentFlowSpeed = in_targetSpeed;
                }
            }
        }

        /// <summary>
        /// ピースの位置を修正
        /// 
        /// 衝突判定結果由来で半々割り振りで座標変更するとモーメントが溜まるので
        /// 重さ的な世界で移動するよう修正しました
        /// </summary>
        void modify_piece_position()
        {
            // Pairwise pass over touchable pieces, where each pair (i, j) with j greater than i is
            // checked once per frame. A position moved here is used by later pairs in the same
            // pass, so the result depends on list order.
            for (int i = 0; i < m_pieceList.Count; ++i)
            {
                PuzzlePiece self = m_pieceList[i];
                if (!self.isTouchable)
                {
                    continue;
                }

                // Both pieces get m_minPieceSpace added, so the target gap between their surfaces
                // is twice that value.
                float self_radius = self.radius + m_minPieceSpace;

                for (int j = i + 1; j < m_pieceList.Count; ++j)
                {
                    PuzzlePiece other = m_pieceList[j];
                    if (!other.isTouchable)
                    {
                        continue;
                    }
                    float other_radius = other.radius + m_minPieceSpace;
                    // The swept test only decides whether to act. The push below uses current
                    // positions only.
                    if (Util.JudgeCollision(self.oldPosition, self.transform.position, self_radius, other.oldPosition, other.transform.position, other_radius))
                    {
                        // その方向と当たり判定を合算した場合のズレ
                        Vector3 v = self.transform.position - other.transform.position;
                        float magnitude = v.magnitude;
                        // When both centres coincide, normalized yields a zero vector and neither
                        // piece moves.
                        v = v.normalized;
                        float total_radius = self_radius + other_radius;
                        // excess_value is how far the padded circles overlap now; zero or less
                        // means nothing moves. The overlap is split in proportion to each padded
                        // radius: padded radii 1 and 3 with centres 3 apart give a total of 4 and
                        // an overlap of 1, so self moves 0.25 and other 0.75 along the line
                        // between them, leaving them exactly 4 apart.
                        float excess_value = total_radius - magnitude;

                        // オブジェが互いに重なってる
                        if (excess_value > 0)
                        {
                            // ハミ出す分
                            // このまま当たり判定で見做す面積とオブジェの面積に差分があり重なってみえるように見える
                            // 面積当たりの重さ換算の移動量で移動させてあげないとダメ
                            Vector3 v2 = excess_value * v;

                            // 重さ等価になるように移動させて終り
                            self.transform.position += (self_radius / total_radius) * v2;
                            other.transform.position -= (other_radius / total_radius) * v2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// スワイプページングのリセット
        /// </summary>
        void reset_swipe_paging()
        {
            // Discards both pending swipe input and inertia. It runs when flow resumes and through
            // ResetSwipePaging.
            m_swipePaging.m_inputValue = 0;
            m_swipePaging.m_inertia = 0;
        }

        /// <summary>
        /// Fever開始
        /// </summary>
        /// <param name="in_leaderPieceRatio"></param>
        bool start_fever(float in_leaderPieceRatio)
        {
            // スペシャルピースと差し替えているパターン
            {
                // Fever hides one more kind and records the pair hidden→shown in the fever map. If
                // the skill map already hides kinds, the choice is one of the skill map's pairs,
                // copied unchanged. Otherwise a currently active kind is drawn and mapped to
                // another kind. The method returns whether kind 1 is still in the fever active
                // set.
                if (m_pieceActiveDataSkill.m_deactiveDict.Count > 0)
                {
                    float each_expectation = 1; // 母データ値の設計値 - 個別で指定した値を減産し、残りの項目に割り振る期待値を出現（重み探査中に動的に管理）

                    List<Util.random_item_t<KeyValuePair<int, int>>> weight_list = new List<Util.random_item_t<KeyValuePair<int, int>>>();

                    // Works on a copy, so removing kind 1 here leaves the skill map unchanged.
                    List<KeyValuePair<int, int>> lottery_list = new List<KeyValuePair<int, int>>(m_pieceActiveDataSkill.m_deactiveDict);
                    
                    // Leaderをリストから判別
                    {
                        // Kind 1 is weighted by in_leaderPieceRatio and taken out of the even
                        // split. The remaining share, 1 minus that ratio, is spread evenly over
                        // the other pairs.
                        int leader_index = lottery_list.FindIndex(p => p.Key == 1);
                        if (leader_index >= 0)
                        {
                            Util.random_item_t<KeyValuePair<int, int>> random_item = new Util.random_item_t<KeyValuePair<int, int>>();
                            random_item.value = lottery_list[leader_index];
                            random_item.weight = in_leaderPieceRatio;
                            weight_list.Add(random_item);

                            each_expectation -= in_leaderPieceRatio;

                            lottery_list.RemoveAt(leader_index);
                        }
                    }

                    // For example, a ratio of 0.4 with three other pairs gives each of them 0.6 /
                    // 3 = 0.2. A ratio of 1 or more, or no other pairs, gives the others weight 0.
                    if (each_expectation > 0 && lottery_list.Count > 0)
                    {
                        each_expectation /= lottery_list.Count;
                    }
                    else
                    {
                        each_expectation = 0;   // 器から溢れた＆項目残りゼロは器外
                    }

                    // 残り全て重み探査に投入
                    foreach(var element in lottery_list)
                    {
                        Util.random_item_t<KeyValuePair<int, int>> random_item = new Util.random_item_t<KeyValuePair<int, int>>();
                        random_item.value = element;
                        random_item.weight = each_expectation;
                        weight_list.Add(random_item);
                    }

                    KeyValuePair<int, int> result = Util.RandomItem(weight_list);

                    {
                        // The chosen pair is copied unchanged, so fever shows the same replacement
                        // kind the skill chose for that hidden kind.
                        m_pieceActiveDataFever.m_activeHash.Remove(result.Key);
                        m_pieceActiveDataFever.m_deactiveDict.Add(result.Key, result.Value);
                    }
                }
                // 通常ピースパターン
                else
                {
                    // Candidates start as a copy of the fever active set. from_piecekind_list
                    // collects kinds that may be shown in place of the hidden one.
                    List<int> current_active_hash = new List<int>(m_pieceActiveDataFever.m_activeHash);
                    List<int> from_piecekind_list = new List<int>();


                    {
                        // With ReducePieceKind active, the player's own kind, and the skill's
                        // prior character's kind if it is still a candidate, are kept from being
                        // hidden and are offered as replacement kinds instead.
                        if (PuzzleSkill.IsActiveAbility(SkillData.eAbility.ReducePieceKind))
                        {
                            current_active_hash.Remove(PuzzleStatics.myPieceKind);

                            {
                                from_piecekind_list.Add(PuzzleStatics.myPieceKind);
                            }

                            {
                                SkillData.ReducePieceKindAllLevelParam reducePieceKindAllLevelParam = PuzzleSkill.currentAllLevelParam.m_reducePieceKindAllLevelParam;

                                PuzzleStatics.PlayData.PieceInfo piece_info = PuzzleStatics.FindPieceInfoByCharaId(reducePieceKindAllLevelParam.m_priorCharaId);
                                if (piece_info != null)
                                {
                                    if (current_active_hash.Exists(id => id == piece_info.m_pieceKind))
                                    {
                                        current_active_hash.Remove(piece_info.m_pieceKind);

                                        from_piecekind_list.Add(piece_info.m_pieceKind);
                                    }
                                }
                            }
                        }

                        {
                            // While the cursor holds pieces, kinds currently captured, except kind
                            // 1, are removed from the candidates one at a time. Removal stops as
                            // soon as is_reducible_from_piece_kind fails or the queue empties.
                            if (PuzzleCursor.isCaptured && is_reducible_from_piece_kind(current_active_hash, from_piecekind_list))
                            {
                                Queue<int> queue = new Queue<int>();

                                foreach (int value in current_active_hash)
                                {
                                    // Leaderを除き、キャプチャ中のピースを除外候補に追加
                                    if (value != 1)
                                    {
                                        if (PuzzleCursor.IsCapturedKind(value))
                                        {
                                            queue.Enqueue(value);
                                        }
                                    }
                                }

                                if (queue.Count > 0)
                                {
                                    // 減らせなくなるまで減らす
                                    do
                                    {
                                        current_active_hash.Remove(queue.Dequeue());

                                    } while (queue.Count > 0 && is_reducible_from_piece_kind(current_active_hash, from_piecekind_list));
                                }
                            }
                        }
                    }
                    
                    {
                        float each_expectation = 1; // 母データ値の設計値 - 個別で指定した値を減産し、残りの項目に割り振る期待値を出現（重み探査中に動的に管理）

                        List<Util.random_item_t<int>> weight_list = new List<Util.random_item_t<int>>();

                        // Kind 1 gets its own weight only while the candidates are still
                        // reducible; otherwise it stays in the even split.
                        if (is_reducible_from_piece_kind(current_active_hash, from_piecekind_list))
                        {
                            // Leaderをリストから判別
                            int leader_index = current_active_hash.FindIndex(kind => kind == 1);
                            if (leader_index >= 0)
                            {
                                Util.random_item_t<int> random_item = new Util.random_item_t<int>();
                                random_item.value = 1;
                                random_item.weight = in_leaderPieceRatio;
                                weight_list.Add(random_item);

                                current_active_hash.RemoveAt(leader_index);

                                each_expectation -= in_leaderPieceRatio;
                            }
                        }

                        // Uses the same split as the skill branch. For example, candidates
                        // {1,2,3,4} with ratio 0.4 give kind 1 a weight of 0.4 and kinds 2 to 4 a
                        // weight of 0.2 each.
                        if (each_expectation > 0 && current_active_hash.Count > 0)
                        {
                            each_expectation /= current_active_hash.Count;
                        }
                        else
                        {
                            each_expectation = 0;   // 器から溢れた＆項目残りゼロは器外
                        }

                        // 残り全て重み探査に投入
                        foreach (int piecekind in current_active_hash)
                        {
                            Util.random_item_t<int> random_item = new Util.random_item_t<int>();
                            random_item.value = piecekind;
                            random_item.weight = each_expectation;
                            weight_list.Add(random_item);
                        }

                        // 差し替えるピースを抽選
                        int target_piecekind = Util.RandomItem(weight_list);
                        // After the draw, every other candidate joins from_piecekind_list.
                        // Continuing the example, drawing 3 leaves [2,4] as sources, one is picked
                        // at random, and the fever map records 3→2 or 3→4. If no source is left at
                        // all, nothing is hidden this time.
                        current_active_hash.Remove(target_piecekind);
                        from_piecekind_list.AddRange(current_active_hash);       // 減らしたい総本山のリストと入れ替え対象のリストを転写

                        // 差し替えるピースを抽選
                        if (from_piecekind_list.Count > 0)
                        {
                            // 差し替える先のリストから抽選
                            int from_piecekind = Util.SimpleRandomItem(from_piecekind_list);

                            // ピース入れ替え対象から削除
                            m_pieceActiveDataFever.m_activeHash.Remove(target_piecekind);

                            // 表示ピースに差し替え（表示ピースに差し替えるだけでピースを生成するわけではない）
                            m_pieceActiveDataFever.m_deactiveDict.Add(target_piecekind, from_piecekind);
                        }
                    }
                }
            }

            // ピースリーダー出現フラグを返す
            return m_pieceActiveDataFever.m_activeHash.Contains(1);
        }

        /// <summary>
        /// PieceKindListの状態から削れる状態かを判定
        /// </summary>
        /// <param name="in_fromPieceKindList"></param>
        /// <param name="in_toPieceKindList"></param>
        /// <returns></returns>
        bool is_reducible_from_piece_kind(List<int> in_fromPieceKindList, List<int> in_toPieceKindList)
        {
            // True when the first list holds three or more kinds, or two or more while the second
            // list is non-empty. Callers pass the fever candidates first and the replacement
            // sources second, so candidates [2,3] with no sources give false, and [2,3] with [5]
            // give true.
            return in_fromPieceKindList.Count >= 3 ||
                (in_fromPieceKindList.Count >= 2 && in_toPieceKindList.Count > 0);
        }

        /// <summary>
        /// Fever終了
        /// </summary>
        void end_fever()
        {
            // Only the fever record is restored to the full active set with no replacements;
            // pieces on screen are not touched.
            m_pieceActiveDataFever.reset();
        }

        /// <summary>
        /// PieceTimelineから指定要素リストのピースを生成
        /// </summary>
        /// <param name="in_elementList"></param>
        void create_piece_by_timeline(List<PieceTimeline.Element> in_elementList)
        {
            // A null list means nothing is due; an empty list also creates nothing.
            if (in_elementList == null)
            {
                return;
            }

            // While the LargePiece skill is in effect, every timeline piece spawns Large
            // regardless of its element's size.
            bool is_large_piece = PuzzleSkill.IsImpact(SkillData.eAbility.LargePiece);

            List<PuzzlePiece> feverPieceList = null;

            // During fever, the pieces created in this call get a rotate request. All of them
            // share one PuzzleFever.rotateTimer value, read once after every piece is created.
            if (PuzzleFever.isFever)
            {
                feverPieceList = new List<PuzzlePiece>();
            }

            foreach (var element in in_elementList)
            {
                PieceParam.eSize piece_size = is_large_piece ? PieceParam.eSize.Large : element.m_size;

                GameObject go = PuzzleContainer.CreatePiece(element.m_kindId, piece_size);
                PuzzlePiece piece = go.GetComponent<PuzzlePiece>();
                piece.InitialzePosition(element.m_position);
                m_pieceList.Add(piece);

                if (feverPieceList != null)
                {
                    feverPieceList.Add(piece);
                }
            }

            if (feverPieceList != null)
            {
                if (feverPieceList.Count > 0)
                {
                    float rotateTimer = PuzzleFever.rotateTimer;

                    feverPieceList.ForEach(p => p.RotateByFeverReq(rotateTimer));
                }
            }
        }

        /// <summary>
        /// スペシャルピースの生成
        /// </summary>
        /// <param name="in_position"></param>
        /// <returns></returns>
        GameObject create_special_piece(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position)
        {
            // Both overloads register the piece through create_special_piece_common. The second
            // lets the caller choose the prefab.
            GameObject go = PuzzleContainer.CreatePiece(in_kind, in_level);

            create_special_piece_common(go, in_position);

            PuzzlePiece piece = go.GetComponent<PuzzlePiece>();
            return go;
        }
        GameObject create_special_piece(PieceParam.eSpecialKindID in_kind, int in_level, GameObject in_prefab, Vector3 in_position)
        {
            GameObject go = PuzzleContainer.CreatePiece(in_kind, in_level, in_prefab);

            create_special_piece_common(go, in_position);

            return go;
        }

        /// <summary>
        /// スペシャルピースの生成（Req）
        /// </summary>
        /// <param name="in_kind"></param>
        /// <param name="in_level"></param>
        /// <param name="in_position"></param>
        void create_special_piece_req(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position)
        {
            // Each request first checks the collection event. When it wins, a collection object is
            // queued instead of the special piece, and the appeared count rises at once, before
            // the object spawns in Update.
            if (is_create_random_collection_object)
            {
                m_createCollectionObjectReqList.Add(new create_collection_object_req_t()
                {
                    m_position = in_position,
                });

                PuzzleStatics.playData.m_event.m_collection.m_appearedCollectionObj++;
            }
            else
            {
                create_special_piece_req_simple(in_kind, in_level, in_position, false);
            }
        }

        /// <summary>
        /// Ability requests skip the collection-object check and may auto-explode.
        /// </summary>
        void create_special_piece_req_by_ability(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position, bool in_isAutoExplode)
        {
            create_special_piece_req_simple(in_kind, in_level, in_position, in_isAutoExplode);
        }

        /// <summary>
        /// Queues the piece for Update and counts it per kind in the play data at request time, not
        /// at creation.
        /// </summary>
        void create_special_piece_req_simple(PieceParam.eSpecialKindID in_kind, int in_level, Vector3 in_position, bool in_isAutoExplode)
        {
            m_createSpecialPieceReqList.Add(new create_special_piece_req_t()
            {
                m_specialPieceKind = in_kind,
                m_level = in_level,
                m_position = in_position,
                m_isAutoExplode = in_isAutoExplode,
            });

            if ((int)in_kind < 20000) // マグネットピースの時の入手数が莫大になり、表示が大きすぎるのでカウントしない
            {
                // A kind not yet in the dictionary starts at 1; later requests for it add 1.
                var dict = PuzzleStatics.playData.m_appearSpecialPieceDict;
                if (dict.ContainsKey(in_kind))
                {
                    dict[in_kind]++;
                }
                else
                {
                    dict.Add(in_kind, 1);
                }
            }
        }

        /// <summary>
        /// スペシャルピースの生成（Req）
        /// </summary>
        /// <param name="in_pieceList"></param>
        /// <param name="in_createSpecialPiecePosition"></param>
        void create_special_piece_req(
            List<PuzzlePiece> in_pieceList,
            eCreateSpecialPiecePosition in_createSpecialPiecePosition)
        {
            // スペシャルピースの生成が止まってる状態
            if( m_isCreateSpecialPieceOff )
            {
                return;
            }

            // スペシャルマッチを評価
            List<PuzzlePiece> list = in_pieceList.FindAll(p => p.kindId < 10000);
            RuleDefinition.basic_t param = RuleDefinition.Instance.m_basic;
            
            bool is_match = false;
            // Only pieces with a kind below 10000 count toward the match.
            int elpoints = list.Count;
            int success_create_sp_match_count = param.m_specialMatchCount;     // MatchCountが設定値以上でないと認めない
            // The skill can only lower the threshold, because Mathf.Min keeps the smaller value.
            if (PuzzleSkill.IsImpact(SkillData.eAbility.ChageSpecialMatchCount))
            {
                success_create_sp_match_count = Mathf.Min(success_create_sp_match_count, PuzzleSkill.currentLevelParam.m_chageSpecialMatchCountParam.m_matchCount);
            }

            // For example, a base of 5 lowered to 4 by the skill becomes 3 with the SP_MATCH item
            // and 2 with the room's DecreaseSpMatchPiece.
            int minus_rule_specialmatch_count = success_create_sp_match_count;
            if (RuleManager.IsUseItem(Telrorex.Network.GameDef.ePUZZLE_ITEM.SP_MATCH))     // アイテム使っていたら、スペシャルマッチが出やすいように
            {
                minus_rule_specialmatch_count -= 1;
            }

            if(PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.DecreaseSpMatchPiece) > 0)
            {
                minus_rule_specialmatch_count -= 1;
            }

            // Because of the floor of 2, a match always has at least two counted pieces, so
            // list.Count is at least 2 whenever the position code below runs.
            minus_rule_specialmatch_count = Mathf.Max(2, minus_rule_specialmatch_count);    // 最低でも2以上
            // 条件成立した
            if (elpoints >= minus_rule_specialmatch_count)
            {
                is_match = true;
            }

            // スペシャルピース出現
            if (is_match)
            {
                // The SP match counter is only recorded when play-data recording is on.
                if (PuzzleStatics.PlayData.isRecord)
                {
                    PuzzleStatics.playData.m_spMatch++;
                }

                Vector3 create_pos = Vector3.zero;
                // Average adds the matched pieces' positions to a starting point and divides by
                // their count. Any other position mode takes one matched piece's position at
                // random.
                switch (in_createSpecialPiecePosition)
                {
                    //MatchしたPieceの中心
                    case eCreateSpecialPiecePosition.Average:
                        {
                            //中央値登録用
                            create_pos = UiPosition.MoveLimit.Modify(create_pos, 0.1f);
                            list.ForEach(p => create_pos+=p.transform.position);
                            create_pos /= list.Count;
                        }
                        break;

                    default:
                        {
                            int matched_piece_index = UnityEngine.Random.Range(0, list.Count);
                            create_pos = list[matched_piece_index].transform.position;
                        }
                        break;
                }

                // スペシャルピースのレベルを設定
                {
                    int max_level   = RuleDefinition.piece.m_commonSpecialParam.m_maxLevel;
                    // Level counts the pieces beyond the base m_specialMatchCount, not beyond the
                    // lowered threshold: with a base of 5, seven pieces give level 2 and three
                    // give 0. Room and skill bonuses are added afterwards, each clamped to the
                    // range 0 to m_maxLevel.
                    int level       = Mathf.Clamp(elpoints - param.m_specialMatchCount, 0, max_level);

                    int plus_sp_match_level = PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.SpPieceLevelUp);
                    if (plus_sp_match_level > 0)
                    {
                        level = Mathf.Clamp(level + plus_sp_match_level, 0, max_level);
                    }

                    if (PuzzleSkill.IsImpact(SkillData.eAbility.ChageSpecialMatchCount))
                    {
                        int chage_special_matchcount_skill_plus = PuzzleSkill.currentLevelParam.m_chageSpecialMatchCountParam.m_addLevel;
                        if (chage_special_matchcount_skill_plus > 0)
                        {
                            level = Mathf.Clamp(level+ chage_special_matchcount_skill_plus, 0, max_level);
                        }
                    }

                    // Goes through the collection-object check like any other matched request.
                    create_special_piece_req(PuzzleContainer.GetRandomSpecialPieceKind(), level, create_pos);
                }
            }
        }

        /// <summary>
        /// スペシャルピース生成共通処理
        /// </summary>
        /// <param name="in_go"></param>
        /// <param name="in_position"></param>
        void create_special_piece_common(GameObject in_go, Vector3 in_position)
        {
            PuzzlePiece piece = in_go.GetComponent<PuzzlePiece>();
            piece.InitialzePosition(in_position);
            m_pieceList.Add(piece);

            // Kind 10001 is kept out of the river flow. Unless isTimePlusAutoExplodeOff was set,
            // it is also scheduled to explode after the rule's m_timePlusParam delay. Other kinds
            // get no extra setup here.
            if (piece.kindId == 10001)
            {
                // 避け性能
                piece.isNotFlow = true;

                // 自動爆破
                if (!m_is_time_plus_auto_explode_off)
                {
                    piece.ExplodeDelayReq(RuleDefinition.piece.m_timePlusParam.m_delay);
                }
            }
        }

        /// <summary>
        /// ピースの開放
        /// </summary>
        /// <param name="in_piece"></param>
        void release_piece(PuzzlePiece in_piece)
        {
            m_pieceList.Remove(in_piece);
        }
        
        /// <summary>
        /// 特定のキャラのピースにリアクションを付与する
        /// </summary>
        /// <param name="in_trigger"></param>
        /// <param name="in_kindId"></param>
        void piece_reaction(string in_trigger, int in_kindId)
        {
            // Sets the animator trigger on every registered piece of that kind, including
            // vanishing ones.
            foreach (var piece in m_pieceList)
            {
                if (piece.kindId == in_kindId)
                {
                    piece.m_animator.SetTrigger(in_trigger);
                }
            }
        }

        /// <summary>
        /// ピースリストからランダムに指定した数取得する
        /// 画面内のピースを優先して抽出する
        /// </summary>
        /// <returns></returns>
        List<PuzzlePiece> get_random_piece_list(int in_num)
        {
            // Builds two pools of touchable pieces with a kind below 10000 and a size of Small,
            // Middle or Large: those inside the movement limit, and the rest. Draws come from the
            // inside pool first.
            List<PuzzlePiece> resultList = new List<PuzzlePiece>();

            List<PuzzlePiece> list_centerside = new List<PuzzlePiece>();
            List<PuzzlePiece> list_otherside = new List<PuzzlePiece>();

            // タッチ可能なスペシャルピース以外リスト
            m_pieceList.ForEach(delegate (PuzzlePiece p)
            {
                // The empty branches act as filters. Untouchable pieces, kinds of 10000 or more,
                // and other sizes fall through without being added.
                if (!p.isTouchable)
                {

                }
                else if (p.kindId >= 10000)
                {

                }
                else if (p.size != PieceParam.eSize.Small && p.size != PieceParam.eSize.Middle && p.size != PieceParam.eSize.Large)
                {

                }
                else if (UiPosition.MoveLimit.IsInside(p.transform.position, p.radius))
                {
                    list_centerside.Add(p);
                }
                else
                {
                    list_otherside.Add(p);
                }
            }
            );

            // num is shared by both pools. Asking for 5 with 3 pieces inside and 4 outside takes
            // all 3 inside, then 2 at random outside. Asking for more than both pools hold returns
            // fewer, and each pick leaves its pool, so no piece appears twice.
            int num = in_num;
            foreach (List<PuzzlePiece> list in new List<PuzzlePiece>[] { list_centerside, list_otherside })
            {
                for (; num > 0 && list.Count > 0; --num)
                {
                    // リストからランダムに一つ識別
                    int index = Random.Range(0, list.Count);
                    resultList.Add(list[index]);

                    // リストから削除
                    list.RemoveAt(index);
                }
            }

            return resultList;
        }

        /// <summary>
        /// ピースを複数のマイクロピースに変更
        /// コールすると指定ピースは消えます
        /// </summary>
        /// <param name="in_piece"></param>
        void change_micro_piece(PuzzlePiece in_piece, int in_microNum, float in_radius)
        {
            // The micro pieces are created first, from the original's position and kind, and only
            // then is the original erased.
            create_micro_piece(in_piece.transform.position, in_radius, in_piece.kindId, in_microNum);
            in_piece.EraseImmediate();
        }

        /// <summary>
        /// 中心を囲むように指定数のマイクロピースを生成
        /// </summary>
        /// <param name="in_crenter"></param>
        /// <param name="in_radius"></param>
        /// <param name="in_pieceKind"></param>
        /// <param name="in_microNum"></param>
        void create_micro_piece(Vector3 in_crenter, float in_radius, int in_pieceKind, int in_microNum)
        {
            // Places in_microNum pieces on a circle, starting straight up from the centre. Angles
            // are in degrees, as Quaternion.Euler expects: with 4 pieces the step is 90°, giving
            // offsets (0,r), (−r,0), (0,−r) and (r,0). A count of 0 creates nothing.
            Vector3 vec = new Vector3(0, in_radius, 0);

            float rad = 0;
            float add_rad = 360f / in_microNum;

            for (int i = 0; i < in_microNum; ++i)
            {
                Vector3 add_vec = Quaternion.Euler(0, 0, rad) * vec;

                Vector3 position = in_crenter + add_vec;

                GameObject go = PuzzleContainer.CreatePiece(in_pieceKind, PieceParam.eSize.Micro);
                PuzzlePiece piece = go.GetComponent<PuzzlePiece>();
                piece.InitialzePosition(position);
                m_pieceList.Add(piece);

                rad += add_rad;
            }
        }

        /// <summary>
        /// ピース種の減少（開始）
        /// </summary>
        void reduce_piece_kind_begin()
        {
            // Chooses which kinds stay during the skill, maps every other kind to one of them,
            // then swaps the pieces already on screen. The number kept is the active kind count
            // minus m_reduceNum, but never below 2: 6 kinds with a reduction of 3 keep 3, and 4
            // kinds with a reduction of 3 keep 2.
            SkillData.ReducePieceKindAllLevelParam allLevelParam = PuzzleSkill.currentAllLevelParam.m_reducePieceKindAllLevelParam;
            SkillData.ReducePieceKindParam levelParam = PuzzleSkill.currentLevelParam.m_reducePieceKindParam;

            // 表示するピース種の数を決定
            int pieceKindNum = Mathf.Max(PuzzleStatics.activePieceKindHashSet.Count - levelParam.m_reduceNum, 2);

            // 全てを隠す
            foreach (var piecekind in m_pieceActiveDataSkill.m_activeHash)
            {
                // Every kind in the skill active set is first hidden as a mapping to itself. These
                // self-mappings are overwritten further down.
                m_pieceActiveDataSkill.m_deactiveDict.Add(piecekind, piecekind);
            }
            m_pieceActiveDataSkill.m_activeHash.Clear();

            // 自分のピースを出す
            {
                // The set was just emptied and pieceKindNum is at least 2, so the player's own
                // kind is always shown again.
                if (m_pieceActiveDataSkill.m_activeHash.Count < pieceKindNum)
                {
                    int piecekind = PuzzleStatics.myPieceKind;

                    m_pieceActiveDataSkill.m_activeHash.Add(piecekind);
                    m_pieceActiveDataSkill.m_deactiveDict.Remove(piecekind);
                }
            }

            // 優先キャラを出す
            if (allLevelParam.m_priorCharaId > 0)
            {
                // The prior character's kind is shown next when one is configured and found. If it
                // equals the player's own kind, the set does not grow.
                if (m_pieceActiveDataSkill.m_activeHash.Count < pieceKindNum)
                {
                    PuzzleStatics.PlayData.PieceInfo piece_info = PuzzleStatics.FindPieceInfoByCharaId(allLevelParam.m_priorCharaId);
                    if (piece_info != null)
                    {
                        m_pieceActiveDataSkill.m_activeHash.Add(piece_info.m_pieceKind);
                        m_pieceActiveDataSkill.m_deactiveDict.Remove(piece_info.m_pieceKind);
                    }
                }
            }

            // Fever中のピースを出す
            {
                // For each fever pair whose hidden kind the skill also hid, the fever-hidden kind
                // and then its fever replacement are shown, each only while room remains.
                foreach (var pair in m_pieceActiveDataFever.m_deactiveDict)
                {
                    if (m_pieceActiveDataSkill.m_deactiveDict.ContainsKey(pair.Key))
                    {
                        if (m_pieceActiveDataSkill.m_activeHash.Count < pieceKindNum)
                        {
                            m_pieceActiveDataSkill.m_activeHash.Add(pair.Key);
                            m_pieceActiveDataSkill.m_deactiveDict.Remove(pair.Key);
                        }

                        if (m_pieceActiveDataSkill.m_activeHash.Count < pieceKindNum)
                        {
                            m_pieceActiveDataSkill.m_activeHash.Add(pair.Value);
                            m_pieceActiveDataSkill.m_deactiveDict.Remove(pair.Value);
                        }
                    }
                }

                // まだピースが足りない場合は、ランダムで補充する
                if (m_pieceActiveDataSkill.m_activeHash.Count < pieceKindNum)
                {
                    // Remaining slots are filled with randomly drawn hidden kinds until
                    // pieceKindNum is reached or no hidden kind is left.
                    List<int> keys = new List<int>(m_pieceActiveDataSkill.m_deactiveDict.Keys);

                    do
                    {
                        int index = Random.Range(0, keys.Count);

                        int key = keys[index];

                        m_pieceActiveDataSkill.m_activeHash.Add(key);
                        m_pieceActiveDataSkill.m_deactiveDict.Remove(key);

                        keys.RemoveAt(index);

                    } while (m_pieceActiveDataSkill.m_activeHash.Count < pieceKindNum && keys.Count > 0);
                }
            }

            // 隠したピースの差し替え先を出現中のピースから割り当てる
            List<int> piecekind_array_fixed = new List<int>(this.m_pieceActiveDataSkill.m_activeHash);
            // Each kind still hidden is mapped to a kind from the final active set through
            // Util.no_reappearance_random_t, replacing the earlier self-mappings.
            Util.no_reappearance_random_t<int> random_kind = new Util.no_reappearance_random_t<int>();
            random_kind.m_valueArray = piecekind_array_fixed.ToArray();
            {
                List<int> deactivePieceKindList = new List<int>(m_pieceActiveDataSkill.m_deactiveDict.Keys);
                foreach (int piecekind in deactivePieceKindList)
                {
                    // Iterating a copied key list lets the loop assign dictionary values without
                    // invalidating an enumerator over the dictionary itself.
                    m_pieceActiveDataSkill.m_deactiveDict[piecekind] = random_kind.value;
                }
            }


            // ピースの置き換え
            replace_piece(m_pieceActiveDataSkill.m_deactiveDict, PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcReplacePiece));
        }

        /// <summary>
        /// ピース種の減少（終了）
        /// </summary>
        void reduce_piece_kind_finish()
        {
            // Only the skill record is restored. Pieces replaced when the skill began stay as they
            // are.
            m_pieceActiveDataSkill.reset();
        }

        /// <summary>
        /// 置き換えピースを有効化
        /// </summary>
        /// <param name="in_replacePieceKindDict"></param>
        void replace_piece(Dictionary<int, int> in_replacePieceKindDict, GameObject in_replaceEfcPrefab)
        {
            // For each hidden→shown pair, every touchable piece of the hidden kind is recreated as
            // the shown kind, with the same size and position and an optional replace effect on
            // the new piece.
            List<PuzzlePiece> removePieceList = new List<PuzzlePiece>();
            List<PuzzlePiece> createPieceList = new List<PuzzlePiece>();

            foreach (var pair in in_replacePieceKindDict)
            {
                // FindAll returns a snapshot, and new pieces join m_pieceList only after all pairs
                // are done. A piece created here is therefore never replaced again in the same
                // call: with {3→2, 2→5}, a kind-3 piece becomes 2, not 5.
                foreach (PuzzlePiece piece in m_pieceList.FindAll(p => p.kindId == pair.Key && p.isTouchable))
                {
                    GameObject go = PuzzleContainer.CreatePiece(pair.Value, piece.size);
                    PuzzlePiece new_piece = go.GetComponent<PuzzlePiece>();

                    new_piece.InitialzePosition(piece.transform.position);

                    if (in_replaceEfcPrefab != null)
                    {
                        var efc_instance = PoolManager.PopInstance(in_replaceEfcPrefab, new_piece.m_efcRoot, PoolManager.ePOOL_TYPE.OBJECT);
                        efc_instance.transform.localPosition = Vector3.zero;
                        efc_instance.transform.localScale = Vector3.one;
                    }

                    createPieceList.Add(new_piece);
                    removePieceList.Add(piece);
                }
            }

            // Old pieces are erased before the new ones are registered.
            PuzzlePiece.EraseImmediate(removePieceList);

            m_pieceList.AddRange(createPieceList);
        }

        /// <summary>
        /// 画面上のメジャーピースを消去
        /// </summary>
        void erase_major_piece()
        {
            // Counts touchable pieces with a kind below 10000 per kind and picks the kind with the
            // highest count. Ties are broken at random, so counts {2:5, 3:5, 4:2} pick kind 2 or
            // kind 3.
            Dictionary<int, int> kindCountDict = new Dictionary<int, int>();

            foreach (var piece in m_pieceList)
            {
                if (piece.isTouchable && piece.kindId < 10000)
                {
                    if (kindCountDict.ContainsKey(piece.kindId))
                    {
                        kindCountDict[piece.kindId]++;
                    }
                    else
                    {
                        kindCountDict.Add(piece.kindId, 1);
                    }
                }
            }

            if( kindCountDict.Count > 0 )
            {
                // 数が多い上位のリスト生成
                List<KeyValuePair<int, int>> dispKindCountList = new List<KeyValuePair<int, int>>(kindCountDict);
                // Sorted by count in descending order, so the first entry holds the top count.
                dispKindCountList.Sort((lhs, rhs) => rhs.Value.CompareTo(lhs.Value));

                int top_count = dispKindCountList[0].Value;
                List<KeyValuePair<int, int>> lotteryList = dispKindCountList.FindAll(p => p.Value == top_count);
                int top_piece_kind = (lotteryList.Count >= 2) ? lotteryList[Random.Range(0, lotteryList.Count)].Key : lotteryList[0].Key;


                // 指定したKindIdと一致するものを消す
                List<PuzzlePiece> erase_piece_list = m_pieceList.FindAll(p => p.isTouchable && p.kindId == top_piece_kind);
                if (erase_piece_list.Count > 0)
                {
                    // Chosen pieces are held in place and shown as selected while the delayed
                    // erase coroutine waits.
                    erase_piece_list.ForEach(delegate (PuzzlePiece p)
                    {
                        p.isIgnoreTouch = true;    // 選択された状態で表示
                        p.isNotFlow = true;        // 流れを止める
                    }
                    );

                    // The delay, and whether a special piece is produced, come from the
                    // EraseMajorPiece skill parameters.
                    SkillData.EraseMajorPieceAllLevelParam allLevelParam = PuzzleSkill.currentAllLevelParam.m_eraseMajorPieceAllLevelParam;
                    this.StartCoroutine(routine_erase_piece_list_by_skill(erase_piece_list, allLevelParam.m_eraseStartDelay, allLevelParam.m_isCreateSpecialPiece));
                }
            }
        }

        /// <summary>
        /// 画面内のメジャー以外のピースを消去
        /// </summary>
        void erase_other_piece()
        {
            // Targets every touchable piece with a kind below 10000 except kind 1, including
            // pieces outside the movement limit. It uses a fixed delay of about a third of a
            // second and asks for a special piece afterwards.
            List<PuzzlePiece> erase_piece_list = m_pieceList.FindAll(p => p.isTouchable && p.kindId != 1 && p.kindId < 10000);
            if (erase_piece_list.Count > 0)
            {
                erase_piece_list.ForEach(delegate (PuzzlePiece p)
                {
                    p.isIgnoreTouch = true;    // 選択された状態で表示
                    p.isNotFlow = true;        // 流れを止める
                }
                );
                this.StartCoroutine(routine_erase_piece_list_by_skill(erase_piece_list, 0.33333334f, true));
            }
        }

        /// <summary>
        /// Shared delayed erase. Effects appear at each piece at once; after in_delay, the optional
        /// special-piece request, the time bonus, the scoring erase and the combo increment run in
        /// that order.
        /// </summary>
        IEnumerator routine_erase_piece_list_by_skill(List<PuzzlePiece> in_pieceList, float in_delay, bool in_isCreateSpecialPiece)
        {
            var efc_prefab = PuzzleSkill.efcPrefab.m_piece;

            // 爆発表示
            foreach (PuzzlePiece piece in in_pieceList)
            {
                // エフェクト生成
                GameObject efc_obj = PuzzleContainer.CreateByPool(efc_prefab, PoolManager.ePOOL_TYPE.OBJECT, piece.transform.parent);
                efc_obj.transform.position = piece.transform.position;  // 座標をセットしてから、localScaleセットが必要
                efc_obj.transform.localScale = Vector3.one;
            }

            // Every caller marks the pieces not to flow and to ignore touch before starting this
            // coroutine, so they stay in place while it waits.
            yield return new WaitForSeconds(in_delay);
            {
                if (in_isCreateSpecialPiece)
                {
                    // This request goes through the same match rules as a player match, so too few
                    // pieces, or isCreateSpecialPieceOff, produce nothing.
                    create_special_piece_req(in_pieceList, eCreateSpecialPiecePosition.RandomByList);
                }

                // ゲームタイマー 増加
                if (PuzzleSkill.IsActiveAbility(SkillData.eAbility.AddGameTimerByNumberOfErase))
                {
                    SkillData.AddGameTimerByNumberOfEraseAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_addGameTimerByNumberOfEraseAllLevelParam;
                    SkillData.AddGameTimerByNumberOfEraseParam each_level_param = PuzzleSkill.currentLevelParam.m_addGameTimerByNumberOfEraseParam;

                    // For example, 8 pieces at 0.5 per piece give 4, capped to 3 when m_addTimeMax
                    // is 3.
                    float add_time = Mathf.Min(in_pieceList.Count * each_level_param.m_addTimePerPiece, each_level_param.m_addTimeMax);

                    UiGameTimer.AddAndShowEffect(add_time);

                    // 演出表示
                    if (all_level_param.m_pieceEffectId >= 0)
                    {
                        GameObject prefab = PuzzleSkill.efcPrefab.GetPiecePrefab(all_level_param.m_pieceEffectId);
                        PuzzleContainer.CreateByPool(prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.Middle);
                    }
                }

                // ピースの消去
                PuzzlePiece.EraseOnSuccess(
                    in_pieceList,
                    PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count),
                    null,
                    PuzzlePiece.eScoreDispType.Individual);

                // The combo is incremented after scoring, so the score ratio above uses the combo
                // count from before this erase.
                UiCombo.Increment();
            }
        }
        /// <summary>
        /// Waits the skill's delay when it is positive, then places the skill effect at each
        /// configured position. This coroutine itself creates no pieces.
        /// </summary>
        IEnumerator routine_add_special_piece()
        {
            SkillData.AddSpecialPieceAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_addSpecialPieceAllLevelParam;
            SkillData.AddSpecialPieceParam each_level_param = PuzzleSkill.currentLevelParam.m_addSpecialPieceParam;

            if (all_level_param.m_delay > 0)
            {
                yield return new WaitForSeconds(all_level_param.m_delay);
            }

            GameObject efc_prefab = PuzzleSkill.efcPrefab.GetPiecePrefab(all_level_param.m_effectId);

            foreach (var pos in each_level_param.m_createPosArray)
            {
                GameObject go = PuzzleContainer.CreateByPool(efc_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
                go.transform.position = pos.V2;
                go.transform.localScale = Vector3.one;
            }
        }
        /// <summary>
        /// 大ピース化（開始）
        /// </summary>
        void large_piece_begin()
        {
            // Every touchable piece with a kind below 10000 that is not already Large is swapped
            // for a Large piece of the same kind at the same spot.
            List<PuzzlePiece> piecelist = m_pieceList.FindAll(p => p.isTouchable &&
                                                                   p.kindId < 10000 &&
                                                                   p.size != PieceParam.eSize.Large);

            // Loops over the snapshot, so removing from and adding to m_pieceList inside the loop
            // does not disturb the iteration. The old pieces are erased together afterwards.
            foreach (PuzzlePiece piece in piecelist)
            {
                GameObject go = PuzzleContainer.CreatePiece(piece.kindId, PieceParam.eSize.Large);
                PuzzlePiece new_piece = go.GetComponent<PuzzlePiece>();

                new_piece.InitialzePosition(piece.transform.position);

                m_pieceList.Remove(piece);
                m_pieceList.Add(new_piece);
            }

            PuzzlePiece.EraseImmediate(piecelist);
        }

        /// <summary>
        /// ランダムピースの消去
        /// </summary>
        void erase_random_piece()
        {
            // The special piece's level is the skill level minus one, clamped, so skill level 3
            // gives 2 and level 1 gives 0.
            int level = Mathf.Clamp(PuzzleSkill.currentLevelParam.m_level - 1, 0, RuleDefinition.piece.m_commonSpecialParam.m_maxLevel);

            // The position stays at the origin when no piece is found, and the special piece below
            // is still requested there.
            Vector3 position = Vector3.zero;

            {
                SkillData.EraseRandomPieceParam levelParam = PuzzleSkill.currentLevelParam.m_eraseRandomePieceParam;

                // Erases a random set of pieces, preferring those inside the movement limit, and
                // takes one erased piece's position for the special piece.
                List<PuzzlePiece> randomPieceList = get_random_piece_list(levelParam.m_eraseNum);
                if (randomPieceList.Count > 0)
                {
                    UiCombo.Increment();
                    int rand = UnityEngine.Random.Range(0, randomPieceList.Count);

                    position = randomPieceList[rand].transform.position;

                    // ピースの消去
                    PuzzlePiece.EraseOnSuccess(
                        randomPieceList,
                        PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count),
                        PuzzleSkill.efcPrefab.m_piece,
                        PuzzlePiece.eScoreDispType.Individual);

                    Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.puzzle_skill_clear);
                }
            }

            // スペシャルピースの生成
            create_special_piece_req_by_ability(PuzzleContainer.GetRandomSpecialPieceKind(), level, position, false);
        }

        /// <summary>
        /// ランダムピース種の消去
        /// </summary>
        void erase_random_piece_kind()
        {
            SkillData.EraseRandomPieceKindAllLevelParam allLevelParam = PuzzleSkill.currentAllLevelParam.m_eraseRandomPieceKindAllLevelParam;

            List<PuzzlePiece> erase_piece_list = new List<PuzzlePiece>();

            HashSet<int> piece_kind_hash = new HashSet<int>();
            // Kinds are first gathered only from pieces inside the movement limit. If that yields
            // fewer kinds than m_numberOfPiecekind, the kinds and the candidate pieces are both
            // gathered again from all touchable pieces with a kind below 10000.
            List<PuzzlePiece> tmp_piece_list = m_pieceList.FindAll(p => p.isTouchable && p.kindId < 10000 && UiPosition.MoveLimit.IsInside(p.transform.position, p.radius));
            tmp_piece_list.ForEach(p => piece_kind_hash.Add(p.kindId));

            // 指定KindIdが足りなければ、範囲関係なく抽出し直す
            if (piece_kind_hash.Count < allLevelParam.m_numberOfPiecekind)
            {
                piece_kind_hash.Clear();
                tmp_piece_list = m_pieceList.FindAll(p => p.isTouchable && p.kindId < 10000);
                tmp_piece_list.ForEach(p => piece_kind_hash.Add(p.kindId));
            }

            // Draws up to m_numberOfPiecekind distinct kinds without repeats and erases every
            // candidate piece of each. It stops early when kinds run out.
            List<int> piece_kind_list = new List<int>(piece_kind_hash);

            // 指定した数だけ、ランダムにKindIdを抽出
            for (int i = 0; i < allLevelParam.m_numberOfPiecekind; ++i)
            {
                if (piece_kind_list.Count > 0)
                {
                    int index = Random.Range(0, piece_kind_list.Count);
                    int piece_kind = piece_kind_list[index];
                    piece_kind_list.RemoveAt(index);

                    erase_piece_list.AddRange(tmp_piece_list.FindAll(p => p.kindId == piece_kind));
                }
                else
                {
                    break;
                }
            }

            // 指定したKindIdと一致するものを消す
            if (erase_piece_list.Count > 0)
            {
                erase_piece_list.ForEach(delegate (PuzzlePiece p)
                {
                    p.isIgnoreTouch = true;    // 選択された状態で表示
                    p.isNotFlow = true;        // 流れを止める
                }
                );

                // Always asks for a special piece once the delay ends.
                this.StartCoroutine(routine_erase_piece_list_by_skill(erase_piece_list, allLevelParam.m_delay, true));
            }
        }

        /// <summary>
        /// ランダムピースの消去（アニメーションイベントから呼ばれる）
        /// </summary>
        void erase_random_piece_by_anim_event()
        {
            // Only marks the random pieces and spawns one effect per piece. Each effect's
            // SkillEraseSinglePiece receives its piece.
            SkillData.EraseRandomPieceByAnimEventParam levelParam = PuzzleSkill.currentLevelParam.m_eraseRandomPieceByAnimEventParam;

            List<PuzzlePiece> randomPieceList = get_random_piece_list(levelParam.m_eraseNum);
            if (randomPieceList.Count > 0)
            {
                GameObject efc_prefab = PuzzleSkill.efcPrefab.m_piece;

                // 爆発表示
                randomPieceList.ForEach(delegate (PuzzlePiece piece)
                {
                    piece.isIgnoreTouch = true;          // 選択された状態で表示
                    piece.isNotFlow = true;              // 流れを止める

                    // エフェクト生成
                    GameObject efc_obj = PuzzleContainer.CreateByPool(efc_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
                    efc_obj.transform.position = piece.transform.position;  // 座標をセットしてから、localScaleセットが必要
                    efc_obj.transform.localScale = Vector3.one;
                    efc_obj.transform.rotation = Quaternion.identity;

                    // ピースの消去はアニメーションイベントから実行
                    SkillEraseSinglePiece skillEraseSinglePiece = efc_obj.GetComponent<SkillEraseSinglePiece>();
                    skillEraseSinglePiece.piece = piece;
                }
                );
            }
        }

        /// <summary>
        /// ランダムな大ピースを大大ピースに変更
        /// </summary>
        void change_large_large_piece()
        {
            SkillData.ChangeLargeLargeParam levelParam = PuzzleSkill.currentLevelParam.m_changeLargeLargeParam;

            // Chosen pieces are handed to each effect's Skill002_AnimEvent through SetSrcPiece.
            // This method does not change the pieces itself.
            List<PuzzlePiece> piece_list = get_random_piece_list(levelParam.m_changeNum);

            foreach(PuzzlePiece piece in piece_list)
            {
                GameObject efc_prefab = PuzzleSkill.efcPrefab.m_piece;

                // エフェクト生成
                GameObject efc_obj = PuzzleContainer.CreateByPool(efc_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
                efc_obj.transform.position = piece.transform.position;  // 座標をセットしてから、localScaleセットが必要
                efc_obj.transform.localScale = Vector3.one;

                Skill002_AnimEvent skill002_AnimEvent = efc_obj.GetComponentInChildren<Skill002_AnimEvent>();
                skill002_AnimEvent.SetSrcPiece(piece);
            }
        }

        /// <summary>
        /// ヒョウテキ（スペシャルピース）化
        /// </summary>
        void skill_impact_change_special_piece()
        {
            SkillData.ChangeSpecialPieceParam levelParam = PuzzleSkill.currentLevelParam.m_changeSpecialPieceParam;

            // Uses the piece effect prefab at index 0 and hands each chosen piece to its
            // SkillChangeSpecialPiece_AnimEvent. Unlike skill_impact_select_random_piece, it
            // leaves the pieces unmarked.
            List<PuzzlePiece> piece_list = get_random_piece_list(levelParam.m_changeNum);

            foreach (PuzzlePiece piece in piece_list)
            {
                GameObject efc_prefab = PuzzleSkill.efcPrefab.GetPiecePrefab(0);

                // エフェクト生成
                GameObject efc_obj = PuzzleContainer.CreateByPool(efc_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
                efc_obj.transform.position = piece.transform.position;  // 座標をセットしてから、localScaleセットが必要
                efc_obj.transform.localScale = Vector3.one;

                SkillChangeSpecialPiece_AnimEvent skill002_AnimEvent = efc_obj.GetComponentInChildren<SkillChangeSpecialPiece_AnimEvent>();
                skill002_AnimEvent.SetSrcPiece(piece);
            }

        }

        /// <summary>
        /// ランダムにヒョウテキ（スペシャルピース）を選択状態にする
        /// </summary>
        void skill_impact_select_random_piece()
        {
            GameObject prefab = PuzzleSkill.efcPrefab.m_piece;

            // Each chosen piece is held in place and shown as selected. It also gets its own
            // effect, instantiated through the UI manager's pool on the MiddleLow panel, whose
            // SkillSelectRandomPiece is initialised with that piece.
            int selectNum = PuzzleSkill.currentLevelParam.m_selectRandomPieceParam.m_selectNum;

            List<PuzzlePiece> piece_list = get_random_piece_list(selectNum);

            piece_list.ForEach(delegate (PuzzlePiece piece)
            {
                // 選択状態に.
                piece.isIgnoreTouch = true;    // 選択された状態で表示
                piece.isNotFlow = true;        // 流れを止める

                // エフェクト生成
                GameObject obj = Framework.SingletonBase<Framework.UiManager>.Instance.InstantiateByPool(
                    prefab, UiManager.TAG_DEFAULT, UiManager.ePanel.MiddleLow);
                obj.transform.position = piece.transform.position;

                SkillSelectRandomPiece skillSelectRandomPiece = obj.GetComponent<SkillSelectRandomPiece>();
                skillSelectRandomPiece.Initialize(piece);
            }
            );
        }
    }

}

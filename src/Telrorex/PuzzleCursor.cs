/*
 * Turns real touches, or a scripted fake touch, into puzzle actions each frame. Update maps Unity
 * touch phases onto Began, Moved and Ended and routes each touch by finger id to moved and ended
 * callbacks registered when it began. A touch on a piece starts a drag group, a pinball aim or a
 * skill erase; a touch on empty touchable space starts a flick that reports smoothed motion and,
 * on release, an arrow callback. Dragged groups move in Update, and joining and collision checks
 * run in LateUpdate. Releasing a group scores it or counts a miss, and raising a control flag
 * force-ends every live touch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Framework;

/// <summary>
/// パズルカーソル.
/// </summary>
namespace Telrorex
{
    /// <summary>
    /// パズルカーソル.
    /// </summary>
    public class PuzzleCursor : SingletonBase<PuzzleCursor>
    {
        #region Enum
        /// <summary>
        /// コントロールオフフラグ
        /// </summary>
        [Flags]
        public enum eControlOffFlag
        {
            /// <summary>
            /// Flags combine bitwise, and the cursor accepts input only when the whole value equals
            /// Controllable, so any single raised flag makes Update return early.
            /// </summary>
            Controllable = 0,
            Sequence = 1,      //!< シーケンス中
            UseSkill = 2,  //!< スキル使用中
        }
        #endregion

        #region 定数
        /// <summary>
        /// Kind ids at or above this value mark special pieces throughout this class: such groups
        /// are left out of the kind hash, are released as a match even with one piece, and never
        /// gather overlapping pieces.
        /// </summary>
        private const int c_specialKindIdBase = 10000;          //!< スペシャルピースのKindIDの開始値
        /// <summary>
        /// Each mask below sets one bit per Unity layer index for Physics2D point queries; this one
        /// finds skill gauge colliders when a touch lands outside the touchable area.
        /// </summary>
        private const int c_layerMaskSkillGauge = 1 << 8;       //!< スキルゲージのレイヤマスク
        /// <summary>
        /// Piece colliders on this layer are looked up through their parent object, since
        /// on_touch_began reads PuzzlePiece from the collider's parent GameObject.
        /// </summary>
        private const int c_layerMaskPiece = 1 << 15;           //!< ピースのレイヤマスク
        /// <summary>
        /// A touch starts piece or flick handling only when it overlaps this layer; see
        /// is_touchable_position.
        /// </summary>
        private const int c_layerMaskPieceTouch = 1 << 16;      //!< ピースタッチ領域のレイヤマスク
        /// <summary>
        /// Tested only while the JumpOutKompeito skill is in effect, to decide whether a touch
        /// requests that skill.
        /// </summary>
        private const int c_layerMaskKeepCombo = 1 << 17;       //!< コンボキープのレイヤマスク
        #endregion

        /// <summary>
        /// 遅延Update情報.
        /// </summary>
        private class late_update_data_t
        {
            /// <summary>
            /// Copy of the touch seen in Update, replayed to m_func in LateUpdate.
            /// </summary>
            public mouse_touch_t m_mouseTouch;
            /// <summary>
            /// Called from LateUpdate with m_mouseTouch; set to on_touch_moved_capture_late.
            /// </summary>
            public Action<mouse_touch_t> m_func;
        }

        /// <summary>
        /// ドラッグでつかんでいるグループの情報.
        /// </summary>
        public class capture_group_t
        {
            /// <summary>
            /// キケンID.
            /// </summary>
            public int m_kindId;
            /// <summary>
            /// 位置オフセット.
            /// </summary>
            public Vector2 m_posOffset;
            /// <summary>
            /// ピースリスト.
            /// </summary>
            public List<PuzzlePiece> m_pieceList = new List<PuzzlePiece>();
            /// <summary>
            /// 何でも揃え.
            /// </summary>
            public bool m_isSticksAny;

            /// <summary>
            /// 一つ目のピースの親にする.
            /// </summary>
            public void set_first_piece_parent()
            {
                // With fewer than two pieces there is nothing to reparent. Joined pieces are
                // children of the first piece's transform during a drag, so moving each of them
                // under the first piece's own parent makes them its siblings and stops them
                // following its transform.
                if (m_pieceList.Count >= 2)
                {
                    var pp = m_pieceList[0].transform.parent;
                    for (int i = 1; i < m_pieceList.Count; ++i)
                    {
                        m_pieceList[i].transform.parent = pp;
                    }
                }
            }
        }

        /// <summary>
        /// フリックイベント情報.
        /// </summary>
        private class flick_event_t
        {
            /// <summary>
            /// Minimum gap, in unscaled seconds, between two arrow callbacks; Update counts
            /// m_repeatTimer down with Time.unscaledDeltaTime, so the time scale does not affect
            /// it.
            /// </summary>
            public const float c_repeatSpan = 0.2f;
            /// <summary>
            /// 移動時に呼び出されるデリゲート.
            /// </summary>
            public Action<Vector2> m_onMoved;
            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：上.
            /// </summary>
            public Action m_onKeyUpArrow;
            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：下.
            /// </summary>
            public Action m_onKeyDownArrow;
            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：左.
            /// </summary>
            public Action m_onKeyLeftArrow;
            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：右.
            /// </summary>
            public Action m_onKeyRightArrow;
            /// <summary>
            /// 繰り返し用のタイマー.
            /// </summary>
            public float m_repeatTimer = c_repeatSpan;
        }

        /// <summary>
        /// フリック管理クラス.
        /// </summary>
        private class flick_t
        {
            /// <summary>
            /// Stays invalid until on_began copies the touch's finger id; on_ended uses it to drop
            /// this object from m_flickDict.
            /// </summary>
            private int m_fingerId = mouse_touch_t.c_invalidFingerId;
            /// <summary>
            /// World-space position at touch start; on_ended measures the whole flick from here to
            /// the raw end position, not the smoothed one.
            /// </summary>
            private Vector2 m_startPosition = Vector2.zero;
            /// <summary>
            /// Smoothed world position: after each on_moved it holds the average of the sample
            /// queue, and the next on_moved reports movement relative to this value.
            /// </summary>
            private Vector2 m_currentPosition = Vector2.zero;
            /// <summary>
            /// Samples interpolated between successive positions and trimmed by enqueue_position to
            /// the averaging window.
            /// </summary>
            private Queue<Vector2> m_positionQueue = new Queue<Vector2>();

            public int fingerId { get { return m_fingerId; } }

            public void on_began(mouse_touch_t in_mouseTouch)
            {
                m_fingerId = in_mouseTouch.m_fingerId;
                // Positions are converted with the UI camera so start, moves and end are all
                // compared in world units.
                m_startPosition = m_currentPosition = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);

                // Clearing and then enqueuing the start position at both ends fills the queue with
                // identical samples, so the first on_moved averages from a still point rather than
                // from samples left by an earlier touch.
                m_positionQueue.Clear();
                enqueue_position(m_startPosition, m_startPosition);
            }

            public void on_moved(mouse_touch_t in_mouseTouch)
            {
                // The singleton may be gone while this callback is still registered; returning
                // early avoids reading m_flickEvent through a null instance.
                if (PuzzleCursor.Instance == null) { return; }

                // 前回の座標を取得
                var beforePosition = m_currentPosition;

                // 今回の座標をサンプリングしてキューに入れる
                var currentPosition = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);
                // Samples run from the previous smoothed position to the new raw position.
                enqueue_position(beforePosition, currentPosition);

                // 平均位置を算出
                Vector2 averagePos = Vector2.zero;
                foreach (var q in m_positionQueue)
                {
                    averagePos += q;
                }
                // Mean of all queued samples; for example a queue of (0,0), (1,0), (2,0) and (3,0)
                // gives (1.5,0). enqueue_position always adds at least two samples and trims to no
                // fewer than two, so Count is never zero at this division.
                m_currentPosition = averagePos * (1.0f / m_positionQueue.Count);
                
                // デリゲートを呼び出す
                if (PuzzleCursor.Instance.m_flickEvent.m_onMoved != null)
                {
                    // The reported delta is the change of the smoothed position, so a sudden jump
                    // in one frame is spread over the following frames; summed over the touch the
                    // deltas equal the total smoothed travel.
                    var dir = m_currentPosition - beforePosition;
                    PuzzleCursor.Instance.m_flickEvent.m_onMoved(dir);
                }
            }

            public void on_ended(mouse_touch_t in_mouseTouch)
            {
                if (PuzzleCursor.Instance == null) { return; }

                // Minimum flick distance in world units, compared as a square to avoid a square
                // root. The flick is removed from m_flickDict at the end whatever the outcome,
                // which is what turns Flick.isTouch false once no flick remains.
                var sensitivity = RuleDefinition.flow.m_flick.m_sensitivity;

                // The end position is taken raw, so the flick test uses the full start-to-end
                // distance regardless of smoothing.
                m_currentPosition = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);
                // Example: sensitivity 0.5 and diff (0.3,0.4) give sqrMagnitude 0.25 against 0.25,
                // which passes because the test is >=; a shorter flick, or one ending while the
                // repeat timer is still above zero, fires no arrow.
                var diff = m_currentPosition - m_startPosition;

                // 感度より大きくてタイマー切れてたら
                if (diff.sqrMagnitude >= (sensitivity * sensitivity) &&
                    PuzzleCursor.Instance.m_flickEvent.m_repeatTimer <= 0)
                {
                    // タイマーリセット
                    PuzzleCursor.Instance.m_flickEvent.m_repeatTimer = flick_event_t.c_repeatSpan;

                    // Util.dir2angle turns the displacement into an integer angle; the branches
                    // split it into bands 16384 wide starting at 8192, and any value outside the
                    // first three bands, including values below 8192, falls through to the right
                    // arrow.
                    var angle = Util.dir2angle(diff);
                    // Each band's arrow callback is optional and is skipped when null; a
                    // successful flick resets the shared repeat timer before the call.
                    if (8192 <= angle && angle < 24576)
                    {
                        // 上
                        if (PuzzleCursor.Instance.m_flickEvent.m_onKeyUpArrow != null)
                        {
                            PuzzleCursor.Instance.m_flickEvent.m_onKeyUpArrow();
                        }
                    }
                    else if (24576 <= angle && angle < 40960)
                    {
                        // 左
                        if (PuzzleCursor.Instance.m_flickEvent.m_onKeyLeftArrow != null)
                        {
                            PuzzleCursor.Instance.m_flickEvent.m_onKeyLeftArrow();
                        }
                    }
                    else if (40960 <= angle && angle < 57344)
                    {
                        // 下
                        if (PuzzleCursor.Instance.m_flickEvent.m_onKeyDownArrow != null)
                        {
                            PuzzleCursor.Instance.m_flickEvent.m_onKeyDownArrow();
                        }
                    }
                    else
                    {
                        // 右
                        if (PuzzleCursor.Instance.m_flickEvent.m_onKeyRightArrow != null)
                        {
                            PuzzleCursor.Instance.m_flickEvent.m_onKeyRightArrow();
                        }
                    }
                }

                // Dictionaryから消す
                PuzzleCursor.Instance.m_flickDict.Remove(m_fingerId);
            }

            /// <summary>
            /// Appends count evenly spaced points from in_oldPosition to in_newPosition, both ends
            /// included, with count proportional to frame time. Example: samplingRate 240 and
            /// deltaTime 1/60 give 4 samples at t = 0, 1/3, 2/3 and 1, while a very short frame
            /// still yields 2. The oldest samples are then dropped so at most averageCount remain,
            /// keeping the average over roughly m_averageSpan seconds.
            /// </summary>
            private void enqueue_position(Vector2 in_oldPosition, Vector2 in_newPosition)
            {
                // スワイプページングルール
                var swipePaging = RuleDefinition.flow.m_swipePaging;

                // 座標キューを取得
                int count = Mathf.Max(2, (int)(Util.deltaTime * swipePaging.m_samplingRate));
                // count is at least 2, so inv is at least 1 and the last sample lands exactly on
                // in_newPosition.
                float inv = count - 1;

                for (int i = 0; i < count; ++i)
                {
                    float t = (float)i / inv;
                    var pos = Vector2.Lerp(in_oldPosition, in_newPosition, t);
                    m_positionQueue.Enqueue(pos);
                }

                // 平均の為の分数分より多いようなら削る
                int averageCount = (int)(swipePaging.m_averageSpan * swipePaging.m_samplingRate);
                // When averageCount is below two, no samples are dropped.
                if (averageCount >= 2 && m_positionQueue.Count > averageCount)
                {
                    // Example: 16 queued samples with averageCount 12 dequeue the 4 oldest.
                    int dequeueCount = m_positionQueue.Count - averageCount;
                    for (int i = 0; i < dequeueCount; ++i)
                    {
                        m_positionQueue.Dequeue();
                    }
                }
            }
        }

        #region Static

        #region Exist
        /// <summary>
        /// プロパティ：コントロールが可能かどうか
        /// あまり安易にisControllableしないように
        /// </summary>
        public static bool isControllable
        {
            // Forwards to the instance property, so setting false from here also force-ends every
            // live touch.
            get { return Instance.is_controllable; }
            set { Instance.is_controllable = value; }
        }
        #endregion

        #region Non-static
        /// <summary>
        /// プロパティ：コントロールが可能かどうか
        /// あまり安易にisControllableしないように
        /// </summary>
        bool is_controllable
        {
            get { return m_isControllable; }
            set
            {
                // Only a change from true to false force-ends actions, running every pending ended
                // callback before input stops; setting false again, or setting true, does nothing
                // extra.
                if (m_isControllable && !value)
                {
                    force_end_action();
                }
                m_isControllable = value;
            }
        }
        #endregion

        /// <summary>
        /// キャプチャしているかどうかが取得できるプロパティ.
        /// </summary>
        public static bool isCaptured { get { return Instance.m_captureGroupDict.Count > 0; } }

        /// <summary>
        /// 特殊ピースをキャプチャしているかどうか取得できるプロパティ.
        /// </summary>
        public static bool isSpecialPieceCaptured
        {
            get
            {
                // Checks every piece of every group, including pieces that joined during the drag,
                // not only each group's kind id.
                foreach (var pair in Instance.m_captureGroupDict)
                {
                    var pieceList = pair.Value.m_pieceList;
                    if (pieceList.Exists(p => p.kindId >= c_specialKindIdBase))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 現在選択中のピース数.
        /// </summary>
        public static int currentMatchCount
        {
            get
            {
                // Largest piece count among all held groups, 0 when nothing is captured; for
                // example groups of 3 and 5 give 5.
                int max = 0;
                foreach (var pair in Instance.m_captureGroupDict)
                {
                    max = Mathf.Max(max, pair.Value.m_pieceList.Count);
                }
                return max;
            }
        }

        /// <summary>
        /// 現在選択中のピースが2つ以上繋がってるかどうか.
        /// </summary>
        public static bool isSticked
        {
            get
            {
                // True as soon as any one group holds two or more pieces, the size that
                // on_touch_ended_capture releases as a match.
                foreach (var group in Instance.m_captureGroupDict.Values)
                {
                    if (group.m_pieceList.Count >= 2)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// FakeTouchが有効かどうか.
        /// </summary>
        public static bool isFakeControl { get { return Instance.m_isFakeControl; } }
        #endregion

        #region Non-Static

        /// <summary>
        /// Awake.
        /// </summary>
        protected override void OnSingletonAwake()
        {
        }

        /// <summary>
        /// OnDestroy.
        /// </summary>
        protected override void OnSingletonDestroy()
        {
        }

        /// <summary>
        /// Start.
        /// </summary>
        void Start()
        {

        }

        /// <summary>
        /// Update.
        /// </summary>
        void Update()
        {
            // フリックのリピートタイマー更新
            if (m_flickEvent.m_repeatTimer > 0)
            {
                // Runs before the pause and control checks, so the flick cool-down keeps counting
                // while input is ignored.
                m_flickEvent.m_repeatTimer -= Time.unscaledDeltaTime;
            }

            // ポーズ中、コントロールオフなら外す
            if (PauseManager.isPaused || !m_isControllable || m_controlOffFlag != eControlOffFlag.Controllable)
            {
                // Returning here also skips the fake-touch phase advance and the kind hash
                // rebuild, so both keep their last values until control returns.
                return;
            }

            // クリアして
            m_lateUpdateDataDict.Clear();

            // マウスタッチの生成
            var mouseTouchList = new List<mouse_touch_t>();

            // The touches built below are split by phase and handled in a fixed order: ended
            // first, clearing each finger's callbacks; then moved; then a prepare pass over all
            // began touches that runs and removes any callbacks still registered for their ids;
            // and only then the began handlers, whose add_mouse_touch_action uses Dictionary.Add
            // and would throw on an id still present.
            if (m_isFakeControl)
            {
                // A fake touch replaces real touches entirely; it always uses the mouse finger id
                // and yields nothing while its phase is Invalid.
                if (m_fakeMouseTouch.m_phase != mouse_touch_t.ePhase.Invalid)
                {
                    // A fresh copy is queued so the phase advance further down does not alter the
                    // touch handled this frame.
                    var t = new mouse_touch_t();
                    t.m_phase = m_fakeMouseTouch.m_phase;
                    t.m_fingerId = mouse_touch_t.c_mouseFingerId;
                    t.m_position = m_fakeMouseTouch.m_position;
                    mouseTouchList.Add(t);
                }
            }
            else
            {
                var touchCount = Input.touchCount;
                if (touchCount > 0)
                {
                    // 使えるならタッチパネルを使う
                    var inputs = Input.touches;
                    for (var i = 0; i < touchCount; i++)
                    {
                        var touch = inputs[i];
                        var mouseTouch = new mouse_touch_t
                        {
                            m_fingerId = touch.fingerId,
                            m_position = touch.position
                        };

                        switch (touch.phase)
                        {
                            case TouchPhase.Began: mouseTouch.m_phase = mouse_touch_t.ePhase.Began; break;
                            case TouchPhase.Moved: mouseTouch.m_phase = mouse_touch_t.ePhase.Moved; break;
                            // Stationary is treated as Moved so a finger held still calls its
                            // moved callback every frame; for a drag that refreshes oldPosition
                            // and lets the late pass sweep a zero-length path.
                            case TouchPhase.Stationary: mouseTouch.m_phase = mouse_touch_t.ePhase.Moved; break;
                            case TouchPhase.Ended: mouseTouch.m_phase = mouse_touch_t.ePhase.Ended; break;
                            // Canceled is treated as Ended so an interrupted touch still releases
                            // its drag, pinball or flick.
                            case TouchPhase.Canceled: mouseTouch.m_phase = mouse_touch_t.ePhase.Ended; break;
                            default: break;
                        }

                        mouseTouchList.Add(mouseTouch);
                    }
                }
            }

            // リストそれぞれ取る
            // Began
            var beganList = mouseTouchList.FindAll(mt => mt.m_phase == mouse_touch_t.ePhase.Began);

            // Stationary
            var stationaryList = mouseTouchList.FindAll(mt => mt.m_phase == mouse_touch_t.ePhase.Moved);

            // Ended
            var endedList = mouseTouchList.FindAll(mt => mt.m_phase == mouse_touch_t.ePhase.Ended);

            // ドラッグ終了処理
            endedList.ForEach(mt => { on_touch_ended(mt); });

            // ドラッグ移動処理
            stationaryList.ForEach(mt => { on_touch_moved(mt); });

            // ドラッグ開始途中処理
            beganList.ForEach(mt => { on_touch_began_prepare(mt); });

            // ドラッグ開始処理
            beganList.ForEach(mt => { on_touch_began(mt); });

            // FakeTouchを更新
            if (m_isFakeControl)
            {
                // Began ならMovedに変更
                // Ended なら Invalid に変更
                switch (m_fakeMouseTouch.m_phase)
                {
                    // Began lasts exactly one frame and then becomes Moved until Finish; Ended
                    // lasts one frame and then becomes Invalid, so each FakeTouch.Begin or Finish
                    // call is seen once as that phase.
                    case mouse_touch_t.ePhase.Began: m_fakeMouseTouch.m_phase = mouse_touch_t.ePhase.Moved; break;
                    case mouse_touch_t.ePhase.Ended: m_fakeMouseTouch.m_phase = mouse_touch_t.ePhase.Invalid; break;
                }
            }

            // ピース種別集合生成
            m_caputePieceKindHash.Clear();
            // Rebuilt after this frame's input so IsCapturedKind reflects groups that began or
            // ended this frame; special kinds are left out.
            foreach (var captureGroup in m_captureGroupDict)
            {
                var kind = captureGroup.Value.m_kindId;
                if (kind < c_specialKindIdBase)
                {
                    m_caputePieceKindHash.Add(kind);
                }
            }
        }

        /// <summary>
        /// LateUpdate.
        /// </summary>
        void LateUpdate()
        {
            // 遅延Update
            foreach (var ludata in m_lateUpdateDataDict.Values)
            {
                // Runs after every Update of the frame, so the sweep from each piece's oldPosition
                // sees the position set in Update by on_touch_moved_capture_sub. Each finger has
                // at most one entry, since Update clears the dictionary before handling touches.
                ludata.m_func(ludata.m_mouseTouch);
            }
            // Cleared after the replay so a paused frame, which skips Update's input handling,
            // replays nothing.
            m_lateUpdateDataDict.Clear();
        }

        /// <summary>
        /// コントロール禁止フラグを設定.
        /// 使い方：「SetControlOffFlag(eControlOffFlag.Sequence, false)」
        /// </summary>
        /// <param name="in_flag">【IN】eControlOffFlagのフラグ.</param>
        /// <param name="in_onoff">【IN】trueでフラグを立て、falseでフラグを下す.</param>
        public static void SetControlOffFlag(eControlOffFlag in_flag, bool in_onoff)
        {
            // Example: raising Sequence and then UseSkill gives 3 and force-ends only on the first
            // raise; lowering Sequence leaves 2, so input stays off until UseSkill is lowered too.
            Instance.set_control_off_flag(in_flag, in_onoff);
        }

        /// <summary>
        /// タッチ始め（Began）で回収.
        /// </summary>
        public static void EraseByTouchBegin()
        {
            
        }

        /// <summary>
        /// 強制的に止める.
        /// </summary>
        public static void ForceEndAction()
        {
            // Runs every registered ended callback with a zero position, then clears both callback
            // dictionaries.
            Instance.force_end_action();
        }

        /// <summary>
        /// KindIDを取っているか.
        /// </summary>
        /// <param name="in_kindId">【IN】KindID.</param>
        /// <returns>取っているならtrue.</returns>
        public static bool IsCapturedKind(int in_kindId)
        {
            // Reads the set rebuilt at the end of each unpaused Update, so a group captured after
            // that point is not seen until the next one.
            return Instance.m_caputePieceKindHash.Contains(in_kindId);
        }
        
        /// <summary>
        /// 取っている全ピースに対して処理.
        /// </summary>
        /// <param name="in_action">【IN】処理.</param>
        public static void ForEachCapturePiece(Action<PuzzlePiece> in_action)
        {
            // Visits pieces group by group in each list's order, the first piece of a group being
            // the one the finger grabbed.
            foreach (var pair in Instance.m_captureGroupDict)
            {
                var capture = pair.Value;
                capture.m_pieceList.ForEach(p => { in_action(p); });
            }
        }
        #endregion

        /// <summary>
        /// Starts false, so the cursor ignores input until isControllable is set true.
        /// </summary>
        private bool m_isControllable;                              //!< カーソル操作ができるかどうか. 安易に使わないようにするため privateにし、プロパティを使う
        /// <summary>
        /// Combination of eControlOffFlag bits; zero, Controllable, is the only value that lets
        /// Update process touches.
        /// </summary>
        private eControlOffFlag m_controlOffFlag;               //!< コントロールオフフラグ
        /// <summary>
        /// When true, Update reads m_fakeMouseTouch instead of Input.touches.
        /// </summary>
        private bool m_isFakeControl;                   //!< FakeTouchの有効性.

        #region 画面フリック関連
        /// <summary>
        /// あるタッチIDの移動コールバック.
        /// </summary>
        private Dictionary<int, Action<mouse_touch_t>> m_onTouchMovedDict = new Dictionary<int, Action<mouse_touch_t>>();
        /// <summary>
        /// あるタッチIDの終了コールバック.
        /// </summary>
        private Dictionary<int, Action<mouse_touch_t>> m_onTouchEndedDict = new Dictionary<int, Action<mouse_touch_t>>();
        #endregion

        #region 遅延アップデート関連
        /// <summary>
        /// Filled during Update by on_touch_moved_capture with one deferred call per moving finger,
        /// and emptied by LateUpdate.
        /// </summary>
        private Dictionary<int, late_update_data_t> m_lateUpdateDataDict = new Dictionary<int, late_update_data_t>();
        #endregion

        #region ドラッグ関連
        /// <summary>
        /// ドラック方式な操作を行う上でタッチIDと選択中ピースのペアが保存されている。
        /// ドラッグされているピースを管理するための Dictionaryである
        /// </summary>
        private Dictionary<int, capture_group_t> m_captureGroupDict = new Dictionary<int, capture_group_t>();
        /// <summary>
        /// Finger id to the pinball piece that finger is aiming; entries are removed in
        /// release_pinball.
        /// </summary>
        private Dictionary<int, capture_pinball_t> m_capturePinballDict = new Dictionary<int, capture_pinball_t>();
        #endregion

        #region フェイクタッチ情報
        /// <summary>
        /// Phase and screen position written through FakeTouch and read, then advanced, by Update.
        /// </summary>
        private mouse_touch_t m_fakeMouseTouch = new mouse_touch_t();
        #endregion

        #region フリック管理
        /// <summary>
        /// Shared by every flick_t: one set of callbacks and one repeat timer for all fingers.
        /// </summary>
        private flick_event_t m_flickEvent = new flick_event_t();
        /// <summary>
        /// Finger id to active flick, added in on_touch_began when no piece was taken and removed
        /// by flick_t.on_ended.
        /// </summary>
        private Dictionary<int, flick_t> m_flickDict = new Dictionary<int, flick_t>();
        #endregion

        #region 捕まえているピース種別
        /// <summary>
        /// Kind ids of all normal-kind groups currently held, refreshed at the end of Update for
        /// IsCapturedKind.
        /// </summary>
        private HashSet<int> m_caputePieceKindHash = new HashSet<int>();
        #endregion

        /// <summary>
        /// コントロール禁止フラグを設定.
        /// </summary>
        /// <param name="in_flag">【IN】eControlOffFlagのフラグ.</param>
        /// <param name="in_onoff">【IN】trueでフラグを立て、falseでフラグを下す.</param>
        private void set_control_off_flag(eControlOffFlag in_flag, bool in_onoff)
        {
            // Raising a flag force-ends actions only when no flag was set before, so raising more
            // flags while already blocked does not repeat it. Lowering never restarts anything,
            // and lowering a flag that is not set changes nothing.
            if (in_onoff)
            {
                // フラグが一つも立っていなければ動作を止める
                if (m_controlOffFlag == eControlOffFlag.Controllable)
                {
                    force_end_action();
                }
                m_controlOffFlag |= in_flag;
            }
            else
            {
                m_controlOffFlag &= ~in_flag;
            }
        }

        #region ドラッグ関連
        /// <summary>
        /// タッチ可能な座標かどうか.
        /// </summary>
        /// <param name="in_screenPosition">【IN】スクリーン座標.</param>
        /// <returns>タッチ可能ならtrue.</returns>
        private bool is_touchable_position(Vector2 in_screenPosition)
        {
            // スキルを使用しており、なおかつ特定レイヤを無視する設定の場合特定レイヤが重なっていたらタッチできない
            var worldPosition = (Vector2)UICamera.mainCamera.ScreenToWorldPoint(in_screenPosition);
            // While this skill is in effect, an overlap with any of the configured layers blocks
            // the touch before the normal touch-area test.
            if (PuzzleSkill.IsImpact(SkillData.eAbility.IgnorePieceTouchByLayer))
            {
                // An empty mask array leaves checkLayer at 0, which matches no layer, so nothing
                // is blocked.
                int checkLayer = 0;
                foreach (var mask in PuzzleSkill.currentAllLevelParam.m_ignorePieceTouchByLayerAllLevelParam.m_layerMaskArray)
                {
                    checkLayer |= (int)mask;
                }

                // Example: masks for layers 9 and 12 combine to (1<<9)|(1<<12), and a collider on
                // either layer at the point rejects the touch.
                if (Physics2D.OverlapPoint(worldPosition, checkLayer) != null)
                {
                    return false;
                }
            }

            // 普通に触れるか
            return Physics2D.OverlapPoint(worldPosition, c_layerMaskPieceTouch) != null;
        }
        #endregion

        #region アクションメソッド
        /// <summary>
        /// タッチ移動、タッチ終了メソッドを登録.
        /// </summary>
        /// <param name="in_fingerId">【IN】タッチの識別子.</param>
        /// <param name="in_onMoved">【IN】移動処理.</param>
        /// <param name="in_onEnded">【IN】終了処理.</param>
        private void add_mouse_touch_action(int in_fingerId, Action<mouse_touch_t> in_onMoved, Action<mouse_touch_t> in_onEnded)
        {
            // Dictionary.Add throws if the id already has a callback, which is why Update runs
            // on_touch_began_prepare for every began touch first. A null callback is not stored,
            // so that phase simply does nothing for this finger.
            if (in_onMoved != null) { m_onTouchMovedDict.Add(in_fingerId, in_onMoved); }
            if (in_onEnded != null) { m_onTouchEndedDict.Add(in_fingerId, in_onEnded); }
        }
        /// <summary>
        /// タッチ移動、タッチ終了メソッドの登録を解除.
        /// </summary>
        /// <param name="in_fingerId">【IN】タッチの識別子.</param>
        private void remove_mouse_touch_action(int in_fingerId)
        {
            // Either dictionary may lack the id; each is cleared for it independently.
            if (m_onTouchEndedDict.ContainsKey(in_fingerId)) { m_onTouchEndedDict.Remove(in_fingerId); }
            if (m_onTouchMovedDict.ContainsKey(in_fingerId)) { m_onTouchMovedDict.Remove(in_fingerId); }
        }
        #endregion

        #region ドラッグ操作辞書登録処理
        /// <summary>
        /// ドラッグ操作辞書登録処理.
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_began_prepare(mouse_touch_t in_mouseTouch)
        {
            Action<mouse_touch_t> endAction;
            // If a new touch reuses a finger id whose ended callback is still registered, for
            // example because its end was never seen, that callback runs first with the new touch
            // so the old drag, pinball or flick is closed before anything new is registered.
            if (m_onTouchEndedDict.TryGetValue(in_mouseTouch.m_fingerId, out endAction))
            {
                if (endAction != null) { endAction(in_mouseTouch); }
                m_onTouchEndedDict.Remove(in_mouseTouch.m_fingerId);
            }
            if (m_onTouchMovedDict.ContainsKey(in_mouseTouch.m_fingerId))
            {
                m_onTouchMovedDict.Remove(in_mouseTouch.m_fingerId);
            }
        }
        #endregion

        #region Began
        /// <summary>
        /// タッチ始めの処理.
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_began(mouse_touch_t in_mouseTouch)
        {
            // タッチ出来る座標なら
            if (is_touchable_position(in_mouseTouch.m_position))
            {
                // Stays true only if no piece collider is found at the point, which includes the
                // case where skills block catching pieces; a true value registers a flick instead
                // of a drag.
                var isEnableFlick = true;

                var worldPosition = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);

                // ピースが取れない状態だったら処理をスキップさせる
                if (PuzzleSkill.IsImpact(SkillData.eAbility.CannotCatchPiece) ||
                    PuzzleSkill.IsImpact(SkillData.eAbility.JumpOutKompeito))
                {

                }
                else
                {
                    // タッチポジションにタッチ判定用コライダー(ピース)Collider2Dがあるかどうか
                    var touchColliderList = Physics2D.OverlapPointAll(worldPosition, c_layerMaskPiece);
                    // Colliders are scanned in the order OverlapPointAll returns them. The first
                    // PuzzlePiece found turns flicking off even if it is not touchable, and the
                    // first touchable one is handled and ends the scan, so one touch acts on at
                    // most one piece.
                    for (int i = 0; i < touchColliderList.Length; i++)
                    {
                        // The component is read from the collider's parent GameObject, not from
                        // the collider's own object.
                        var go = touchColliderList[i].transform.parent.gameObject;
                        var piece = go.GetComponent<PuzzlePiece>();

                        if (piece != null)
                        {
                            // ピースがあれば、フリックしない
                            isEnableFlick = false;

                            if (piece.isTouchable == true)
                            {
                                // With EraseByTouch in effect a normal piece is collected at once
                                // and no callbacks are registered, so the rest of this touch does
                                // nothing; special pieces still go through the switch below.
                                if (PuzzleSkill.IsImpact(SkillData.eAbility.EraseByTouch) &&
                                    piece.isSpecialPiece == false)
                                {
                                    // タッチだけで回収はスペシャルピース以外
                                    release_piece_by_touch(piece);
                                }
                                else
                                {
                                    // 動いていなかったら情報を更新
                                    switch ((PieceParam.eSpecialKindID)piece.kindId)
                                    {
                                        // A pinball is aimed by dragging and released either on a
                                        // fast enough move or when the touch ends.
                                        case PieceParam.eSpecialKindID.Pinball:
                                            on_touch_began_pinball(in_mouseTouch, piece);
                                            add_mouse_touch_action(in_mouseTouch.m_fingerId, on_touch_moved_pinball, on_touch_ended_pinball);
                                            break;

                                        case PieceParam.eSpecialKindID.TimePlus:
                                            // A TimePlus piece explodes on touch and registers no
                                            // callbacks.
                                            PuzzleRiver.AddExplodeRequest(piece);
                                            break;

                                        default:
                                            // Any other kind, normal or special, starts a drag
                                            // group for this finger.
                                            on_touch_began_capture(in_mouseTouch, piece, worldPosition);
                                            add_mouse_touch_action(in_mouseTouch.m_fingerId, on_touch_moved_capture, on_touch_ended_capture);
                                            break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                // ドラッグ中じゃなければ、フリックカウンターに登録
                if (isEnableFlick)
                {
                    // コンボキープを消費して、コンボカウントを復帰させるスキルの発動要求
                    if (PuzzleSkill.IsImpact(SkillData.eAbility.JumpOutKompeito))
                    {
                        // JumpOutKompeito also skips the piece scan above, so every touch on the
                        // touchable area reaches this point while it is in effect, and the request
                        // depends only on the combo-keep layer.
                        var worldPos = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);

                        if (Physics2D.OverlapPoint(worldPos, c_layerMaskKeepCombo) != null)
                        {
                            PuzzleSkill.JumpOutKompeitoReq();
                        }
                    }

                    // フリックカウンターに登録
                    flick_t flick = new flick_t();
                    // Dictionary.Add allows one flick per finger; on_touch_began_prepare has
                    // already ended any older flick for this id, and that flick's on_ended removed
                    // its entry.
                    m_flickDict.Add(in_mouseTouch.m_fingerId, flick);
                    flick.on_began(in_mouseTouch);
                    // The flick's own methods become this finger's callbacks, so on_touch_moved
                    // and on_touch_ended reach it by id.
                    add_mouse_touch_action(in_mouseTouch.m_fingerId, flick.on_moved, flick.on_ended);
                }

            }
            else
            {
                // タッチ不可なら
                var worldPosition = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);

                // スキルゲージのColiderがあれば、処理
                var touchColliderList = Physics2D.OverlapPointAll(worldPosition, c_layerMaskSkillGauge);
                // A touch outside the touchable area can only activate skill gauges; every gauge
                // under the point receives OnClick.
                for (int i = 0; i < touchColliderList.Length; i++)
                {
                    // Unlike pieces, the gauge component is read from the collider's own
                    // GameObject.
                    var go = touchColliderList[i].gameObject;
                    var skillGauge = go.GetComponent<UiSkillGaugeEventTrigger>();

                    if (skillGauge != null)
                    {
                        // スキル使える状態に
                        skillGauge.OnClick();
                    }
                }
            }
        }
        #endregion

        #region Moved
        /// <summary>
        /// タッチ移動の処理.
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_moved(mouse_touch_t in_mouseTouch)
        {
            Action<mouse_touch_t> onMoved;
            // Fingers with no registered moved callback, such as one that touched a TimePlus piece
            // or a blocked area, are ignored.
            if (m_onTouchMovedDict.TryGetValue(in_mouseTouch.m_fingerId, out onMoved) && onMoved != null)
            {
                onMoved(in_mouseTouch);
            }
        }
        #endregion

        #region Ended
        /// <summary>
        /// タッチ終了の処理.
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_ended(mouse_touch_t in_mouseTouch)
        {
            Action<mouse_touch_t> onEnded;
            // The ended callback runs before the cleanup below, so it still finds this finger's
            // registered entries.
            if (m_onTouchEndedDict.TryGetValue(in_mouseTouch.m_fingerId, out onEnded) && onEnded != null)
            {
                onEnded(in_mouseTouch);
            }

            // Removes any deferred LateUpdate call queued for this finger.
            if (m_lateUpdateDataDict.ContainsKey(in_mouseTouch.m_fingerId))
            {
                m_lateUpdateDataDict.Remove(in_mouseTouch.m_fingerId);
            }
            // Unregisters both callbacks, so later moved or ended touches with this id are ignored
            // until a new Began.
            remove_mouse_touch_action(in_mouseTouch.m_fingerId);
        }
        #endregion

        /// <summary>
        /// 動作を強制的に止める.
        /// </summary>
        private void force_end_action()
        {
            // Callbacks are iterated over a snapshot because some of them, such as the pinball
            // ended handler, remove entries from m_onTouchEndedDict while they run.
            var endedDictBuffer = new List<KeyValuePair<int, Action<mouse_touch_t>>>(m_onTouchEndedDict);
            foreach (var pair in endedDictBuffer)
            {
                var fingerId = pair.Key;
                // Skips ids that a callback run earlier in this loop removed from the live
                // dictionary.
                if (m_onTouchEndedDict.ContainsKey(fingerId))
                {
                    var action = pair.Value;
                    if (action != null)
                    {
                        // The synthetic Ended touch carries screen position zero, since no real
                        // position is available here.
                        var mouseTouch = new mouse_touch_t
                        {
                            m_phase = mouse_touch_t.ePhase.Ended,
                            m_fingerId = fingerId,
                            m_position = Vector2.zero
                        };

                        action(mouseTouch);
                    }
                }
            }

            // ディクショナリを空に
            m_onTouchEndedDict.Clear();
            // Both dictionaries are emptied, including entries whose callback was null or skipped,
            // leaving no finger registered.
            m_onTouchMovedDict.Clear();
        }

        /// <summary>
        /// 動作を強制的に止める.
        /// </summary>
        /// <param name="in_fingerId"></param>
        private void force_end_action(int in_fingerId, Vector2 in_position)
        {
            // Ends one finger: its ended callback runs with the given position, then both of its
            // callbacks are removed. A finger with no ended callback only loses its moved
            // callback.
            Action<mouse_touch_t> act;
            if (m_onTouchEndedDict.TryGetValue(in_fingerId, out act) == true)
            {
                var mouseTouch = new mouse_touch_t()
                {
                    m_phase = mouse_touch_t.ePhase.Ended,
                    m_fingerId = in_fingerId,
                    m_position = in_position,
                };

                act(mouseTouch);
                // Removed after the call, so the callback itself still finds its own entry.
                m_onTouchEndedDict.Remove(in_fingerId);
            }

            if (m_onTouchMovedDict.ContainsKey(in_fingerId))
            {
                m_onTouchMovedDict.Remove(in_fingerId);
            }
        }

        /// <summary>
        /// ドラッグ情報を取得.
        /// ドラッグ情報の初期化、登録も行う. (辞書は参照渡しなので取得するだけで大丈夫)
        /// </summary>
        /// <returns>カーソル情報.</returns>
        private void on_touch_began_capture(mouse_touch_t in_mouseTouch, PuzzlePiece in_piece, Vector2 in_touchPosition)
        {
            // キケンID取得
            var kindId = in_piece.kindId;

            // ピースの座標とタッチの座標で感触オフセットを求める
            var piecePostion = ((Vector2)in_piece.transform.position);
            // Grab offset from finger to piece centre, kept for the whole drag so the piece does
            // not jump under the finger. Example: a piece at (1,2) touched at (1.2,1.9) gives
            // (-0.2,0.1); with the finger later at (2,2) the target is (1.8,2.1).
            var posOffset = piecePostion - in_touchPosition;

            // ドラッグ情報作る
            var captureGroup = new capture_group_t()
            {
                m_kindId = kindId,
                m_posOffset = posOffset,
            };
            // The touched piece is index 0, the group's lead piece that the drag moves and that
            // joined pieces are parented to.
            captureGroup.m_pieceList.Add(in_piece);

            // 辞書登録
            m_captureGroupDict.Add(in_mouseTouch.m_fingerId, captureGroup);

            // Marks the piece as held by this finger; on_touch_moved_capture_late_sub later
            // compares a piece's fingerId to tell which finger holds it.
            in_piece.OnCaptured(in_mouseTouch.m_fingerId);
            PuzzleRiver.PieceReaction("reactHoldingReq", kindId);
        }

        /// <summary>
        /// ドラッグ移動時の処理
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_moved_capture(mouse_touch_t in_mouseTouch)
        {
            // ドラッグ情報辞書から情報取得できたら
            capture_group_t captureGroup;
            // If the group is gone, the callbacks are dropped so further moves with this id do
            // nothing.
            if (m_captureGroupDict.TryGetValue(in_mouseTouch.m_fingerId, out captureGroup))
            {
                // ドラッグ移動時の処理本体
                on_touch_moved_capture_sub(in_mouseTouch, captureGroup);

                // Joining and collision checks are deferred to LateUpdate so they run after this
                // frame's movement.
                var lateUpdateData = new late_update_data_t()
                {
                    m_mouseTouch = in_mouseTouch,
                    m_func = on_touch_moved_capture_late
                };

                // Keyed by finger id and cleared at the start of each Update, so each finger has
                // one pending check per frame.
                m_lateUpdateDataDict.Add(in_mouseTouch.m_fingerId, lateUpdateData);
            }
            else
            {
                // 辞書から情報取得できなかったら破棄
                // 安全策
                remove_mouse_touch_action(in_mouseTouch.m_fingerId);
            }
        }

        /// <summary>
        /// ドラッグ移動時の処理本体
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        /// <param name="in_captureGroup">【IN/OUT】ドラッグ情報.</param>
        private void on_touch_moved_capture_sub(mouse_touch_t in_mouseTouch, capture_group_t in_captureGroup)
        {
            // キャプチャしている大元
            var heroPiece = in_captureGroup.m_pieceList[0];

            // ヒーローオブジェクトの現在のワールド座標
            var heroPosition = ((Vector2)heroPiece.transform.position);

            // マウスの現在の座標を取得
            var mouseCurrentPosition = (Vector2)UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);

            // 移動制限へ
            var movedPosition = UiPosition.MoveLimit.Modify(heroPosition, mouseCurrentPosition + in_captureGroup.m_posOffset, heroPiece.radius);
            // oldPosition of every group piece is saved before the move, giving the late pass the
            // start of each piece's sweep for this frame. The target is the finger plus the grab
            // offset, passed through UiPosition.MoveLimit.Modify with the current position and the
            // lead piece's radius.
            in_captureGroup.m_pieceList.ForEach(p => p.UpdateOldPosition());

            // Only the lead piece is placed; joined pieces are its children and follow its
            // transform.
            heroPiece.transform.position = movedPosition;
        }

        /// <summary>
        /// ドラッグ移動時の処理（遅延版）
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_moved_capture_late(mouse_touch_t in_mouseTouch)
        {
            // ドラッグ情報辞書から情報取得できたら
            capture_group_t captureGroup;
            // The group may have been released between Update and LateUpdate, for example by
            // another finger's late pass in this frame; the callbacks are then dropped.
            if (m_captureGroupDict.TryGetValue(in_mouseTouch.m_fingerId, out captureGroup))
            {
                // ドラッグ移動時の処理本体

                on_touch_moved_capture_late_sub(in_mouseTouch, captureGroup);
            }
            else
            {
                // 辞書から情報取得できなかったら破棄
                // 安全策
                remove_mouse_touch_action(in_mouseTouch.m_fingerId);
            }
        }

        /// <summary>
        /// ドラッグ移動時の処理本体（遅延版）.
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        /// <param name="in_captureGroup">【IN/OUT】ドラッグ情報.</param>
        private void on_touch_moved_capture_late_sub(mouse_touch_t in_mouseTouch, capture_group_t in_captureGroup)
        {
            // キャプチャしている大元
            var heroPiece = in_captureGroup.m_pieceList[0];

            // Pieces returned by a zero-radius sweep along each group piece's path this frame;
            // checked below for kind conflicts.
            var stickPieceSet = new HashSet<PuzzlePiece>();     // 繋がれる対象のピースリスト
            // Pieces returned by the same sweep widened by the group piece's radius; candidates to
            // join the group.
            var overlapPieceSet = new HashSet<PuzzlePiece>();   // 上に重なる対象のピースリス

            // 移動時に通過したピースを走査して繋ぎリストか重なりリストに追加
            foreach (var capPiece in in_captureGroup.m_pieceList)
            {
                // つなげられそうな部分
                foreach (var sweepPiece in
                    PuzzleRiver.GetSweepPieceList(capPiece.oldPosition, capPiece.transform.position, 0))
                {
                    // Pieces already in the group never count, so a group does not collide with
                    // itself.
                    if (!in_captureGroup.m_pieceList.Contains(sweepPiece))
                    {
                        stickPieceSet.Add(sweepPiece);
                    }
                }
                // 横切ったピース
                foreach (var sweepPiece in 
                    PuzzleRiver.GetSweepPieceList(capPiece.oldPosition, capPiece.transform.position, capPiece.radius))
                {
                    if (!in_captureGroup.m_pieceList.Contains(sweepPiece))
                    {
                        overlapPieceSet.Add(sweepPiece);
                    }
                }
            }

            // Finger id to release, with an optional piece to push that finger's lead piece away
            // from; null means release without a push. Any entry turns this frame into a release
            // and suppresses joining.
            var eraseTargetDict = new Dictionary<int, PuzzlePiece>();

            // ピース接続のスキルの影響を受けていない場合のみ処理
            if (!PuzzleSkill.IsImpact(SkillData.eAbility.Slip) &&
                !PuzzleSkill.IsImpact(SkillData.eAbility.SticksAny))
            {
                // Skipped under Slip or SticksAny, so with either skill a drag never ends on
                // touching a different kind.
                foreach (var pp in stickPieceSet)
                {
                    if (pp.isTouchable)
                    {
                        if (pp.isSpecialPiece)
                        {
                            continue;
                        }
                        // 繋がれた相手がタッチしていなければ、そのピースと繋がれたことにする
                        if (pp.kindId != in_captureGroup.m_kindId && !eraseTargetDict.ContainsKey(in_mouseTouch.m_fingerId))
                        {
                            // Only the first touchable normal piece of another kind is kept for
                            // this finger. Example: dragging kind 3 across a touchable kind 5
                            // records this finger with that piece, and the group is then released
                            // with in_isNoMiss false.
                            eraseTargetDict.Add(in_mouseTouch.m_fingerId, pp);
                        }
                    }
                }

                foreach (var pp in stickPieceSet)
                {
                    // Crossing a piece of another kind held by a different finger ends both drags
                    // without a push; an entry already made for this finger by the loop above is
                    // kept.
                    if (pp.fingerId != mouse_touch_t.c_invalidFingerId &&
                        pp.fingerId != in_mouseTouch.m_fingerId &&
                        pp.kindId != in_captureGroup.m_kindId)
                    {
                        // 持たれている場合（他指でドラッグ中でかつ、繋がれたピースと今回繋がれるピースの種類が異なる場合）
                        if (!eraseTargetDict.ContainsKey(in_mouseTouch.m_fingerId))
                        {
                            eraseTargetDict.Add(in_mouseTouch.m_fingerId, null);
                        }
                        if (!eraseTargetDict.ContainsKey(pp.fingerId))
                        {
                            eraseTargetDict.Add(pp.fingerId, null);
                        }
                    }
                }
            }


            // ドラッグ情報から消去したりする対象があるか
            if (eraseTargetDict.Count > 0)
            {
                // 対象ごとにループ
                foreach (var pair in eraseTargetDict)
                {
                    // 対象ごとの情報を取得
                    var eraseFingerId = pair.Key;
                    // Null for fingers marked by the held-piece check.
                    var overlapPiece = pair.Value;

                    // ドラッグ情報が辞書に登録されていれば
                    capture_group_t overlapCaptureGroup;
                    // A finger in the table without a drag group is ended through force_end_action
                    // with a zero position instead.
                    if (m_captureGroupDict.TryGetValue(eraseFingerId, out overlapCaptureGroup))
                    {
                        // 繋がれたピースがあるかどうか
                        if (overlapPiece != null)
                        {
                            // Util.ColiCorePush is given the crossed piece's sweep with radius 0
                            // and the lead piece's sweep with its radius; when it returns true the
                            // lead piece takes the src value it wrote back.
                            var mainSelectPiece = overlapCaptureGroup.m_pieceList[0];
                            var dst = overlapPiece.transform.position;
                            var src = mainSelectPiece.transform.position;
                            if (Util.ColiCorePush(overlapPiece.oldPosition,
                                ref dst, 0, mainSelectPiece.oldPosition, ref src, mainSelectPiece.radius))
                            {
                                mainSelectPiece.transform.position = src;
                            }
                        }

                        // ドラッグ情報を破棄
                        release_piece_group(overlapCaptureGroup, overlapCaptureGroup.m_kindId >= c_specialKindIdBase);
                        // release_piece_group has just run with in_isNoMiss true only for
                        // special-kind groups, so a normal group ends as a miss. The group and its
                        // callbacks are then removed, so this finger's later Ended touch finds
                        // nothing to run.
                        m_captureGroupDict.Remove(eraseFingerId);
                        remove_mouse_touch_action(eraseFingerId);
                    }
                    else
                    {
                        // ドラッグ情報がないなら強制的に破棄、念のため
                        force_end_action(eraseFingerId, Vector2.zero);
                    }
                }
            }
            // 消去対象がいないならば...
            else 
            {
                // 通常ピースのみ重なりリストを精査
                if (in_captureGroup.m_kindId < c_specialKindIdBase) 
                {
                    // Reached only when nothing was released this frame, and only for normal-kind
                    // groups; special groups never gather pieces.
                    foreach (var overlapPiece in overlapPieceSet)
                    {
                        // 対象が掴まれている場合は除外する
                        if (overlapPiece.fingerId != mouse_touch_t.c_invalidFingerId)
                        {
                            // Pieces held by any finger are never pulled into a group.
                            continue;
                        }

                        // 対象がドラッグしているピースでない場合はキケンIDチェック、無ければスキル起動中かチェック
                        if (overlapPiece.kindId != in_captureGroup.m_kindId)
                        {
                            // A different kind joins only under SticksAny, which also flags the
                            // group so its release uses the skill sound and effect.
                            if (PuzzleSkill.IsImpact(SkillData.eAbility.SticksAny))
                            {
                                in_captureGroup.m_isSticksAny = true;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // ドラッグ中のピースリストを近い順に並び替えて、一番近いピースの半径で接触を判定する
                        var dragCapturePieceList = new List<PuzzlePiece>(in_captureGroup.m_pieceList);
                        // Nearest-first order, by distance between oldPosition values, means the
                        // push below is tried against the closest group piece first.
                        if (dragCapturePieceList.Count > 0) 
                        {
                            dragCapturePieceList.Sort((lhs, rhs) =>
                                {
                                    return (lhs.oldPosition - overlapPiece.oldPosition).sqrMagnitude
                                        .CompareTo((rhs.oldPosition - overlapPiece.oldPosition).sqrMagnitude);
                                });
                        }

                        // The joining piece uses its own radius in the push test against each
                        // group piece's radius.
                        var radius = overlapPiece.radius;

                        // ピースへの処理のためにループ
                        foreach (var capturePiece in dragCapturePieceList)
                        {
                            var dst = overlapPiece.transform.position;
                            var src = capturePiece.transform.position;
                            // On the first contact the piece is placed at that group piece's
                            // position plus the pushed offset dst - src, and the search stops;
                            // with no contact it stays where it is but still joins.
                            if (Util.ColiCorePush(overlapPiece.oldPosition, ref dst, radius, capturePiece.oldPosition, ref src, capturePiece.radius))
                            {
                                overlapPiece.transform.position = capturePiece.transform.position + (dst - src);
                                break;
                            }
                        }

                        // 対象のピースを追加
                        overlapPiece.OnSticking(in_mouseTouch.m_fingerId);
                        // Added after the lead piece, so index 0 stays the grabbed piece. It is
                        // then parented to the lead piece so later moves of the lead carry it
                        // along.
                        in_captureGroup.m_pieceList.Add(overlapPiece);

                        // キャプチャしている大元にペアレンとする
                        overlapPiece.gameObject.transform.parent = heroPiece.transform;

                        // プレイヤー操作でくっつく時に限り、SEで加算点数通知
                        PuzzleSound.SE.PlayStickCount(in_captureGroup.m_pieceList.Count);
                    }
                }
            }
        }

        /// <summary>
        /// ドラッグ終了時の処理
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_ended_capture(mouse_touch_t in_mouseTouch)
        {
            // ドラッグ情報辞書から情報取得できたら
            capture_group_t captureGroup;
            // Lifting the finger scores a group of two or more, or any special group, as a no-miss
            // match; a lone normal piece is returned to the stage with no miss penalty. Callback
            // cleanup follows in on_touch_ended.
            if (m_captureGroupDict.TryGetValue(in_mouseTouch.m_fingerId, out captureGroup))
            {
                if (captureGroup.m_pieceList.Count >= 2 || captureGroup.m_kindId >= c_specialKindIdBase)
                {
                    release_piece_group(captureGroup, true);
                }
                else
                {
                    foreach (var p in captureGroup.m_pieceList)
                    {
                        p.GiveBackToStage();
                    }
                }

                // ドラッグ情報破棄
                m_captureGroupDict.Remove(in_mouseTouch.m_fingerId);
            }
        }

        /// <summary>
        /// ピースのリリース.
        /// </summary>
        /// <param name="in_captureGroup">【IN】ドラッグ情報.</param>
        private void release_piece_group(capture_group_t in_captureGroup, bool in_isNoMiss)
        {
            // Can grow below by skill-added pieces; this is the count used for scoring, sounds and
            // statistics.
            var pieceCount = in_captureGroup.m_pieceList.Count;

            // Selects the skill sound and effect; stays false for groups under two pieces.
            bool isImpactStickAny = false;

            // 2個以上繋がっていれば、スキルによる追加消去をチェック
            if (pieceCount >= 2)
            {
                // 消去対象リスト
                HashSet<PuzzlePiece> impactDstPieceHash = null;

                // 消して真ん中に爆発生成するスキルが発動している場合
                // ドラッグしているピースに近いピースも消す
                if (PuzzleSkill.IsImpact(SkillData.eAbility.ErasePeriphery))
                {
                    // Both skill helpers write into the same lazily created set, which stays null
                    // when neither adds anything.
                    impact_erase_periphery(ref impactDstPieceHash, in_captureGroup.m_pieceList);
                }

                // マイクロピースを消した際、範囲爆風を追加するスキル
                impact_micropiece_additional(ref impactDstPieceHash, in_captureGroup.m_pieceList);

                // 消去すべきピースがあったらドラッグピースリストに足す
                if (impactDstPieceHash != null)
                {
                    // Added pieces are erased with the group; for example a 3-piece group plus 4
                    // pieces in range gives pieceCount 7.
                    in_captureGroup.m_pieceList.AddRange(impactDstPieceHash);
                    pieceCount += impactDstPieceHash.Count;
                }

                // 何でも揃え、周辺消去スキル、マイクロピースを含む場合はスキルによる消去扱い
                isImpactStickAny = in_captureGroup.m_isSticksAny ||
                    PuzzleSkill.IsImpact(SkillData.eAbility.ErasePeriphery) ||
                    in_captureGroup.m_pieceList.Exists(p => p.size == PieceParam.eSize.Micro);
            }

            // 引っ付いた数が2枚以上、またはスペシャルピースを含むなら
            if (pieceCount >= 2 || in_captureGroup.m_pieceList.Exists(p => p.kindId >= c_specialKindIdBase))
            {
                // Joined pieces stop being children of the lead piece before the erase request.
                in_captureGroup.set_first_piece_parent();

                if (in_isNoMiss)
                {
                    // 通常ピースを含む場合、コンボカウンタにノーミス回収を通知
					if (in_captureGroup.m_pieceList.Exists(p => p.kindId < c_specialKindIdBase))
					{
                    	// The combo rises only when the match holds at least one normal piece; a
                    	// match of only special pieces leaves it unchanged.
                    	UiCombo.Increment();
					}
                }
                else
                {
                    // コンボを終了してミスの演出
                    UiCombo.ResetDelay();
                    // A miss with two or more pieces still scores below, but it resets the combo,
                    // shakes the board and counts as a broken combo.
                    shake_piece();

                    // 壊したコンボ数、一部特殊ピース以外のカウント
                    if (PuzzleStatics.PlayData.isRecord)
                    {
                        PuzzleStatics.playData.m_brokenCombo += 1;
                    }
                }

                // SE再生
                if ( isImpactStickAny == true )
                {
                    // Sound priority is the skill clear sound, then a match sound chosen by
                    // pieceCount, then the miss sound.
                    Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.puzzle_skill_clear);
                }
                else if ( in_isNoMiss == true )
                {
                    PuzzleSound.SE.PlayMatchCount(pieceCount);
                }
                else
                {
                    Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.puzzle_piece_miss);
                }
                

                // 計算により得点レートを算出
                float ratio = RuleDefinition.basic.CalcScoreRatio(pieceCount, UiCombo.Count);

                // 最大連続形成数記録
                if (PuzzleStatics.PlayData.isRecord)
                {
                    // The score ratio just computed uses the combo count after this match's
                    // increment or reset, so a no-miss match is scored with its own increment
                    // included.
                    PuzzleStatics.playData.m_maxMatch = Mathf.Max(pieceCount, PuzzleStatics.playData.m_maxMatch);
                }

                // スペシャルピース生成
                PuzzleRiver.CreateSpecialPieceReq(in_captureGroup.m_pieceList, eCreateSpecialPiecePosition.Average);

                // スキル発動中ならスキル発動のエフェクトを、通常のマッチならマッチのエフェクトを
                GameObject efcRoot = null;

                // A miss leaves efcRoot null, so the erase request carries no match effect.
                if (isImpactStickAny == true)
                {
                    efcRoot = PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcEraseBySkill);
                }
                else if (in_isNoMiss == true)
                {
                    efcRoot = PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcErase);
                }

                // くっついているキケンを消滅させるリクエストを送る
                PuzzlePiece.EraseOnSuccess(in_captureGroup.m_pieceList, ratio, efcRoot, PuzzlePiece.eScoreDispType.Integrate, pieceCount);

                // 消去後にチュートリアルの判定ができるよう 追加
                PuzzleTutorialManager.matchCount = pieceCount;
            }
            // 繋げた個数が2個に満たない場合は？
            else
            {
                // コンボを終了してミスの演出
                UiCombo.ResetDelay();
                // A lone normal piece with no special pieces is a plain miss: no score and no
                // special piece request.
                PuzzlePiece.EraseOnMiss(in_captureGroup.m_pieceList);
                shake_piece();

                // 壊したコンボ数、一部特殊ピース以外のカウント
                if (PuzzleStatics.PlayData.isRecord)
                {
                    PuzzleStatics.playData.m_brokenCombo += 1;
                }
            }
        }

        /// <summary>
        /// ピースを不規則に揺らす.
        /// </summary>
        private void shake_piece()
        {
            // Every touchable piece shakes, not only the pieces of the released group.
            var pieceList = PuzzleRiver.GetTouchablePieceList();
            pieceList.ForEach(p =>
            {
                p.ShakeByMissReq();
            });
        }

        #region フレームスキル

        #region ピンボール
        /// <summary>
        /// ピンボールドラッグ始め.
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        /// <param name="in_piece"><【IN】ピース.></param>
        private void on_touch_began_pinball(mouse_touch_t in_mouseTouch, PuzzlePiece in_piece)
        {
            // Start point for the first flip test, so the first move vector runs from the piece to
            // the finger.
            var piecePostion = ((Vector2)in_piece.transform.position);

            // ドラッグ情報作る
            var capture = new capture_pinball_t
            {
                m_piece = in_piece,
                m_position = piecePostion,
            };

            // 辞書登録
            m_capturePinballDict.Add(in_mouseTouch.m_fingerId, capture);
            // Marks the pinball as held by this finger.
            in_piece.OnCaptured(in_mouseTouch.m_fingerId);
        }

        /// <summary>
        /// ピンボールドラッグ移動時の処理
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_moved_pinball(mouse_touch_t in_mouseTouch)
        {
            capture_pinball_t capturePinball;
            if (m_capturePinballDict.TryGetValue(in_mouseTouch.m_fingerId, out capturePinball))
            {
                // フリップ確認をして、フリップしていたら
                if (capturePinball.flip(in_mouseTouch))
                {
                    // リリースへ
                    release_pinball(in_mouseTouch.m_fingerId, capturePinball.m_piece, capturePinball.m_moveVector);
                    // Removing the callbacks after a flip keeps the ended handler from releasing
                    // the same pinball again.
                    remove_mouse_touch_action(in_mouseTouch.m_fingerId);
                }
            }
            else
            {
                // 安全策
                remove_mouse_touch_action(in_mouseTouch.m_fingerId);
            }
        }

        /// <summary>
        /// ピンボールドラッグ終了時の処理
        /// </summary>
        /// <param name="in_mouseTouch"></param>
        private void on_touch_ended_pinball(mouse_touch_t in_mouseTouch)
        {
            capture_pinball_t capturePinball;
            if (m_capturePinballDict.TryGetValue(in_mouseTouch.m_fingerId, out capturePinball))
            {
                // フリップ確認をして
                bool isFlip = capturePinball.flip(in_mouseTouch);

                // On touch end a fast enough last move flips along that move; otherwise the
                // direction snaps to the closest preset angle.
                Vector2 dir = Vector2.zero;

                // フリップしていたらフリップの方向を使うが、していなかったら最近を使う
                if (isFlip)
                {
                    dir = capturePinball.m_moveVector;
                }
                else
                {
                    // With a zero move vector the normalized vector is zero, every dot is 0, and
                    // the first preset angle wins because later ones must be strictly greater.
                    var moveDir = capturePinball.m_moveVector.normalized; ;
                    float bestDot = 0;
                    dir = Vector2.zero;

                    // Each preset angle, in degrees, rotates Vector2.right about the z axis to
                    // give a unit direction.
                    for (int i = 0; i < PuzzlePiece.c_pinball_default_angle_array.Length; ++i)
                    {
                        // 各方向のベクトルを求めて
                        var currentDir = Quaternion.Euler(0,0,PuzzlePiece.c_pinball_default_angle_array[i]) * Vector2.right;

                        // 現在の移動方向との内積を求める
                        var dot = Vector2.Dot(moveDir, currentDir);

                        // 最初ならそのまま登録
                        // 二回目以降なら大きい方だけを登録
                        if (i == 0)
                        {
                            // The first angle seeds the best value, so some preset is always
                            // chosen even when every dot is negative. Example: presets 45 and 135
                            // with movement straight up give dots of about 0.71 each, and the tie
                            // keeps 45.
                            bestDot = dot;
                            dir = currentDir;
                        }
                        else if (dot > bestDot)
                        {
                            bestDot = dot;
                            dir = currentDir;
                        }
                    }
                }

                // リリースする
                release_pinball(in_mouseTouch.m_fingerId ,capturePinball.m_piece, dir);
            }

            // アクションを登録から削除
            remove_mouse_touch_action(in_mouseTouch.m_fingerId);
        }

        /// <summary>
        /// ピンボールのリリース.
        /// </summary>
        /// <param name="in_fingerId">【IN】タッチの識別子.</param>
        /// <param name="in_piece">【IN】ピース.</param>
        /// <param name="in_moveDirection">【IN】移動方向.</param>
        private void release_pinball(int in_fingerId, PuzzlePiece in_piece, Vector2 in_moveDirection)
        {
            // 辞書登録から削除
            m_capturePinballDict.Remove(in_fingerId);

            // ピンボールの爆発場所
            in_piece.ExplodePinball(in_moveDirection);

            // ---- 以下チュートリアル用
            if (Framework.SingletonBase<PuzzleTutorialManager>.Exists)
            {
                // Set only when a tutorial manager exists.
                PuzzleTutorialManager.isReleasePinball = true;
            }
        }
        #endregion

        #region アースのスキル
        /// <summary>
        /// タッチだけでピースを回収
        /// </summary>
        /// <param name="in_piece"></param>
        private void release_piece_by_touch(PuzzlePiece in_piece)
        {
            // 参照しやすくするためにローカルのへ
            var basicRule = RuleDefinition.Instance.m_basic;            // ベーシックルール
            // eraseRadius from the current skill level sets how far from the touched piece pieces
            // are collected.
            var skillRule = PuzzleSkill.currentAllLevelParam.m_eraseByTouchAllLevelparam;   // スキルルール

            // 削除対象リスト作成
            var src = in_piece.transform.position;
            var dst = in_piece.transform.position;
            // The sweep starts and ends at the touched piece, with the skill's erase radius.
            var eraseList = PuzzleRiver.GetSweepPieceList(src, dst, skillRule.m_eraseRadius);
            // The touched piece is added if the sweep did not return it, so it is always erased.
            if (!eraseList.Contains(in_piece))
            {
                eraseList.Add(in_piece);
            }

            // スペシャルピース生成
            PuzzleRiver.CreateSpecialPieceReq(eraseList, eCreateSpecialPiecePosition.Average);

            // スコア比率
            float ratio = basicRule.CalcScoreRatio(1, UiCombo.Count) * PuzzleSkill.currentScoreRatioBySkill;

            // 効果破棄
            eraseList.ForEach(p =>
            {
                // Scoring uses a count of 1 whatever the list size, scaled by the skill's score
                // ratio; each piece's effect root is released before the erase request.
                p.ReleaseEfcRoot();
            });

            // 削除リクエスト
            PuzzlePiece.EraseOnSuccessBySkill(eraseList, ratio, PuzzlePiece.eScoreDispType.Integrate, eraseList.Count, true);

            // 連鎖カウントスキルをコンボカウンタへ通知
            UiCombo.Increment();
        }
        /// <summary>
        /// ピースを消すスキルのビルド.
        /// </summary>
        /// <param name="out_dstPieceHash">【OUT】消去ピース集合.</param>
        /// <param name="in_srcPieceList">【IN】元のピースリスト.</param>
        private void impact_erase_periphery(ref HashSet<PuzzlePiece> out_dstPieceHash, List<PuzzlePiece> in_srcPieceList)
        {
            // Only pieces that carry a skillErasePeripheryPiece contribute: the blast range is the
            // distance from that object to its m_radiusAnchor, and every touchable piece within
            // that range of the group piece is added.
            foreach (var piece in in_srcPieceList)
            {
                if (piece.skillErasePeripheryPiece != null)
                {
                    // 爆風回収ピースがあったら削除リストに追加
                    var impactRange = Vector3.Distance(
                        piece.skillErasePeripheryPiece.transform.position,
                        piece.skillErasePeripheryPiece.m_radiusAnchor.position);

                    // 爆風範囲にあるピースを検索
                    var eraseList =
                        PuzzleRiver.GetTouchablePieceList(
                            piece.transform.position,
                            impactRange);

                    // 見つかったピースを削除リストに入れる
                    if (eraseList.Count > 0)
                    {
                        // Created on first use so the caller can test for null to learn whether
                        // anything was added.
                        if (out_dstPieceHash == null)
                        {
                            out_dstPieceHash = new HashSet<PuzzlePiece>();
                        }
                        foreach (var erase in eraseList)
                        {
                            // Being a set, a piece in range of several group pieces is added once.
                            out_dstPieceHash.Add(erase);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// マイクロピースを消した際、範囲爆風を追加する.
        /// </summary>
        /// <param name="out_dstPieceHash">【OUT】消去ピース集合.</param>
        /// <param name="in_srcPieceList">【IN】元のピースリスト.</param>
        private void impact_micropiece_additional(ref HashSet<PuzzlePiece> out_dstPieceHash, List<PuzzlePiece> in_srcPieceList)
        {
            // Uses IsActiveAbility, unlike the IsImpact checks used elsewhere in this class.
            if (!PuzzleSkill.IsActiveAbility(SkillData.eAbility.AddBombImpactToMicroPiece))
            {
                return;
            }

            // 参照しやすくするためにローカルのへ
            var allLevelParam = PuzzleSkill.currentAllLevelParam;

            var radius = allLevelParam.m_addBombImpactToMicroPieceAllLevelParam.m_radius; // 半径

            // A radius of zero or less turns the extra blast off.
            if (radius <= 0)
            {
                return;
            }

            // Each micro piece in the group adds every touchable piece within radius of its
            // position.
            foreach (var piece in in_srcPieceList)
            {
                // 繋いだピースがマイクロである場合
                if (piece.size == PieceParam.eSize.Micro)
                {
                    // 爆風範囲にあるピースを検索
                    var eraseList =
                        PuzzleRiver.GetTouchablePieceList(
                            piece.transform.position,
                            radius);

                    // 見つかったピースを削除リストに入れる
                    if (eraseList.Count > 0)
                    {
                        if (out_dstPieceHash == null)
                        {
                            out_dstPieceHash = new HashSet<PuzzlePiece>();
                        }
                        foreach (var erase in eraseList)
                        {
                            out_dstPieceHash.Add(erase);
                        }
                    }
                }
            }
        }

        #endregion
        #region FakeTouch
        /// <summary>
        /// FakeTouch.
        /// </summary>
        public class FakeTouch
        {
            /// <summary>
            /// フェイクタッチモードの有効無効.
            /// </summary>
            public static bool Enabled
            {
                // Switching this changes which input Update reads; callbacks already registered
                // are kept.
                get { return Instance.m_isFakeControl; }
                set { Instance.m_isFakeControl = value; }
            }

            /// <summary>
            /// タッチ開始.
            /// </summary>
            public static void Begin()
            {
                // Seen as Began for one Update, then as Moved until Finish.
                Instance.m_fakeMouseTouch.m_phase = mouse_touch_t.ePhase.Began;
            }

            /// <summary>
            /// タッチ終了.
            /// </summary>
            public static void Finish()
            {
                // Seen as Ended for one Update, then as Invalid, which produces no touch.
                Instance.m_fakeMouseTouch.m_phase = mouse_touch_t.ePhase.Ended;
            }

            /// <summary>
            /// 座標.
            /// </summary>
            public static Vector2 Position
            {
                // Screen coordinates, like real touch positions, since the handlers convert them
                // with UICamera.mainCamera.
                get { return Instance.m_fakeMouseTouch.m_position; }
                set { Instance.m_fakeMouseTouch.m_position = value; }
            }
        }
        #endregion FakeTouch

        #region フリック
        /// <summary>
        /// フリック.
        /// </summary>
        public class Flick
        {
            /// <summary>
            /// タッチ中かどうか.
            /// </summary>
            public static bool isTouch { get { return Instance.m_flickDict.Count > 0; } }

            /// <summary>
            /// 移動時に呼び出されるデリゲート.
            /// </summary>
            public static Action<Vector2> OnMoved { get { return Instance.m_flickEvent.m_onMoved; } set { Instance.m_flickEvent.m_onMoved = value; } }

            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：上.
            /// </summary>
            public static Action OnKeyUpArrow { get { return Instance.m_flickEvent.m_onKeyUpArrow; } set { Instance.m_flickEvent.m_onKeyUpArrow = value; } }

            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：下.
            /// </summary>
            public static Action OnKeyDownArrow { get { return Instance.m_flickEvent.m_onKeyDownArrow; } set { Instance.m_flickEvent.m_onKeyDownArrow = value; } }

            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：左.
            /// </summary>
            public static Action OnKeyLeftArrow { get { return Instance.m_flickEvent.m_onKeyLeftArrow; } set { Instance.m_flickEvent.m_onKeyLeftArrow = value; } }

            /// <summary>
            /// 移動をキー入力として判定した時に呼ばれるデリゲート：右.
            /// </summary>
            public static Action OnKeyRightArrow { get { return Instance.m_flickEvent.m_onKeyRightArrow; } set { Instance.m_flickEvent.m_onKeyRightArrow = value; } }
        }
        #endregion Flick

        #region Pinball
        /// <summary>
        /// ドラッグ時の情報. Generic化するのを見越してinner classのままにしておく
        /// </summary>
        public class capture_pinball_t
        {
            /// <summary>
            /// ピース.
            /// </summary>
            public PuzzlePiece m_piece;

            /// <summary>
            /// ピースの最初の位置.
            /// </summary>
            public Vector2 m_position;

            /// <summary>
            /// ピースの移動ベクトル
            /// </summary>
            public Vector2 m_moveVector;

            /// <summary>
            /// フリップしているかを求める
            /// 感度を超えるドラッグをしていたら実際にフリップを実行する
            /// つまり、フリップ検査してフリップしてないなら移動させて次回へ、していたらフリップして終わる
            /// </summary>
            /// <param name="in_mouseTouch">【IN】タッチ情報.</param>
            /// <returns>フリップしていたらtrue.</returns>
            public bool flip(mouse_touch_t in_mouseTouch)
            {
                // ルール
                var rule = RuleDefinition.Instance.m_piece.m_pinballParam;

                // タッチ前の座標を持っておいて
                var prePos = m_position;

                // 移動後の座標を取得して
                m_position = UICamera.mainCamera.ScreenToWorldPoint(in_mouseTouch.m_position);

                // 移動後の座標のベクトルを算出して格納しておく
                m_moveVector = m_position - prePos;

                // 移動ベクトルが感度を超えていたら、フリップを実行する
                return (m_moveVector.magnitude >= rule.m_flipSensitivity * Util.deltaTime);
            }
        }
        #endregion
    }
}

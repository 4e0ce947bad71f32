/*
 * Moves an NGUI scroll view by whole grid cells. Button clicks, a timed auto-advance or callers
 * choose a cell index, which is clamped so the last page stays full and then turned into a
 * position measured from the transform and clip offset recorded in Awake. With the Normal effect
 * the view jumps through SetFocus. With Spring, updatePosition eases the transform there frame by
 * frame and raises onPositionFixed on arrival. Dragging stops any easing and restarts the
 * auto-scroll timer, and every frame the two buttons are shown or enabled from the current
 * distance to each end.
 */
using UnityEngine;
using Framework;

namespace Framework
{
    /// <summary>
    /// ScrollViewの適用機能のバリエーションを提供する
    /// </summary>
    [RequireComponent(typeof(UIScrollView))]
    public class UIScrollViewController : MonoBehaviour
    {
        /// <summary>
        /// 位置確定時のデリゲート。
        /// </summary>
        public delegate void OnPositionFixed();
        /// <summary>
        /// Raised only by updatePosition when a spring move reaches its target; jumps made through
        /// SetFocus do not raise it.
        /// </summary>
        public OnPositionFixed onPositionFixed = null;
        /// <summary>
        /// 戻りアニメーションの有無
        /// </summary>
        public enum eScrollEffect {
            Normal,
            /// <summary>
            /// Spring eases toward the target over several frames through updatePosition; Normal
            /// jumps straight there through SetFocus.
            /// </summary>
            Spring
        }

        [SerializeField]
        private eScrollEffect _scrollEffect = eScrollEffect.Normal;

        [Header("UI Component Reference")]
        [SerializeField]
        private UIGrid _grid = null;
        [SerializeField]
        private UIInfiniteListPopulator _listPopulator = null;

        [SerializeField]
        [Header("Options")]
        private UIButton _forwardButton = null;
        [SerializeField]
        private UIButton _backwardButton = null;
        [SerializeField]
        private int _forwardStep = 1;
        [SerializeField]
        private int _backwardStep = 1;

        /// <summary>
        /// Seconds between automatic advances, counted in unscaled time; zero or less turns
        /// auto-scroll off, because both Awake and Update check for a positive value.
        /// </summary>
        [SerializeField]
        private float _intervalForAutoScroll = 0.0f;


        private UIScrollView _scrollView = null;

        [Header("Params")]
        [SerializeField]
        //　補間係数
        //　値が大きいほどスクロール開始から止まるまでの時間が短くなります。
        //　値が小さいほどスクロール開始から止まるまでの時間が長くなります。
        private float _spring_strenght = 10.0f;

        /// <summary>
        /// Only meaningful while bUpdatePos is true; movePosition reads it instead of the live
        /// position then, so repeated clicks during an animation step on from the destination.
        /// </summary>
        private Vector3 _target = Vector3.zero;
        /// <summary>
        /// These two values are the origin for every index-to-position conversion and what SetFocus
        /// restores before it moves, so any offset in this class is relative to the pose at Awake.
        /// </summary>
        private Vector3 _initialLocalPos = Vector3.zero; // 初期状態の状態の補完用
        private Vector2 _initialClipOffset = Vector2.zero;

        /// <summary>
        /// True while a spring move is running; cleared on arrival, when a drag starts, or by
        /// SetFocus.
        /// </summary>
        private bool bUpdatePos = false;            // 位置の補正更新中かを確認する
        private float _autoScrollTimer = 0.0f;


        // プロパティ
        /// <summary>
        /// 表示可能個数を取得する
        /// </summary>
        public int DisplayableCount {
            // Whole cells that fit in the clip region along the scroll axis, truncated: with a
            // 500-wide clip and 120-wide cells, 500/120 = 4.16 gives 4. Pivots other than Left and
            // Top give 0.
            get {
                float cellW = _grid.cellWidth;
                float cellH = _grid.cellHeight;
                Vector2 scrollViewSize = new Vector2(_scrollView.panel.baseClipRegion.z, _scrollView.panel.baseClipRegion.w);

                int displayableNum = 0;
                switch (_scrollView.contentPivot) {
                    case UIWidget.Pivot.Left:
                        displayableNum = (int)(scrollViewSize.x / cellW);
                        break;
                    case UIWidget.Pivot.Top:
                        displayableNum = (int)(scrollViewSize.y / cellH);
                        break;
                    default:
                        break;
                }
                return (displayableNum);
            }
        }
        public int DataCount {
            get { // 表示要素数があるならそれを、gridにあるならそれを
                // A populator's count can exceed the grid's child objects, so it takes priority
                // when one is assigned.
                return (_listPopulator != null) ? _listPopulator.DataCount : _grid.GetChildList().Count;
            }
        }
        /// <summary>
        /// ScrollViewの参照を取得する。
        /// </summary>
        public UIScrollView ScrollView {
            get {
                return _scrollView;
            }
        }
        /// <summary>
        /// Gridの参照を取得する。
        /// </summary>
        public UIGrid Grid {
            get {
                return _grid;
            }
        }

        //-------------------------------------------------------------------
        // 初期化
        private void Awake()
        {
            _initialLocalPos = transform.localPosition;
            // The scroll view must be fetched before its panel's clip offset can be read.
            _scrollView = GetComponent<UIScrollView>();
            _initialClipOffset = _scrollView.panel.clipOffset;
            if (_intervalForAutoScroll > 0.0f)
                _autoScrollTimer = _intervalForAutoScroll;
        }

        //-------------------------------------------------------------------
        // 開始
        private void Start()
        {
            // Subscribing here lets a drag cancel an easing move and reset the auto-scroll
            // countdown.
            _scrollView.onDragStarted += onDragStarted;
            _scrollView.onDragFinished += onDragFinished;
            if (_forwardButton != null)
                _forwardButton.onClick.Add(new EventDelegate(MoveForward));
            if (_backwardButton != null)
                _backwardButton.onClick.Add(new EventDelegate(MoveBackward));

        }

        //-------------------------------------------------------------------
        // 更新
        private void Update()
        {
            // While dragging the auto-scroll countdown does not advance at all.
            if (_scrollView.isDragging == false && _intervalForAutoScroll > 0.0f)
                updateAutoScroll();
            if (bUpdatePos)
                updatePosition();

            // Refreshed every frame because drags move the view without passing through this
            // class.
            UpdateButtonState();
        }

        //-------------------------------------------------------------------
        // 破棄直前
        private void OnDestroy()
        {

        }

        // メソッド
        // - - - -

        /// <summary>
        /// 再位置あわせする。
        /// 使用しているUIGridの向き、設定に従ってください。
        /// </summary>
        public void Reposition()
        {
            _grid.repositionNow = true;
            _grid.Reposition(); // リポジションする
            // Scrollbars are refreshed after the grid has moved its children, so they match the
            // new content bounds.
            _scrollView.UpdateScrollbars();
        }

        /// <summary>
        /// 　前に進む
        /// </summary>
        public void MoveForward()
        {
            movePosition(eMove.Forward, _forwardStep);
        }
        /// <summary>
        /// 　後ろに戻る
        /// </summary>
        public void MoveBackward()
        {
            movePosition(eMove.Backward, _backwardStep);
        }
        /// <summary>
        /// 特定の位置まで補間して移動
        /// </summary>
        /// <param name="local_target_pos">Local target position.</param>
        /// <param name="strenght">Strenght.</param>
        public void BeginSpringInterpolation(Vector3 local_target_pos, float strenght)
        {
            // Stops any spring the scroll view is running itself, so two animations do not move
            // the transform at the same time.
            _scrollView.DisableSpring();
            bUpdatePos = true;
            _target = local_target_pos;
            // The given strength replaces the stored one, so later calls that pass no strength
            // reuse it.
            _spring_strenght = strenght;
        }
        /// <summary>
        /// 番号の場所まで補間して移動
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="strenght">Strenght.</param>
        public void BeginSpringInterpolation(int index, float strenght)
        {
            int dataCount = DataCount;
            float cellW = _grid.cellWidth;
            float cellH = _grid.cellHeight;

            switch (_scrollView.contentPivot) {
                case UIWidget.Pivot.Left:
                    int pageForward = DisplayableCount;
                    // The index is clamped so the last page is full: with 10 items and 4 visible
                    // the largest page index is 6, so index 8 becomes 6 and the target x is the
                    // initial x minus 6 cell widths. When everything fits, the page index is 0.
                    int pageIndex = (dataCount > pageForward) ? Mathf.Clamp(index, 0, dataCount - pageForward) : 0;
                    Vector3 localTargetPos = new Vector3(_initialLocalPos.x + -(pageIndex * cellW), _initialLocalPos.y, 0.0f);
                    BeginSpringInterpolation(localTargetPos, _spring_strenght);
                    break;

                case UIWidget.Pivot.Top:
                    int pageForward2 = DisplayableCount;
                    int pageIndex2 = (dataCount > pageForward2) ? Mathf.Clamp(index, 0, dataCount - pageForward2) : 0;
                    // Vertically, later cells are reached by moving the content up, so y grows
                    // with the index, whereas horizontally x shrinks.
                    Vector3 localTargetPos2 = new Vector3(_initialLocalPos.x, _initialLocalPos.y + (pageIndex2 * cellH), 0.0f);
                    BeginSpringInterpolation(localTargetPos2, _spring_strenght);
                    break;

                default:
                    break;


            }

        }
        /// <summary>
        /// 該当する位置まで補間して移動
        /// </summary>
        /// <param name="index">Index.</param>
        public void BeginSpringInterpolation(int index)
        {
            BeginSpringInterpolation(index, _spring_strenght);
        }

        /// <summary>
        /// 指定位置に移動する
        /// </summary>
        /// <param name="relative_pos">Relative position.</param>
        public void SetFocus(Vector3 relative_pos)
        {
            bUpdatePos = false;

            // The view is reset, and the transform and clip offset are restored from Awake, before
            // moving, so relative_pos is measured from the start rather than from wherever the
            // view is now.
            _scrollView.ResetPosition();	// ポジションリセットを行って
            this.transform.localPosition = _initialLocalPos;
            _scrollView.panel.clipOffset = _initialClipOffset;
            _scrollView.MoveRelative(relative_pos);
        }

        /// <summary>
        /// インデックスに該当する場所に移動する
        /// </summary>
        /// <param name="index">Index.</param>
        public void SetFocus(int index)
        {
            int dataCount = DataCount;
            int displayableCount = DisplayableCount;

            if (_listPopulator != null) {
                // The populator receives the index without clamping; only the view position below
                // is clamped.
                _listPopulator.JumpTo(index);
            }
            float cellW = _grid.cellWidth;
            float cellH = _grid.cellHeight;

            switch (_scrollView.contentPivot) {
                case UIWidget.Pivot.Left:
                    // Same clamp as the spring version, but it produces an offset from the initial
                    // position for SetFocus rather than an absolute target.
                    int forward = (dataCount > displayableCount) ? Mathf.Clamp(index, 0, dataCount - displayableCount) : 0;
                    Vector3 posHorizontal = new Vector3(-(forward * cellW), 0.0f, 0.0f);
                    SetFocus(posHorizontal);
                    break;

                case UIWidget.Pivot.Top:
                    int forward2 = (dataCount > displayableCount) ? Mathf.Clamp(index, 0, dataCount - displayableCount) : 0;
                    Vector3 posVertical = new Vector3(0.0f, forward2 * cellH, 0.0f);
                    SetFocus(posVertical);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// ボタンの状態を更新する
        /// </summary>
        private void UpdateButtonState()
        {
            int dataCount = DataCount;
            float cellW = _grid.cellWidth;
            float cellH = _grid.cellHeight;

            // ボタンの表示/非表示のオーバーランマージン
            float overrunMargin = 10.0f;

            // 表示/非表示のための状態
            bool initialDisable = false;
            bool initialEnable = false;
            bool _backward_button_enable = false;
            bool _forward_button_enable = false;

            switch (_scrollView.contentPivot) {
                case UIWidget.Pivot.Left:
                    int displayableCount = DisplayableCount;

                    // DisplayableCountより小さい場合にはすべて同じものを表示するのと同じと判断するため、全ボタン非表示
                    if (dataCount > displayableCount) {
                        initialDisable = true;
                        initialEnable = true;

                        float cellSumW = dataCount * cellW;
                        float currentPositionOffset = transform.localPosition.x - _initialLocalPos.x;
                        float currentAbsOffset = Mathf.Abs(currentPositionOffset);
                        float overrunMaximum = cellSumW - (displayableCount * cellW);
                        bool isLeftMost = (currentPositionOffset >= 0) ? true : false;
                        bool isOverflow = (currentAbsOffset >= overrunMaximum) ? true : false;

                        // どんづまりならbackwardを押させない
                        if (!isLeftMost && overrunMargin <= currentAbsOffset) {
                            _backward_button_enable = true;
                        }
                        // どんづまりならforwardを押させない
                        if (isLeftMost || overrunMargin <= overrunMaximum - currentAbsOffset) {
                            _forward_button_enable = true;
                        }
                    }

                    break;

                case UIWidget.Pivot.Top:
                    int displayableCount2 = DisplayableCount;

                    // DisplayableCountより小さい場合にはすべて同じものを表示するのと同じと判断するため、全ボタン非表示
                    if (dataCount > displayableCount2) {
                        initialDisable = true;
                        initialEnable = true;

                        float cellSumH = dataCount * cellH;
                        float currentPositionOffset = transform.localPosition.y - _initialLocalPos.y;
                        float currentAbsOffset = Mathf.Abs(currentPositionOffset);
                        float overrunMaximum = cellSumH - (displayableCount2 * cellH);
                        // Vertical content scrolls up, so the top end is an offset of zero or
                        // less, the reverse of the horizontal sign.
                        bool isTopMost = (currentPositionOffset <= 0) ? true : false;
                        bool isOverflow = (currentAbsOffset >= overrunMaximum) ? true : false;

                        // どんづまりならbackwardを押させない
                        if (!isTopMost && overrunMargin <= currentAbsOffset) {
                            _backward_button_enable = true;
                        }
                        // どんづまりならforwardを押させない
                        if (isTopMost || overrunMargin <= overrunMaximum - currentAbsOffset) {
                            _forward_button_enable = true;
                        }
                    }

                    break;

                default:
                    break;


            }

            // バックワードボタン
            if (_backwardButton) {
                // Both buttons are deactivated when all items fit and for pivots other than Left
                // and Top, since the flags stay false there. Otherwise they are shown and enabled
                // separately for each end.
                _backwardButton.gameObject.SetActive(initialDisable);
                _backwardButton.isEnabled = _backward_button_enable;
            
            }

            // フォワードボタン
            if (_forwardButton) {
                _forwardButton.gameObject.SetActive(initialEnable);
                _forwardButton.isEnabled = _forward_button_enable;
            }
        }


        //-------------------------------------------------------------------
        // ドラッグスクロール開始時の応答
        private void onDragStarted()
        {
            bUpdatePos = false;
            // Restarting the countdown makes auto-scroll wait a full interval after the user
            // touches the view.
            _autoScrollTimer = _intervalForAutoScroll;

        }

        //-------------------------------------------------------------------
        // ドラッグスクロール終了時の応答
        private void onDragFinished()
        {
        }


        // 移動の方向
        private enum eMove {
            Forward,
            Backward
        };
        //-------------------------------------------------------------------
        // 補間の開始、アニメーションの機能の付与をする
        private void movePosition(eMove e_move, int step = 1)
        {
            float cellW = _grid.cellWidth;
            float cellH = _grid.cellHeight;

            // For pivots other than Left and Top the index stays -1, and SetFocus and
            // BeginSpringInterpolation also ignore those pivots, so nothing moves.
            int nextIndex = -1; // 全く逆の値が来ないとおかしいので、-1

            switch (_scrollView.contentPivot) {
                case UIWidget.Pivot.Left:
                    // The current cell is the truncated distance from the start divided by the
                    // cell width. Example: a target 250 to the left with 100-wide cells gives
                    // index 2, so forward with step 1 aims at 3. Backward from 0 gives -1, which
                    // the later clamp turns into 0.
                    float currentX = Mathf.Abs((bUpdatePos ? _target.x : transform.localPosition.x) - _initialLocalPos.x);
                    int currentIndex_horizontal = (int)(currentX / cellW);
                    int forward_horizontal = (e_move == eMove.Forward) ? step : -step;
                    nextIndex = currentIndex_horizontal + forward_horizontal;
                    break;

                case UIWidget.Pivot.Top:
                    float currentY = Mathf.Abs((bUpdatePos ? _target.y : transform.localPosition.y) - _initialLocalPos.y);
                    int currentIndex_vertical = (int)(currentY / cellH);
                    int forward_vertical = (e_move == eMove.Forward) ? step : -step;
                    nextIndex = currentIndex_vertical + forward_vertical;
                    break;

                default:
                    break;
            }

            switch (_scrollEffect) {
                case eScrollEffect.Normal:
                    SetFocus(nextIndex);
                    break;
                case eScrollEffect.Spring:
                    BeginSpringInterpolation(nextIndex, _spring_strenght);
                    break;
                default:
                    break;

            }
        }

        //-------------------------------------------------------------------
        // 自動スクロールの更新
        private void updateAutoScroll()
        {
            // RealTime.deltaTime is NGUI's unscaled frame time, so the countdown keeps running
            // when the time scale is changed.
            _autoScrollTimer -= RealTime.deltaTime;
            if (0.0f >= _autoScrollTimer) { // 自動スクロールタイミングかの確認
                int dataCount = DataCount;
                // Returning before the reset leaves the countdown expired, so the item count is
                // checked again every frame until there are two or more.
                if (dataCount < 2)return; // 移動対象が存在しないなら、ここで終了

                _autoScrollTimer = _intervalForAutoScroll; // インターバルを元に戻して
                float cellW = _grid.cellWidth;
                float cellH = _grid.cellHeight;

                int currentIndex = -1;
                Vector2 scrollViewSize = new Vector2(_scrollView.panel.baseClipRegion.z, _scrollView.panel.baseClipRegion.w);

                switch (_scrollView.contentPivot) {
                    case UIWidget.Pivot.Left:
                        float p1_x = transform.localPosition.x - _initialLocalPos.x;
                        float offset_p1_x = Mathf.Abs(p1_x);	// 計算しやすい絶対座標に変更

                        bool isLeftMost = (p1_x >= 0) ? true : false;
                        if (!isLeftMost) {
                            // Away from the start, the cell under the centre of the view counts as
                            // current. Example: offset -300, view width 400, 100-wide cells gives
                            // (300 + 200) / 100 = 5, so the next target is 6. At the start the
                            // index is simply 0.
                            float scrollViewCenterPos_absX = (float)(offset_p1_x + (scrollViewSize.x * 0.5));	// スクロールビューの中央の表示位置を特定
                            currentIndex = (int)(scrollViewCenterPos_absX / cellW); // 現在の位置を特定
                        } else {
                            currentIndex = 0;
                        }
                        break;

                    case UIWidget.Pivot.Top:
                        float p2_x = transform.localPosition.y - _initialLocalPos.y;
                        float offset_p2_y = Mathf.Abs(p2_x);	// 計算しやすい絶対座標に変更

                        bool isTopMost = (p2_x <= 0) ? true : false;
                        if (!isTopMost) {
                            float scrollViewCenterPos_absY = (float)(offset_p2_y + (scrollViewSize.y * 0.5));	// スクロールビューの中央の表示位置を特定
                            currentIndex = (int)(scrollViewCenterPos_absY / cellH); // 現在の位置を特定
                        } else {
                            currentIndex = 0;
                        }
                        break;

                    default:
                        break;
                }

                // Passing the last item wraps the target back to the first;
                // BeginSpringInterpolation then clamps the index so the last page stays full.
                int index = (dataCount <= (currentIndex + 1)) ? 0 : currentIndex + 1;
                BeginSpringInterpolation(index, _spring_strenght);

            }
        }
        //-------------------------------------------------------------------
        // 自己位置の更新と調整
        private void updatePosition()
        {
            UIPanel panel = _scrollView.panel;
            Transform mT = this.transform;
            float deltaTime = RealTime.deltaTime;


            Vector3 prevPos = mT.localPosition;
            // SpringLerp closes part of the remaining distance each frame, and the step grows with
            // strength and elapsed time.
            Vector3 sCur = NGUIMath.SpringLerp(mT.localPosition, _target, _spring_strenght, deltaTime);

            // Once within 0.1 units (squared distance 0.01) the position snaps to the target,
            // which ends the easing loop.
            if ((sCur - _target).sqrMagnitude < 0.01f) {
                sCur = _target;
                bUpdatePos = false;
            }

            mT.localPosition = sCur;

            // The clip offset is shifted by the opposite of the transform's move, so the clipped
            // window stays fixed on screen while the content slides under it.
            Vector3 offset = sCur - prevPos;
            Vector2 _clipOffset = panel.clipOffset;
            _clipOffset.x -= offset.x;
            _clipOffset.y -= offset.y;
            panel.clipOffset = _clipOffset;

            _scrollView.UpdateScrollbars();

            // 位置調整が終了したら、デリゲート実行
            if (bUpdatePos == false) {
                if (null != onPositionFixed)
                    onPositionFixed();
            }
        }
    }
}

using UnityEngine;

namespace Framework
{
    /// <summary>
    /// ゲージコントローラ
    /// </summary>
    [RequireComponent(typeof(UIProgressBar))]
    public class UIPhaseGaugeController : MonoBehaviour
    {
        // 指定した段階に到達したタイミングにゲージが戻る時間が設定されているとき、そこに留まる時間の割合
        [SerializeField]
        private float _rateWhenGetToLimit = 0.0f;

        // 開始状況
        // 終了状況
        // 経過時間の記録
        private int _to = 0;
        private int _from = 0;
        private float _elapsed_time = 0.0f;
        // コールバックのタイミングをとるのに経過段階の比率を記録
        private int _prev_compared_phase = 0;

        /// <summary>
        /// 段階が変わったことを報せるためのデリゲート型。
        /// 引数はそれぞれ以前と現在の段階。
        /// </summary>
        public delegate void DelegateOnPhaseChanged(int prev, int current);
        /// <summary>
        /// 段階が変わったことを報せるためのデリゲート。
        /// </summary>
        public DelegateOnPhaseChanged onPhaseChanged;

        /// <summary>
        /// NGUIのゲージの参照
        /// </summary>
        [SerializeField]
        private UIProgressBar _bar = null;

        /// <summary>
        /// ゲージ段階値テーブル
        /// </summary>
        [SerializeField]
        private int[] _phaseTable = null;

        /// <summary>
        /// 無し段階
        /// </summary>
        public static readonly int INVALID_PHASE = -1;
        /// <summary>
        /// ゲージ変更にかかる時間
        /// </summary>
        [SerializeField]
        private float _duration = 1; // seconds

        /// <summary>
        /// NGUIゲージの用値に乗算する係数
        /// </summary>
        [SerializeField]
        private int _coefficientForBarValue = 1;
        // NGUIゲージのアニメーションの値。毎フレガチあわせしたい。
        private int _prev_compared_value = -1;

        // ---------------------------------
        // プロパティ
        // - - - -
        // Getter
        // 進捗率
        private float rate {
            get {
                // A duration of zero or less counts as already finished. The clamp keeps rate at
                // exactly 1.0 once time passes the duration, and Animated relies on that exact
                // value.
                return _duration > 0 ? Mathf.Clamp(_elapsed_time / _duration, 0.0f, 1.0f) : 1.0f;
            }
        }

        // - - - -
        // 値の取得
        /// <summary>
        /// 値を取得
        /// </summary>
        public int Value {
            get {
                return _to;
            }
            set {
                int clampedvalue = clampValue(value);
                // Setting both ends and marking the time as elapsed jumps to the value without
                // animation. Updating _prev_compared_phase here means the jump does not fire
                // onPhaseChanged.
                _to = _from = clampedvalue;
                _prev_compared_phase = getCurrentPhase(clampedvalue);
                _elapsed_time = _duration;
            }
        }

        /// <summary>
        /// アニメーション中の値を取得
        /// </summary>
        public int AnimatedValue {
            get {
                return calcAnimatedValue(1);
            }
        }

        /// <summary>
        /// 段階を取得
        /// 番号を指定した時は、該当番号の直後の段階に移動する。
        /// </summary>
        public int Phase {
            get {
                return getCurrentPhase(Value);
            }
            set {
                // The value set is the threshold of the previous table entry, which
                // getCurrentPhase reads back as the requested phase. With table [0,10,20,20],
                // Phase = 2 sets Value 10, and Phase then returns 2. Phase 0 clamps to entry 0,
                // whose value reads back as phase 1.
                Value = getPhaseValue(clampPhase(value - 1));
            }
        }

        /// <summary>
        /// アニメーション中の段階を取得
        /// </summary>
        public int AnimatedPhase {
            get {
                return getCurrentPhase(AnimatedValue);
            }
        }

        /// <summary>
        /// 段階ゲージ進捗割合
        /// </summary>
        public float PhaseRate {
            get {
                return calcCurrentPhaseRate(Value);
            }
        }

        /// <summary>
        /// アニメーション中の段階ゲージ進捗割合
        /// </summary>
        public float AnimatedPhaseRate {
            get {
                // The value is scaled by the coefficient before interpolation, so the ratio moves
                // in finer steps than whole values.
                int value = calcAnimatedValue(_coefficientForBarValue);
                return calcCurrentPhaseRate(value, _coefficientForBarValue);
            }
        }

        /// <summary>
        /// アニメーション中かをみる
        /// </summary>
        public bool Animated {
            get {
                return (rate == 1.0f) ? false : true;
            }
        }
        // メソッド
        // - - - -

        // 初期化
        private void Awake()
        {
            // The gauge starts in the finished state, so nothing animates until Begin is called.
            _elapsed_time = _duration;
        }

        //-------------------------------------------------------------------
        // 開始
        private void Start()
        {

        }

        //-------------------------------------------------------------------
        // 更新
        private void Update()
        {
            float duration = Time.deltaTime;
            // Elapsed time keeps growing after the end, and only rate clamps it.
            _elapsed_time += duration;

            if (_bar != null) {
                int value = calcAnimatedValue(_coefficientForBarValue);
                // The bar is written only when the scaled animated value changes.
                if (value != _prev_compared_value) {
                    _prev_compared_value = value;
                    float rate = calcCurrentPhaseRate(value, _coefficientForBarValue);
                    _bar.value = rate;
                }
            }
            // Phase tracking advances only while a listener is set. If several phases are passed
            // in one frame, a single call reports the first and the last.
            if (onPhaseChanged != null) {
                int phase = AnimatedPhase;
                if (phase != _prev_compared_phase) {
                    onPhaseChanged(_prev_compared_phase, phase);
                    _prev_compared_phase = phase;
                }
            }
        }

        //-------------------------------------------------------------------
        // 破棄直前
        private void OnDestroy()
        {

        }
        /// <summary>
        /// 段階テーブルの設定
        /// </summary>
        /// <param name="table">Table.</param>
        public void SetPhaseTable(int[] table)
        {
            // The last threshold is appended again, so reaching the top value gives an extra final
            // phase whose previous and current thresholds are equal. For example, [0,10,20]
            // becomes [0,10,20,20], and value 20 is phase 3 and shows _rateWhenGetToLimit. An
            // empty table throws here.
            int[] temp = new int[table.Length + 1];
            System.Array.Copy(table, temp, table.Length);
            temp[temp.Length - 1] = table[table.Length - 1];
            _phaseTable = temp;
        }
        /// <summary>
        /// アニメーションの開始
        /// 同じ値を指定すると、即座に終了状態になります。
        /// 新規アニメーションを開始
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="duration">Duration.</param>
        /// 値-値-持続時間で開始
        public void Begin(int from, int to, float duration)
        {
            // Equal from and to values finish at once. _prev_compared_phase starts at the phase of
            // from, so only phases crossed during the animation fire onPhaseChanged.
            _elapsed_time = (from == to) ? duration : 0.0f;
            _prev_compared_phase = getCurrentPhase(clampValue(from));
            _from = clampValue(from);
            _to = clampValue(to);
            _duration = duration;
        }
        /// <summary>
        /// アニメーションの開始
        /// 持続時間をインスペクタの持続時間で
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public void Begin(int from, int to)
        {
            Begin(from, to, _duration);
        }
        /// <summary>
        /// 前回ゲージの値から開始
        /// </summary>
        /// <param name="to">To.</param>
        /// <param name="duration">Duration.</param>
        public void Begin(int to, float duration)
        {
            // Starting from the currently displayed value lets an interrupted animation continue
            // from where the gauge is.
            Begin(AnimatedValue, to, duration);
        }
        /// <summary>
        /// 持続時間をインスペクタから
        /// </summary>
        /// <param name="to">To.</param>
        public void Begin(int to)
        {
            Begin(AnimatedValue, to, _duration);
        }
        // 段階で開始
        /// <summary>
		/// Begin the specified t from, t to and duration.
		/// </summary>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="duration">Duration.</param>
        public void BeginByPhase(int from, int to, float duration)
        {
            // Here from and to are table indices, and the value of entry i reads back as phase i +
            // 1. The Phase setter, unlike this, subtracts one first.
            Begin(getPhaseValue(clampPhase(from)), getPhaseValue(clampPhase(to)), duration);
        }
        /// <summary>
        /// 持続時間をインスペクタから
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public void BeginByPhase(int from, int to)
        {
            BeginByPhase(from, to, _duration);
        }
        /// <summary>
        /// 開始段階をゲージの値から取得
        /// </summary>
        /// <param name="to">To.</param>
        /// <param name="duration">Duration.</param>
        public void BeginByPhase(int to, float duration)
        {
            // getCurrentPhase returns the entry after the reached threshold. Subtracting one gives
            // the index of the threshold at or below the current value, so value 15 in
            // [0,10,20,20] gives index 1.
            BeginByPhase(getCurrentPhase(AnimatedValue) - 1, to, duration);
        }
        /// <summary>
        /// ゲージの値から開始
        /// 持続時間をインスペクタから
        /// </summary>
        /// <param name="to">To.</param>
        public void BeginByPhase(int to)
        {
            BeginByPhase(getCurrentPhase(AnimatedValue) - 1, to, _duration);
        }
        /// <summary>
        /// 終了する
        /// これを呼ぶと、即座にアニメーションは終了状態になる
        /// </summary>
        public void End()
        {
            _elapsed_time = _duration;
        }

        public int calcAnimatedValue(int coefficient)
        {
            int _to_val = _to * coefficient;
            int _from_val = _from * coefficient;
            int offset = _to_val - _from_val;
            // The cast truncates toward zero, so with coefficient 1 the gauge moves in whole
            // values. Values multiplied by the coefficient must stay within int range.
            return _from_val + (int)(offset * rate);
        }

        public int clampValue(int value, int coefficient = 1)
        {
            // With an empty table, both bounds are 0.
            return Mathf.Clamp(value, getMinPhaseValue() * coefficient, getMaxPhaseValue() * coefficient);
        }
        public int clampPhase(int phase)
        {
            return Mathf.Clamp(phase, 0, _phaseTable.Length - 1);
        }
        /// <summary>
        /// 段階の最大値を取得
        /// </summary>
        /// <returns>The max phase value.</returns>
        public int getMaxPhaseValue()
        {
            return (_phaseTable.Length > 0) ? _phaseTable[GetMaxPhase()] : 0;
        }
        /// <summary>
        /// 段階の最小値を取得
        /// </summary>
        /// <returns>The min phase value.</returns>
        public int getMinPhaseValue()
        {
            return (_phaseTable.Length > 0) ? _phaseTable[GetMinPhase()] : 0;

        }
        /// <summary>
        /// 現在の段階を得る
        /// </summary>
        /// <returns>The current phase.</returns>
        /// <param name="value">Value.</param>
        public int getCurrentPhase(int value)
        {
            // This returns the first entry strictly greater than value, so a value equal to a
            // threshold belongs to the next phase. Only an empty table returns INVALID_PHASE,
            // which comes from GetMaxPhase.
            for (int i = 0; i < _phaseTable.Length; i++) {
                if (_phaseTable[i] > value) {
                    return i;
                }
            }
            return GetMaxPhase();
        }
        /// <summary>
        /// 次の段階を得る
        /// </summary>
        /// <returns>The next phase.</returns>
        /// <param name="value">Value.</param>
        public int getNextPhase(int value)
        {
            int index = getCurrentPhase(value);
            if (index != INVALID_PHASE) {
                return clampPhase(index + 1);
            }
            return (INVALID_PHASE);
        }
        /// <summary>
        /// 次の段階値を得る
        /// </summary>
        /// <returns>The next phase value.</returns>
        /// <param name="value">Value.</param>
        public int getNextPhaseValue(int value)
        {
            int index = getNextPhase(value);
            return (index != INVALID_PHASE) ? getPhaseValue(index) : 0;
        }

        /// <summary>
        /// 前の段階を得る
        /// </summary>
        /// <returns>The prev phase.</returns>
        /// <param name="value">Value.</param>
        public int getPrevPhase(int value)
        {
            int index = getCurrentPhase(value);
            if (index != INVALID_PHASE) {
                return clampPhase(index - 1);
            }
            return (INVALID_PHASE);
        }
        /// <summary>
        /// 前の段階値を得る
        /// </summary>
        /// <returns>The prev phase value.</returns>
        /// <param name="value">Value.</param>
        public int getPrevPhaseValue(int value)
        {
            int index = getPrevPhase(value);
            return (index != INVALID_PHASE) ? getPhaseValue(index) : 0;
        }
        /// <summary>
        /// 段階ゲージ毎の進捗率を求める
        /// </summary>
        /// <returns>The current phase rate.</returns>
        /// <param name="value">Value.</param>
        public float calcCurrentPhaseRate(int value, int coefficient = 1)
        {
            // With [0,10,20,20] and coefficient 1, value 15 is phase 2 between 10 and 20 and gives
            // 0.5, while value 10 gives 0.0. With coefficient 100, value 1500 gives the same 0.5.
            int adjustedValue = value / coefficient;
            int index = getCurrentPhase(adjustedValue);
            if (index != INVALID_PHASE) {
                int prevPhaseValue = getPrevPhaseValue(adjustedValue) * coefficient;
                int currentPhaseValue = getPhaseValue(index) * coefficient;
                int adjustedValue2 = clampValue(value, coefficient);
                int a = currentPhaseValue - prevPhaseValue;
                int b = adjustedValue2 - prevPhaseValue;
                // Equal neighbouring thresholds, as at the appended top entry, give a zero span.
                // The configured rate is returned instead of dividing by zero.
                return (a > 0 ? (float)b / a : _rateWhenGetToLimit);
            }
            return 0;
        }
        /// <summary>
        /// 最大段階を取得
        /// </summary>
        /// <returns>The max phase.</returns>
        public int GetMaxPhase()
        {
            return (_phaseTable.Length > 0) ? _phaseTable.Length - 1 : INVALID_PHASE;
        }
        /// <summary>
        /// 最小段階を取得
        /// </summary>
        /// <returns>The min phase.</returns>
        public int GetMinPhase()
        {
            return 0;
        }
        /// <summary>
        /// 最大段階にいるかをみる
        /// </summary>
        /// <returns><c>true</c>, if max phase was ised, <c>false</c> otherwise.</returns>
        /// <param name="value">Value.</param>
        public bool isMaxPhase(int value)
        {
            int index = getCurrentPhase(value);
            return (index != INVALID_PHASE && index == GetMaxPhase()) ? true : false;
        }
        /// <summary>
        /// 最初の段階にいるかをみる
        /// </summary>
        /// <returns><c>true</c>, if min phase was ised, <c>false</c> otherwise.</returns>
        /// <param name="value">Value.</param>
        public bool isMinPhase(int value)
        {
            int index = getCurrentPhase(value);
            return (index != INVALID_PHASE && index == GetMinPhase()) ? true : false;
        }
        /// <summary>
        /// 指定の段階の値を得る
        /// </summary>
        /// <returns>The phase value.</returns>
        /// <param name="phase">Phase.</param>
        public int getPhaseValue(int phase)
        {
            // There is no bounds check, so phase must be within 0 to Length - 1.
            return _phaseTable[phase];
        }
    }
}

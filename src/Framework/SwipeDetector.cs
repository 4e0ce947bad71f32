/*
 * A singleton that reads touches and the left mouse button each frame and uses only the first
 * event. It stores the start position on Began, and on Ended it measures the horizontal and
 * vertical displacement separately. When a displacement exceeds its minimum, it raises Right or
 * Left for horizontal and Up or Down for vertical, so a diagonal swipe can raise one callback on
 * each axis. The static callback properties read and write the instance's fields.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework
{
	/// <summary>
	/// スワイプ判定クラス.
	/// <remarks>
	///左スワイプ、右スワイプ、上スワイプ、下スワイプを判定します
	/// </remarks>
	/// </summary>
	public class SwipeDetector : SingletonBase<SwipeDetector>
	{
		/// <summary>
		/// 最小スワイプ距離
		/// </summary>
		public static readonly float MIN_DISTANCE = 50f;

		#region コールバック処理系

		public delegate void Callback(SwipeInfo info);

		// スワイプの方向
		public static Callback Right
		{
			// When no Instance exists, get returns null and set discards the value, so handlers
			// must be assigned after the singleton exists. Each assignment replaces the stored
			// delegate.
			get { return (Instance != null) ? Instance._right : null; }
			set
			{
				if (Instance != null) Instance._right = value;
			}
		}
		public static Callback Left
		{
			get { return (Instance != null) ? Instance._left : null; }
			set
			{
				if (Instance != null) Instance._left = value;
			}
		}
		public static Callback Up
		{
			get { return (Instance != null) ? Instance._up : null; }
			set
			{
				if (Instance != null) Instance._up = value;
			}
		}
		public static Callback Down
		{
			get { return (Instance != null) ? Instance._down : null; }
			set
			{
				if (Instance != null) Instance._down = value;
			}
		}
		#endregion

		#region プロパティ
		/// <summary> X軸の最小スワイプ距離 </summary>
		[SerializeField] private float _minSwipeDistX;
		/// <summary> Y軸の最小スワイプ距離 </summary>
		[SerializeField] private float _minSwipeDistY;

		/// <summary> X軸のスワイプ距離 </summary>
		private float _swipeDistX = 0f;
		/// <summary> Y軸のスワイプ距離 </summary>
		private float _swipeDistY = 0f;

		/// <summary> X軸の移動方向 </summary>
		private float _signValueX;
		/// <summary> Y軸の移動方向 </summary>
		private float _signValueY;

		/// <summary>開始座標</summary>
		private Vector2 _startPos;
		/// <summary> 終了座標</summary>
		private Vector2 _endPos;

		private Callback _right;
		private Callback _left;
		private Callback _up;
		private Callback _down;
		#endregion

		/// <summary>
		/// スワイプ情報構造体.
		/// </summary>
		public struct SwipeInfo
		{
			public Vector2 startPos; // 開始座標	
			public Vector2 endPos;   // 終了座標
		}

		/// <summary>
		/// イベント情報構造体.
		/// </summary>
		struct work_touch_t
		{
			public TouchPhase phase;
			public int fingerID;
			public Vector2 position;

			// Touch型のデータへの変換をサポート
			public work_touch_t(Touch touch)
			{
				phase			= touch.phase;
				fingerID		= touch.fingerId;
				position		= touch.position;
			}
		}

		protected override void OnSingletonAwake()
		{
		}

		protected override void OnSingletonDestroy()
		{
		}

		// 処理を開始する前に、フィールドの値を調整
		void Start()
		{
			// Inspector values below MIN_DISTANCE are raised to it; for example 30 becomes 50
			// while 80 stays 80.
			_minSwipeDistX = Mathf.Clamp(_minSwipeDistX, MIN_DISTANCE, float.MaxValue);
			_minSwipeDistY = Mathf.Clamp(_minSwipeDistY, MIN_DISTANCE, float.MaxValue);
		}

		/// <summary>
		/// Update is called once per frame
		/// </summary>
		void Update()
		{
			// 全てのタッチを収集する
			List<work_touch_t> events = new List<work_touch_t>();
			if (0 < Input.touchCount)
			{
				foreach (var touch in Input.touches)
				{
					events.Add(new work_touch_t(touch));
				}
			}

			// マウスの処理をタッチイベントに偽装する
			if (Input.GetMouseButtonDown(0))
			{
				// The mouse event is appended after any real touches and fingerID stays 0. While a
				// finger is down, events[0] is a touch, so the mouse is ignored.
				events.Add(new work_touch_t() { phase = TouchPhase.Began, position = Input.mousePosition });
			}
			else if (Input.GetMouseButton(0))
			{
				events.Add(new work_touch_t() { phase = TouchPhase.Moved, position = Input.mousePosition });
			}
			else if (Input.GetMouseButtonUp(0))
			{
				events.Add(new work_touch_t() { phase = TouchPhase.Ended, position = Input.mousePosition });
			}

			if (0 < events.Count)
			{
				// Only the Began and Ended phases act; Moved, Stationary and Canceled events fall
				// through the switch.
				work_touch_t ev = events[0];	// 1つ目のイベントのみ使用する
				switch (ev.phase)
				{
				case TouchPhase.Began:		// タッチ
					_startPos = ev.position;
					break;

				case TouchPhase.Ended:		// リリース
					_endPos = new Vector2(ev.position.x, ev.position.y);

					// Swipeの距離を算出
					_swipeDistX = (new Vector3(_endPos.x, 0, 0) - new Vector3(_startPos.x, 0, 0)).magnitude;

					// Swipeの距離 0f以上、MinDistanceより大きい事が条件
					if (_swipeDistX > _minSwipeDistX)
					{
						var info = new SwipeInfo
						{
							 startPos = _startPos,
							 endPos = _endPos,
						};

						// 左右判定
						_signValueX = Mathf.Sign(_endPos.x - _startPos.x);
						if (_signValueX > 0f)
						{
							if (Right != null) Right(info);
						}
						else if (_signValueX < 0f)
						{
							if (Left != null) Left(info);
						}
					}

					// Swipeの距離
					_swipeDistY = (new Vector3(0, _endPos.y, 0) - new Vector3(0, _startPos.y, 0)).magnitude;
					// Swipeの距離 0f以上、MinDistanceより大きい事が条件
					if (_swipeDistY > _minSwipeDistY)
					{
						var info = new SwipeInfo
						{
							startPos = _startPos,
							endPos = _endPos,
						};

						// 上下判定
						_signValueY = Mathf.Sign(_endPos.y - _startPos.y);
						if (_signValueY > 0f)
						{
							if (Up != null) Up(info);
						}
						else if (_signValueY < 0f)
						{
							if (Down != null) Down(info);
						}
					}
					break;
				}
			}
		}
	}
}	// namespace Framework

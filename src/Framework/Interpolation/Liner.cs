using UnityEngine;

namespace Framework.Interpolation
{
	public struct Liner
	{
		private float _to;
		private float _from;
		private float _duration;
		private float _elapsed_time;

		public float Rate
		{
			get
			{
				// A duration of zero or less reports a rate of 1, so Value is _to at once.
				return _duration > 0f ? Mathf.Clamp(
					_elapsed_time / _duration,
					0.0f,
					1.0f ) : 1f;
			}
		}

		public float Value
		{
			get
			{
				var d = _to - _from;
				var r = Rate;
				// For example, from 0 to 10 over 2 s, at 0.5 s elapsed the rate is 0.25 and the
				// value is 2.5.
				return _from + (d * r);
			}
		}

		/// <summary>
		/// 無条件で値をセットします。
		/// </summary>
		/// <param name="value"></param>
		public void Set( float value )
		{
			// Both ends are equal, so Value returns this value whatever the rate.
			_to = _from = value;
		}

		/// <summary>
		/// 補間を開始します。
		/// </summary>
		/// <param name="from">開始値</param>
		/// <param name="to">終了値</param>
		/// <param name="duration">補間時間</param>
		public void Begin( float from, float to, float duration )
		{
			_elapsed_time = 0f;
			_from = from;
			_to = to;
			_duration = duration;
		}

		/// <summary>
		/// 現在の値を起点に補間を開始します。
		/// </summary>
		/// <param name="to">終了値</param>
		/// <param name="duration">補間時間</param>
		public void Begin( float to, float duration )
		{
			// Value must be read before _elapsed_time is reset, so the new run starts from the
			// current interpolated position.
			_from = Value;
			_elapsed_time = 0f;
			_to = to;
			_duration = duration;
		}

		/// <summary>
		/// 完了状態にします。
		/// </summary>
		public void ForceEnd()
		{
			_elapsed_time = _duration;
		}

		/// <summary>
		/// 経過が終了するまでElapsedTimeを加算していきます。
		/// 毎フレーム呼び出して下さい。
		/// </summary>
		/// <param name="elapsed_time">毎フレームの経過時間(RealTimeSinceStartup)</param>
		public void Update( float elapsed_time )
		{
			// No time is added once complete or when the duration is not positive.
			if ( IsValid() && !IsEnd() )
			{
				_elapsed_time += elapsed_time;
			}
		}

		/// <summary>
		/// 補間が行われている状態かを返します。
		/// </summary>
		/// <returns></returns>
		public bool IsValid()
		{
			return _duration > 0f ? true : false;
		}

		/// <summary>
		/// 補間が完了しているかを返します
		/// </summary>
		/// <returns></returns>
		public bool IsEnd()
		{
			return ( Rate >= 1.0f ) ? true : false;
		}
	}
}

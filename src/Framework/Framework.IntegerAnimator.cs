/*
 * Animates a displayed integer from a start value to a target over a duration measured in unscaled
 * time. Each frame it pushes the current interpolated value to an optional UILabel, formatted with
 * thousands grouping, and to an optional UIDigits. Begin sets the range and restarts the clock,
 * and Update advances the clock. AnimatedValue interpolates linearly using rate, which is clamped
 * to 0..1. Set and End finish the animation by moving elapsed time to the duration.
 * LongIntegerAnimator repeats the same logic with long values and writes to a label only.
 */
using UnityEngine;


namespace Framework
{
	public class IntegerAnimator : MonoBehaviour
	{
		[Header("- OutputComponent")]
		[SerializeField] UILabel _label = null;
		[SerializeField] UIDigits _digits = null;
		[Header("- Params")]
		[SerializeField] float _duration = 1.00f;
		/// <summary>
		/// Last value written to the label, so the text is rebuilt only when the animated value
		/// changes.
		/// </summary>
		private int _prev_value = -1;
		
		private int _to = 0;
		private int _from = 0;
		private float _elapsed_time = 0.00f;
		
		private float rate
		{
			get
			{
				// Progress is elapsed/duration clamped to 0..1, for example duration 2 and elapsed
				// 0.5 give 0.25. A zero or negative duration counts as already finished.
				return (_duration > 0.00f) ? Mathf.Clamp((_elapsed_time / _duration), 0.00f, 1.00f) : 1.00f;
			}
		}

		public int Value
		{
			get
			{
				return _to;
			}

			set
			{
				this.Set(value);
			}
		}

		public int AnimatedValue
		{
			get
			{
				int width = _to - _from;
				float rate = this.rate;

				// The end case returns _to exactly, so truncation cannot leave the result short.
				// Example: from 100 to 200 at rate 0.255 gives 100 + (int)25.5 = 125.
				return (rate == 1.00f) ? _to : _from + (int)((float)width * rate);
			}
		}
		
		public bool Animated
		{
			get
			{
				return (this.rate != 1.00f);
			}
		}

		
		void Awake()
		{
			// Starting with elapsed equal to duration makes rate 1, so nothing animates until
			// Begin is called.
			_elapsed_time = _duration;
		}
		
		void Start()
		{
			
		}
		
		void Update()
		{
			float delta_time = Time.unscaledDeltaTime;
			
			
			
			// Unscaled time keeps the count running even when Time.timeScale is 0.
			_elapsed_time += delta_time;
			
			
			if (_label != null)
			{
				int value = this.AnimatedValue;

				if( value != _prev_value )
				{
					_prev_value = value;

					// "#,0" groups thousands and still prints 0 for zero, for example 1234567
					// becomes "1,234,567" with the current culture's separator.
					string text = string.Format( "{0:#,0}", value );

					_label.text = ( text );
				}
			}

			if ( _digits != null )
			{
				// Unlike the label, the digits are written every frame without a change check.
				_digits.Value = this.AnimatedValue;
			}
		}
		
		
		void OnDestroy()
		{
			
		}


		public void	Set(int value)
		{
			// Collapsing from and to onto the value makes AnimatedValue return it immediately.
			_to	= _from	= value;
			_elapsed_time = _duration;
		}

		public void	Begin(int from, int to, float duration)
		{
			// When from equals to, the animation starts already complete, so Animated is false at
			// once. The duration argument also replaces _duration for later Begin overloads.
			_elapsed_time = (from==to) ? duration : 0.00f;
			
			_from		= from;
			_to			= to;
			_duration	= duration;
		}

		public void	Begin(int from, int to)
		{
			this.Begin(from, to, _duration);
		}
		public void	Begin(int to)
		{
			// Starting from the value currently on screen lets a retarget during an animation
			// continue without a jump.
			this.Begin(this.AnimatedValue, to, _duration);
		}

		public void End()
		{
			_elapsed_time = _duration;
		}
		
		public void	Show()
		{
			// Show and Hide need _label assigned.
			_label.enabled = true;
		}

		public void	Hide()
		{
			_label.enabled = false;
		}
	}


	/// <summary>
	/// Same interpolation as IntegerAnimator, but on long values and with label output only.
	/// </summary>
	public class LongIntegerAnimator : MonoBehaviour
	{
		[Header("- OutputComponent")]
		[SerializeField] UILabel _label = null;
		[Header("- Params")]
		[SerializeField] float _duration = 1.00f;
		private long _prev_value = -1;
		
		private long _to = 0;
		private long _from = 0;
		private float _elapsed_time = 0.00f;
		
		private float rate
		{
			get
			{
				return (_duration > 0.00f) ? Mathf.Clamp((_elapsed_time / _duration), 0.00f, 1.00f) : 1.00f;
			}
		}

		public long Value
		{
			get
			{
				return _to;
			}

			set
			{
				this.Set(value);
			}
		}

		public long AnimatedValue
		{
			get
			{
				long width = _to - _from;
				float rate = this.rate;
				
				// The range width is scaled as a float and then cast back to long.
				return (rate == 1.00f) ? _to : _from + (long)((float)width * rate);
			}
		}
		
		public bool Animated
		{
			get
			{
				return (this.rate != 1.00f);
			}
		}

		
		void Awake()
		{
			_elapsed_time = _duration;
		}
		
		void Start()
		{
			
		}
		
		void Update()
		{
			float delta_time = Time.unscaledDeltaTime;
			
			
			
			_elapsed_time += delta_time;
			
			
			if (_label != null)
			{
				long value = this.AnimatedValue;
				
				if( value != _prev_value )
				{
					_prev_value = value;
					

					string text = value.ToString( "#,0" );


					_label.text = ( text );
				}
			}
		}
		
		
		void OnDestroy()
		{
			
		}	

			
		public void	Set(long value)
		{
			_to	= _from	= value;
			_elapsed_time = _duration;
		}
		
		public void	Begin(long from, long to, float duration)
		{
			_elapsed_time = (from==to) ? duration : 0.00f;
			
			_from		= from;
			_to			= to;
			_duration	= duration;
		}
		
		public void	Begin(long from, long to)
		{
			this.Begin(from, to, _duration);
		}
		public void	Begin(long to)
		{
			this.Begin(this.AnimatedValue, to, _duration);
		}
		
		public void End()
		{
			_elapsed_time = _duration;
		}
		
		public void	Show()
		{
			_label.enabled = true;
		}
		
		public void	Hide()
		{
			_label.enabled = false;
		}
	}

}

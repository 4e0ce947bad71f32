/*
 * Shows remaining time as a label, a draining gauge and a clock hand. set_timer stores the clamped
 * time, writes the label and sets a target ratio of time over _timerMax. Update moves the shown
 * ratio toward that target, rising at _gaugeSpeed per second and dropping at once. Time added
 * through AddAndShowEffect is summed and shown as one time-plus effect on the next Update.
 * Tutorial mode pins the gauge full and ignores timer writes.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class UiGameTimer : SingletonBase<UiGameTimer>
	{
		public UILabel _numberLabel;

		public UISprite _gaugeSprite;

		public float _gaugeSpeed;

		public Transform m_clockHandTransform;

		public Animator m_numberAnimator;

		float _timerMax = 1.0f;
		float _timer;
		float _targetFillAmount;
		float _currentFillAmount;
		bool m_isTutorialMode;
		float m_dispAddSec;

		public static float Timer
		{
			get { return Instance != null ? Instance._timer : 0; }
			set 
			{ 
				if (Instance != null) 
				{ 
					Instance.set_timer(value); 
				} 
			} 
		}

		public static float TimerMax
		{
			get { return Instance != null ? Instance._timerMax : 0; }
			set 
			{ 
				if (Instance != null) 
				{ 
					Instance._timerMax = value; 
				} 
			} 
		}

		public static bool isTutorialMode { get { return Instance.m_isTutorialMode; } }

		protected override void OnSingletonAwake()
		{
			Timer = 0.0f;

			if (_gaugeSprite != null)
			{
				_gaugeSprite.fillAmount = 0.0f;
			}
		}

		void Start()
		{
		}

		void Update()
		{
			// Drops snap straight to the target; rises are animated.
			if (_targetFillAmount <= _currentFillAmount)
			{
				_currentFillAmount = _targetFillAmount;
			}
			else
			{
				_currentFillAmount = Mathf.Min(_targetFillAmount, _currentFillAmount + _gaugeSpeed * Util.deltaTime);
			}

			if (_gaugeSprite != null)
			{
				// The sprite shows the spent part: a ratio of 0.75 gives a fill of 0.25.
				_gaugeSprite.fillAmount = (1.0f - _currentFillAmount);
			}

			if(m_clockHandTransform != null)
			{
				var euler = m_clockHandTransform.localRotation.eulerAngles;
				// A ratio of 1 puts the hand at 0 degrees and a ratio of 0 at 180 degrees.
				euler.z = (1.0f - _currentFillAmount) * 180.0f;
				m_clockHandTransform.localRotation = Quaternion.Euler(euler);
			}

			// Seconds added several times before this Update appear as a single effect with their
			// sum.
			if(m_dispAddSec > 0.0f)
			{
				var obj = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiEfcTimePlus, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.Middle);
				var efc = obj.GetComponent<EfcTimePlus>();
				efc.dispSec = m_dispAddSec;
				m_dispAddSec = 0.0f;
			}
		}

		public static void SetImmediate()
		{
			if (Instance != null)
			{
				Instance.set_immediate();
			}
		}

		public static void AddAndShowEffect(float in_sec)
		{
			// Does nothing to the time when no instance exists, but the play-data record still
			// grows.
			Timer += in_sec;
			if(PuzzleStatics.PlayData.isRecord)
			{
				PuzzleStatics.playData.m_timeExtention += in_sec;
			}

			if (Exists)
			{
				Instance.m_dispAddSec += in_sec;
			}
		}

		public static void CountDownAnimationReq()
		{
			if (Instance != null && Instance.m_numberAnimator != null)
			{
				Instance.m_numberAnimator.SetTrigger("CountDownReq");
			}
		}

		public static void SetTutorialMode(bool in_onoff)
		{
			Instance.set_tutorial_mode(in_onoff);
		}

		void set_timer(float in_value)
		{
			if (!m_isTutorialMode)
			{
				_timer = Mathf.Max(0.0f, in_value);
				// The label shows whole seconds truncated: 9.8 shows "9".
				_numberLabel.text = string.Format("{0:0}", (int)_timer);

				// With a _timerMax of zero or less, the previous target ratio is kept.
				if (_timerMax > 0.0f)
				{
					_targetFillAmount = Mathf.Clamp(_timer / _timerMax, 0f, 1f);
				}
			}
		}

		void set_immediate()
		{
			_currentFillAmount = _targetFillAmount;

			if (_gaugeSprite != null)
			{
				_gaugeSprite.fillAmount = (1.0f - _currentFillAmount);
			}
		}

		/// <summary>
		/// Turning tutorial mode off leaves the "00" label until the next set_timer.
		/// </summary>
		void set_tutorial_mode(bool in_onoff)
		{
			if(in_onoff)
			{
				m_isTutorialMode = true;
				_targetFillAmount = 1.0f;
				set_immediate();
				_numberLabel.text = "00";
			}
			else
			{
				m_isTutorialMode = false;
			}
		}
	}
}

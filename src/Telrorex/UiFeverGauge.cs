/*
 * Drives a stepped fever gauge whose visible steps come from m_miniLightParamArray. While
 * isAddFillAmount is on, callers raise targetFillAmount, and Update moves m_fillAmount toward it
 * at m_addSpeed per second. Each move snaps both gauge sprites to the step at or below the current
 * fill, and reaching 1 requests fever through PuzzleFever.StartReq. When adding is off and
 * stocking is enabled, gaugeStock is held back instead, and UseGaugeStock later adds it to the
 * target. trailTarget returns the current step's transform, or a random step that has one.
 */
using UnityEngine;
using System;

namespace Telrorex
{
	public class UiFeverGauge : Framework.SingletonBase<UiFeverGauge>
	{
		/// <summary>
		/// One gauge step: the fill amount the sprites show at this step and an optional transform
		/// used as a trail target.
		/// </summary>
		[Serializable]
		public class mini_light_param_t
		{
			public float m_fillAmount;
			public Transform m_trailTarget;
		}

		public float m_addSpeed;
		public GameObject m_spotLightObj;
		public mini_light_param_t[] m_miniLightParamArray;
		[Space(8f)]
		public Animator m_illuminationAnimator;
		public UISprite m_gaugeSprite;
		public UISprite m_gaugeSpriteFever;
		public Transform m_tutorialArrowTarget = null;
		bool m_isEnabled;
		bool m_isAddFillAmount;
		float m_fillAmount;
		float m_targetFillAmount;
		bool m_enableGaugeStock;
		float m_gaugeStock;
		Transform m_currentTrailTarget;
		mini_light_param_t[] m_randomTrailTargetSourceArray;

		public static bool isAddFillAmount { get { return Instance.is_add_fill_amount; } set { Instance.is_add_fill_amount = value; } }
		bool is_add_fill_amount { get { return m_isAddFillAmount; } set { m_isAddFillAmount = value; } }
		public static float fillAmount { get { return Instance.m_fillAmount; } }
		public static float targetFillAmount { get { return Instance.target_fill_amount; } set { Instance.target_fill_amount = value; } }
		/// <summary>
		/// Writes are ignored unless m_isAddFillAmount is set. When the new value lands in a higher
		/// step index, m_fillAmount jumps to the step just after the old one, so the animation
		/// starts from there. Example: 5 steps (max index 4), old 0.2 gives index 0 and new 0.6
		/// gives index 2, so m_fillAmount takes step 1's fill.
		/// </summary>
		float target_fill_amount
		{
			get
			{
				return m_targetFillAmount;
			}
			set
			{
				if (m_isAddFillAmount)
				{
					float befor = m_targetFillAmount;
					m_targetFillAmount = Mathf.Clamp01(value);
					if (befor != m_targetFillAmount)
					{
						int index = (int)(befor * (m_miniLightParamArray.Length-1));
						int newIndex = (int)(m_targetFillAmount * (m_miniLightParamArray.Length-1));
						if (newIndex > index)
						{
							int setIndex = Mathf.Min(index + 1, m_miniLightParamArray.Length - 1);
							m_fillAmount = m_miniLightParamArray[setIndex].m_fillAmount;
							set_light();
						}
					}
				}
			}
		}
		public static bool enableGaugeStock { get { return Instance.m_enableGaugeStock; } set { Instance.m_enableGaugeStock = value; } }
		public static float gaugeStock { get { return Instance.gauge_stock; } set { Instance.gauge_stock = Mathf.Clamp01(value); } }
		/// <summary>
		/// Stores the value only while adding is off and stocking is enabled; otherwise the write
		/// is dropped. The static setter has already clamped it to 0..1.
		/// </summary>
		float gauge_stock
		{
			get
			{
				return m_gaugeStock;
			}
			set
			{
				if (!m_isAddFillAmount && m_enableGaugeStock)
				{
					m_gaugeStock = value;
				}
			}
		}
		public static Transform trailTarget
		{
			get
			{
				Transform t = Instance.m_currentTrailTarget;
				if (t == null)
				{
					// Random.Range with int bounds excludes the upper bound. This needs at least
					// one step with a trail target.
					int i = UnityEngine.Random.Range(0, Instance.m_randomTrailTargetSourceArray.Length);
					t = Instance.m_randomTrailTargetSourceArray[i].m_trailTarget;
				}
				return t;
			}
		}

		protected override void OnSingletonAwake()
		{
			SetIllumination(false);

			// Built once at awake, so the trailTarget fallback only picks steps that have a
			// target.
			m_randomTrailTargetSourceArray = Array.FindAll(
				m_miniLightParamArray,
				(mini_light_param_t param) =>
				{
					return (param.m_trailTarget != null);
				}
			);
		}

		protected override void OnSingletonDestroy()
		{
		}

		void Start()
		{
			m_fillAmount = 0.0f;

			set_mini_light_floor(m_fillAmount);
		}

		void Update()
		{
			// Filling halts while a skill effect plays. The clamp below keeps the fill from
			// overshooting the target.
			if (m_isAddFillAmount && m_fillAmount < m_targetFillAmount && !PuzzleSkill.isPlayingUseSkillEffect)
			{
				m_fillAmount += m_addSpeed * Util.deltaTime;
				if (m_fillAmount > m_targetFillAmount)
				{
					m_fillAmount = m_targetFillAmount;
				}

				set_light();
			}
		}

		public static void Reset()
		{
			// Only the values are zeroed; the sprites keep their step until the next set_light or
			// SetMiniLight.
			Instance.m_fillAmount = Instance.m_targetFillAmount = 0.0f;
		}

		public static void SetIllumination(bool in_onoff)
		{
			Instance.set_illumination(in_onoff);
		}

		public static void SetMiniLight(float in_fillAmount)
		{
			if(Instance != null)
			{
				Instance.set_mini_light_ceil(in_fillAmount);
			}
		}

		public static void UseGaugeStock()
		{
			Instance.use_gauge_stock();
		}

		void set_light()
		{
			if (m_fillAmount >= 1.0f)
			{
				PuzzleFever.StartReq();
			}
			set_mini_light_floor(m_fillAmount);
		}

		/// <summary>
		/// Rounds down to a step. Example: 5 steps, fill 0.6 gives floor(2.4) = 2.
		/// </summary>
		void set_mini_light_floor(float in_fillAmount)
		{
			int maxIndex = m_miniLightParamArray.Length - 1;
			int floorIndex = Mathf.Clamp(Mathf.FloorToInt(in_fillAmount * maxIndex), 0, maxIndex);

			var param = m_miniLightParamArray[floorIndex];

			m_gaugeSprite.fillAmount = param.m_fillAmount;
			m_gaugeSpriteFever.fillAmount = param.m_fillAmount;

			m_currentTrailTarget = param.m_trailTarget;
		}

		/// <summary>
		/// Same as set_mini_light_floor, but rounds up: fill 0.6 with 5 steps gives ceil(2.4) = 3.
		/// </summary>
		void set_mini_light_ceil(float in_fillAmount)
		{
			int maxIndex = m_miniLightParamArray.Length - 1;
			int ceilIndex = Mathf.Clamp(Mathf.CeilToInt(in_fillAmount * maxIndex), 0, maxIndex);

			var param = m_miniLightParamArray[ceilIndex];

			m_gaugeSprite.fillAmount = param.m_fillAmount;
			m_gaugeSpriteFever.fillAmount = param.m_fillAmount;

			m_currentTrailTarget = param.m_trailTarget;
		}

		/// <summary>
		/// Illumination on hides the normal sprite and shows the fever sprite; off does the
		/// reverse.
		/// </summary>
		void set_illumination(bool in_onoff)
		{
			m_illuminationAnimator.SetBool("on", in_onoff);

			m_spotLightObj.SetActive(in_onoff);

			m_gaugeSprite.gameObject.SetActive(!in_onoff);
			m_gaugeSpriteFever.gameObject.SetActive(in_onoff);
		}

		void use_gauge_stock()
		{
			// Goes through the setter, so the stock only counts while adding is on, yet it is
			// cleared either way.
			target_fill_amount += m_gaugeStock;
			m_gaugeStock = 0.0f;
		}
	}
}

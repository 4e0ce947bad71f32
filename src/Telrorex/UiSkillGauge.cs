/*
 * Skill gauge singleton that moves a displayed fill toward a target fill each frame at m_addSpeed
 * and drives the skill button once both are full. At full, the skill fires at once if the current
 * skill is set for auto execution. Otherwise the button lights up and waits for a click or a quick
 * double upward flick. Using the skill drops the target to 0, after which the display drains back
 * down. While adding is blocked, gains can be parked in a stock and applied later by
 * UseGaugeStock.
 */
using UnityEngine;
using Telrorex;
using Telrorex.Network;
using Framework;



namespace Telrorex
{
	public class UiSkillGauge : Framework.SingletonBase<UiSkillGauge> {
		public UISprite m_gaugeSprite;
		public bool m_isReverseGauge;
		public UISprite[] m_iconSpriteArray;
		public Collider2D m_buttonCollider2D;
		public Animator m_buttonAnimator;
		public UISprite m_buttonBg;
		public UISprite m_buttonBgCharged;
		public Transform m_efcButtonActiveTransform;
		public Transform m_efcGoalTransform;
	    public float m_addSpeed;

		[Space(8), ArrayEnumLabel(typeof(RuleManager.eSkillButtonPosition))]
		public Transform[] m_tutorialArrowTargetArray;

		float m_fillAmount;
		float m_targetFillAmount;
		GameObject m_gaugeMaxObj;
		float m_flickUpTimer;
		int m_flickUpCount;
		bool m_ignoreUseSkillReq;
		bool m_ignoreAddFillAmount;
		bool m_isClicked;
		bool m_enableGaugeStock;
		float m_gaugeStock;

	    public static float fillAmount
	    {
	        get { return Instance.fill_amount; }
	    }

	    public static float targetFillAmount
	    {
	        get { return Instance.target_fill_amount; }
	        set { Instance.target_fill_amount = value; }
	    }

	    float fill_amount
	    {
	        get { return m_fillAmount; }
	    }

	    float target_fill_amount
	    {
	        get { return m_targetFillAmount; }
	        // While adding is blocked, every write is dropped, decreases included; accepted values
	        // are clamped to 0..1.
	        set { if (!m_ignoreAddFillAmount) m_targetFillAmount = Mathf.Clamp01(value); }
	    }

	    public static bool ignoreUseSkilReq
	    {
	        set { Instance.m_ignoreUseSkillReq = value; }
	    }

	    public static bool ignoreAddFillAmount
	    {
	        set { Instance.m_ignoreAddFillAmount = value; }
	    }

	    public static bool enableGaugeStock
	    {
	        get { return Instance.m_enableGaugeStock; }
	        set { Instance.m_enableGaugeStock = value; }
	    }

	    public static float gaugeStock
	    {
	        get { return Instance.gauge_stock; }
	        set { Instance.gauge_stock = value; }
	    }

	    float gauge_stock
	    {
	        get { return m_gaugeStock; }
	        // Stock is stored only during a block, with stocking enabled and the target below
	        // full; otherwise the write is ignored.
	        set { if (m_ignoreAddFillAmount && m_enableGaugeStock && m_targetFillAmount < 1f) m_gaugeStock = Mathf.Clamp01(value); }
	    }

		protected override void OnSingletonAwake()
		{
			m_gaugeSprite.fillAmount = m_isReverseGauge ? 1f : 0f;

			m_buttonBgCharged.enabled = false;
		}

		protected override void OnSingletonDestroy()
		{
		}

		void Start()
		{
		}

		void Update()
		{
			// Cleared every frame so OnClick acts at most once per frame, even when a button press
			// and a double flick arrive together.
			m_isClicked = false;

			update_skill_gauge();
			update_flick_up();
		}

		public static void Initialize(int in_charaId)
		{
			Instance.initialize(in_charaId);
		}

		public void OnClick()
		{
			if (m_isClicked == false) {
				m_isClicked = true;

				m_buttonAnimator.SetTrigger("click");
			}
			else {
				return;
			}


			// Both the shown and the target fill must be full, so a click while the gauge is still
			// animating up only plays the click trigger.
			if (  m_fillAmount >= 1f
				&&m_targetFillAmount >= 1f
				&&!m_ignoreUseSkillReq) {
				use_skill_req();
			}
		}

		public void Reset()
		{
			// Unlike SetLastBonusState, this also empties the displayed fill at once and redraws;
			// SetLastBonusState only zeroes the target, so that gauge drains visibly.
			m_targetFillAmount = m_fillAmount = 0f;
			PoolManager.SafePushInstance(ref m_gaugeMaxObj);
			m_buttonBg.enabled = true;
			m_buttonBgCharged.enabled = false;
			PuzzleRiver.isSkillCharge = false;
			set_sprite_fill_amount();
		}

		public void SetLastBonusState()
		{
			m_targetFillAmount = 0f;
			PoolManager.SafePushInstance(ref m_gaugeMaxObj);
			m_buttonBg.enabled = true;
			m_buttonBgCharged.enabled = false;
			PuzzleRiver.isSkillCharge = false;
		}

		public static void UseGaugeStock()
		{
			Instance.use_gauge_stock();
		}

	    void initialize(int in_charaId) {
			var chara = PorthosComm.GetCharacterBase(in_charaId);

			var spriteId = chara.sprite_id;
			foreach (var tmp_sprite in m_iconSpriteArray) {
				tmp_sprite.spriteName = Util.FindSpriteName(tmp_sprite.atlas, "{0:d3}_", spriteId);
			}

			// A double upward flick counted in on_flick_up acts as a button press.
			PuzzleCursor.Flick.OnKeyUpArrow += on_flick_up;
		}

	    void update_skill_gauge() {

			// ポーズ中は止める
			if (PauseManager.isPaused) return;
			if (m_ignoreAddFillAmount) return;
			// Exact equality works because both directions snap the fill onto the target when they
			// reach it.
			if (m_targetFillAmount == m_fillAmount) return;

			if (m_targetFillAmount > m_fillAmount) {
				m_fillAmount += m_addSpeed * Util.deltaTime;
				if (m_fillAmount >= m_targetFillAmount) {
					m_fillAmount = m_targetFillAmount;

					// This full branch runs only on the frame the rising fill arrives at a target
					// of 1; it does not repeat while the gauge stays full.
					if (m_fillAmount >= 1f) {
						if (PuzzleSkill.currentSkillData.m_autoExecution) {
							use_skill_req();
						}
						else {
							// MAXになった
							m_buttonCollider2D.enabled = true;
							m_buttonBg.enabled = false;
							m_buttonBgCharged.enabled = true;
							m_buttonAnimator.SetTrigger("charge");

							m_gaugeMaxObj = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.EfcSkillCharge, PoolManager.ePOOL_TYPE.NGUI, m_efcButtonActiveTransform);

							PuzzleRiver.isSkillCharge = true;

							CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.skill_gauge_full);

							if (PuzzleTutorialManager.Exists) {
								PuzzleTutorialManager.ShowTapArrow(m_efcGoalTransform);
							}
						}
					}
				}
			}
			else {
				m_fillAmount -= m_addSpeed * Util.deltaTime;
				if (m_fillAmount <= m_targetFillAmount) {
					m_fillAmount = m_targetFillAmount;
				}
			}

			set_sprite_fill_amount();
		}

		void set_sprite_fill_amount() {
			m_gaugeSprite.fillAmount = m_isReverseGauge ? (1f - m_fillAmount) : m_fillAmount;
		}

		void use_skill_req()
		{
			// The target is checked rather than the shown fill, so a second request in the same
			// state finds the target already 0 and does nothing.
			if (m_targetFillAmount >= 1f) { // ターゲットゲージの方の判定（スキル使用）
				m_targetFillAmount = 0f;
				PoolManager.SafePushInstance(ref m_gaugeMaxObj);
				m_buttonBg.enabled = true;
				m_buttonBgCharged.enabled = false;

				CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.skill_start);

				PuzzleRiver.isSkillCharge = false;

				PuzzleSkill.UseSkillReq();

				if (PuzzleTutorialManager.Exists) {
					PuzzleTutorialManager.HideTapArrow();
				}
			}
		}

		/// <summary>
		/// Unscaled time keeps the double-flick window running regardless of the time scale.
		/// </summary>
		void update_flick_up() {
			if (m_flickUpTimer > 0f) {
				m_flickUpTimer -= Time.unscaledDeltaTime;
				if (m_flickUpTimer <= 0f) {
					m_flickUpCount = 0;
				}
			}
		}

		/// <summary>
		/// The first flick opens a window of m_satisfyMultiFlickSpan seconds, and a second flick
		/// inside it counts as a click. With a span of 0.3, flicks at 0 and 0.2 s click; flicks at
		/// 0 and 0.4 s only open a new window.
		/// </summary>
		void on_flick_up() {
			if (m_flickUpTimer > 0f) {
				++m_flickUpCount;
			}
			else {
				m_flickUpCount = 1;
			}

			if (m_flickUpCount >= 2) {
				OnClick();
				m_flickUpCount = 0;
				m_flickUpTimer = 0f;
			}
			else {
				m_flickUpTimer = RuleDefinition.skill.m_satisfyMultiFlickSpan;
			}
		}

	    void use_gauge_stock()
	    {
	        // Goes through the target setter, so the sum is clamped to 1 and has no effect while
	        // adding is still blocked; the stock is cleared in every case.
	        target_fill_amount += m_gaugeStock;
	        m_gaugeStock = 0f;
	    }
	}
}

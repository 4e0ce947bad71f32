/*
 * A singleton that holds puzzle rules: a lazily loaded rule definition, a fever gauge amount per
 * piece, the usable items and the game time. It also keeps a skill-button side in PlayerPrefs.
 * Most static accessors tolerate a missing instance by returning null or 0 and ignoring writes;
 * IsUseItem does not.
 */
using System;
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex {
	/// <summary>
	/// ルール管理
	/// </summary>
	public class RuleManager : Framework.SingletonBase<RuleManager>
	{
		// ==============================
		// enum, constant
		// ==============================
		public enum eSkillButtonPosition : int {
			Left,
			Right,
		}

		private static readonly string c_skillButtonPositionKey = "SKILL_BUTTON_POSITION";


		// ==============================
		// serialize members
		// ==============================
		public string m_ruleDefinitionFile;	// ルール定義ファイル
		public float m_gameTime;			// ゲーム時間
		public GameDef.ePUZZLE_ITEM[] m_useItemArray;

		// ==============================
		// member
		// ==============================
		private float m_addFeverGaugeAmountPerPiece; // ピース１つ毎に増加するフィーバーゲージ量
		private RuleDefinition m_ruleDefinition;	// ルール定義

		// アクセサ ===============================
		public static RuleDefinition ruleDefinition {
			get {
				return SingletonBase<RuleManager>.Instance != null ? SingletonBase<RuleManager>.Instance.rule_definition : null;
			}
		}

		private RuleDefinition rule_definition {
			get {
				// Loaded from m_ruleDefinitionFile on first access and cached. If the load yields
				// null, it is tried again on the next access.
				if (m_ruleDefinition == null) {
					m_ruleDefinition = Framework.ResourceLoader.Load<RuleDefinition>(m_ruleDefinitionFile);
				}
				return m_ruleDefinition;
			}
		}

		public static float addFeverGaugeAmountPerPiece {
			get {
				return (SingletonBase<RuleManager>.Instance != null) ? SingletonBase<RuleManager>.Instance.m_addFeverGaugeAmountPerPiece : 0f;
			}
			set {
				if (SingletonBase<RuleManager>.Instance != null) {
					SingletonBase<RuleManager>.Instance.m_addFeverGaugeAmountPerPiece = value;
				}
			}
		}

		public static eSkillButtonPosition skillButtonPosition {
			get {
				// Returns Right when the key was never set. A stored int is cast to the enum
				// without range checks.
				var position = (eSkillButtonPosition)PlayerPrefs.GetInt(c_skillButtonPositionKey, (int)eSkillButtonPosition.Right);
				return position;
			}
			set {
				PlayerPrefs.SetInt(c_skillButtonPositionKey, (int)value);
			}
		}

		// メソッド ===============================
		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {
		}

		public static bool IsUseItem(GameDef.ePUZZLE_ITEM in_item_id) {
			// Unlike the other static accessors, this needs a live instance; there is no null
			// check before the call.
			return Framework.SingletonBase<RuleManager>.Instance.is_use_item(in_item_id);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void OnSingletonAwake()
		{
		}

		/// <summary>
		/// 後始末
		/// </summary>
		protected override void OnSingletonDestroy()
		{
		}

		private bool is_use_item(GameDef.ePUZZLE_ITEM in_item_id) {
			// True when the item appears anywhere in m_useItemArray; duplicates make no
			// difference.
			return Array.FindIndex(m_useItemArray, (GameDef.ePUZZLE_ITEM item_id) => {return item_id == in_item_id;}) >= 0;
		}
	}
}

/*
 * Serialized puzzle rule tuning, grouped into nested parameter classes. Static properties forward
 * to the asset held by RuleManager.ruleDefinition. Initialize must run once after loading: it
 * sorts the combo reset delays and builds the special piece lookup, and SpecialKindParam fails
 * with a null dictionary until it has run. basic_t.CalcScoreRatio combines combo and match bonuses
 * and may raise the match bonus with a room item value from the network start data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rule = Telrorex.RuleDefinition;
using GameDef = Telrorex.Network.GameDef;

namespace Telrorex
{
//----------------------------------------------------------------
// ゲームルール定義
//----------------------------------------------------------------
public class RuleDefinition : ScriptableObject
{
	//--------------------------------------------------------
	[Serializable]
	public class basic_t
	{
		public float m_matchScoreRatio;
		public float m_comboScoreRatio;
		public int m_specialMatchCount;	// 特殊ピース生成条件となる同時消し個数
		[Serializable]
		public class combo_reset_delay_t
		{
			public int	m_count;	// コンボ数
			public float	m_time;	// 遅延時間
		}
		public combo_reset_delay_t[] m_comboResetDelayArray;
		public void Initialize()
		{
			// Sorts the delay table by m_count in ascending order. Array.Sort is not stable, so
			// entries with the same count may come out in either order.
			Array.Sort(m_comboResetDelayArray, (lhs, rhs) =>
			{
				return lhs.m_count.CompareTo(rhs.m_count);
			});
		}
		/// <summary>
		/// Multiplies a combo factor and a match factor. Each factor counts only when its condition
		/// holds; otherwise it stays 1. Example: combo 2 with m_comboScoreRatio 0.1 gives 1.2,
		/// match 5 with m_matchScoreRatio 0.2 gives 1 + 3 × 0.2 = 1.6, and the result is 1.92.
		/// </summary>
		public float CalcScoreRatio(int in_matchCount, int in_comboCount)
		{
			float ratio = 1;
			if(in_comboCount > 0)
			{
				ratio *= (1f + in_comboCount * m_comboScoreRatio);
			}
			if(in_matchCount >= 3)
			{
				var matchScoreRatio = m_matchScoreRatio;
				// The room item value is read as a percent (30 becomes 0.3). Mathf.Max means a
				// placed item can only raise the match ratio. In the example above, 0.3 replaces
				// 0.2 and the match factor becomes 1.9, for 2.28 overall.
				var param = PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.MatchScoreUp);
				if(param > 0)
				{
					// roomItem 設置してあれば
					matchScoreRatio = Mathf.Max(param * 0.01f, matchScoreRatio);
				}
				ratio *= 1f + (in_matchCount - 2) * matchScoreRatio;
			}
			return ratio;
		}
	}
	//--------------------------------------------------------
	[Serializable]
	public class piece_t
	{
		[ArrayEnumLabel(typeof(PieceParam.eSize))]
		public size_param_t[] m_sizeParamArray;
		public alpha_param_t m_alphaParam;

		[Serializable]
		public class special_kind_key_value_t : Util.KeyValue<PieceParam.eSpecialKindID, special_kind_param_t>{}
		public special_kind_key_value_t[] m_specialKindKeyValueArray;
		[NonSerialized]
		public Dictionary<PieceParam.eSpecialKindID, special_kind_param_t> m_specialKindParamDict;

		public common_special_param_t m_commonSpecialParam;

		public time_plus_param_t m_timePlusParam;
		public magnet_param_t m_magnetParam;
		public pinball_param_t m_pinballParam;
		public shake_by_miss_param_t m_shakeByMissParam;

		public void Initialize()
		{
			// Rebuilt from scratch on each call. Dictionary.Add throws ArgumentException on a
			// repeated key, so each special kind id may appear only once in the serialized array.
			m_specialKindParamDict = new Dictionary<PieceParam.eSpecialKindID, special_kind_param_t>();
			foreach(var kv in m_specialKindKeyValueArray)
			{
				m_specialKindParamDict.Add(kv.key, kv.value);
			}
		}
		// 特殊パラメータ
		public special_kind_param_t SpecialKindParam(PieceParam.eSpecialKindID in_specialKindID)
		{
			special_kind_param_t param;
			// Returns null for ids missing from the array, so callers must handle null.
			return m_specialKindParamDict.TryGetValue(in_specialKindID, out param) ? param : null;
		}
		//--------------------------------------------
		[Serializable]
		public class size_param_t
		{
			public float m_displayScale;
			public float m_touchScale;
			public float m_scoreRatio;
			public float m_skillChargeRatio;	// チャージパーツ出力可能量
		}
		//--------------------------------------------
		[Serializable]
		public class alpha_param_t
		{
			public float m_minAlpha;
			public float m_addSpeed;
			public float m_subSpeed;
		}
		//--------------------------------------------
		[Serializable]
		public class special_kind_param_t
		{
			public string m_spriteName;
		}
		//--------------------------------------------
		[Serializable]
		public class common_special_param_t
		{
			public int m_maxLevel;
		}
		//--------------------------------------------
		[Serializable]
		public class time_plus_param_t
		{
			public float m_addSpan;
			public float m_addSpanByLevel;
			public float m_delay;
		}
		//--------------------------------------------
		[Serializable]
		public class score_param_base_t
		{
			public float m_scoreRatio;
			public float m_scoreRatioByLevel;
			public float CalcScoreRatioByLevel(int in_level)
			{
				// Grows linearly with level. Example: base 1.0, 0.5 per level, level 3 gives 2.5.
				return m_scoreRatio + (in_level * m_scoreRatioByLevel);
			}
		}
		//--------------------------------------------
		[Serializable]
		public class magnet_param_t : score_param_base_t
		{
			public float m_range;
			public float m_moveSpeed;
		}
		//--------------------------------------------
		[Serializable]
		public class pinball_param_t : score_param_base_t
		{
			public float m_flipSensitivity;	// フリックの強さ判定に必要な移動量
			public float m_radius;
			public float m_speed;
			public float m_span;			// 次の処理を実行するまでの時間
		}
		//--------------------------------------------
		[Serializable]
		public class shake_by_miss_param_t
		{
			public float m_span;					// 消去しない場合の揺れる（ピコピコする）周期
			public float m_cycleMagnification;		// 消去しない場合が続くと揺れ幅（周期）が増加する
			public float m_maxOffset;				// 最大拡大率に係る変数初期値
		}
	}
	//--------------------------------------------------------
	[Serializable]
	public class act_t
	{
		[ArrayEnumLabel(typeof(PuzzleCutScene.eAct))]
		public param_t[] m_paramArray;

		//------------------------------
		public float GetScoreRatio(PuzzleCutScene.eAct in_act)
		{
			return get_param(in_act).m_scoreRatio;
		}
		//------------------------------
		param_t get_param(PuzzleCutScene.eAct in_act)
		{
			// Out-of-range acts fall back to the first or last entry instead of throwing. An empty
			// array still fails, because the clamp cannot produce a valid index.
			var actIndex = Mathf.Clamp((int)in_act, 0, m_paramArray.Length - 1);
			return m_paramArray[actIndex];
		}
		//------------------------------
		[Serializable]
		public class param_t
		{
			public float m_scoreRatio;
		}
	}
	//--------------------------------------------------------
	[Serializable]
	public class flow_t
	{
		public normal_t m_normal;

		public flick_t m_flick;

		public swipe_paging_t m_swipePaging;

		//----------------------------------
		[Serializable]
		public class normal_t
		{
			public float m_speed;
			public float m_acceleration;
		}
		//----------------------------------
		[Serializable]
		public class flick_t
		{
			public float m_sensitivity; // フリック感度
		}
		//----------------------------------
		[Serializable]
		public class swipe_paging_t
		{
			public float m_averageSpan;			// 速度計測に使用する間隔 (sec)
			public float m_samplingRate;		// 速度サンプリングレート [0~1]
			public float m_maxRange;			// 最大移動範囲
			public float m_slowDown;			// 減速係数 ( 値が小さいほど減速は緩やか)
			public float m_recognizedRangeDeg;	// 認識範囲角度
			public float m_showSignThreshold;	// 表示を切り替える移動量閾値
		}
	}
	//--------------------------------------------------------
	[Serializable]
	public class fever_t
	{
		public float m_addFeverTime;	// フィーバー中に1つのピース消すごとに伸びるフィーバー時間
		public float m_scoreRatio;
		public float m_flashTime;

		// リーダーピースの変化
		public float m_pieceRotateSpan;		// 回転する時間
		public float m_pieceRotateInterval;	// 回転が終了し、タップ受付開始までの時間
		public float[] m_leaderPieceRatioFirstArray;
	}
	//--------------------------------------------------------
	[Serializable]
	public class fever_gauge_t
	{
		public int m_numberOfPiece;
	}

	[Serializable]
	public class skill_t
	{
		public float m_satisfyMultiFlickSpan;		// マルチ条件のフリック同時発動条件間隔
		public float m_chargeEfcGenerateInterval;	// チャージ演出時のチャージエフェクト出現間隔
	}
	//--------------------------------------------------------
	[Serializable]
	public class item_impact_t
	{
		[Serializable]
		public class param_t
		{
			public GameDef.ePUZZLE_ITEM m_item_id;
			public float m_impact;
		}
		public param_t[] m_paramArray;
		public param_t get_param(GameDef.ePUZZLE_ITEM in_item_id)
		{
			// Linear search that returns the first entry whose item id matches, or null when none
			// does.
			int index = System.Array.FindIndex(m_paramArray, (p) => p.m_item_id == in_item_id);
			return (index >= 0) ? m_paramArray[index] : null;
		}
	}
	//--------------------------------------------------------
	[Serializable]
	public class curtain_call_t
	{
		public float m_remainingTimeToReviewStage;
		public float m_span;
	}
	//--------------------------------------------------------
	[Serializable]
	public class last_bonus_t
	{
		public int m_scoreOfspecialPiece;	// 特殊ピース（お邪魔ピース以外）がフリックされた時のスコア
	}
	//--------------------------------------------------------
	[Serializable]
	public class collection_object_t
	{
		public float m_dispOffset;
		public float m_radius;
		public float m_span;
	}
	//--------------------------------------------------------
	[Serializable]
	public class room_sp_impact_t
	{
		/// <summary>
		/// Kept private and exposed only through the read-only property below.
		/// </summary>
		[SerializeField] private ulong m_addScoreByCombo_RatioPercent;
		public ulong addScoreByCombo_RatioPercent
		{
			get { return m_addScoreByCombo_RatioPercent; }
		}
	}
	//--------------------------------------------------------
	[Serializable]
	public class misc_t
	{
		public float m_matchCountDispOffsetNormal;
		public float m_matchCountDispOffsetFever;
	}

	//-------------------
	public basic_t			m_basic;			// 基本
	public piece_t			m_piece;			// ピース
	public act_t			m_act;				// 演出
	public flow_t			m_flow;				// 流れ
	public fever_t			m_fever;			// フィーバー
	public fever_gauge_t	m_feverGauge;		// フィーバーゲージ
	public skill_t			m_skill;			// スキル
	public item_impact_t	m_itemImpact;		// アイテムインパクト
	public curtain_call_t	m_curtainCall;		// カーテンコール
	public last_bonus_t		m_lastBonus;		// 最終ボーナス
	public collection_object_t m_collectionObject;
	[SerializeField] private room_sp_impact_t m_roomSpImpact;
	public misc_t			m_misc;				// その他

	/// <summary>
	/// Each shortcut goes through Instance on every access, so it always reflects whatever asset
	/// RuleManager currently holds.
	/// </summary>
	public static basic_t			basic			{ get { return Instance.m_basic; } }
	public static piece_t			piece			{ get { return Instance.m_piece; } }
	public static act_t				act				{ get { return Instance.m_act; } }
	public static flow_t			flow			{ get { return Instance.m_flow; } }
	public static fever_t			fever			{ get { return Instance.m_fever; } }
	public static fever_gauge_t		feverGauge		{ get { return Instance.m_feverGauge; } }
	public static skill_t			skill			{ get { return Instance.m_skill; } }
	public static item_impact_t		itemImpact		{ get { return Instance.m_itemImpact; } }
	public static curtain_call_t	curtainCall		{ get { return Instance.m_curtainCall; } }
	public static last_bonus_t		lastBonus		{ get { return Instance.m_lastBonus; } }
	public static collection_object_t collectionObject { get { return Instance.m_collectionObject; } }
	public static room_sp_impact_t	roomSpImpact	{ get { return Instance.m_roomSpImpact; } }
	public static misc_t			misc			{ get { return Instance.m_misc; } }

	public static RuleDefinition Instance
	{
		get
		{
			return RuleManager.ruleDefinition;
		}
	}
	/// <summary>
	/// Only basic_t and piece_t need setup after deserialization; the other groups are read as
	/// stored.
	/// </summary>
	public void Initialize()
	{
		m_basic.Initialize();
		m_piece.Initialize();
	}
}

} // Porthos

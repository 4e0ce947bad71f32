/*
 * Defines the ability enumeration, the AbilityFlag set built on it, and the parameter classes held
 * by SkillData's AllLevelParam and LevelParam fields. Classes whose names contain AllLevel carry
 * values shared by every level of a skill, and they stay whole when SkillData trims its level
 * table. The plain Param classes sit inside each LevelParam, so only the selected level's copy
 * survives CreateCurrentSkillData. Each parameter field carries a SkillFieldAttribute with a
 * Japanese label. The declarations are spread over three partial blocks of SkillData that merge
 * into one class.
 */
using UnityEngine;

//スキルデータ管理クラスの定義系パラメーター
namespace Telrorex
{
	public partial class SkillData
	{
		//スキル能力
		[System.Flags]
		[EnumLabel("アビリティ")]
		public enum eAbility
		{
			/// <summary>
			/// No member has an explicit value, so each takes the previous value plus one, starting
			/// from 0: AppleBomb is 0, ChangeFlowSpeed 1, ForceFever 2. Inserting or reordering a
			/// member therefore changes the number of every member after it. Each EnumLabel holds
			/// the Japanese display name.
			/// </summary>
			[EnumLabel("リンゴ爆弾")]	AppleBomb,
			[EnumLabel("流速を変える")]	ChangeFlowSpeed,
			[EnumLabel("すぐフィーバー開始")]	ForceFever,
			[EnumLabel("マイクロピース出現")]	MicroPiece,
			[EnumLabel("出現ピース種類を減らす")]	ReducePieceKind,
			[EnumLabel("ゲームタイマー加算")]	AddGameTimer,
			[EnumLabel("スコア倍率アップ")]	ScoreRatioUp,
			[EnumLabel("違う種類のピースをすり抜ける")]	Slip,
			[EnumLabel("全てのピースとくっつく")]	SticksAny,
			[EnumLabel("タッチで消える")]	EraseByTouch,
			[EnumLabel("一番多い種類のピースを消す")]	EraseMajorPiece,
			[EnumLabel("盤面にスペシャルピース追加")]	AddSpecialPiece,
			[EnumLabel("ピース「大」のみになる")]	LargePiece,
			[EnumLabel("ゲームタイマーを止める")]	StopGameTimer,
			[EnumLabel("ランダムピース消去")]	EraseRandomPiece,
			[EnumLabel("即時発動ボム")]	AutoBomb,
			[EnumLabel("特大ピースに入替")]	ChangeLargeLarge,
			[EnumLabel("吸引して消去")]	Absorption,
			[EnumLabel("マッチ時に周囲も消去")]	ErasePeriphery,
			[EnumLabel("範囲消去")]	EraseArea,
			[EnumLabel("移動オブジェクトで消去")]	EraseSweep,
			[EnumLabel("放射状に移動オブジェクトを発生させて消去")]	EraseRadially,
			[EnumLabel("巨大ピース出現")]	AddHugePiece,
			[EnumLabel("瓶をタップすると金平糖が飛び出す")]	JumpOutKompeito,
			[EnumLabel("スキルゲージ上昇率変更")]	ModifySkillChargeRatio,
			[EnumLabel("移動オブジェクトで消去(エフェクト埋め込み）")]	EraseSweepByEffect,
			[EnumLabel("時計の針を回して消去")]	EraseByClock,
			[EnumLabel("ピースを掴めない")]	CannotCatchPiece,
			[EnumLabel("ピース消去(煙)")]	EraseBySmoke,
			[EnumLabel("磁石（エフェクト埋め込み）")]	MagnetByEffect,
			[EnumLabel("移動オブジェクトで消去（新）")]	EraseSweepByObject,
			[EnumLabel("範囲消去(一定時間持続）")]	EraseAreaPersistently,
			[EnumLabel("特殊ピンボール発生")]	CreateUniquePinball,
			[EnumLabel("リーダー以外のピースを消去")]	EraseOtherPiece,
			[EnumLabel("フィーバーゲージ上昇率変更")]	ModifyFeverChargeRatio,
			[EnumLabel("特定レイヤーのピースタッチ無効")]	IgnorePieceTouchByLayer,
			[EnumLabel("タップで消去オブジェクト発生")]	CreateSweepObjectByTap,
			[EnumLabel("ドラッグ可能オブジェクトで消去")]	EraseByDraggableObject,
			[EnumLabel("ランダムピース選択(効果はエフェクト埋め込み)")]	SelectRandomPiece,
			[EnumLabel("タップするとスコアが増える")]	AddScoreByTap,
			[EnumLabel("ギターから発生する音符で消す")]	EraseByGuitarNotes,
			[EnumLabel("固定位位置にマイクロピース出現")]	CreateMicroPieceFixedPosition,
			[EnumLabel("消去数に応じてゲームタイマー加算")]	AddGameTimerByNumberOfErase,
			[EnumLabel("ランダムピース種類消去")]	EraseRandomPieceKind,
			[EnumLabel("一定時間操作を受け付けない")]	ControlOffFixedTime,
			[EnumLabel("ランダムピース消去(アニメーションイベント依存)")]		EraseRandomPieceByAnimEvent,
			[EnumLabel("ピースが逆流する")]	BackFlowPiece,
			[EnumLabel("特殊ピンボールで消す(自動)")]	EraseByUniquePinballAuto,
			[EnumLabel("全てのピースを消す")]	EraseAllPiece,
			[EnumLabel("消去オブジェクト発生(自動)")]	CreateSweepObjectAuto,
			[EnumLabel("波でピースを消す→マイクロピース配置")]	EraseByWaveAndDisposeMicroPiece,
			[EnumLabel("マイクロピースにボム効果追加")]	AddBombImpactToMicroPiece,
			[EnumLabel("玉手箱を選択")]	SelectCasket,
			[EnumLabel("スペシャルマッチカウント変更")]	ChageSpecialMatchCount,
			[EnumLabel("なぞって消す")]	EraseByTrace,
			[EnumLabel("一定時間操作を受け付けない(レベル共通パラメーター使用)")]	ControlOffFixedTimeByLevel,
			[EnumLabel("うさぎの罠")]	RabbitTrap,
			[EnumLabel("横笛から発生する音符で消す")]	EraseByFluteNotes,
			[EnumLabel("スペシャルピースに入れ替える")]	ChangeSpecialPiece,
		};
		//アビリティフラッグ
		[System.Serializable]
		public class AbilityFlag : Util.Flag<eAbility>
		{
			/// <summary>
			/// The params array lets SkillData's field initializer call new AbilityFlag() with no
			/// arguments. Each listed ability is switched on through the indexer inherited from
			/// Util.Flag. A repeated ability just sets the same entry again, and unlisted abilities
			/// keep whatever the base class gives them.
			/// </summary>
			public AbilityFlag( params eAbility[] in_abilityArray )
			{
				foreach( eAbility ab in in_abilityArray )
				{
					this[ ab ] = true;
				}
			}
		};
		
#region リンゴ爆弾
		//リンゴ爆弾のレベル間共通パラメーター
		[System.Serializable]
		public class AppleBombAllLevelParam
		{
			/// <summary>
			/// Shared by all levels, so the delay from creation to effect does not change with
			/// skill level. Radius and positions vary per level in AppleBombParam.
			/// </summary>
			[SkillFieldAttribute( "発生→効果発動までの時間" ) ]		public float m_delay;
		}
			
		//リンゴ爆弾のレベル個別パラメーター
		[System.Serializable]
		public class AppleBombParam
		{
			[SkillFieldAttribute("効果半径")]		public float                       m_radius;
			/// <summary>
			/// Starts as an empty array rather than null, so a level with no positions set yields
			/// zero entries. The other Vector2Serializer arrays in these classes follow the same
			/// pattern.
			/// </summary>
			[SkillFieldAttribute("生成位置")]		public Util.Vector2Serializer[] m_createPosArray = new Util.Vector2Serializer[0];
		}
#endregion

#region 流速を変える
		//流速を変えるのレベル間共通パラメーター
		[System.Serializable]
		public class ChangeFlowSpeedParamAllLevel
		{
			[SkillFieldAttribute("流速")]		public float m_speed;
		}
#endregion


#region マイクロピース出現

		//マイクロピースのレベル間共通パラメーター
		[System.Serializable]
		public class MicroPieceAllLevelParam
		{
			/// <summary>
			/// The appearance radius is shared. How many pieces convert, and how many micro pieces
			/// each one becomes, are per-level values in MicroPieceParam.
			/// </summary>
			[SkillFieldAttribute("出現半径")]		public float m_appearanceRadius;
		}
		
		//マイクロピースのレベル個別パラメーター
		[System.Serializable]
		public class MicroPieceParam
		{
			[SkillFieldAttribute("変換元ピース数")]	public int	m_changeNum;
			[SkillFieldAttribute("１つあたりのマイクロピース数")]	public int	m_microNum;
		}

#endregion

#region 出現ピース種類を減らす
		
		//出現するピース種類を減らすのレベル間共通パラメーター
		[System.Serializable]
		public class ReducePieceKindAllLevelParam
		{
			/// <summary>
			/// A character id, not a count. ReducePieceKindParam.m_reduceNum gives, per level, how
			/// many kinds to remove.
			/// </summary>
			[SkillFieldAttribute("優先的に残すキャラ")]	public int	m_priorCharaId;
		}
		
		//出現するピース種類を減らすのレベル個別パラメーター
		[System.Serializable]
		public class ReducePieceKindParam
		{
			[SkillFieldAttribute("いくつピースを減らす？")]	public int	m_reduceNum;
		}

#endregion

#region タッチで消える

		//タッチで消えるのレベル間共通パラメーター
		[System.Serializable]
		public class EraseByTouchAllLevelparam
		{
			/// <summary>
			/// This ability has no per-level class, so its erase radius and effect interval are the
			/// same at every level.
			/// </summary>
			[SkillFieldAttribute("消去範囲")]	public float	m_eraseRadius;
			[SkillFieldAttribute("エフェクト再生間隔")]	public float	m_signEfcInterval;
		}
#endregion

#region 一番多い種類のピースを消す
		
		[System.Serializable]
		public class EraseMajorPieceAllLevelParam
		{
			/// <summary>
			/// Both values apply at every level: the delay before erasing starts, and whether a
			/// special piece is also created.
			/// </summary>
			[SkillFieldAttribute("消去開始ディレイ")]public float m_eraseStartDelay;
			[SkillFieldAttribute("[追加効果]SPピース生成")]public bool m_isCreateSpecialPiece;
		};
#endregion

#region スペシャルピース追加

		//スペシャルピース追加のレベル間共通パラメーター
		[System.Serializable]
		public class AddSpecialPieceAllLevelParam
		{
			/// <summary>
			/// The delay and effect id are shared. Piece level and creation positions vary per
			/// level in AddSpecialPieceParam.
			/// </summary>
			[SkillFieldAttribute("ディレイ")]	public	float	m_delay;
			[SkillFieldAttribute("使用エフェクトID")]	public int	m_effectId;
		}
		
		//スペシャルピース追加のレベル個別パラメーター
		[System.Serializable]
		public class AddSpecialPieceParam
		{
			[SkillFieldAttribute("ピースレベル")]	public int							m_pieceLevel;
			[SkillFieldAttribute("生成位置")]	public Util.Vector2Serializer[]	m_createPosArray = new Util.Vector2Serializer[0];
		}

#endregion

#region ランダムピース消去
		
		//ランダムピース消去のレベル個別パラメーター
		[System.Serializable]
		public class EraseRandomPieceParam
		{
			/// <summary>
			/// Per-level only: there is no shared class for this ability, and the erase count can
			/// differ between levels.
			/// </summary>
			[SkillFieldAttribute("いくつ消す？")]	public int	m_eraseNum;
		}
		
#endregion

#region 即時発動ボム
		//即時発動ボムのレベル個別パラメーター
		[System.Serializable]
		public class AutoBombParam
		{
			/// <summary>
			/// Same shape as AppleBombParam, but this ability has no shared class, so nothing in
			/// AllLevelParam applies to it.
			/// </summary>
			[SkillFieldAttribute("効果半径")]		public float                       m_radius;
			[SkillFieldAttribute("生成位置")]		public Util.Vector2Serializer[] m_createPosArray = new Util.Vector2Serializer[0];
		}
#endregion

#region 特大ピースに入替
		//特大ピース入替のレベル間共通パラメーター
		[System.Serializable]
		public class ChangeLargeLargeAllLevelParam
		{
			/// <summary>
			/// The radius is shared across levels, while ChangeLargeLargeParam sets per level how
			/// many pieces are swapped.
			/// </summary>
			[SkillFieldAttribute("効果半径")]		public float m_radius;
		}
		
		//特大ピース入替のレベル個別パラメーター
		[System.Serializable]
		public class ChangeLargeLargeParam
		{
			[SkillFieldAttribute("いくつ入れ替える？")]	public int	m_changeNum;
		}
#endregion

#region 吸引して消去
		//吸引して消去のレベル個別パラメーター
		[System.Serializable]
		public class AbsorptionParam
		{
			/// <summary>
			/// Two radii with different jobs: per their labels, m_radius is the pull range and
			/// m_eraseRadius is the erase range. m_destroySpan is in seconds.
			/// </summary>
			[SkillFieldAttribute("吸引する範囲")]	public float m_radius;
			[SkillFieldAttribute("消去を行う範囲")]	public float m_eraseRadius;
			[SkillFieldAttribute( "吸引する速度" ) ]	public float m_speed;
			[SkillFieldAttribute( "吸引終了時間（秒）" ) ]	public float	m_destroySpan;
			[SkillFieldAttribute("生成位置")]		public Util.Vector2Serializer[] m_createPosArray = new Util.Vector2Serializer[0];
		}
#endregion

#region マッチ時に周囲も消去
		//マッチ時に周囲も消去のレベル個別パラメーター
		[System.Serializable]
		public class ErasePeripheryParam
		{
			/// <summary>
			/// Per its label, a multiplier applied to the effect radius, not a radius in its own
			/// right.
			/// </summary>
			[SkillFieldAttribute( "効果半径倍率" ) ]	public float m_scale;
		}
		
#endregion

#region 巨大ピース出現

	//巨大ピース入替のレベル間共通パラメーター
	[System.Serializable]
	public class AddHugePieceAllLevelparam
	{
		/// <summary>
		/// Declared with shallower indentation, but still inside the first SkillData partial block,
		/// as are the classes down to CreateUniquePinballParam. This ability has no per-level
		/// class.
		/// </summary>
		[SkillFieldAttribute( "吸引する速度" ) ]		public float m_absorptionSpeed;
		[SkillFieldAttribute( "スキル終了前の威力減衰速度" ) ]		public float m_destructRatioSpeed;
		[SkillFieldAttribute( "消去範囲" ) ]	public float	m_eraseRadius;
	}
#endregion

#region スキルゲージ上昇率変更
		//スキルゲージ上昇率変更のレベル間共通パラメーター
		[System.Serializable]
		public class ModifySkillChargeRatioAllLevelParam
		{
			/// <summary>
			/// Rate applied to skill-gauge charging, shared by all levels.
			/// ModifyFeverChargeRatioAllLevelParam has the same shape for the fever gauge.
			/// </summary>
			[SkillFieldAttribute("増減率")	]	public float m_ratio;
		}
#endregion


#region 瓶をタップすると金平糖が飛び出す
		//瓶をタップすると金平糖が飛び出すのレベル間共通パラメーター
		[System.Serializable]
		public class JumpOutKompeitoAllLevelParam
		{
			[SkillFieldAttribute("???回タップすると")]	public int m_tapCount;
			[SkillFieldAttribute("???秒タイム加算")]	public float	m_addTime;
		}

		[System.Serializable]
		public class JumpOutKompeitoParam
		{
			/// <summary>
			/// The score varies per level, while the tap count and added time come from
			/// JumpOutKompeitoAllLevelParam. This score is a float, whereas
			/// AddScoreByTapParam.m_score is an int.
			/// </summary>
			[SkillFieldAttribute("スコア")]	public float	m_score;
		}
#endregion

#region ピース消去(煙)
		//煙エフェクトによりピース消去のレベル間共通パラメーター
		[System.Serializable]
		public class EraseBySmokeAllLevelParam
		{
			/// <summary>
			/// Per the labels, a base erase interval plus a fluctuation amount. There are no
			/// per-level values.
			/// </summary>
			[SkillFieldAttribute("消去間隔")]	public float	m_interval;
			[SkillFieldAttribute("消去間隔のゆらぎ")]	public float	m_intervalFluctuation;
		}
#endregion

#region 葉っぱとテキストによるピース一掃

	//葉っぱ魔法レベル間共通パラメーター
	[System.Serializable]
	public class MagnetByEffectAllLevelParam
	{
		/// <summary>
		/// The pull speed is shared, while the appearance positions are set per level in
		/// MagnetByEffectParam.
		/// </summary>
		[SkillFieldAttribute("吸い込み速度")]	public float m_speed;
	}
		
	[System.Serializable]
	public class MagnetByEffectParam
	{
		[SkillFieldAttribute("出現位置")]	public Util.Vector2Serializer[] m_posArray = new Util.Vector2Serializer[0];
	}

#endregion


#region 移動オブジェクトで消去（新）
	//移動オブジェクトで消去のレベル個別パラメーター
	[System.Serializable]
	public class EraseSweepParam
	{
		/// <summary>
		/// Stored as entered. The label says the direction is normalized, so its length does not
		/// carry meaning for authors.
		/// </summary>
		[SkillFieldAttribute("移動方向(正規化されます)")]	public Util.Vector2Serializer	m_direction;
		[SkillFieldAttribute("速度")]	public float	m_speed;
		[SkillFieldAttribute("効果半径")]		public float                       m_radius;
		[SkillFieldAttribute("開始位置")]		public Util.Vector2Serializer[] m_startPosArray = new Util.Vector2Serializer[0];
	}

	[System.Serializable]
	public class EraseSweepByObjectAllLevelParam
	{
		/// <summary>
		/// Lower and upper bounds of the spawn interval, shared by all levels. The per-level count
		/// is EraseSweepByObjectParam.m_num.
		/// </summary>
		[SkillFieldAttribute("発生間隔(最小)")]	public float	m_intervalMin;
		[SkillFieldAttribute("発生間隔(最大)")]	public float	m_intervalMax;
	}

	[System.Serializable]
	public class EraseSweepByObjectParam
	{
		[SkillFieldAttribute("個数")]	public int	m_num;
	}
#endregion

#region 放射状に移動オブジェクトを発生

	//移動オブジェクトで消去のレベル個別パラメーター
	[System.Serializable]
	public class EraseRadiallyParam
	{
		/// <summary>
		/// A single start position, unlike the position arrays used by other abilities. Per the
		/// labels, m_num objects leave from it, and m_degreeOffset rotates their directions in
		/// degrees.
		/// </summary>
		[SkillFieldAttribute("開始位置")]	public Util.Vector2Serializer	m_startPos;
		[SkillFieldAttribute("個数")]	public int	m_num;
		[SkillFieldAttribute("速度")]	public float	m_speed;
		[SkillFieldAttribute("効果半径")]		public float                       m_radius;
		[SkillFieldAttribute("向きのオフセット(degree)")]	public float	m_degreeOffset;
	}
#endregion

#region 特殊ピンボール発生

	//レベル間共通パラメーター
	[System.Serializable]
	public class CreateUniquePinballAllLevelParam
	{
		/// <summary>
		/// The pinball duration is shared across levels, while
		/// CreateUniquePinballParam.m_pilballNum gives the per-level pinball count.
		/// </summary>
		[SkillFieldAttribute("ピンボール効果時間")]		public float m_pinballSpan;
	}

	//レベル間個別パラメーター
	[System.Serializable]
	public class CreateUniquePinballParam
	{
		[SkillFieldAttribute("発生するピンボール数")]	public int	m_pilballNum;
	}
#endregion
	}

	public partial class SkillData
	{
	#region フィーバーゲージ上昇率変更
		//フィーバーゲージ上昇率変更のレベル間共通パラメーター
		[System.Serializable]
		public class ModifyFeverChargeRatioAllLevelParam
		{
			[SkillFieldAttribute("増減率")]	public float m_ratio;
		}
	#endregion
		
		///レイヤー指定でピースをタッチ不可能にする
		[System.Serializable]
		public class IgnorePieceTouchByLayerAllLevelParam
		{
			/// <summary>
			/// No initializer, so in an instance built in code this stays null until data is
			/// assigned.
			/// </summary>
			[SkillFieldAttribute("レイヤー")]	public eLayer[] m_layerMaskArray;	//タッチを許可するレイヤー指定
		}
		
		///タップで消去オブジェクト発生
		[System.Serializable]
		public class CreateSweepObjectByTapAllLevelParam
		{
			[SkillFieldAttribute("移動速度")]	public float m_speed;	//オブジェクトの移動速度
			/// <summary>
			/// Angles in degrees, per the label. Like the layer array above, it has no initializer
			/// and is null until filled.
			/// </summary>
			[ SkillFieldAttribute( "移動方向(degree)" ) ]	public float[]	m_directionArray;	//オブジェクトの移動方向
		}
		
		///ドラッグ可能オブジェクトで消去
		[System.Serializable]
		public class EraseByDraggableObjectAllLevelParam
		{
			[SkillFieldAttribute("生成位置")]	public Util.Vector2Serializer	m_createPos;	//生成位置（現在地のシーケンスを取得できないため）
			[SkillFieldAttribute("消去開始閾値")]	public float	m_threshold;	//誤タッチを回避するドラッグ距離
		}
	}

	public partial class SkillData
	{
	#region ランダムピース選択
		//ランダムピース選択のレベル間個別パラメーター
		[System.Serializable]
		public class SelectRandomPieceParam
		{
			/// <summary>
			/// Per-level count of pieces to select. The ability's label says the resulting effect
			/// lives in the effect asset.
			/// </summary>
			[SkillFieldAttribute("選択個数")]	public int	m_selectNum;
		}
	#endregion

	#region タップでスコア増加
		//タップでスコア増加のレベル間個別パラメーター
		[System.Serializable]
		public class AddScoreByTapParam
		{
			/// <summary>
			/// Score added per tap, and it varies by level. There is no shared class for this
			/// ability.
			/// </summary>
			[SkillFieldAttribute("スコア")]	public int	m_score;
		}
	#endregion

	#region ギターから発生する音符で消す
		//ギターから発生する音符で消すのレベル間共通パラメーター
		[System.Serializable]
		public class EraseByGuitarNotesAllLevelParam
		{
			/// <summary>
			/// Interval and speed are shared. m_dirAngleArray holds int angles, unlike the float
			/// direction arrays of other abilities, and has no initializer.
			/// </summary>
			[SkillFieldAttribute("生成間隔(秒)")]	public float	m_interval;
			[SkillFieldAttribute("速度")]			public float	m_speed;
			[SkillFieldAttribute("移動方向(角度)")]	public int[]	m_dirAngleArray;
		}

		//ギターから発生する音符で消すのレベル間個別パラメーター
		[System.Serializable]
		public class EraseByGuitarNotesParam
		{
			/// <summary>
			/// Per-level number of generation cycles. The note lifetime for the level is picked
			/// from the enum below.
			/// </summary>
			[SkillFieldAttribute("生成回数")]		public int	m_loopNum;
			// 音符の寿命
			public enum eLifeTime
			{
				/// <summary>
				/// The members are ordinals 0 to 4 (One is 0, Three is 4), and each step adds half
				/// a second per the comments. The seconds exist only in those comments, so
				/// reordering members changes which lifetime a stored number means.
				/// </summary>
				One,		// 1秒
				OnePointFive,	// 1.5秒
				Two,		// 2秒
				TwoPointFive, // 2.5秒
				Three,		// 3秒
			}
			[ SkillFieldAttribute( "音符の寿命" ) ]	public eLifeTime	m_lifeTime;                                                                   	//音符の寿命	
		}
	#endregion

	#region 固定位置に指定数量とレベルでマイクロピースを配置する
		//固定位置で指定数量とレベルのマイクロピース生成のレベル間共通パラメーター
		[System.Serializable]
		public class CreateMicroPieceFixedPositionAlLLevelParam
		{
			/// <summary>
			/// Delay, radius and pieces per set are shared across levels. The positions are given
			/// per level in CreateMicroPieceFixedPositionParam.
			/// </summary>
			[SkillFieldAttribute( "発動遅延時間" ) ]	public float m_delay;
			[SkillFieldAttribute( "半径" ) ]	public float m_radius;
			[SkillFieldAttribute( "1セットあたりのピース数" ) ]	public int	m_numOfPiecePerSet;
		}

		//固定位置で指定数量とレベルのマイクロピース生成のレベル個別パラメーター
		[System.Serializable]
		public class CreateMicroPieceFixedPositionParam
		{
			[SkillFieldAttribute( "生成位置" ) ]	public Util.Vector2Serializer[]	m_posArray = new Util.Vector2Serializer[0];
		}
	#endregion

	#region ピースの消去数に応じてゲームタイマー追加
		//ピースの消去数に応じてゲームタイマー追加のレベル間共通パラメーター
		[System.Serializable]
		public class AddGameTimerByNumberOfEraseAllLevelParam
		{
			/// <summary>
			/// The piece effect id is shared. Seconds added per erased piece, and their ceiling,
			/// are per-level values in AddGameTimerByNumberOfEraseParam.
			/// </summary>
			[SkillFieldAttribute("ピースエフェクトID")]	public int	m_pieceEffectId;	//追加するピースエフェクトID
		}

		//ピースの消去数に応じてゲームタイマー追加のレベル個別パラメーター
		[System.Serializable]
		public class AddGameTimerByNumberOfEraseParam
		{
			[SkillFieldAttribute("1ピースあたりの加算秒数")]	public float	m_addTimePerPiece;	//1ピースあたりの加算秒数
			[SkillFieldAttribute("最大加算秒数")]	public float	m_addTimeMax;	//最大時間加算
		}
	#endregion

	#region ランダムピース種類を消す
		//ランダムに1種類消すレベル間共通パラメーター
		[System.Serializable]
		public class EraseRandomPieceKindAllLevelParam
		{
			/// <summary>
			/// There is no per-level class, so every level erases the same number of kinds after
			/// the same delay.
			/// </summary>
			[SkillFieldAttribute("何種類消すか")]	public int	m_numberOfPiecekind;	//何種類消すか
			[SkillFieldAttribute("発動までのディレイ")]	public float	m_delay;	//発動までのディレイ
		}
		
		//ランダムに1種類消すレベル間個別パラメーターはなし
	#endregion

	#region 一定時間操作を受け付けなくする
		//一定時間操作を受け付けなくすることで不正操作を防ぐレベル間共通パラメーター
		[System.Serializable]
		public class ControlOffFixedTimeAllLevelParam
		{
			/// <summary>
			/// A single lock span shared by all levels; this ability has no per-level class.
			/// </summary>
			[SkillFieldAttribute("効果時間")]	public float	m_span;	//操作を禁止する時間
		}
	#endregion

	#region アニメーションイベントで、指定数のピースをランダムに消す
		//アニメーションイベントで、指定数のピースをランダムに消す
		
		//アニメーションイベントで、指定数のピースをランダムに消すレベル間個別パラメーター
		[System.Serializable]
		public class EraseRandomPieceByAnimEventParam
		{
			/// <summary>
			/// Same field as EraseRandomPieceParam.m_eraseNum, held in a separate class for the
			/// animation-event variant.
			/// </summary>
			[SkillFieldAttribute("いくつ消す？")]	public int	m_eraseNum;
		}
		
	#endregion

	#region ピースの逆流
		//ピースの逆流レベル間共通パラメーター
		[System.Serializable]
		public class BackFlowPieceAllLevelParam
		{
			/// <summary>
			/// Acceleration and an erase-radius multiplier, the same for every level.
			/// </summary>
			[SkillFieldAttribute("移動加速度")]	public float	m_moveAccel;
			[SkillFieldAttribute("消去半径の倍率")]	public float	m_radiusScale;
		}
		//レベル毎は値を持たない
	#endregion

	#region 画面上に現れたスペシャルピンボールでピースを消す(自動)
		//画面上に現れたスペシャルピンボールでピースを消すレベル間共通パラメーター
		[System.Serializable]
		public class EraseByUniquePinballAutoAllLevelParam
		{
			/// <summary>
			/// Start position, start angle, speed and start delay for the pinball. All are shared,
			/// and there are no per-level values.
			/// </summary>
			[SkillFieldAttribute("初期位置")]	public Util.Vector2Serializer	m_initialPos;	//スペシャルピンボールの初期位置
			[SkillFieldAttribute("初期角度")]	public float	m_initialDir;	//スペシャルピンボールの初期角度
			[SkillFieldAttribute("移動速度")]	public float	m_speed;	//スペシャルピンボールの移動速度
			[SkillFieldAttribute("移動開始ディレイ")]	public float	m_moveStartDelay;	//スペシャルピンボールの初期に動かすディレイ
		}
		//レベル毎の値は持たない
	#endregion

	#region 全てのピースを消去
		//全てのピースを消去するレベル間共通パラメーター
		[System.Serializable]
		public class EraseAllPieceAllLevelParam
		{
			/// <summary>
			/// The delay and piece effect id are shared, and no per-level values exist.
			/// </summary>
			[SkillFieldAttribute("ディレイ")]	public float	m_delay;	//消去ディレイ
			[SkillFieldAttribute("ピースエフェクトID")]	public int	m_pieceEffectId;	//使用ピースエフェクトID
		}
		//レベル毎の値は持たない
	#endregion

	#region スキル発生物を出現させて消去
		//スキル発生物を出現させて消去するレベル間共通パラメーター
		[System.Serializable]
		public class CreateSweepObjectAutoAllLevelParam
		{
			/// <summary>
			/// Per the labels, four delays: before firing starts, between objects, between sets,
			/// and after the last object. m_moveDirectionSetArray lists the directions of a set,
			/// and the per-level CreateSweepObjectAutoParam.m_setCreateCount gives how many sets.
			/// </summary>
			[SkillFieldAttribute("発射開始ディレイ")]	public float m_startDelay;	//発射開始ディレイ
			[SkillFieldAttribute("オブジェクト生成ディレイ")]	public float	m_objCreateDelay;	//オブジェクト生成ディレイ
			[SkillFieldAttribute("セット生成ディレイ")]	public float	m_setCreateDelay;	//セット生成ディレイ
			[SkillFieldAttribute("終了ディレイ")]	public float	m_finishDelay;	//オブジェクト生成の最後のディレイ
			[SkillFieldAttribute("移動速度")]	public float	m_moveSpeed;	//移動速度
			[SkillFieldAttribute("移動方向セット")]	public float[]	m_moveDirectionSetArray;	//移動方向セット
		}
		
		//スキル発生物を出現させて消去するレベル間個別パラメーター
		[System.Serializable]
		public class CreateSweepObjectAutoParam
		{
			[SkillFieldAttribute("セット生成回数")]	public int m_setCreateCount;	//セット生成回数
		}
	#endregion

	#region 波エフェクトでピースを消去→マイクロピース配置
		//波エフェクトでピースを消去→マイクロピース配置するレベル間個別パラメーター
		[System.Serializable]
		public class EraseByWaveAndDisposeMicroPieceParam
		{
			/// <summary>
			/// Per-level micro piece positions, empty rather than null by default. This ability has
			/// no shared class.
			/// </summary>
			[SkillFieldAttribute( "マイクロピース生成位置" ) ]	public Util.Vector2Serializer[]	m_microPiecePosArray = new Util.Vector2Serializer[ 0 ];
		}
	#endregion

	#region マイクロピースにボム効果追加
		//マイクロピースにボム効果追加するレベル間共通パラメーター
		[System.Serializable]
		public class AddBombImpactToMicroPieceAllLevelParam
		{
			/// <summary>
			/// Bomb radius added to micro pieces, the same at every level.
			/// </summary>
			[SkillFieldAttribute("効果半径")]	public float	m_radius;	//ボムの効果半径
		}
	#endregion

	#region 玉手箱を選択
		//玉手箱を選択レベル間共通パラメーター
		[System.Serializable]
		public class SelectCasketAllLevelParam
		{
			/// <summary>
			/// Special piece kinds offered by the casket, empty by default. Count and level of the
			/// special pieces vary per level in SelectCasketParam.
			/// </summary>
			[SkillFieldAttribute( "出現するSPピースの種類" ) ]	public PieceParam.eSpecialKindID[]	m_specialKindIDArray = new PieceParam.eSpecialKindID[0];
		}
		
		//玉手箱を選択レベル間個別パラメーター
		[System.Serializable]
		public class SelectCasketParam
		{
			[SkillFieldAttribute("SPピース出現数")]	public int	m_specialPieceNum;	//スペシャルピース出現数
			[SkillFieldAttribute("SPピースレベル")]	public int	m_specialPieceLevel;	//スペシャルピースレベル
		}
	#endregion

	#region スペシャルマッチカウント変更
		//スペシャルマッチカウント変更レベル間個別パラメーター
		[System.Serializable]
		public class ChageSpecialMatchCountParam
		{
			/// <summary>
			/// Per-level only: the special match count to switch to, and the level added to the
			/// special match.
			/// </summary>
			[SkillFieldAttribute( "マッチカウント" ) ]	public int m_matchCount;	//切り替えたいスペシャルマッチカウント
			[SkillFieldAttribute( "加算レベル" ) ]	public int m_addLevel;	//加算するスペシャルマッチのレベル
		}
	
	#endregion

	#region なぞって消す
		//なぞって消す
		//レベル共通パラメーター
		[System.Serializable]
		public class EraseByTraceAllLevelParam
		{
			/// <summary>
			/// Touch radius for tracing, shared by all levels.
			/// </summary>
			[SkillFieldAttribute("タッチ半径")]	public float	m_radius;
		}
	#endregion


	#region うさぎの罠
		//うさぎの罠のレベル間共通パラメーター
		[ System.Serializable ]
		public class RabbitTrapAllLevelparam
		{
			/// <summary>
			/// Pull speed and stop threshold, both shared across levels.
			/// </summary>
			[ SkillFieldAttribute( "吸引する速度" ) ]		public float m_absorptionSpeed;
			[ SkillFieldAttribute( "ストップ判定閾値" ) ]		public float m_stopThreshold;
		}
	#endregion

	#region 横笛から発生する音符で消す
		[ System.Serializable ]
		public class EraseByFluteNotesAllLevelParam
		{
			/// <summary>
			/// Per the labels, a random starting fluctuation up to m_flucFirstValueMax, advanced at
			/// m_flucSpeed, with m_sideRange as the side-to-side swing. m_directionArray starts
			/// empty, unlike the guitar's m_dirAngleArray.
			/// </summary>
			[ SkillFieldAttribute( "移動速度" ) ]		public float m_speed;
			[ SkillFieldAttribute( "ゆらぎの最大初期値(※ランダム)" ) ]		public float m_flucFirstValueMax;
			[ SkillFieldAttribute( "ゆらぎ速度" ) ]		public float m_flucSpeed;
			[ SkillFieldAttribute( "左右の振れ幅" ) ]		public float m_sideRange;
			[ SkillFieldAttribute( "移動方向" ) ]		public float[] m_directionArray	 = new float[ 0 ];
		}
		
		[ System.Serializable ]
		public class EraseByFluteNotesParam
		{
			/// <summary>
			/// Short, Middle and Long are ordinals 0, 1 and 2. No durations are attached to them
			/// here.
			/// </summary>
			public enum eLifeTime
			{
				Short,
				Middle,
				Long,
			}
			
			[ SkillFieldAttribute( "音符の寿命" ) ]	public eLifeTime	m_lifeTime;
		}
	#endregion

	#region スペシャルピースに入れ替える
		[ System.Serializable ]
		public class ChangeSpecialPieceAllLevelParam
		{
			/// <summary>
			/// Special piece kinds to swap in, empty by default. How many pieces change is set per
			/// level in ChangeSpecialPieceParam.
			/// </summary>
			[ SkillFieldAttribute( "出現するスペシャルピース" ) ]		public PieceParam.eSpecialKindID[] m_specialKindIDArray = new PieceParam.eSpecialKindID[0];
		}
		
		[ System.Serializable ]
		public class ChangeSpecialPieceParam
		{
			[ SkillFieldAttribute( "いくつ入れ替える？" ) ]	public int	m_changeNum;
		}
	#endregion
	}
}

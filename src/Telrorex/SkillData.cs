/*
 * Holds one skill's serializable settings: ability flags, an auto-execution flag, effect resource
 * paths, parameters shared by every level and a table of per-level parameters.
 * CreateCurrentSkillData loads a skill definition through CommonContainer, clones it with
 * Instantiate and cuts the clone's level table down to the one entry that fits the requested
 * level. Callers then read that entry through firstLevelParam. SortLevelParam orders the table by
 * level. The selection step sorts its own candidates, but its fallback takes index 0, so the table
 * order still decides that case.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Telrorex
{
	//スキルデータ管理クラス
	//スキル定義データからコピーされ、テーブルから取得したパラメーター値をセットする。
	[ System.Serializable ]
	public partial class SkillData
	{
		/// <summary>
		/// Returns element 0 of the level table. Before trimming this is whichever entry comes
		/// first, which is the lowest level after SortLevelParam has run. After
		/// CreateCurrentSkillData it is the one entry chosen for the requested level.
		/// </summary>
		public LevelParam firstLevelParam
		{
			get
			{
				return m_levelParamArray[0];
			}
		}
		
		public AbilityFlag m_ability = new AbilityFlag();	//スキル毎に有効にする能力フラグ（ビットフラグ）
		public bool m_autoExecution = false;	//オート発動フラグ。スキル毎にマネージャが判定を行って発動の有無をセットする。
		
		//レベル差分用のベーステーブルパラメーター
		public LevelParam[] m_levelParamArray = new LevelParam[ 6 ];
		/// <summary>
		/// Only the Instantiate clone's m_skillData is trimmed, so the definition returned by
		/// LoadSkillDefinition keeps its full level table for later calls with other levels. The
		/// returned SkillData holds exactly one LevelParam.
		/// </summary>
		public static SkillData CreateCurrentSkillData( int in_skillId, int in_skillLevel )
		{
			var defined_skill = CommonContainer.LoadSkillDefinition( in_skillId );
			var copy = UnityEngine.Object.Instantiate( defined_skill );
			copy.m_skillData.modify_current_skill_data( in_skillLevel );
			return copy.m_skillData;
		}
		/// <summary>
		/// Sorts the table in place by m_level, lowest first. This fixes which entry
		/// firstLevelParam returns on an untrimmed table, and which entry level selection falls
		/// back to.
		/// </summary>
		public void SortLevelParam()
		{
			Array.Sort( m_levelParamArray, ( LevelParam lhs, LevelParam rhs )=>{
				return lhs.m_level.CompareTo( rhs.m_level );
			});
		}
		/// <summary>
		/// Keeps only the entry with the highest m_level that is not above in_level. Example:
		/// levels 1, 3 and 5 with in_level 4 filter to 1 and 3, sort to 3, 1, and level 3 is kept.
		/// With in_level 0 nothing qualifies, so the entry at index 0 is kept instead.
		/// </summary>
		void modify_current_skill_data( int in_level )
		{
			List<LevelParam>	list = new List<LevelParam>( m_levelParamArray );
			List<LevelParam>	level_list = list.FindAll( ( LevelParam lp )=>{
				return lp.m_level <= in_level;
			});
            
			// Sorting highest level first puts the best match at index 0; a single candidate needs
			// no sort. List.Sort is not stable, so when two entries share a level, which one wins
			// is not fixed.
			if( level_list.Count >= 2 )
			{
				level_list.Sort( ( LevelParam lhs, LevelParam rhs )=>{
					return rhs.m_level.CompareTo( lhs.m_level );
				});
			}
			// firstLevelParam is read before the table is replaced, so the fallback is index 0 of
			// the full original table.
			LevelParam param = ( level_list.Count > 0 ) ? level_list[ 0 ] : firstLevelParam;
			
			m_levelParamArray = new LevelParam[ 1 ];
			m_levelParamArray[ 0 ] = param;
		}

		//======================================================================	
		//クラス定義
		//======================================================================	
		//マネージャエフェクトのデータ
		[Serializable]
		public class efc_resource_t
		{
			public string	m_piece;	//ピースに使用するエフェクトリソースURL
			public string[]	m_pieceArray;	//ピースに使用するエフェクトリソースURL
			public string[]	m_boardArray;	//盤面に使用するエフェクトリソースURL
		}
		public efc_resource_t[]	m_efcResourceArray;	//マネージャが使うエフェクトデータ
		
		//全レベル間共通のパラメーター
		[Serializable]
		public class AllLevelParam
		{
			public AppleBombAllLevelParam	m_appleBombAllLevelParam;
			public ChangeFlowSpeedParamAllLevel	m_changeFlowSpeedParamAllLevel;
			public EraseBySmokeAllLevelParam	m_eraseBySmokeAllLevelParam;
			public ChangeLargeLargeAllLevelParam	m_changeLargeLargeAllLevelParam;
			public AddHugePieceAllLevelparam	m_addHugePieceAllLevelparam;
			public ReducePieceKindAllLevelParam	m_reducePieceKindAllLevelParam;
			public ModifySkillChargeRatioAllLevelParam	m_modifySkillChargeRatioAllLevelParam;
			public MagnetByEffectAllLevelParam	m_magnetByEffectAllLevelParam;
			public MicroPieceAllLevelParam	m_microPieceAllLevelParam;
			public EraseSweepByObjectAllLevelParam	m_eraseSweepByObjectAllLevelParam;
			public EraseByTouchAllLevelparam	m_eraseByTouchAllLevelparam;
			public CreateUniquePinballAllLevelParam	m_createUniquePinballAllLevelParam;
			public ModifyFeverChargeRatioAllLevelParam	m_modifyFeverChargeRatioAllLevelParam;
			public IgnorePieceTouchByLayerAllLevelParam	m_ignorePieceTouchByLayerAllLevelParam;
			public CreateSweepObjectByTapAllLevelParam	m_createSweepObjectByTapAllLevelParam;
			public EraseByDraggableObjectAllLevelParam	m_eraseByDraggableObjectAllLevelParam;
			public JumpOutKompeitoAllLevelParam	m_jumpOutKompeitoAllLevelParam;
			public EraseByGuitarNotesAllLevelParam	m_eraseByGuitarNotesAllLevelParam;
			public CreateMicroPieceFixedPositionAlLLevelParam	m_createMicroPieceFixedPositionAlLLevelParam;
			public EraseRandomPieceKindAllLevelParam	m_eraseRandomPieceKindAllLevelParam;
			public ControlOffFixedTimeAllLevelParam	m_controlOffFixedTimeAllLevelParam;
			public BackFlowPieceAllLevelParam	m_backFlowPieceAllLevelParam;
			public EraseByUniquePinballAutoAllLevelParam	m_eraseByUniquePinballAutoAllLevelParam;
			public AddSpecialPieceAllLevelParam	m_addSpecialPieceAllLevelParam;
			public EraseAllPieceAllLevelParam	m_eraseAllPieceAllLevelParam;
			public EraseMajorPieceAllLevelParam	m_eraseMajorPieceAllLevelParam;
			public AddGameTimerByNumberOfEraseAllLevelParam	m_addGameTimerByNumberOfEraseAllLevelParam;
			public CreateSweepObjectAutoAllLevelParam	m_createSweepObjectAutoAllLevelParam;
			public AddBombImpactToMicroPieceAllLevelParam	m_addBombImpactToMicroPieceAllLevelParam;
			public SelectCasketAllLevelParam	m_selectCasketAllLevelParam;
			public EraseByTraceAllLevelParam	m_eraseByTraceAllLevelParam;
			public RabbitTrapAllLevelparam	m_rabbitTrapAllLevelparam;
			public EraseByFluteNotesAllLevelParam	m_eraseByFluteNotesAllLevelParam;
			public ChangeSpecialPieceAllLevelParam	m_changeSpecialPieceAllLevelParam;
		}
		/// <summary>
		/// Shared values for each ability that has them. Level selection leaves this object
		/// untouched, unlike m_levelParamArray.
		/// </summary>
		public AllLevelParam m_allLevelParam;
		
		//レベル差分パラメーター
		[Serializable]
		public class LevelParam
		{
			/// <summary>
			/// The only field that SortLevelParam and the level selection compare.
			/// </summary>
			public int m_level;	//レベル
			public float m_span;	//持続時間

			//レベル固有のパラメーター(オプションで、id毎に使い方は異なる）
			public AppleBombParam	m_appleBombParam;
			public MicroPieceParam	m_microPieceParam;
			public ReducePieceKindParam	m_reducePieceKindParam;
			public AddSpecialPieceParam	m_addSpecialPieceParam;
			public EraseRandomPieceParam	m_eraseRandomePieceParam;
			public AutoBombParam	m_autoBombParam;
			public ChangeLargeLargeParam	m_changeLargeLargeParam;
			public AbsorptionParam	m_absorptionParam;
			public ErasePeripheryParam	m_erasePeripheryParam;
			public EraseSweepParam	m_eraseSweepParam;
			public EraseRadiallyParam	m_eraseRadiallyParam;
			public JumpOutKompeitoParam	m_jumpOutKompeitoParam;
			public EraseSweepByObjectParam	m_eraseSweepByObjectParam;
			public MagnetByEffectParam	m_magnetByEffectParam;
			public CreateUniquePinballParam	m_createUniquePinballParam;
			public SelectRandomPieceParam	m_selectRandomPieceParam;
			public AddScoreByTapParam	m_addScoreByTapParam;
			public EraseByGuitarNotesParam	m_eraseByGuitarNotesParam;
			public CreateMicroPieceFixedPositionParam	m_createMicroPieceFixedPositionParam;
			public AddGameTimerByNumberOfEraseParam	m_addGameTimerByNumberOfEraseParam;
			public EraseRandomPieceByAnimEventParam	m_eraseRandomPieceByAnimEventParam;
			public CreateSweepObjectAutoParam	m_createSweepObjectAutoParam;
			public EraseByWaveAndDisposeMicroPieceParam	m_eraseByWaveAndDisposeMicroPieceParam;
			public SelectCasketParam	m_selectCasketParam;
			public ChageSpecialMatchCountParam	m_chageSpecialMatchCountParam;
			public EraseByFluteNotesParam	m_eraseByFluteNotesParam;
			public ChangeSpecialPieceParam	m_changeSpecialPieceParam;

			// Local Common
			public int m_chargePieceNum = 10;	//スキルゲージをたくえる対象ピース数
			public float m_scoreRatio = 1;	//スキル事項時のスコア倍率
		}
	}
}

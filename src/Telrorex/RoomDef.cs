/*
 * Holds room-editing definitions: Inspector-serialized UI parameter classes, enums for menus,
 * prefabs, gauges and item effects, and a Grid that converts between world positions and tile
 * indices and tracks which tiles are occupied. Grid is built from a ServerGridParam (tile counts
 * and the floor's top row) plus a GridParam whose two UIGrids supply sample tile positions.
 * IsDisposable reads, SetFill writes and ClearDisposeFlag resets the same occupancy array.
 * DisposedItem wraps placement data and writes grid index changes back into it, while
 * WarehouseItem carries a separately settable count of placed copies.
 */
using Framework;
using Telrorex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex
{
	// リソース定義
	public class RoomDef
	{
		// メニューボタンのパラメータ
		[Serializable]
		public class MenuButtonParam
		{
			[SerializeField]
			eMenuButton m_menuButtonId;

			[SerializeField]
			string m_localizationKey;

			[SerializeField]
			string m_seIdStr;

			#region public properties.

			/// <summary>
			/// Unlike the other two properties, the ID can be reassigned at runtime, overwriting
			/// the serialized value.
			/// </summary>
			public eMenuButton menuButtonId
			{
				get
				{
					return m_menuButtonId;
				}

				set
				{
					m_menuButtonId = value;
				}
			}

			public string localizationKey
			{
				get
				{
					return m_localizationKey;
				}
			}

			public string seIdStr
			{
				get
				{
					return m_seIdStr;
				}
			}

			#endregion
		}

		// ペインごとのグリッド定義
		[Serializable]
		public class GridParam
		{
			/// <summary>
			/// SetActive toggles only this root object; Grid's constructor reads the two UIGrids
			/// for positions and cell sizes.
			/// </summary>
			[SerializeField]
			GameObject m_objRoot;

			[SerializeField]
			UIGrid m_uiGridX;

			[SerializeField]
			UIGrid m_uiGridY;

			#region public methods.

			public void SetActive(bool in_onoff)
			{
				m_objRoot.SetActive(in_onoff);
			}

			#endregion

			#region public properties.

			public UIGrid uiGridX
			{
				get
				{
					return m_uiGridX;
				}
			}

			public UIGrid uiGridY
			{
				get
				{
					return m_uiGridY;
				}
			}

			#endregion
		}

		// サーバーから設定されるグリッド情報：タイル個数/床の最大Y
		public class ServerGridParam
		{
			#region constructors.

			/// <summary>
			/// Values are stored without validation; size is the tile count per axis and floorMaxY
			/// is the highest row index that floor items may start on in Grid.CalcGridIndex.
			/// </summary>
			public ServerGridParam(int in_sizeX, int in_sizeY, int in_floorMaxY)
			{
				this.size = new Vector2i(in_sizeX, in_sizeY);
				this.floorMaxY = in_floorMaxY;
			}

			#endregion

			#region public properties.

			public Vector2i size
			{
				get;
				private set;
			}

			public int floorMaxY
			{
				get;
				private set;
			}

			#endregion
		}

		// グリッド情報
		public class Grid
		{	
			/// <summary>
			/// A normalized position is multiplied by the float constant, rounded, then
			/// integer-divided by the int constant, so both must stay equal. Example: 2.999996
			/// gives 299999.6, rounds to 300000, and divides to 3 instead of truncating to 2.
			/// </summary>
			public static readonly float c_fCalcGridScale = 100000.0f;
			public static readonly int c_iCalcGridScale = 100000;

			#region constructors.

			public Grid(ServerGridParam in_serverGridParam, GridParam in_gridParam)
			{
				// サーバーからの設定情報設定
				this.indexMax = in_serverGridParam.size;
				// floorIndexMaxY is used only by the item-aware CalcGridIndex to split floor rows
				// from the rows above them.
				this.floorIndexMaxY = in_serverGridParam.floorMaxY;

				// 取得した情報からグリッド情報を構築する。
				// グリッドの座標とタイルサイズの算出
				// (最大・最小情報)
				List<float> lx = new List<float>();
				List<float> ly = new List<float>();
				// Only x coordinates of the X grid's children and y coordinates of the Y grid's
				// children are collected.
				foreach(var item in in_gridParam.uiGridX.GetChildList())
				{
					lx.Add( item.position.x );
				}
				foreach( var item in  in_gridParam.uiGridY.GetChildList())
				{
					ly.Add( item.position.y );
				}

				// After the ascending sort, index 0 is the origin and index 1 its nearest
				// neighbour. Each UIGrid needs at least two children, or indexing throws. Two
				// children at the same coordinate give a pitch of zero and an infinite
				// worldSizeInv.
				lx.Sort( (float lhs, float rhs)=>
					{
						return lhs.CompareTo(rhs);
					}
				);
				ly.Sort( (float lhs, float rhs)=>
					{
						return lhs.CompareTo(rhs);
					}
				);

				// 2つ座標があれば算出可能。
				this.worldSize =  new Vector2( Mathf.Abs(lx[1] - lx[0]), Mathf.Abs(ly[1] - ly[0]) );
				this.worldSizeInv = new Vector2( 1.0f / this.worldSize.x, 1.0f / this.worldSize.y );
				// Example: X children at -300, -200 and -100 give a pitch of 100 and an origin of
				// -300.
				this.worldPositionMin = new Vector2( lx[0], ly[0]);
				// The maximum is the position of the last tile, not its far edge. With an
				// indexMax.x of 8 and the numbers above, x is -300 + 100 * 7 = 400.
				this.worldPositionMax = this.worldPositionMin + new Vector2( this.worldSize.x * (this.indexMax.x-1), this.worldSize.y * (this.indexMax.y-1));
				// coliSize comes from the UIGrid cell settings rather than the measured spacing,
				// so the two can differ.
				this.coliSize = new Vector2( in_gridParam.uiGridX.cellWidth, in_gridParam.uiGridY.cellHeight);

				// Flag初期化
				this.m_fillFlagArray2D = new bool[ this.indexMax.x, this.indexMax.y];
			}

			#endregion

			#region public properties.

			public Vector2 worldSize
			{
				get;
				private set;
			}
			public Vector2 worldSizeInv
			{
				get;
				private set;
			}
			public Vector2 worldPositionMin
			{
				get;
				private set;
			}
			public Vector2 worldPositionMax
			{
				get;
				private set;
			}
			public Vector2 coliSize
			{
				get;
				private set;
			}

			public Vector2i indexMax
			{
				get;
				private set;
			}
			public int floorIndexMaxY
			{
				get;
				private set;
			}

			#endregion

			#region private properties.

			/// <summary>
			/// Occupancy indexed [x, y] and sized to indexMax once, in the constructor; true means
			/// a tile is taken.
			/// </summary>
			bool[,] m_fillFlagArray2D;
			
			#endregion

			#region public methods.

			/// <summary>
			/// Indices are clamped to 0..indexMax-1 before scaling, so out-of-range input returns
			/// an edge tile. With pitch 100, origin -300 and indexMax.x 8, an x index of 10 gives
			/// 400.
			/// </summary>
			public Vector2 CalcPosition(int in_gridX, int in_gridY)
			{
				Vector2 ans = new Vector2( Mathf.Clamp( in_gridX, 0, indexMax.x - 1) * this.worldSize.x , Mathf.Clamp( in_gridY, 0, indexMax.y - 1) * this.worldSize.y);
				ans = ans + this.worldPositionMin;
				return ans;
			}

			public Vector2 CalcPosition(Vector2i in_pos2i)
			{
				return this.CalcPosition( in_pos2i.x, in_pos2i.y );
			}

			/// <summary>
			/// Inverse of CalcPosition: offset from the origin, divide by the pitch, snap, then
			/// clamp. Example: x = -140 gives 1.6, then 160000, then 1. The result is truncated
			/// rather than rounded, apart from the tiny tolerance of the scale constants.
			/// </summary>
			public Vector2i CalcGridIndex(Vector2 in_position)
			{

				Vector2 ans = new Vector2( 
						((in_position.x - this.worldPositionMin.x) * this.worldSizeInv.x),
						((in_position.y - this.worldPositionMin.y) * this.worldSizeInv.y) );
				// Scale
				ans = ans * c_fCalcGridScale;
				Vector2i ansIndex = new Vector2i( 
						Mathf.Clamp( Mathf.RoundToInt(ans.x) / c_iCalcGridScale, 0, indexMax.x - 1), 
						Mathf.Clamp( Mathf.RoundToInt(ans.y) / c_iCalcGridScale, 0, indexMax.y - 1) );

				return ansIndex;
			}

			/// <summary>
			/// The upper clamp is indexMax minus the item's footprint, so a footprint starting at
			/// the result ends at index indexMax-1 or below.
			/// </summary>
			public Vector2i CalcGridIndex(Vector2 in_position, DisposedItem in_disposedItem)
			{
				Vector2 ans = new Vector2( 
						((in_position.x - this.worldPositionMin.x) * this.worldSizeInv.x),
						((in_position.y - this.worldPositionMin.y) * this.worldSizeInv.y) );
				// Scale
				ans = ans * c_fCalcGridScale;

				// タイプに応じたマージン計算
				Vector2i safetyMarginMin = new Vector2i(0,0);
				// 床の場合は、天井付近には行けない
				Vector2i safetyMarginMax = new Vector2i(this.indexMax.x - in_disposedItem.roomItemBase.x, this.indexMax.y - in_disposedItem.roomItemBase.y);
				// Example: indexMax.y 10, item height 2, floorIndexMaxY 3. Floor items get a start
				// row of 0..3, and other types get 4..8. Min() keeps the lower bound from passing
				// the upper one. Only the start row is capped, not the footprint's top.
				if( in_disposedItem.roomItemType == GameDef.eROOM_ITEM_TYPE.FLOOR )
				{
					safetyMarginMax.y = Mathf.Min(safetyMarginMax.y, this.floorIndexMaxY);
				}
				else
				{
					// 床・厚みを考慮してマージンを設定する。(背景/ローカルポジションで配置済み)
					safetyMarginMin.y = Mathf.Min(this.floorIndexMaxY + 1, safetyMarginMax.y);
				}

				Vector2i ansIndex = new Vector2i( 
						Mathf.Clamp( Mathf.RoundToInt(ans.x) / c_iCalcGridScale, safetyMarginMin.x, safetyMarginMax.x), 
						Mathf.Clamp( Mathf.RoundToInt(ans.y) / c_iCalcGridScale, safetyMarginMin.y, safetyMarginMax.y) );

				return ansIndex;
			}

			/// <summary>
			/// Resets every cell in place without reallocating.
			/// </summary>
			public void ClearDisposeFlag()
			{
				int max_x = m_fillFlagArray2D.GetLength(0);
				int max_y = m_fillFlagArray2D.GetLength(1);

				for( int y = 0; y < max_y; y++)
				{
					for( int x = 0; x < max_x; x++)
					{
						m_fillFlagArray2D[x,y] = false;
					}
				}
			}

			/// <summary>
			/// Uses the item's current gridIndex as origin and roomItemBase x/y as its footprint
			/// size.
			/// </summary>
			public void SetFill(DisposedItem in_disposedItem, bool in_onoff)
			{
				this.SetFill( in_disposedItem.gridIndex.x, in_disposedItem.gridIndex.y, in_disposedItem.roomItemBase.x, in_disposedItem.roomItemBase.y, in_onoff);
			}

			/// <summary>
			/// Sets the half-open rectangle [ox, ox+sizeX) by [oy, oy+sizeY). A zero or negative
			/// size changes nothing, and cells beyond indexMax throw IndexOutOfRangeException.
			/// Flags are plain booleans with no owner count, so false clears a cell whichever item
			/// marked it.
			/// </summary>
			public void SetFill(int in_ox, int in_oy, int in_sizeX, int in_sizeY, bool in_onoff)
			{
				int limit_x = in_ox + in_sizeX;
				int limit_y = in_oy + in_sizeY;
				for( int y = in_oy ;y < limit_y ; y++)
				{
					for( int x = in_ox; x < limit_x; x++)
					{
						m_fillFlagArray2D[x,y] = in_onoff;
					}
				}
			}
			public bool IsDisposable(DisposedItem in_disposedItem)
			{
				return this.IsDisposable( in_disposedItem.gridIndex.x, in_disposedItem.gridIndex.y, in_disposedItem.roomItemBase.x, in_disposedItem.roomItemBase.y );
			}

			/// <summary>
			/// Scans the same rectangle as SetFill and returns false at the first taken cell; an
			/// empty footprint returns true. An item's own marked tiles count as taken, so it
			/// reports false at its current spot while its footprint is set.
			/// </summary>
			public bool IsDisposable(int in_ox, int in_oy, int in_sizeX, int in_sizeY)
			{
				int limit_x = in_ox + in_sizeX;
				int limit_y = in_oy + in_sizeY;
				for( int y = in_oy ;y < limit_y ; y++)
				{
					for( int x = in_ox; x < limit_x; x++)
					{
						if( m_fillFlagArray2D[x,y] == true )
						{
							return false;
						}
					}
				}

				return true;
			}

			#endregion
		}

			/// 部屋アイテムのコンディションデータ
			public class ItemBase
			{
				#region constructors.

				/// <summary>
				/// Subclasses pass 0 as the ID when their source data is null.
				/// </summary>
				public ItemBase(int in_itemId)
				{
					roomItemBase = MasterDataManagerLilith.FindRoomItemBase(in_itemId);
				}

				#endregion

				#region public properties.

				public RoomItemBase roomItemBase
				{
					get;
					private set;
				}

				public GameDef.eROOM_ITEM_TYPE roomItemType
				{
					get
					{
						// The raw master-data number is cast without a range check, so unknown
						// values become unnamed enum values.
						return (GameDef.eROOM_ITEM_TYPE)roomItemBase.type;
					}
				}

				public GameDef.eROOM_ITEM_KIND roomItemKind
				{
					get
					{
						return (GameDef.eROOM_ITEM_KIND)roomItemBase.kind;
					}

				}

				#endregion
			}

			// ■部屋アイテムの状態を保持するクラス(UI非依存)
			public class DisposedItem : ItemBase
			{
				#region constructors.
				
				/// <summary>
				/// The set data object is kept by reference, so the gridIndex setter writes into
				/// it. The initial grid index is copied from its loc_x/loc_y.
				/// </summary>
				public DisposedItem(RoomItemSetData in_itemSetData, int in_warehouseIndex) : base((in_itemSetData!=null)?in_itemSetData.item_id:0)
				{
					m_roomItemSetData = in_itemSetData;
					this.warehouseIndex = in_warehouseIndex;
					
					m_gridIndex = new Vector2i( m_roomItemSetData.loc_x, m_roomItemSetData.loc_y);
				}

				#endregion
				
				#region private properties.
				
				// 配置データ
				RoomItemSetData m_roomItemSetData;

				// グリッド位置
				Vector2i m_gridIndex;
				
				#endregion

				#region public properties.
				
				/// <summary>
				/// Read from the placement data, not from roomItemBase.
				/// </summary>
				public int itemId
				{
					get
					{
						return m_roomItemSetData.item_id;
					}
				}

				public int warehouseIndex
				{
					get; private set;
				}

				/// <summary>
				/// Setting writes both the cached index and the placement data's loc_x/loc_y,
				/// keeping them equal.
				/// </summary>
				public Vector2i gridIndex
				{
					get
					{
						return m_gridIndex;
					}
					// Protocol用情報設定
					set
					{
						m_gridIndex = value;
						m_roomItemSetData.loc_x = value.x;
						m_roomItemSetData.loc_y = value.y;
					}
				}

				#endregion
			}

			// ■倉庫アイテムの状態を保持するクラス
			public class WarehouseItem : ItemBase
			{

				#region constructors.

				public WarehouseItem(RoomItemData in_roomItemData) : base((in_roomItemData!=null)?in_roomItemData.id:0)
				{
					this.roomItemData = in_roomItemData;
				}

				#endregion
				
				#region public properties.
				
				public RoomItemData roomItemData
				{
					get;
					private set;
				}
				
				/// <summary>
				/// A freely settable counter with no bounds; nothing here updates it.
				/// </summary>
				public int disposedNum
				{
					get;
					set;
				}

				#endregion
			}

		// アイテムボーナス
		public class ItemBonus
		{
			/// <summary>
			/// Plain data holder with no logic.
			/// </summary>
			public int gaugeValue;
			public int impactValue;
			public int gaugeAddValue;
			public int impactAddValue;
		}

		/// <summary>
		/// Each non-zero value is a single bit (15, 16, 17), so masks can be combined.
		/// </summary>
		public enum eLayer
		{
			Invalid = 0x00000000,
			ItemMask = 0x00008000,
			InteriorTouchableMask = 0x00010000,
			AwardTouchableMask = 0x00020000,
		}

		#region Category.

		/// <summary>
		/// Only the two touchable masks have entries; ItemMask and Invalid make the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<eLayer, eDisposeCategory> c_layerToDisposeCategoryDict = new Dictionary<eLayer, eDisposeCategory>()
		{
			{eLayer.InteriorTouchableMask, eDisposeCategory.Interior},
			{eLayer.AwardTouchableMask, eDisposeCategory.Award},
		};

		/// <summary>
		/// Inverse of the dictionary above; the two must be changed together.
		/// </summary>
		public static readonly Dictionary<eDisposeCategory, eLayer> c_disposeCategoryToLayerDict = new Dictionary<eDisposeCategory, eLayer>()
		{
			{eDisposeCategory.Interior,  eLayer.InteriorTouchableMask},
			{eDisposeCategory.Award, eLayer.AwardTouchableMask},
		};

		public enum eDisposeCategory
		{
			Interior,
			Award,
		}
		
		#endregion

		// メニューボタンセット
		public enum eMenuButtonSet
		{
			Invalid=0,
			Home,
			Edit,
			MoveObj,
		}

		// UIメニューボタンの定義
		public enum eMenuButton
		{
			Invalid=0,
			Edit,
			WarehouseHome, // ルームの「家具倉庫」ボタン
			Gacha, // ルームからのガチャ
			HowToPlay,
			ReturnToHome,
			Load,
			Save,
			FinishEdit,
			FinishMoveObj,
			ReturnToWarehouse,	// 倉庫管理系：レイアウトのなかで切り替える
			WarehouseEdit,		// レイアウトのなかで倉庫管理系へ切り替える
		}

		// UI部品（アセットのシーンへの展開をアプリケーションレイヤーで扱うために定義)
		public enum eUiPrefab
		{
			/// <summary>
			/// Members take implicit sequential values, so inserting or reordering shifts all later
			/// numbers. The two UNUSED entries hold 11 and 12, making ItemCursor 13.
			/// </summary>
			Home=0,		// Home -0
			MenuButton,		// ボタン部-1
			UiWarehouse,	// 家具倉庫-2
			WarehouseCell,	// 家具倉庫用セル-3
			UiWarehouseExchange,	// セル選択ダイアログ-4
			UiLoadSave,		// 家具レイアウト切替-5
			LoadSaveCell,	// 家具レイアウト切替ボタン-6
			DialogRoomNameInput,	// 新規レイアウト作成-7
			UiGachaSelector, // アイテムガチャ-8
			ImpactGauge, // ゲージ表示セル-9
			ItemBase, // アイテム-10
			UNUSED_011,
			UNUSED_012,
			ItemCursor, // 選択中エフェクト
			EfcTouch,	// タッチ時エフェクト
			SkillTextCell, // スキル中表示
		}
		
		// 部屋アイテムの影響ゲージの定義
		public enum eImpactGauge
		{
			/// <summary>
			/// Each member maps to the eItemParamType value 1..4 through the dictionary below.
			/// </summary>
			Exp=0,
			PieceScore,
			Time,
			Score,
		}

		// 影響ゲージの表示位置
		public enum eImpactGaugePos
		{
			Up=0,
			MiddleHigh,
			MainCast,
		}

		// エフェクトがついてくるアイテム関連
		public enum eItemParamType
		{
			None = 0,
			CastExpUp = 1,     // Exp
			PieceScoreUp = 2, // PieceScore
			TimePlus = 3, // Time
			ScoreUp = 4, // Score
			/// <summary>
			/// Separates the gauge effects 1..4 from the special effects numbered from 101.
			/// </summary>
			SpecialBegin = 100,
			PieceTypeDecrease = 101, // ピースの種類が減る
			FeverGaugeBoost = 102, // フィーバーゲージが溜まりやすくなる
			SpPieceLevelUp = 103, // 通常ピースがたまに高級品になる
			ComboScoreUp = 104, // コンボのスコア上昇
			MatchScoreUp = 105, // 消したときのスコア上昇
			FeverTimePlus = 106, // フィーバー時間上昇
			DecreaseSpMatchPiece = 107,
			TimePlusSpecial = 108, // 時間をプラスする特殊なやつ
		}
		
		/// <summary>
		/// TryGetValue sets the out value to default (None) on a miss, so the empty if body leaves
		/// the result unchanged. All four named eImpactGauge values have entries, so only a cast
		/// value outside the enum yields None.
		/// </summary>
		public static eItemParamType GetRoomItemParamType(eImpactGauge in_impactGauge)
		{
			eItemParamType ansEffectType = eItemParamType.None;
			if( c_impactToRoomItemParamTypeDefDict.TryGetValue( in_impactGauge, out ansEffectType) )
			{
			}
			return ansEffectType;
		}

		/// <summary>
		/// A static readonly initializer runs before the field is first read, so its position after
		/// the method is harmless.
		/// </summary>
		static readonly Dictionary<eImpactGauge, eItemParamType> c_impactToRoomItemParamTypeDefDict = new Dictionary<eImpactGauge, eItemParamType>()
			{
				{ eImpactGauge.Exp, eItemParamType.CastExpUp },
				{ eImpactGauge.PieceScore, eItemParamType.PieceScoreUp },
				{ eImpactGauge.Time, eItemParamType.TimePlus },
				{ eImpactGauge.Score, eItemParamType.ScoreUp },
			};

		// アイテムの影響ゲージのカラー定義
		[Serializable]
		public class ImpactGaugeColor
		{
			/// <summary>
			/// Read-only views of colors set through serialization; there are no setters.
			/// </summary>
			public Color impactNameLabel
			{
				get
				{
					return this.m_impactNameLabel;
				}
			}

			public Color impactValueLabel
			{
				get
				{
					return this.m_impactValueLabel;
				}
			}

			public Color gaugeFrontSprite
			{
				get
				{
					return this.m_gaugeFrontSprite;
				}
			}

			[SerializeField]
			private Color m_impactNameLabel;

			[SerializeField]
			private Color m_impactValueLabel;

			[SerializeField]
			private Color m_gaugeFrontSprite;
		}

		// アイテムの影響ゲージのアニメーション定義
		[Serializable]
		public class ImpactGaugeAnim
		{
			/// <summary>
			/// Both values come only from the serialized fields.
			/// </summary>
			public float alphaAddSpeed
			{
				get
				{
					return this.m_alphaAddSpeed;
				}
			}

			public float alphaMax
			{
				get
				{
					return this.m_alphaMax;
				}
			}


			[SerializeField]
			private float m_alphaAddSpeed;

			[SerializeField]
			private float m_alphaMax;
		}


		// アイテムのリアクション
		public enum eItemReaction
		{
			/// <summary>
			/// No explicit values, so TapHigh is 0, TapLow 1 and Release 2.
			/// </summary>
			TapHigh,
			TapLow,
			Release,
		}

		// アイテムのリアクション定義
		[Serializable]
		public class ItemReaction
		{
			/// <summary>
			/// Read-only; scale limits, speeds and the sound ID string are set only through
			/// serialization.
			/// </summary>
			public float scaleMax
			{
				get
				{
					return this.m_scaleMax;
				}
			}

			public float addSpeed
			{
				get
				{
					return this.m_addSpeed;
				}
			}

			public float subSpeed
			{
				get
				{
					return this.m_subSpeed;
				}
			}

			public string seIdStr
			{
				get
				{
					return this.m_seIdStr;
				}
			}

			[SerializeField]
			private float m_scaleMax;

			[SerializeField]
			private float m_addSpeed;

			[SerializeField]
			private float m_subSpeed;

			[SerializeField]
			private string m_seIdStr;
		}

		// アイテム配置用ガイドカーソル
		[Serializable]
		public class ItemCursor
		{
			/// <summary>
			/// The only setting is the serialized alpha used while an item is selected.
			/// </summary>
			public float selectAlpha
			{
				get
				{
					return this.m_selectAlpha;
				}
			}

			[SerializeField]
			float m_selectAlpha;
		}
	}
}

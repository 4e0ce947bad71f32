/*
 * Singleton state read and written by the home UI. It holds startup mode, ranking kind, notice
 * uids read from PlayerPrefs on awake, the hiroba id and rule id, travel event stage info, gacha
 * guide flags, and the last game clear response. Assigning that response rebuilds a
 * first-in-first-out queue of collection box results, which callers drain through
 * EventData.Collection.BoxResult.Dequeue into current. Static tables map prize types and item ids
 * to sprite names and localization keys; unknown entries fall back to "money_icon" and
 * "ITEM_COIN".
 */
using UnityEngine;
using Framework;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex {
	public class HomeStatics : SingletonBase<HomeStatics> {
//==============================================================================
// data:	public
//==============================================================================
		public Home.eStartup						m_startup;
		public bool									m_alreadyCheckAge;
		public PorthosHome.eRankingKind				m_personalDataRankingKind	= PorthosHome.eRankingKind.Friend;
		public int									m_oshirase_uid;
		public int									m_information_uid;

		/// <summary>
		/// Private, reachable only through the EventData.Travel accessors; m_travelEvent is created
		/// with the singleton, so those accessors never start from a null holder.
		/// </summary>
		private class travel_event_t {
			public TravelEventStageData	m_stageData;
			public bool					m_isOpenSelectItemImmediately;
		}
		public class collection_box_result_t {
			public CollectionEventDropData	m_dropData;
			public CollectionEventStatus	m_status;
		}

		/// <summary>
		/// A static facade: every accessor reads or writes fields of
		/// SingletonBase&lt;HomeStatics&gt;.Instance.
		/// </summary>
		public class EventData {
			public class Travel {
				public static TravelEventStageData	stageData {
					get { return SingletonBase<HomeStatics>.Instance.m_travelEvent.m_stageData; }
					set { SingletonBase<HomeStatics>.Instance.m_travelEvent.m_stageData = value; }
				}
				public static bool	isOpenSelectItemImmediately	{
					get { return SingletonBase<HomeStatics>.Instance.m_travelEvent.m_isOpenSelectItemImmediately; }
					set { SingletonBase<HomeStatics>.Instance.m_travelEvent.m_isOpenSelectItemImmediately = value; }
				}
			}

			public class Collection {
				public class BoxResult {
					/// <summary>
					/// Exposes the live queue, so callers that modify it change what Dequeue
					/// returns.
					/// </summary>
					public static LinkedList<collection_box_result_t>	List {
						get { return SingletonBase<HomeStatics>.Instance.m_collectionBoxResultList; }
					}
					public static collection_box_result_t	current	{
						get { return SingletonBase<HomeStatics>.Instance.m_collectionBoxResult; }
					}
					/// <summary>
					/// Moves the head into current and removes it, or sets current to null when the
					/// queue is empty. Callers can loop until current is null: two queued results
					/// give two non-null results, then null on the third call.
					/// </summary>
					public static void Dequeue() {
						if( SingletonBase<HomeStatics>.Instance.m_collectionBoxResultList.Count > 0 ) {
							SingletonBase<HomeStatics>.Instance.m_collectionBoxResult	= SingletonBase<HomeStatics>.Instance.m_collectionBoxResultList.First.Value;
							SingletonBase<HomeStatics>.Instance.m_collectionBoxResultList.RemoveFirst();
						}
						else {
							SingletonBase<HomeStatics>.Instance.m_collectionBoxResult	= null;
						}
					}
				}
			}

		}
//==============================================================================
// data:	private
//==============================================================================
		private GameGameClearResponse								m_game_clear_response;
		private EventBase											m_gameClearEventBase;
		/// <summary>
		/// Written only through SetHirobaParameter; 0 is read as "not in a hiroba".
		/// </summary>
		private long												m_hiroba_id;
		private int													m_rule_id;
		private travel_event_t										m_travelEvent	= new travel_event_t();
		private collection_box_result_t								m_collectionBoxResult;
		private LinkedList<collection_box_result_t>					m_collectionBoxResultList	= new LinkedList<collection_box_result_t>();
		private bool												m_is_gacha_guide_dialog_show;
		private BannerData											m_gachaGuideBannerData;
//==============================================================================
// function:	public
//==============================================================================
		public GameGameClearResponse	gameClearResponse {
			get { return m_game_clear_response; }
			// Any assignment, including null, also clears and rebuilds the box result queue.
			set { m_game_clear_response = value; initialize_collection_box_result(); }
		}

		public static EventBase gameClearEventBase {
			get {
				return SingletonBase<HomeStatics>.Instance.m_gameClearEventBase;
			}
			set {
				SingletonBase<HomeStatics>.Instance.m_gameClearEventBase = value;
			}
		}

		public long hirobaID {
			get { return m_hiroba_id; }
		}

		public int ruleID {
			get { return m_rule_id; }
		}

		public bool isGachaGuideDialogShow {
			get { return m_is_gacha_guide_dialog_show; }
			set { m_is_gacha_guide_dialog_show = value; }
		}

		public BannerData gachaGUideBannerData {
			get { return m_gachaGuideBannerData; }
			set { m_gachaGuideBannerData = value; }
		}
//==============================================================================
// function:	protected
//==============================================================================
		protected override void OnSingletonAwake() {
			// GetInt returns the given default when the key has never been stored.
			m_oshirase_uid				= PlayerPrefs.GetInt( HomeManager.OSHIRASE_UID,			HomeManager.OSHIRASE_DEFAULT );
			m_information_uid			= PlayerPrefs.GetInt( HomeManager.INFORMATION_UID,		HomeManager.INFORMATION_DEFAULT );

		}

		void Start () {
		
		}
		
		void Update () {
		
		}

		protected override void OnSingletonDestroy() {

		}

//==============================================================================
// function:	public static
//==============================================================================
		static readonly Dictionary<Network.GameDef.ePRIZE_TYPE, string>	c_prizeSpriteNameDict	=
		new Dictionary<Network.GameDef.ePRIZE_TYPE, string>() {
			{ Network.GameDef.ePRIZE_TYPE.STAMINA,		"life_icon" },
			{ Network.GameDef.ePRIZE_TYPE.ITEM,			"present_icon" },
			{ Network.GameDef.ePRIZE_TYPE.DP,			"money_icon" },
			{ Network.GameDef.ePRIZE_TYPE.CP,			"dia_icon" },
			{ Network.GameDef.ePRIZE_TYPE.CHARACTER,	"present_icon" },
			{ Network.GameDef.ePRIZE_TYPE.FSPOINT,		"fp_icon" },
			{ Network.GameDef.ePRIZE_TYPE.ROOM_ITEM,	"room_present_icon" },
			{ Network.GameDef.ePRIZE_TYPE.AWARD,		"present_icon" },
		};

		/// <summary>
		/// Keyed by prize_id and consulted only for prizes of type ITEM.
		/// </summary>
		static readonly Dictionary<int, string>			c_itemSpriteNameDict	=
		new Dictionary<int, string>() {
			{ 1,	"ticket_item_icon" },		//	道具_1：時間加速
			{ 2,	"ticket_item_icon" },		//	道具_2：ぼーっと騒動解消
			{ 3,	"ticket_item_icon" },		//	道具_3：知性パズル
			{ 4,	"ticket_item_icon" },		//	道具_4：てくほのルンルン
			{ 5,	"ticket_item_icon" },		//	道具_5：経験値2倍
			{ 6,	"ticket_item_icon" },		//	道具_6：コイン2倍
			{ 100,	"ticket_skill_icon" },		//	アビリティチケット
			{ 1000,	"ticket_normal_icon" },		//	素材召喚チケット
			{ 1001,	"ticket_premium_icon" },	//	プレミアム素材召喚チケット
			{ 1002,	"ticket_special_icon" },	//	限定素材召喚チケット
		};

		/// <summary>
		/// ITEM prizes are looked up by id and all other types by type. For example, ITEM with id
		/// 100 gives "ticket_skill_icon", while ITEM with id 7 falls back to "money_icon".
		/// </summary>
		public static string PrizeNameToSpriteName( Network.GameDef.ePRIZE_TYPE	in_prizeType, int in_prizeId ) {
			string	spriteName	= null;
			if( in_prizeType == Network.GameDef.ePRIZE_TYPE.ITEM ) {
				spriteName	= Util.GetDictValue( c_itemSpriteNameDict, in_prizeId, "money_icon" );
			}
			else {
				spriteName	= Util.GetDictValue( c_prizeSpriteNameDict, in_prizeType, "money_icon" );
			}
			return spriteName;
		}

		public static string PrizeDataToSpriteName( PrizeData	in_prizeData ) {
			// The raw integer prize_type is cast to the enum before the lookup.
			return PrizeNameToSpriteName( (Network.GameDef.ePRIZE_TYPE)in_prizeData.prize_type, in_prizeData.prize_id );
		}

		static readonly Dictionary<Network.GameDef.ePRIZE_TYPE, string>	c_prizeTypeNameDict		=
		new Dictionary<Network.GameDef.ePRIZE_TYPE, string>() {
			{ Network.GameDef.ePRIZE_TYPE.STAMINA,		"ITEM_STAMINA" },
			{ Network.GameDef.ePRIZE_TYPE.ITEM,			"ITEM_GENERAL" },
			{ Network.GameDef.ePRIZE_TYPE.DP,			"ITEM_COIN" },
			{ Network.GameDef.ePRIZE_TYPE.CP,			"ITEM_DIA" },
			{ Network.GameDef.ePRIZE_TYPE.CHARACTER,	"ITEM_CHARACTER" },
			{ Network.GameDef.ePRIZE_TYPE.FSPOINT,		"ITEM_FSPOINT" },
			{ Network.GameDef.ePRIZE_TYPE.ROOM_ITEM,	"ITEM_ROOM" },
			{ Network.GameDef.ePRIZE_TYPE.AWARD,		"ITEM_AWARD" },
		};
		static readonly Dictionary<int, string>			c_itemTypeNameDict		=
		new Dictionary<int, string>() {
			{ 1,	"ITEM_TIME_PLUS" },		//	道具_1：時間加速
			{ 2,	"ITEM_PIECE_MINUS" },	//	道具_2：ぼーっと騒動解消
			{ 3,	"ITEM_SP_MATCH" },		//	道具_3：知性パズル
			{ 4,	"ITEM_SCORE_UP" },		//	道具_4：てくほのルンルン
			{ 5,	"ITEM_EXP_UP" },		//	道具_5：経験値2倍
			{ 6,	"ITEM_COIN_UP" },		//	道具_6：コイン2倍
			{ 100,	"ITEM_SKILL_TICKET" },		//	アビリティチケット
			{ 1000,	"ITEM_NORMAL_TICKET" },		//	素材召喚チケット
			{ 1001,	"ITEM_PREMIUM_TICKET" },	//	プレミアム素材召喚チケット
			{ 1002,	"ITEM_EVENT_TICKET" },		//	限定素材召喚チケット
		};
		/// <summary>
		/// The same two-level lookup yields a localization key, which is then localized. For
		/// example, ITEM with id 1001 resolves to "ITEM_PREMIUM_TICKET", and unknown entries
		/// resolve to "ITEM_COIN".
		/// </summary>
		public static string PrizeTypeToPrizeName( Network.GameDef.ePRIZE_TYPE in_prizeType, int in_prizeId ) {
			string typeName	= null;
			if( in_prizeType == Network.GameDef.ePRIZE_TYPE.ITEM ) {
				typeName	= Util.GetDictValue( c_itemTypeNameDict, in_prizeId, "ITEM_COIN" );
			}
			else {
				typeName	= Util.GetDictValue( c_prizeTypeNameDict, in_prizeType, "ITEM_COIN" );
			}

			string	localizedName	= LocalizationManager.Get( typeName );
			return localizedName;
		}

		public static string PrizeDataToPrizeName( PrizeData	in_prizeData ) {
			return PrizeTypeToPrizeName( (Network.GameDef.ePRIZE_TYPE)in_prizeData.prize_type, in_prizeData.prize_id );
		}

		/// <summary>
		/// Called with (0, 0) to clear the hiroba state.
		/// </summary>
		public void SetHirobaParameter( long in_hiroba_id, int in_rule_id ) {
			m_hiroba_id		= in_hiroba_id;
			m_rule_id		= in_rule_id;
		}

//==============================================================================
// function:	private
//==============================================================================
		void initialize_collection_box_result() {
			// Clears first so that results from an earlier response never carry over, even when
			// the new data is incomplete.
			m_collectionBoxResult	= null;
			m_collectionBoxResultList.Clear();
			// Any missing level of the response leaves the queue empty instead of failing.
			if( m_game_clear_response == null ) {
				return;
			}
			CollectionEventDrop	collectionEventDrop	= m_game_clear_response.collection_event_drop;
			if( collectionEventDrop == null ) {
				return;
			}
			if( collectionEventDrop.drop_data_list == null ) {
				return;
			}
			if( collectionEventDrop.status_list == null ) {
				return;
			}
			// Pairs drop_data_list[i] with status_list[i] by index, so status_list must have at
			// least as many entries as drop_data_list. current stays null until the first Dequeue.
			for( int i = 0; i < collectionEventDrop.drop_data_list.Length; i++ ) {
				m_collectionBoxResultList.AddLast(
				new collection_box_result_t() {
					m_dropData		= collectionEventDrop.drop_data_list[i],
					m_status		= collectionEventDrop.status_list[i],
				} );
			}
		}
	}
}

/*
 * Shared pieces for the home screen: small serializable view helpers (character sprites, a
 * clear-mark animator, a prize icon with count, a rank badge), static helpers that open event help
 * and ranking web views, a scene singleton holding the UI and effect prefabs, and the enums those
 * prefabs are indexed by. HomeContainer forwards load, initialize and, on destroy, unload requests
 * to each prefab file in its inspector array. Its lookups cast an enum value straight to an array
 * index, so each array's order must match its enum's order. Every UI instance it creates is tagged
 * with the scene name captured when the singleton wakes.
 */
using UnityEngine;
using System;
using Framework;
using Telrorex;
using Network = Telrorex.Network;

namespace Telrorex
{
public class HomeCommon
{
	[Serializable]
	public class PieceSprite
	{
		public	UISprite		m_add;
		public	UISprite		m_mul;

		/// <summary>
		/// Both sprites are initialized before their names are set, so a sprite still lacking an
		/// atlas gets one from its initializer first; both then take the same character id.
		/// </summary>
		public void Set( int in_charaId )
		{
			initialize_sprite(m_add);
			initialize_sprite(m_mul);

			CommonContainer.SetSpriteName( m_add , in_charaId );	//	かけるものにもedgeはあるので足さなくていい
			CommonContainer.SetSpriteName( m_mul , in_charaId );	//	かけるものにもedgeはあるので足さなくていい
		}

		public void SetLeader()
		{
			// Uses the sprite_id of the current character base as the leader's character id.
			Set( PorthosComm.currentCharacterBase.sprite_id );
		}

		/// <summary>
		/// Runs the attached UiSpriteInitializer only while the sprite has no atlas; a sprite that
		/// already has an atlas, or has no initializer component, is left as it is.
		/// </summary>
		private void initialize_sprite( UISprite in_sprite )
		{	//	アトラスがないときInitializerが無効と見做される
			if( in_sprite.atlas == null )
			{
				UiSpriteInitializer	initializer	= in_sprite.GetComponent<UiSpriteInitializer>();
				if( initializer != null )
				{
					initializer.Execute();
				}
			}

		}
	}

	[Serializable]
	public class Clearmark
	{
		public Animator	m_animator;

		public void PlayIn()
		{
			// The animator controller must define the "in" trigger, and PlayStay needs "stay".
			m_animator.SetTrigger("in");
		}

		public void PlayStay()
		{
			m_animator.SetTrigger("stay");
		}
	}

	[Serializable]
	public class Prize
	{
		public GameObject	m_rootObj;
		public UISprite		m_iconSprite;
		public UILabel		m_numLabel;

		public void SetActive(bool in_onoff)
		{
			m_rootObj.SetActive(in_onoff);
		}

		public void SetPrizeData( Network.PrizeData in_prizeData )
		{
			m_iconSprite.spriteName	= HomeStatics.PrizeDataToSpriteName(in_prizeData);
			// The "#,0" format adds group separators, so 12345 prints as "12,345" (the separator
			// follows the current culture).
			m_numLabel.text			= in_prizeData.prize_num.ToString( "#,0" );//number_format
		}
		
		/// <summary>
		/// Only the count text is emptied; the icon sprite keeps its last name.
		/// </summary>
		public void Clear()
		{
			m_numLabel.text			= string.Empty;
		}
	}

	[Serializable]
	public class Rank
	{
		public UISprite	m_sprite;
		public UILabel	m_label;

		private static readonly string	c_defaultSpriteName	= "rank_num_base00";
		private static readonly string	c_mySpriteName	= "rank_num_base01";
		/// <summary>
		/// Holds the sprites for ranks 1 to 3, read at index rank minus one.
		/// </summary>
		private static readonly string[]	c_higherkSpriteNameByArray	= new string[]
			{	"rank_num_base_1"
			,	"rank_num_base_2"
			,	"rank_num_base_3"
			};

		public void SetRank( int in_rank )
		{
			set_rank( in_rank , c_defaultSpriteName );
		}

		public void SetMyRank( int in_rank )
		{
			set_rank( in_rank , c_mySpriteName );
		}

		/// <summary>
		/// Rank 2 gives index 1, so "rank_num_base_2" and label "2"; rank 5 gives index 4, past the
		/// array, so the caller's default sprite with label "5"; rank 0 or below gives the default
		/// sprite and "~~".
		/// </summary>
		private void set_rank( int in_rank , string in_defaultSpriteName )
		{
			if( in_rank > 0 )
			{
				int index		= in_rank - 1;
				m_sprite.spriteName		= ( index < c_higherkSpriteNameByArray.Length) ? c_higherkSpriteNameByArray[index] : in_defaultSpriteName;
				m_label.text	= in_rank.ToString();
			}
			else
			{
				m_sprite.spriteName		= in_defaultSpriteName;
				m_label.text	= "~~";
			}
		}
	}

	/// <summary>
	/// イベント用の便利関数を詰め込んでおく
	/// </summary>
	public class Event
	{
		public static void OpenFirstHelpWindow()
		{	//	初回のお知らせを開くっす
			// The help opens only until the watched flag is set, and SendWatched is called right
			// after it opens.
			if( !PorthosComm.Event.HowToPlay.isWatched )
			{
				open_first_help_window_sub();
				PorthosComm.Event.HowToPlay.SendWatched();
			}
		}

		private static void open_first_help_window_sub()
		{
			UiWindowFactory.OpenWebView( LocalizationManager.Get("EVENT_COMMON_HOW_TO_PLAY") , PorthosComm.networkData.eventBase.url_help );
		}

		public static void OpenWebView_RewardRanking( string in_titleKey )
		{
			// The URL is read only while an event is running; with no event, or an empty URL, no
			// window opens.
			string url	= null;
			if( PorthosComm.Event.eventType != Network.GameDef.eEVENT_TYPE.NONE )
			{
				url		= PorthosComm.networkData.eventBase.url_reward_ranking;
			}
				
			// 無い時はReturn
			if( String.IsNullOrEmpty(url) )
				return;
			
			// WebView起動
			UiWindowFactory.OpenWebView( LocalizationManager.Get(in_titleKey) , url );
		}

		public static void SetRankStr( UILabel in_label , string in_formatKey , int in_rank , string in_outsideStr = "--" )
		{
			// The localized format must contain a {0} slot, which gets the rank when it is above
			// zero and the outside string (default "--") otherwise.
			string formatStr	= LocalizationManager.Get( in_formatKey );
			if( in_rank > 0 )
			{
				in_label.text	= string.Format( formatStr , in_rank );
			}
			else
			{
				in_label.text	= string.Format( formatStr , in_outsideStr );
			}
		}
	}
}

public class HomeContainer : SingletonBase<HomeContainer>
{
	[ArrayEnumLabel(typeof(Home.eStartup))]
	public GameObject[]		m_uiStartupPrefabs;

	[ArrayEnumLabel(typeof(Home.eUiPrefab))]
	public Util.PrefabFile[]		m_uiPrefabFileArray;

	[ArrayEnumLabel(typeof(Home.eEfcPrefab))]
	public GameObject[]		m_efcPrefabs;

	string					m_uiTag;

	protected override void OnSingletonAwake()
	{
		// The scene name is stored as the tag passed with every instance made by create_ui and
		// create_ui_by_pool.
		m_uiTag	= SceneManager.CurrentScene.name;
	}

	protected override void OnSingletonDestroy()
	{
		unload_req();
	}

	public static void LoadReq()
	{
		SingletonBase<HomeContainer>.Instance.load_req();
	}

	public static void Initialize()
	{
		SingletonBase<HomeContainer>.Instance.initialize();
	}

	public static GameObject GetUiPrefab( Home.eUiPrefab in_eUiPrefab )
	{
		return SingletonBase<HomeContainer>.Instance.get_ui_prefab( in_eUiPrefab );
	}

	public static GameObject GetEffectPrefab( Home.eEfcPrefab in_eEfcPrefab )
	{
		return SingletonBase<HomeContainer>.Instance.get_effect_prefab( in_eEfcPrefab );
	}

	public static GameObject CreateUi( Home.eUiPrefab in_eUiPrefab , Transform in_parentTransform = null )
	{
		return CreateUi( GetUiPrefab(in_eUiPrefab) , in_parentTransform );
	}

	public static GameObject CreateUi( GameObject in_uiPrefab , Transform in_parentTransform = null )
	{
		return SingletonBase<HomeContainer>.Instance.create_ui( in_uiPrefab , in_parentTransform );
	}

	public static GameObject CreateUiByPool( Home.eUiPrefab in_eUiPrefab , Transform in_parentTransform = null )
	{
		return CreateUiByPool( GetUiPrefab(in_eUiPrefab) , in_parentTransform );
	}

	public static GameObject CreateUiByPool( GameObject in_uiPrefab , Transform in_parentTransform = null )
	{
		return SingletonBase<HomeContainer>.Instance.create_ui_by_pool( in_uiPrefab , in_parentTransform );
	}

	public static GameObject CreateEffectByPool( Home.eEfcPrefab in_eEfcPrefab , Transform in_parentTransform = null )
	{
		// The prefab is popped from the OBJECT pool; local position and scale are then reset, so
		// the effect sits at the parent's origin at unit scale whatever the popped instance held.
		GameObject		obj		= PoolManager.PopInstance( GetEffectPrefab(in_eEfcPrefab) , Vector3.zero , Quaternion.identity , in_parentTransform , PoolManager.ePOOL_TYPE.OBJECT );
		obj.transform.localPosition		= Vector3.zero;
		obj.transform.localScale		= Vector3.one;
		return	obj;
	}

	public static void CreateCracker( Transform in_root , GameObject in_parentObj )
	{
		// Does nothing when no container exists; otherwise the cracker sound plays with each
		// cracker, and its depth is matched to in_parentObj only when one is given.
		if( SingletonBase<HomeContainer>.Instance != null )
		{
			GameObject	crackerObj	= CreateUiByPool( Home.eUiPrefab.Cracker , in_root );
			Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.result_cracker );

			if( in_parentObj != null )
			{
				UiManager.ApplyManagedDepth( in_parentObj , crackerObj );
			}
		}
	}

	public static void CreateBoostCastIcon( Transform in_root )
	{
		// The icon appears only when a root is given, the event boosts by cast, and the current
		// character is one of the boosted casts.
		if( in_root != null && PorthosComm.Event.isBoostByCast )
		{
			if( PorthosComm.Event.isBoostCast( PorthosComm.currentCharaId ) )
			{
				CreateUi( Home.eUiPrefab.BoostCastIcon , in_root );
			}
		}
	}
		
	private void load_req()
	{
		foreach( Util.PrefabFile fileData in m_uiPrefabFileArray )
		{
			fileData.LoadReq();
		}
	}

	private void initialize()
	{
		foreach( Util.PrefabFile fileData in m_uiPrefabFileArray )
		{
			fileData.Initialize();
		}
	}

	private void unload_req()
	{
		foreach( Util.PrefabFile fileData in m_uiPrefabFileArray )
		{
			fileData.UnloadReq();
		}
	}

	private GameObject get_ui_prefab( Home.eUiPrefab in_eUiPrefab )
	{
		// The enum value is the array index, and the prefab returned is whatever that file's
		// m_prefab field holds at the time of the call.
		GameObject		obj		= m_uiPrefabFileArray[(int)in_eUiPrefab].m_prefab;
		return obj;
	}

	private GameObject get_effect_prefab( Home.eEfcPrefab in_eEfcPrefab )
	{
		GameObject		obj		= m_efcPrefabs[(int)in_eEfcPrefab];
		return obj;
	}

	private GameObject create_ui( GameObject in_uiPrefab , Transform in_parentTransform )
	{
		GameObject	obj		= UiManager.Instance.Instantiate( in_uiPrefab , m_uiTag , in_parentTransform );
		return	obj;
	}

	private GameObject create_ui_by_pool( GameObject in_uiPrefab , Transform in_parentTransform )
	{
		GameObject	obj		= UiManager.Instance.InstantiateByPool( in_uiPrefab , m_uiTag , in_parentTransform );
		return	obj;
	}

}





/// <summary>
/// Namespace-like holder for home enums; its nested types have no behavior.
/// </summary>
public class Home
{
	public enum ePlayMode
	{
		Normal,
		Event
	}

	public enum eStartup
	{
		Begin,
		Home,
		Result,
		Tutorial,
		Menu,
		RankingReset,
		EventClear,
		Information,
		LoginBonus,
		PartyHirobaEnd,
		CharaList,
		Oshirase,		//!< そんちょープレゼント(お知らせ)
		FirstInformation,//!< 初回ログイン時のお知らせ1ページ目
		RoomGacha,		//!< おへやガチャムービー
		RankingFriend,	//!< 友達ランキングのシーズンクリア
	}

	/// <summary>
	/// Each value's position is its index into m_uiPrefabFileArray, so inserting a value anywhere
	/// but the end shifts every later lookup.
	/// </summary>
	public enum eUiPrefab
	{
		Cracker,
		GachaSelector,
		Status,
		Home,
		UiArrow,
		TravelEventStageSelect,
		SelectFirstCast,
		SelectItem,
		NoLife,
		TravelSelectItem_BoostByItem,
		TravelSelectItem_BoostByCast,
		CollectionBox,
		GachaGuide,		//  軌道修正のためのお知らせ
		BoostCastIcon,
		TravelEventMedalGet,
	}

	/// <summary>
	/// Indexes m_efcPrefabs the same way, by position.
	/// </summary>
	public enum eEfcPrefab
	{
		Touch,
		LevelUp,
	}
	
	public enum eWindowBasePrefab
	{
		None,
		Type1,
		Type2,
		Type3,
		Type4,
		Type5,
		Type6,
		Type7,
	}

	public enum ePushUiAction
	{
		Overlay,
		ClosePreviousWindow,
		CloseAllWindow,
	}
	
	public enum eButtonID
	{
		Invalid,
		Close,
		Puzzle,
		Start
	}
}
}

/*
 * A pre-puzzle item selection window. Each item slot is filled from server puzzle item data and
 * shows either a free-ticket count or a coin price. Toggling a slot runs update_use_item. That
 * adds or removes the item in two parallel lists, deducts or refunds its price from a temporary
 * coin balance (CoinOwn) shown in the home status, and records the choice in PlayerPrefs.
 * toggle_item_with_history replays those stored choices while their total stays affordable.
 * OnPushStart hands the lists to RuleManager and PorthosComm, and destruction restores the
 * displayed coins to the real balance.
 */
using UnityEngine;
using Framework;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;
//using Telrorex.UI;
using System;

namespace Telrorex {
	public class HomeSelectItemBase : UiWindow {
		[System.Serializable]
		public class item_data_t {
			public UIToggle m_toggle;
			public UILabel m_number;
			public UISprite m_tagPrice;
			public UISprite m_saleIcon;
			public GameObject m_cannotUseIcon;

			private PuzzleItemData m_puzzleItemData;

			public int	price	{
				// Holding any free ticket makes the effective price 0. For example, price 300 with
				// 2 tickets gives 0, and with 0 tickets gives 300, so coin checks and deductions
				// ignore ticketed items.
				get { return (m_puzzleItemData.have_free_ticket_num <= 0) ? m_puzzleItemData.price : 0; }
			}

			public int	ticketNum {
				get { return m_puzzleItemData.have_free_ticket_num; }
			}

			public int	puzzleItemId	{
				// Yields 0 before Fill has run, while the other accessors read the data directly.
				get { return (m_puzzleItemData == null) ? 0 : m_puzzleItemData.puzzle_item_id; }
			}

			public string	name	{
				get { return m_puzzleItemData.name; }
			}

			public string	description	{
				get { return m_puzzleItemData.description; }
			}

			public void Fill( PuzzleItemData	in_puzzleItemData ) {
				m_puzzleItemData	= in_puzzleItemData;
				m_saleIcon.gameObject.SetActive( (in_puzzleItemData.sale_flg == 1) ? true : false );
				if( m_cannotUseIcon != null ) {
					m_cannotUseIcon.SetActive( false );
				}
				// The ticket count takes precedence over the price. The "#,0" format adds group
				// separators, so 1200 shows as "1,200". The sale colour is applied only to a
				// price, never to a ticket count.
				if( in_puzzleItemData.have_free_ticket_num > 0 ) {
					m_tagPrice.spriteName	= "ticket_item_icon";
					m_number.text	= in_puzzleItemData.have_free_ticket_num.ToString( "#,0" );
				}
				else {
					m_tagPrice.spriteName	= "money_icon";
					m_number.text			= in_puzzleItemData.price.ToString( "#,0" );
					if( in_puzzleItemData.sale_flg == 1 ) {
						m_number.color	= Color.yellow;
					}
				}
			}
		}

		[Header( "- HomeSelectItemBase" )]
		[SerializeField] UILabel					m_itemName;
		[SerializeField] UILabel					m_itemExplanation;
		[ArrayEnumLabel(typeof(Network.GameDef.ePUZZLE_ITEM))]
		[SerializeField] item_data_t[]				m_itemDataArray;

		[Space(8f)]
		[SerializeField] HomeCommon.PieceSprite		m_leaderPiece;

		[Space(8f)]
		[SerializeField] protected Transform		m_boostCastIconRoot;

		/// <summary>
		/// Starts at -1 until set_coin_amount copies the user's coins; afterwards it is the real
		/// balance minus the prices of the selected items.
		/// </summary>
		private int											m_coinOwn			= -1;
		/// <summary>
		/// Set only by OnPushStart; UiOnDestroy uses it to decide whether the hiroba parameters are
		/// cleared.
		/// </summary>
		private bool										m_startPushed;
		/// <summary>
		/// Kept parallel with m_buyItemList: update_use_item always adds to both together and
		/// removes from both together.
		/// </summary>
		private List<Network.GameDef.ePUZZLE_ITEM>			m_useItemList		= new List<Network.GameDef.ePUZZLE_ITEM>();
		private List<int>									m_buyItemList		= new List<int>();

//==============================================================================
// function:	public
//==============================================================================
		public int CoinOwn {
			get { return m_coinOwn; }
			// Every assignment pushes the new value to the status display, so each deduction or
			// refund shows at once.
			set { m_coinOwn = value; HomeStatus.ReflectCoinTemporary( m_coinOwn ); }
		}

		protected override void UiAwake() {
			base.UiAwake();
			m_leaderPiece.SetLeader();
			set_item_text_empty();
			//ヒロバで時間加速ボタンを押されるの対策
			if (SingletonBase<HomeStatics>.Instance.hirobaID <= 0 &&
			    HomeManager.playMode == Telrorex.Home.ePlayMode.Event )
			{
				HomeContainer.CreateBoostCastIcon( m_boostCastIconRoot );
			}
		}

		protected override void UiOnDestroy() {
			// Discards the temporary deductions by showing the server-side coin value again.
			HomeStatus.ReflectCoinTemporary( PorthosComm.userData.coin );
			// Closing without pressing start resets the hiroba id and rule id to 0, which other
			// code treats as "no hiroba".
			if( m_startPushed == false ) {
				SingletonBase<HomeStatics>.Instance.SetHirobaParameter( 0, 0 );
			}
		}

		/// <summary>
		/// These handlers read UIToggle.current, so they work only when invoked from a toggle's
		/// change callback.
		/// </summary>
		public void SetItemText_TimePlus() {
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.TIME_PLUS );
		}

		public void SetItemText_PieceMinus() {
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.PIECE_MINUS );
		}

		public void SetItemText_SPMatch() {
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.SP_MATCH );
		}

		public void SetItemText_ScoreUp() {
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.SCORE_UP );
		}

		public void SetItemText_ExpUp() {
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.EXP_UP );
		}

		public void SetItemText_CoinUp() {
			update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM.COIN_UP );
		}

		public void OnPushStart() {
			SingletonBase<RuleManager>.Instance.m_useItemArray = m_useItemList.ToArray();
			// The list instance itself is assigned, not a copy, so later changes to m_buyItemList
			// remain visible through PorthosComm.
			SingletonBase<PorthosComm>.Instance.buyItemIdList = m_buyItemList;

			HomeManager.PushButtonIDReq( Home.eButtonID.Puzzle );
			m_startPushed	= true;
		}

//==============================================================================
// function:	protected virtual
//==============================================================================
		protected virtual void SetEnableButtonAll( bool in_enable ) {
			Util.SetEnableButtons( gameObject, in_enable, true );
			HomeStatus.SetButtonEnable( in_enable, true );
			foreach( UIToggle toggle in GetComponentsInChildren<UIToggle>() ) {
				// Toggles are switched through their colliders, so their on/off state is kept
				// while clicks are blocked.
				activate_toggle( toggle, in_enable );
			}

			// Inside a hiroba, re-enabling forces COIN_UP and EXP_UP off and shows their
			// cannot-use icon.
			if( in_enable && SingletonBase<HomeStatics>.Instance.hirobaID != 0 ) {
				disable_item_usage( Network.GameDef.ePUZZLE_ITEM.COIN_UP );
				disable_item_usage( Network.GameDef.ePUZZLE_ITEM.EXP_UP );
			}
		}

		protected void fill( PuzzleItemData[] in_puzzle_item_data_array ) {
			foreach( PuzzleItemData puzzleItemData in in_puzzle_item_data_array ) {
				// The base id doubles as the slot index; entries beyond the slot array are
				// ignored.
				if( puzzleItemData.base_puzzle_item_id < m_itemDataArray.Length ) {
					item_data_t itemData = m_itemDataArray[ puzzleItemData.base_puzzle_item_id ];
					itemData.Fill( puzzleItemData );
				}
			}
		}
		protected item_data_t get_item_data( Network.GameDef.ePUZZLE_ITEM in_puzzleItem ) {
			return m_itemDataArray[ (int)in_puzzleItem ];
		}

		protected void toggle_item_with_history() {
			List<Network.GameDef.ePUZZLE_ITEM>		toggleList	= new List<Network.GameDef.ePUZZLE_ITEM>();
			int buySum = 0;
			// Starts at 1, so enum value 0 is never replayed, and stops at whichever is shorter,
			// the enum or the slot array.
			for( int i = 1; i < Enum.GetNames( typeof( Network.GameDef.ePUZZLE_ITEM ) ).Length; i++ ) {
				//取得した道具配列以上で停止する
				if ( i >= m_itemDataArray.Length ) {
					break;
				}
				Network.GameDef.ePUZZLE_ITEM puzzleItem = (Network.GameDef.ePUZZLE_ITEM)i;
				//ヒロバ加速コースは【経験値２倍】【コインドロップ２倍】を強制的に使用不可
				if ( SingletonBase<HomeStatics>.Instance.hirobaID != 0 &&
				     (puzzleItem == Network.GameDef.ePUZZLE_ITEM.COIN_UP||
				      puzzleItem == Network.GameDef.ePUZZLE_ITEM.EXP_UP)) {
					continue;
				}
				//購入済みかをチェックする
				if ( check_item_is_buy_before( puzzleItem ) ) {
					//無料チケットを持っているならばコインが足りているとしていく
					if ( m_itemDataArray[i].ticketNum <= 0 ) {
						//必要コイン数を合計して、持っているコインより少なければ
						//道具データをクリアして、トグル処理をしない
						buySum += m_itemDataArray[i].price;
					}
					// Prices accumulate in enum order. For example, with 500 coins and stored
					// items priced 200 then 400, the sum reaches 600 > 500. The whole list is
					// dropped and all history cleared, so nothing is re-selected.
					if ( CoinOwn < buySum ) {
						toggleList.Clear();
						resetHistory();
						break;
					} else {
						toggleList.Add( puzzleItem );
					}
				}
			}
			// 購入済みの道具を使用するためのトグル操作
			for ( int i = 0; i < toggleList.Count; i++ ) {
				// Calling update_use_item for an item already in m_useItemList changes nothing,
				// because the add branch requires the item to be absent; repeated calls therefore
				// do not deduct coins twice.
				m_itemDataArray[(int)toggleList[i]].m_toggle.value = true;
				update_use_item ( toggleList[i], true );
			}
		}

		protected void update_item_trigger_with_toggle( Network.GameDef.ePUZZLE_ITEM in_puzzle_item ) {
			update_use_item( in_puzzle_item, UIToggle.current.value );
		}

//==============================================================================
// function:	private
//==============================================================================
		private void update_use_item( Network.GameDef.ePUZZLE_ITEM in_puzzle_item, bool in_isUseItem ) {
			item_data_t	itemData	= m_itemDataArray[ (int)in_puzzle_item ];
			int			buy_puzzle_item	= itemData.puzzleItemId;

			// FindIndex gives -1 when the item is not yet selected.
			int indexFromUseList = m_useItemList.FindIndex( delegate( Network.GameDef.ePUZZLE_ITEM item ) {
				return item == in_puzzle_item;
			} );
			int indexFromBuyList = m_buyItemList.FindIndex( delegate( int item ) {
				return item == buy_puzzle_item;
			} );

			if( in_isUseItem ) {
				m_itemName.text			= itemData.name;	
				m_itemExplanation.text	= itemData.description;
				if( indexFromUseList < 0 ) {
					// The effective price is compared, so a ticketed item passes whenever the
					// balance is not negative. An unaffordable item has its toggle forced back
					// off, and the shop flow is started.
					if( m_coinOwn < itemData.price ) {
						UIToggle.current.Set( false );

						StartCoroutine( lacking_coin() );
					}	
					else {
						m_useItemList.Add( in_puzzle_item );
						m_buyItemList.Add( buy_puzzle_item );
						set_item_buy_history( in_puzzle_item, true );
						process_coin_change_after_choose( in_puzzle_item, true );

					}
				}
			}
			else {
				// Deselecting an item that was never added only resets the description text.
				if( indexFromUseList >= 0 ) {
					m_useItemList.RemoveAt( indexFromUseList );
					m_buyItemList.RemoveAt( indexFromBuyList );
					set_item_buy_history( in_puzzle_item, false );
					process_coin_change_after_choose( in_puzzle_item, false );
				}	
				set_item_text_empty();
			}	
		}

		private void set_item_text_empty() {
			m_itemName.text			= LocalizationManager.Get( "SELECT_ITEM_EMPTY_ITEM_NAME" );
			m_itemExplanation.text	= LocalizationManager.Get( "SELECT_ITEM_EMPTY_ITEM_EXPLANATION" );
		}

		private void process_coin_change_after_choose( Network.GameDef.ePUZZLE_ITEM in_puzzle_item, bool in_itemChoose ) {
			int			itemIndex					= (int)in_puzzle_item;
			// Ticketed items leave the balance untouched in both directions.
			if ( m_itemDataArray[itemIndex].ticketNum <= 0 )	{
				if( in_itemChoose ) {
					CoinOwn -= m_itemDataArray[itemIndex].price;
				}
				else {
					CoinOwn += m_itemDataArray[itemIndex].price;
				}
			}
		}

		protected void set_coin_amount() {
			UserData userData = PorthosComm.userData;
			CoinOwn = userData.coin;
		}

		private bool check_item_is_buy_before( Network.GameDef.ePUZZLE_ITEM in_puzzle_item ) {
			// The key is the prefix plus the enum integer, e.g. value 3 gives "KEY_ITEM_IS_BUY3".
			// A missing key reads as 0, i.e. not bought.
			string key = "KEY_ITEM_IS_BUY" + ( (int)in_puzzle_item ).ToString();
			return ( PlayerPrefs.GetInt( key ) == 1 );
		}

		private void set_item_buy_history( Network.GameDef.ePUZZLE_ITEM in_puzzle_item, bool isItemBuy ) {
			string key = "KEY_ITEM_IS_BUY" + ((int)in_puzzle_item).ToString();
			PlayerPrefs.SetInt( key, ( isItemBuy ? 1 : 0 ) );
		}

		protected void resetHistory() {
			// Clears one key for each enum name, from 0 to the count minus one.
			for( int i = 0; i < Enum.GetNames( typeof( Network.GameDef.ePUZZLE_ITEM ) ).Length; i++ ) {
				string key = "KEY_ITEM_IS_BUY" + i.ToString();
				PlayerPrefs.SetInt( key, 0 );
			}
		}

		//　ヒロバのお助け候補では、ボタンを押した時にトグルが切り替わるので活性、不活性を同時に行う。
		private void activate_toggle( UIToggle in_toggle, bool in_active ) {
			Collider collider = in_toggle.GetComponent<Collider>();

			if( collider != null ) {
				collider.enabled	= in_active;
			}
		}

		protected void enable_item_usage( Network.GameDef.ePUZZLE_ITEM	in_puzzleItem, bool in_onoff ) {
			item_data_t	itemData	= get_item_data( in_puzzleItem );
			UIToggle	toggle		= itemData.m_toggle;
			activate_toggle( toggle, in_onoff );
			// The toggle is switched off whether usage is being enabled or disabled; the
			// cannot-use icon is shown only when disabled.
			toggle.value			= false;
			if( itemData.m_cannotUseIcon != null ) {
				itemData.m_cannotUseIcon.SetActive( !in_onoff );
			}
		}

		private void disable_item_usage( Network.GameDef.ePUZZLE_ITEM	in_puzzleItem ) {
			enable_item_usage( in_puzzleItem, false );
		}

		/// <summary>
		/// Snapshots the real balance, opens the lack-money shop, and waits until it closes. If
		/// coins were bought, the balance is recomputed to keep the amount already committed. For
		/// example, real 1000 and CoinOwn 700 mean 300 is in use; a real balance of 1500 afterwards
		/// gives CoinOwn 1200.
		/// </summary>
		private IEnumerator lacking_coin() {
			int lacking_coin = PorthosComm.userData.coin;

			yield return StartCoroutine( SingletonBase<ShopManager>.Instance.OpenLackMoneyProcess( HomeShopMoney.eShopType.COIN, UiManager.ePanel.Middle ) );
			while( ShopManager.IsShopActive() ) { yield return null; }

			if( lacking_coin != PorthosComm.userData.coin ) {
				int using_coin	= lacking_coin - CoinOwn;
				CoinOwn	= PorthosComm.userData.coin - using_coin;
			}
		}
	}
}

/*
 * Drives one gacha banner row in the gacha selector. Setting Data fills the banner texture and the
 * optional character balloon. SetPrice then fills each price button and keeps its price, and
 * SetGachaEnable greys out what cannot be drawn. Awake wires both buttons to callBackOnClick,
 * which sends the gacha type and that button's stored price to onGachaRequestButtonClicked. Data
 * must be set before SetPrice, because the ticket branch of SetPrice reads Data.gacha_type.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Telrorex;
using Telrorex.Network;
using Framework;
using Framework.Generic;

namespace Telrorex
{
	public class HomeGachaListItem : MonoBehaviour
	{
		/// <summary>
		/// Raised by OnShowListButtonClicked with the row itself, so the listener can read the
		/// row's Data.
		/// </summary>
		public delegate void OnClickListItem(HomeGachaListItem item);

        [Header("- Base")]
        [SerializeField]
        private UITexture _base;

        /// <summary>
        /// The enum values index every per-button array here and _price: BtnFirst is 0 and
        /// BtnSecond is 1. Each inspector array therefore needs at least two entries.
        /// </summary>
        public enum eButtonKind
		{
			BtnFirst,
			BtnSecond,
		};
		
		[ArrayEnumLabel(typeof(eButtonKind))]
		[SerializeField]
		private UIButton[] _money_buttons;

        [SerializeField]
		[ArrayEnumLabel(typeof(eButtonKind))]
		private UILabel[] _money_times;

        [SerializeField]
		[ArrayEnumLabel(typeof(eButtonKind))]
		private UILabel[] _money_labels;

        [SerializeField]
		[ArrayEnumLabel(typeof(eButtonKind))]
		private UISprite[] _money_icons;

        [SerializeField]
		[Header("- Hide 2nd Button")]
		private GameObject _money_btn_2nd_root;

        [SerializeField]
		private Transform _money_btn_1st_trns;

        [SerializeField]
		[Header("- Cannot Gacha")]
		private UILabel _cannot_2nd_gacha_label;

        [SerializeField]
		private GameObject _2nd_gacha_money_obj;
		[SerializeField]
		private GameObject _cannot_gacha_obj;

        [SerializeField]
		[Header("- Baloon")]
		private GameObject _baloon_obj;

        [SerializeField]
		private UISprite _baloon_chara;

        [SerializeField]
		private UILabel _baloon_label;

        private const int INVALID_ID = int.MaxValue;

        public HomeGachaListItem.OnClickListItem onShowListButtonClicked;
		public HomeGachaSelector.OnGachaRequest onGachaRequestButtonClicked;

        private GachaData _data;
		/// <summary>
		/// Sized from the enum, so it has two slots. Each slot holds the price last given to
		/// SetPrice for that button, and that price is what a click reports.
		/// </summary>
		private GachaPrice[] _price = new GachaPrice[System.Enum.GetValues( typeof( eButtonKind ) ).Length];

		public GachaData Data
		{
			get { return _data; }
			set
			{
				_data		= value;

                _base.mainTexture = CommonContainer.Banner.GetTexture( _data.banner_file );

                // A disp_image_id of 0 means no balloon. Any other id shows the info text and the
                // character sprite looked up from that id.
                if (_data.disp_image_id == 0)
				{
					_baloon_obj.SetActive( false );
				}
				else
				{
					_baloon_obj.SetActive( true );

                    _baloon_label.text = _data.info;

                    Pair<UIAtlas, string> data = CommonContainer.FindMiddleIconSpriteData( _data.disp_image_id );
					_baloon_chara.atlas		= data.first;
					_baloon_chara.spriteName = data.second;
				}
			}
		}

        private void Awake()
		{
			// EventDelegate binds by method name, so these strings must match the public callback
			// names below.
			_money_buttons[(int)eButtonKind.BtnFirst].onClick.Add( new EventDelegate( this, "CallBackOnClickFirst" ) );
			_money_buttons[(int)eButtonKind.BtnSecond].onClick.Add( new EventDelegate( this, "CallBackOnClickSecond" ) );
		}

        public void SetPrice( eButtonKind e_kind, GachaPrice in_price )
		{
			int kind = (int)e_kind;
			
			_price[kind] = in_price;
			// The purchase count fills the localized format, so a count of 10 is placed into the
			// text as 10.
			_money_times[kind].text = string.Format( Localization.Get( "GACHA_SELECT_TIMES" ), in_price.count );


			// When the player holds free tickets, the label shows the ticket count rather than a
			// price, formatted with "#,0" so that 1234 becomes "1,234".
			if( in_price.have_free_ticket_num > 0 )
			{
                _money_labels[kind].text = in_price.have_free_ticket_num.ToString("#,0");

                const int ITEM_ID_TICKET_NORMAL = 1000;
				const int ITEM_ID_TICKET_PREMIUM = 1001;
				const int ITEM_ID_TICKET_EVENT = 1002;
				int item_id = 0;
				
				// PREMIUM maps to 1001 and EVENT to 1002. NORMAL and every other type, room item
				// gachas included, fall to 1000.
				switch( (GameDef.eGACHA_TYPE)Data.gacha_type )
				{
					case GameDef.eGACHA_TYPE.NORMAL:	default:	item_id = ITEM_ID_TICKET_NORMAL;	break;
					case GameDef.eGACHA_TYPE.PREMIUM:				item_id = ITEM_ID_TICKET_PREMIUM;	break;
					case GameDef.eGACHA_TYPE.EVENT:					item_id = ITEM_ID_TICKET_EVENT;		break;
				}
				
				_money_icons[kind].spriteName = HomeStatics.PrizeNameToSpriteName( GameDef.ePRIZE_TYPE.ITEM, item_id );
			}
			else
			{
                // CP wins over coin. With price_cp 300 and price_coin 5000 the label reads "300"
                // with the CP icon. With price_cp 0 it shows the coin price with the DP icon.
                _money_labels[kind].text = (in_price.price_cp > 0 ? in_price.price_cp : in_price.price_coin).ToString("#,0");

                GameDef.ePRIZE_TYPE prize_type = in_price.price_cp > 0 ? GameDef.ePRIZE_TYPE.CP : GameDef.ePRIZE_TYPE.DP;
				_money_icons[kind].spriteName = HomeStatics.PrizeNameToSpriteName( prize_type, 0 );
			}
		}

        /// <summary>
        /// An enable of 0 means unavailable and any other value means available. For the first
        /// button, 0 shows the cannot-gacha overlay and disables both buttons. For the second, 0
        /// swaps its price for a notice and disables only that button. A nonzero value restores the
        /// visuals but re-enables no button.
        /// </summary>
        public void SetGachaEnable( eButtonKind e_kind, int enable )
		{
			if( e_kind == eButtonKind.BtnFirst )
			{
				_cannot_gacha_obj.SetActive( enable == 0 );

				if( enable == 0 )
				{
					foreach( var money_button in _money_buttons )
					{
						money_button.isEnabled = false;
					}
				}
			}
			else if( e_kind == eButtonKind.BtnSecond )
			{
				if( enable == 0 )
				{
					_cannot_2nd_gacha_label.gameObject.SetActive( true );
					_2nd_gacha_money_obj.SetActive( false );
					_money_buttons[(int)e_kind].isEnabled = false;
				}
				else
				{
					_cannot_2nd_gacha_label.gameObject.SetActive( false );
					_2nd_gacha_money_obj.SetActive( true );
				}
			}
		}
		
		public void OnShowListButtonClicked()
		{
			if( onShowListButtonClicked != null )
				onShowListButtonClicked( this );
		}
		
		public void CallBackOnClickFirst()
		{
			callBackOnClick( eButtonKind.BtnFirst );
		}

        public void CallBackOnClickSecond()
		{
			callBackOnClick( eButtonKind.BtnSecond );
		}
		
		/// <summary>
		/// Used for single-price gachas: hides the second button and moves the first one to a fixed
		/// local x, keeping its y and z.
		/// </summary>
		public void EraseGachaSecond()
		{
			_money_btn_2nd_root.SetActive( false );

			Vector3 old_vec = _money_btn_1st_trns.localPosition;
			old_vec.x = 60.0f;
			_money_btn_1st_trns.localPosition = old_vec;
		}


        /// <summary>
        /// Reports the gacha type from _data together with the price stored for the clicked button.
        /// </summary>
        private void callBackOnClick(eButtonKind in_button_kind)
		{
			GachaPrice price	= _price[(int)in_button_kind];
			
			if( onGachaRequestButtonClicked != null) 
				onGachaRequestButtonClicked( (GameDef.eGACHA_TYPE)_data.gacha_type, price) ;
		}
	}
}

/*
 * A single row of the points shop. Initialize fills the icon, name and price from one item record
 * and keeps a click callback. OnClick hands the cell itself back to that callback, so the owner
 * can read itemData to learn which item was tapped.
 */
using UnityEngine;
using System;
using Framework;
using Network = Telrorex.Network;


namespace Telrorex
{
	public class HomeShopPointsCell : MonoBehaviour
	{
		// *** InspectorでDragNDropでセットする項目
		public UISprite         m_iconSprite       = null;
		public UILabel          m_itemNameLabel    = null;
		public UILabel          m_pointsLabel      = null;
		public GameObject       m_newObj           = null;
		// Inspectorで設定はここまで


		// アイテム情報
		Network.PointShopItemData  m_itemData   = null;
		public Network.PointShopItemData itemData
		{
			get { return m_itemData; }
		}

		Action<HomeShopPointsCell> m_onClickFunc = null;

		//=============================================================================
		void Awake()
		{

		}

		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		// 破棄
		private void OnDestroy()
		{

		}
 

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="in_itemData"></param>
		/// <param name="in_onClickFunc"></param>
		public void Initialize( Network.PointShopItemData in_itemData, Action<HomeShopPointsCell> in_onClickFunc )
		{
			m_itemData     = in_itemData;
			m_onClickFunc  = in_onClickFunc;

			m_iconSprite.spriteName = HomeStatics.PrizeDataToSpriteName( m_itemData.prize_data );
			m_itemNameLabel.text    = m_itemData.item_name;
			m_pointsLabel.text      = m_itemData.price.ToString( "#,0") ;

			// The NEW marker shows for any nonzero new_item_flg, not only for 1.
			m_newObj.SetActive( m_itemData.new_item_flg != 0 );
		}

		/// <summary>
		/// タップボタンに登録するメソッド
		/// </summary>
		public void	OnClick()
		{
			// Before Initialize is called, or with a null callback, a tap does nothing.
			if( m_onClickFunc != null )
			{
				m_onClickFunc( this) ;
			}
		}
	}
}

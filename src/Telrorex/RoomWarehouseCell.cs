/*
 * One cell of the warehouse grid. Initialize fills in the icon, name, description, rarity stars
 * and remaining count from a warehouse item. Depending on the mode, it then hides the exchange
 * button or stops the item button's animations. In Edit mode a click places the item through its
 * warehouse index; in Home mode the exchange button opens an exchange window and hands it the item
 * and the callback received from the grid.
 */
using UnityEngine;
using System;
using Telrorex;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class RoomWarehouseCell : MonoBehaviour
	{
		/// <summary>
		/// Callback passed from the grid through this cell to the exchange window, taking an item
		/// id and an amount.
		/// </summary>
		public delegate void ExchangeDelegate(int in_item_id, int in_amount);

		////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////
		public UiRoomWarehouse.eMode    mode { get; private set; }

		/// <summary>
		/// Index into RoomData.WarehouseItem, not into the filtered grid.
		/// </summary>
		public int                      warehouseIndex { get; private set; }

		public RoomDef.WarehouseItem    warehouseItem { get; private set; }
		
		public ExchangeDelegate         exchangeDelegate { get; private set; }

		////////////////////////////////////////////////////////////////
		// SerializeField
		////////////////////////////////////////////////////////////////
		[SerializeField]
		private UIButton m_itemButton;

		[SerializeField]
		private UIButton m_exchangeButton;

		[SerializeField]
		private GameObject m_exchangeButtonObj;

		[SerializeField]
		private GameObject m_isUseObj;

		[SerializeField]
		private UISprite m_itemSprite;

		[SerializeField, Space(8)]
		private UILabel   m_itemNameLabel;

		[SerializeField]
		private UILabel   m_itemImpactLabel;

		[SerializeField]
		private UILabel   m_itemNumLabel;

		[SerializeField, Space(8)]
		private GameObject[] m_rarityStarObjArray;

		[SerializeField, Space(8)]
		private GameObject m_touchCollider;

		////////////////////////////////////////////////////////////////
		// MonoBehaviour functions
		////////////////////////////////////////////////////////////////
		private void Awake()
		{
			// 先に初期化しておく
			m_itemNameLabel.text		= string.Empty;
			m_itemImpactLabel.text		= string.Empty;
			m_itemNumLabel.text			= string.Empty;
			m_isUseObj.SetActive(false);

			// 当たり判定は必要なとき以外消す
			m_touchCollider.SetActive(false);
		}

		private void Start()
		{
			// nop
		}

		private void Update()
		{
			// nop
		}

		private void OnDestroy()
		{
			// nop
		}

		////////////////////////////////////////////////////////////////
		// Public funcs.
		////////////////////////////////////////////////////////////////
		/// <summary>
		/// 倉庫グリッド用複製Prefabを初期化
		/// </summary>
		public void Initialize(UiRoomWarehouse.eMode in_mode, int in_warehouseIndex, RoomDef.WarehouseItem in_warehouseItem, ExchangeDelegate in_delegate)
		{
			this.mode				= in_mode;
			this.warehouseIndex		= in_warehouseIndex;
			this.warehouseItem		= in_warehouseItem;
			this.exchangeDelegate	= in_delegate;

			// アイテムのアイコン読み込み
			CommonContainer.SetRoomItemIconSprite(m_itemSprite, warehouseItem.roomItemBase.id);

			m_itemNameLabel.text = warehouseItem.roomItemBase.name;

			m_itemImpactLabel.text = warehouseItem.roomItemBase.desc;

			// 鉱石レアリティ表示
			for (int i = 0; i < m_rarityStarObjArray.Length; i++)
			{
				// Shows one star per rarity point: with five star objects and rarity 3, stars 0 to
				// 2 are on and 3 and 4 are off.
				m_rarityStarObjArray[i].SetActive(i < warehouseItem.roomItemBase.rarity);
			}

			// 個数とかの色々な表示
			int remainder = warehouseItem.roomItemData.num - (mode == UiRoomWarehouse.eMode.Home ? warehouseItem.roomItemData.use_num : warehouseItem.disposedNum);

			// The count left is owned minus used in Home mode, or owned minus placed in Edit mode;
			// e.g. num 4 and use_num 4 gives 0, so both buttons are disabled and the in-use mark
			// is shown.
			if (remainder <= 0)
			{
				SetButtonEnable(false);
				m_isUseObj.SetActive(true);
			}
			
			// Counts of 100 or more are shown as 99+.
			m_itemNumLabel.text			= Localization.Get("ROOM_WAREHOUSE_KAKERU") + (remainder < 100 ? remainder.ToString() : "99+");

			// 編集モードだったか、あるいはconst_id:4(ギフト)ならボタンを消しておく
			if (mode == UiRoomWarehouse.eMode.Edit ||warehouseItem.roomItemType == GameDef.eROOM_ITEM_TYPE.AWARD ||warehouseItem.roomItemBase.not_sale_flg == 1)
			{
				m_exchangeButtonObj.SetActive(false);
			}

			// ホームモードなら揺れを止める
			if (mode == UiRoomWarehouse.eMode.Home)
			{
				Array.ForEach(m_itemButton.GetComponentsInChildren<UIPlayAnimation>(), ui_play_animation => ui_play_animation.enabled = false);
			}
		}

		public void SetButtonEnable(bool in_onoff)
		{
			m_itemButton.isEnabled		= in_onoff;
			m_exchangeButton.isEnabled	= in_onoff;
			// The touch collider is active exactly when the buttons are disabled.
			m_touchCollider.SetActive(!in_onoff);
		}

		public void OnClickItem()
		{
			if (mode == UiRoomWarehouse.eMode.Edit)
			{
				// Places the item by its warehouse index, closes the forefront UI and plays the
				// select sound; in Home mode a click does nothing.
				RoomData.WarehouseItem.Dispose(warehouseIndex);
				UiManager.CommandReq(UiManager.eCommand.Close);
				SeManagerBase.Play("sys_select");
			}
		}

		public void OnClickExchange()
		{
			if (mode == UiRoomWarehouse.eMode.Home)
			{
				var handle = UiManager.CommandReq(UiManager.eCommand.Push, RoomContainer.GetUiPrefab(RoomDef.eUiPrefab.UiWarehouseExchange));
				// Hands over the item and the callback that was given to Initialize.
				var window = handle.InstanceAs<UiRoomWarehouseExchange>();
				window.Item     = warehouseItem;
				window.Delegate = exchangeDelegate;
			}
		}
        
    }
}

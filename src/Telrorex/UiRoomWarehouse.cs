/*
 * The warehouse window: a grid of RoomWarehouseCell built from RoomData.WarehouseItem and filtered
 * by one of five categories, chosen with arrow or tab buttons. The chosen category is restored
 * from RoomStatics when the window wakes and written back when it is destroyed. Changing the
 * category recolours the buttons and rebuilds the grid one frame after destroying the old cells.
 * Exchanges from cells come back through OnExchange, which sells the item on the server and, on
 * success, reloads the room and rebuilds the grid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class UiRoomWarehouse : UiWindow
	{
		public enum eMode
		{
			Home, Edit
		}

		/// <summary>
		/// Bounds for m_category, matching the first and last eCategory values.
		/// </summary>
		private const int eCategory_min = 0;
		private const int eCategory_max = 4;

		public enum eCategory
		{
			All, Floor, Wall, Special, Award
		}

		////////////////////////////////////////////////////////////////
		// SerializeField
		////////////////////////////////////////////////////////////////
		[SerializeField, Header("- UiRoomWarehouse")]
		private UIGrid			m_grid;

		[SerializeField]
		private UIScrollView	m_scrollView;

		[SerializeField, Space(8)]
		private UIButton		m_buttonCategoryLeft;
		[SerializeField]
		private UIButton		m_buttonCategoryRight;
		/// <summary>
		/// Indexed by category number, so the entries must follow eCategory order.
		/// </summary>
		[SerializeField]
		[ArrayEnumLabel(typeof(eCategory))]
		private UIButton[]		m_arrayCategoryButton;

		[SerializeField, Space(8)]
		private UILabel			m_itemNumLabel;

		[SerializeField, Space(8)]
		private GameObject		m_infoTextObj;

		////////////////////////////////////////////////////////////////
		// Private variables
		////////////////////////////////////////////////////////////////
		private eMode			m_mode;

		private int				m_category;
		/// <summary>
		/// The category shown before the last change; check_category compares it with m_category to
		/// decide whether to recolour the old button and rebuild the grid.
		/// </summary>
		private int				m_category_old;

		Color					choosed_color = Color.white;
		Color					default_color = new Color(178.0f / 255.0f, 1, 179.0f / 255.0f, 1);

		private List<RoomWarehouseCell>	m_cellList = new List<RoomWarehouseCell>();

		////////////////////////////////////////////////////////////////
		// MonoBehaviour functions
		////////////////////////////////////////////////////////////////

		protected override void UiAwake()
		{
			base.UiAwake();

			m_itemNumLabel.text = string.Empty;
			// Both start equal, so the check_category call in routine_prepare starts no rebuild
			// and initialize_grid builds the first grid.
			m_category = m_category_old = RoomStatics.categoryBackup;
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		protected override void UiOnDestroy()
		{
			RoomStatics.categoryBackup = m_category;
		}

		////////////////////////////////////////////////////////////////
		// Public funcs.
		////////////////////////////////////////////////////////////////
		public static void SetMode(UiWindowHandle in_handle, eMode in_mode)
		{
			var window	= in_handle.InstanceAs<UiRoomWarehouse>();
			window.m_mode	= in_mode;
		}

		public void OnExchange(int in_item_id, int in_amount)
		{
			StartCoroutine(co_exchange_item(in_item_id, in_amount));
		}

		public void OnCategoryLeft()
		{
			m_category_old = m_category;
			// Stepping past either end is undone by the clamp in check_category; e.g. 0 minus 1
			// clamps back to 0 and, being equal to the old value, causes no reload.
			--m_category;
			check_category();
		}

		public void OnCategoryRight()
		{
			m_category_old = m_category;
			++m_category;
			check_category();
		}

		public void OnClickCat1()
		{
			on_click_category((int)eCategory.All);
		}

		public void OnClickCat2()
		{
			on_click_category((int)eCategory.Floor);
		}

		public void OnClickCat3()
		{
			on_click_category((int)eCategory.Wall);
		}

		public void OnClickCat4()
		{
			on_click_category((int)eCategory.Special);
		}

		public void OnClickCat5()
		{
			on_click_category((int)eCategory.Award);
		}
		
		////////////////////////////////////////////////////////////////
		// Private funcs.
		////////////////////////////////////////////////////////////////
		private IEnumerator routine_prepare()
		{
			// Ui側の更新を待ってあげる
			yield return null;

			// 編集モード以外表示オフ
			m_infoTextObj.SetActive(m_mode == eMode.Edit);

			check_category();
			initialize_grid();

			selfPrepared = true;
		}

		private void initialize_grid()
		{
			// The label shows the total warehouse count, not the filtered count.
			m_itemNumLabel.text = string.Format(LocalizationManager.Get("ROOM_WAREHOUSE_ITEM_NUM_FORMAT"), RoomData.WarehouseItem.Count);
			m_cellList.Clear();
			
			for (int w = 0; w < RoomData.WarehouseItem.Count; w++)
			{
				var warehouse_item		= RoomData.WarehouseItem.Get(w);
				
				// Wall keeps items with kind 1 or type 4, Floor keeps kind 2 or type 5, Special
				// keeps rarity 5 or higher, Award keeps kind 4, and All keeps everything.
				switch (m_category)
				{
				case (int)eCategory.All:
					break;
				case (int)eCategory.Wall:
					if (warehouse_item.roomItemBase.kind != 1 && warehouse_item.roomItemBase.type != 4)
					{
						continue;
					}
					break;
				case (int)eCategory.Floor:
					if (warehouse_item.roomItemBase.kind != 2 && warehouse_item.roomItemBase.type != 5)
					{
						continue;
					}
					break;
				case (int)eCategory.Special:
					if (warehouse_item.roomItemBase.rarity < 5)
					{
						continue;
					}
					break;
				case (int)eCategory.Award:
					if (warehouse_item.roomItemBase.kind != 4)
					{
						continue;
					}
					break;
				}

				var go					= RoomContainer.CreateUi(RoomDef.eUiPrefab.WarehouseCell, m_grid.transform);

				var cell				= go.GetComponent<RoomWarehouseCell>();
				// w is the index in the full warehouse list, so cells in a filtered grid still
				// refer to the right item.
				cell.Initialize(m_mode, w, warehouse_item, OnExchange);

				// 深度調整
				UiManager.ApplyManagedDepth(this.gameObject, go);

				m_cellList.Add(cell);
			}

			m_grid.Reposition();
			m_scrollView.ResetPosition();

			m_scrollView.InvalidateBounds();
		}

		private IEnumerator co_reload_grid()
		{
			var cell_list					= m_grid.GetChildList();
			
			foreach (var cell in cell_list)
			{
				m_grid.RemoveChild(cell);
				Destroy(cell.gameObject);
			}

			// Destroy takes effect at the end of the frame, so the rebuild waits one frame before
			// creating new cells.
			yield return null;

			initialize_grid();
		}

		private IEnumerator co_exchange_item(int in_item_id, int in_amount)
		{
			// A SimServerComm is added for this request only and is destroyed at the end whether
			// or not the sale succeeded.
			SimServerComm comm			= gameObject.AddComponent<SimServerComm>();

			GameSellRoomItemResponse sell_response = null;

			// Set only when the request succeeded and the response is a GameSellRoomItemResponse.
			bool ok						= false;

			comm.RequestComm(GameSellRoomItemRequest.Create(in_item_id, in_amount),	(success, response) =>
																					{
																						if (success == true)
																						{
																							sell_response = response as GameSellRoomItemResponse;
																						}

																						if (sell_response != null)
																						{
																							ok = true;
																						}
																					});

			while (comm.isCommunicating == true)
			{
				yield return null;
			}

			// 一応消しておく
			UiManager.CommandReq(UiManager.eCommand.Close);
			// Waits for UiManager to finish the close before opening any dialog.
			yield return new WaitWhile(() => UiManager.IsExecutingCommand == true);

			if (ok == true)
			{
				// The confirmation opens first; the room reload and grid rebuild run while it is
				// shown, and the routine then waits for its response.
				var handle				= UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "ROOM_WAREHOUSE_EXCHANGE_DONE");

				// ロードしてやり直す
				yield return RoomData.Load(0);
				yield return StartCoroutine(RoomData.AllDisposedItem.RoutineInstantiate());

				yield return StartCoroutine(co_reload_grid());

				yield return StartCoroutine(handle.WaitForResponse());
			}

			GameObject.Destroy(comm);
		}

		private void on_click_category(int in_category)
		{
			if (in_category == m_category)
			{
				return;
			}

			m_category_old = m_category;
			m_category = in_category;
			check_category();
		}

		private void check_category()
		{
			// Keeps the value within 0 to 4 and disables the arrow that would step out of range.
			m_category					= Mathf.Clamp(m_category, eCategory_min, eCategory_max);
			m_buttonCategoryLeft.isEnabled	= m_category != eCategory_min;
			m_buttonCategoryRight.isEnabled	= m_category != eCategory_max;

			change_button_color(m_category, true);

			if (m_category_old != m_category)
			{
				change_button_color(m_category_old, false);
				StartCoroutine(co_reload_grid());
			}
		}

		private void change_button_color(int in_category, bool in_pressed)
		{
			UIButton button = m_arrayCategoryButton[in_category];

			button.defaultColor = in_pressed ? choosed_color : default_color;
			// The pressed and hover colours match defaultColor, and SetState applies the new state
			// immediately.
			button.pressed = button.hover = in_pressed ? choosed_color : default_color;
			button.SetState(in_pressed ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal, true);
		}
	}
}

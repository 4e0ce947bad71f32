/*
 * A window listing room save slots for either loading or saving. SetMode stores the mode and an
 * optional save callback on the window. Preparation then requests the save list from the server,
 * titles the window by mode, and builds one cell per slot up to the server's maximum, with
 * placeholders for empty slots. A cell click runs a confirm-then-load routine or a
 * confirm-then-name-then-save routine; either one re-instantiates the placed items and closes the
 * window.
 */
using UnityEngine;
using System;
using System.Collections;
using Telrorex;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class UiRoomLoadSave : UiWindow
	{
		public enum eMode
		{
			Load, Save
		}

		////////////////////////////////////////////////////////////////
		// SerializeField
		////////////////////////////////////////////////////////////////
		[SerializeField, Header("- UiRoomLoadSave")]
		private UIGrid			m_grid;

		[SerializeField, Space(8)]
		private UILabel			m_titleLabel;

		[SerializeField]
		private UILabel			m_explanationLabel;

		////////////////////////////////////////////////////////////////
		// Private variables
		////////////////////////////////////////////////////////////////
		private SimServerComm	m_comm;
		
		private eMode			m_mode;

		private Action			m_onSaveFinished;

		////////////////////////////////////////////////////////////////
		// MonoBehaviour functions
		////////////////////////////////////////////////////////////////
		protected override void UiAwake()
		{
			base.UiAwake();

			// The SimServerComm component on this window is used for the save list request.
			m_comm = GetComponent<SimServerComm>();
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		////////////////////////////////////////////////////////////////
		// Public funcs.
		////////////////////////////////////////////////////////////////
		public static void SetMode(UiWindowHandle in_handle, eMode in_mode, Action in_onSaveFinished = null)
		{
			var window						= in_handle.InstanceAs<UiRoomLoadSave>();
			window.m_mode					= in_mode;
			window.m_onSaveFinished			= in_onSaveFinished;
		}
		
		////////////////////////////////////////////////////////////////
		// Private funcs.
		////////////////////////////////////////////////////////////////
		private IEnumerator routine_prepare()
		{
			// セーブ情報リスト要求
			GameRoomSaveListResponse room_save_list_response = null;

			// The response stays null if the request fails; the slot loop then creates no cells,
			// but the titles are still set and the window still reports prepared.
			m_comm.RequestComm(GameRoomSaveListRequest.Create(),	(success, response) =>
																	{
																		if (success == true)
																		{
																			room_save_list_response = response as GameRoomSaveListResponse;
																		}
																	});

			// Polls every frame until the request finishes, since the result arrives only through
			// the callback.
			while (m_comm.isCommunicating == true)
			{
				yield return null;
			}

			// モードに合わせて
			string title_key, explanation_key;
			Action<RoomLoadSaveSaveCell> on_click_cell_func;

			if (m_mode == eMode.Load)
			{
				title_key				= "ROOM_LOAD_TITLE";
				explanation_key			= "ROOM_LOAD_EXPLANATION";
				on_click_cell_func		= on_click_cell_load;
			}
			else
			{
				title_key				= "ROOM_SAVE_TITLE";
				explanation_key			= "ROOM_SAVE_EXPLANATION";
				on_click_cell_func		= on_click_cell_save;
			}

			m_titleLabel.text			= LocalizationManager.Get(title_key);

			m_explanationLabel.text		= LocalizationManager.Get(explanation_key);

			// Slots are numbered from 1; with max_slot_num 3 and only slot 2 saved, slots 1 and 3
			// get placeholders and slot 2 shows its saved data.
			for (int i = 0; room_save_list_response != null && i < room_save_list_response.max_slot_num; i++)
			{
				int slot_id				= i + 1;
				
				// 最大数だけループして、読み込んだものがあったらそれを表示
				int array_idx			= Array.FindIndex(room_save_list_response.save_slot_list, e => e.save_slot == slot_id);

				// load_data
				RoomSaveSlotData	save_slot_data;
				bool				is_no_data;
				bool				is_clickable;

				if (array_idx >= 0)
				{
					// あった
					save_slot_data			= room_save_list_response.save_slot_list[array_idx];
					is_no_data				= false;
					is_clickable			= true;
				}
				else
				{
					// なかった
					save_slot_data			= new RoomSaveSlotData()
					{
												save_slot		= slot_id,
												name			= string.Format(LocalizationManager.Get("ROOM_LOAD_SAVE_CELL_DEFAULT_FORMAT"), PorthosComm.userData.name),
					};

					is_no_data				= true;
					// An empty slot gets a default name built from the player's name and can be
					// clicked only when saving.
					is_clickable			= m_mode == eMode.Save ? true : false;
				}

				var go						= RoomContainer.CreateUi(RoomDef.eUiPrefab.LoadSaveCell, m_grid.transform);

				var cell					= go.GetComponent<RoomLoadSaveSaveCell>();

				// Every cell gets the same click handler chosen by mode above.
				cell.Initialize(save_slot_data, is_no_data, is_clickable, on_click_cell_func);
			}

			m_grid.Reposition();

			// Marks the window as prepared once the cells exist.
			selfPrepared				= true;
		}

		private void on_click_cell_load(RoomLoadSaveSaveCell in_cell)
		{
			StartCoroutine(routine_on_click_cell_load(in_cell));
		}

		private IEnumerator routine_on_click_cell_load(RoomLoadSaveSaveCell in_cell)
		{
			var handle		= UiDialogFactory.OpenYesNo2Msg("DIALOG_INFORMATION", "ROOM_LOAD_DIALOG_MESSAGE", "ROOM_LOAD_DIALOG_MESSAGE2", "DIALOG_NO", "DIALOG_YES");

			yield return StartCoroutine(handle.WaitForClose());

			// Any result other than Yes leaves the window open and loads nothing.
			if (handle.Result == UiDialogHandle.eResult.Yes)
			{
				// ロードしてアイテム置き直して終了
				yield return RoomData.Load(in_cell.slotNumber);
				// Items are re-instantiated after the load so the room shows the loaded layout
				// before the window closes.
				yield return StartCoroutine(RoomData.AllDisposedItem.RoutineInstantiate());

				UiManager.CommandReq(UiManager.eCommand.Close, this.gameObject);
			}
		}

		private void on_click_cell_save(RoomLoadSaveSaveCell in_cell)
		{
			StartCoroutine(routine_on_click_cell_save(in_cell));
		}

		private IEnumerator routine_on_click_cell_save(RoomLoadSaveSaveCell in_cell)
		{
			// 上書き保存確認
			var handle		= UiDialogFactory.OpenYesNo2Msg("DIALOG_INFORMATION", "ROOM_SAVE_DIALOG_MESSAGE", "ROOM_SAVE_DIALOG_MESSAGE2", "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForClose());

			// 何かの理由で上書きやめなら終了
			if (handle.Result != UiDialogHandle.eResult.Yes)
			{
				yield break;
			}

			// 保存名入力ダイアログ
			handle									= UiManager.CreateDialog(RoomContainer.GetUiPrefab(RoomDef.eUiPrefab.DialogRoomNameInput));
			var dialog_room_name_input				= handle.InstanceAs<DialogRoomNameInput>();

			string				input_text			= null;
			// The dialog reports the decided name through this callback; input_text stays null if
			// the callback is never called.
			Action<string>		on_decide_func		= str => input_text = str;

			dialog_room_name_input.Initialize(in_cell.filename, on_decide_func);

			yield return StartCoroutine(handle.WaitForClose());

			// 保存
			if (handle.Result == UiDialogHandle.eResult.Yes)
			{
				// 保存リクエスト
				yield return RoomData.Save(in_cell.slotNumber, string.IsNullOrEmpty(input_text) == true ? string.Empty : input_text);
				
				// アイテム再配置して...
				yield return StartCoroutine(RoomData.AllDisposedItem.RoutineInstantiate());

				// ...終了
				in_cell.OnSaveFinished(input_text);

				// The optional callback from SetMode runs after the save and before the finish
				// dialog.
				if (m_onSaveFinished != null)
				{
					m_onSaveFinished();
				}

				handle								= UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "ROOM_SAVE_DIALOG_FINISH");
				yield return StartCoroutine(handle.WaitForClose());

				// The window closes only after the finish confirmation is dismissed.
				UiManager.CommandReq(UiManager.eCommand.Close, this.gameObject);
			}
		}
	}
}

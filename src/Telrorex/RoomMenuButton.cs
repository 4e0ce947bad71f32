/*
 * One button of the room menu. Initialize sets its id and localized label and shows only the
 * sprite for that id. OnClick plays the button's sound and runs the action for its id: edit mode,
 * warehouse, load or save windows, gacha, help, home, finishing a move or an edit, or returning
 * the held item. Windows open through routine_open_window, which turns off all menu buttons and
 * item dragging until the window closes. routine_finish_edit puts down the held item and, if
 * anything changed, asks whether to save before going back to the home menu.
 */
namespace Telrorex
{
	public class RoomMenuButton : UnityEngine.MonoBehaviour
	{
#region INPUT
		[UnityEngine.SerializeField]
		private UIButton m_button;

		[UnityEngine.SerializeField]
		private UILabel m_label;

		[UnityEngine.Space(8.0f)]
		[ArrayEnumLabel(typeof(RoomDef.eMenuButton))]
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject[] m_spriteObjArray;
#endregion
		public RoomDef.eMenuButton menuButton
		{
			get;
			private set;
		}

		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}

		public void Initialize(RoomDef.MenuButtonParam in_menuButtonParam)
		{
			this.menuButton = in_menuButtonParam.menuButtonId;
			m_label.text = Framework.LocalizationManager.Get(in_menuButtonParam.localizationKey);
			System.Array.ForEach(m_spriteObjArray, (go) =>
			{
				if(go != null)
				{
					go.SetActive(false);
				}
			});
			UnityEngine.GameObject activeSprite = m_spriteObjArray[(int)menuButton];
			if (activeSprite != null)
			{
				activeSprite.SetActive(true);
				// The visible sprite becomes the tween target, so the press effect plays on it.
				m_button.tweenTarget = activeSprite;
			}
		}

		public void OnClick()
		{
			RoomDef.MenuButtonParam menuButtonParam = RoomDefinition.GetMenuButtonParam(this.menuButton);
			Framework.SeManagerBase.Play(menuButtonParam.seIdStr);

			switch (this.menuButton)
			{
				case RoomDef.eMenuButton.Edit:					// 編集モードへ移行
				{
					change_button_set(RoomDef.eMenuButtonSet.Edit);
					RoomHome.SetDispMainCastButtonActive(false);
					RoomHome.SetEditInfoObjActive(true);

					// ドラッグ開始
					RoomItemDispose.isEnabled = true;

					break;
				}
				case RoomDef.eMenuButton.WarehouseHome:			// 倉庫メニューを開く(家具の出し入れお手伝い)
				{
					open_window(RoomDef.eUiPrefab.UiWarehouse, (Framework.UiWindowHandle handle) =>
					{
						UiRoomWarehouse.SetMode(handle, UiRoomWarehouse.eMode.Home);
					});
					break;
				}
				case RoomDef.eMenuButton.WarehouseEdit:			// 倉庫メニューを開く(家具の出し入れ編集)
				{
					open_window(RoomDef.eUiPrefab.UiWarehouse, (Framework.UiWindowHandle handle) =>
					{
						UiRoomWarehouse.SetMode(handle, UiRoomWarehouse.eMode.Edit);
					});
					break;
				}
				case RoomDef.eMenuButton.Gacha:					// ガチャをひく
				{
					StartCoroutine(routine_gacha());
					break;
				}
				case RoomDef.eMenuButton.HowToPlay:				// 遊び方
				{
					RoomSequence.OpenHelp();
					break;
				}
				case RoomDef.eMenuButton.ReturnToHome:			// ホームに戻る
				{
					HomeManager.ChangeHome(Home.eStartup.Home);
					break;
				}
				case RoomDef.eMenuButton.Load:
				{
					open_window(RoomDef.eUiPrefab.UiLoadSave, (Framework.UiWindowHandle handle) =>
					{
						UiRoomLoadSave.SetMode(handle, UiRoomLoadSave.eMode.Load, null);
					});
					break;
				}
				case RoomDef.eMenuButton.Save:
				{
					open_window(RoomDef.eUiPrefab.UiLoadSave, (Framework.UiWindowHandle handle) =>
					{ 
						UiRoomLoadSave.SetMode(handle, UiRoomLoadSave.eMode.Save, null);
					});
					break;
				}
				case RoomDef.eMenuButton.FinishEdit:			// 編集終了
				{
					StartCoroutine(routine_finish_edit());
					break;
				}
				case RoomDef.eMenuButton.FinishMoveObj:				
				{
					// 移動のみ終了
					RoomItem activeRoomItem = RoomItemDispose.activeRoomItem;
					// Finishing is allowed only when the held item's spot is free; otherwise the
					// click does nothing.
					if(activeRoomItem == null ||				// このケースは基本的には無いはず。
						(activeRoomItem != null && activeRoomItem.isDisposeOK))
					{
						// UIの座標系変更
						if (activeRoomItem != null)
						{
							RoomItemDispose.ActiveItem.Dispose();
							RoomData.AllDisposedItem.RemoveInactive();
						}
						change_button_set(RoomDef.eMenuButtonSet.Edit);
					}
					break;
				}
				case RoomDef.eMenuButton.ReturnToWarehouse:			// 倉庫に戻す
				{
					// まだ置いていないアイテムのみできる。
					RoomItem activeRoomItem = RoomItemDispose.activeRoomItem;
					if (activeRoomItem != null)
					{
						// 倉庫に返却してから廃棄。
						RoomItemDispose.ActiveItem.Remove();
						// The selection is cleared first, then the item's record is removed.
						RoomData.DisposedItem.Remove(activeRoomItem);
						change_button_set(RoomDef.eMenuButtonSet.Edit);
					}
					break;
				}
			}
		}

		public void SetButtonEnable(bool in_onoff)
		{
			m_button.isEnabled = in_onoff;
		}

		private static void change_button_set(RoomDef.eMenuButtonSet in_menuButtonSet)
		{
			// Both gauges, one of which was shown when an item was selected, are hidden before the
			// button set changes.
			RoomHome.GaugeSet.SetActive(RoomDef.eImpactGaugePos.Up, false);
			RoomHome.GaugeSet.SetActive(RoomDef.eImpactGaugePos.MiddleHigh, false);
			RoomHome.MenuButton.ChangeButtonSet(in_menuButtonSet);
		}

		private UnityEngine.Coroutine open_window(RoomDef.eUiPrefab in_uiPrefab, System.Action<Framework.UiWindowHandle> in_action = null)
		{
			return StartCoroutine(routine_open_window(in_uiPrefab, in_action));
		}

		private System.Collections.IEnumerator routine_open_window(RoomDef.eUiPrefab in_uiPrefab, System.Action<Framework.UiWindowHandle> in_action)
		{
			RoomHome.MenuButton.SetEnableAll(false);

			// Remembers whether dragging was on so it is restored only in that case; switching it
			// off also puts down the held item.
			bool item_dispose_enabled = RoomItemDispose.isEnabled;
			if (item_dispose_enabled)
			{
				// ドラッグ終了
				RoomItemDispose.isEnabled = false;
			}

			Framework.UiWindowHandle handle = push_ui_window(in_uiPrefab, in_action);
			yield return StartCoroutine(handle.WaitForClose());

			if (item_dispose_enabled)
			{
				// ドラッグ開始
				RoomItemDispose.isEnabled = true;
			}

			RoomHome.MenuButton.SetEnableAll(true);
		}

		private System.Collections.IEnumerator routine_finish_edit()
		{
			bool isChangeHome = false;

			RoomHome.SetEditInfoObjActive(false);

			// ドラッグ終了
			RoomItemDispose.ActiveItem.Dispose();
			RoomItemDispose.isEnabled = false;

			RoomHome.MenuButton.SetEnableAll(false);

			// 編集終了時に何か触っているか？
			if (RoomSequence.isSaveOnFinishEdit)
			{
				Framework.UiDialogHandle dialogHandle = UiDialogFactory.OpenYesNo
				(
					"DIALOG_INFORMATION", 
					"ROOM_FINISH_EDIT_DIALOG_MESSAGE", 
					"ROOM_FINISH_EDIT_DIALOG_NO", 
					"ROOM_FINISH_EDIT_DIALOG_YES"
				);
				yield return StartCoroutine(dialogHandle.WaitForClose());

				// 保存を選択したか？
				if (dialogHandle.Result == Framework.UiDialogHandle.eResult.Yes)
				{
					// isChangeHome is set only if the save finishes; closing the window without
					// saving leaves it false, so editing resumes below.
					Framework.UiWindowHandle uiWindowHandle = push_ui_window(RoomDef.eUiPrefab.UiLoadSave, (Framework.UiWindowHandle handle) =>
					{ 
						UiRoomLoadSave.SetMode(handle, UiRoomLoadSave.eMode.Save, () =>
						{
							isChangeHome = true;
						});
					});
					yield return StartCoroutine(uiWindowHandle.WaitForClose());
				}
				else
				{
					// データリロード。
					yield return RoomData.Load(0);
					yield return RoomData.AllDisposedItem.RoutineInstantiate();
					isChangeHome = true;
				}

				// Buttons are re-enabled here only on the dialog path.
				RoomHome.MenuButton.SetEnableAll(true);
			}
			else
			{
				isChangeHome = true;
			}

			if (isChangeHome)
			{
				// UIのメニュー座標系変更
				change_button_set(RoomDef.eMenuButtonSet.Home);
				RoomHome.SetDispMainCastButtonActive(true);
			}
			else
			{
				RoomItemDispose.isEnabled = true;
			}
		}

		private Framework.UiWindowHandle push_ui_window(RoomDef.eUiPrefab in_uiPrefab, System.Action<Framework.UiWindowHandle> in_action)
		{
			// The callback runs right after the push, so the window's mode is set before any wait.
			Framework.UiWindowHandle handle = Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Push, RoomContainer.GetUiPrefab(in_uiPrefab)) as Framework.UiWindowHandle;
			if (in_action != null)
			{
				in_action(handle);
			}
			return handle;
		}

		private System.Collections.IEnumerator routine_gacha()
		{
			RoomHome.MenuButton.SetEnableAll(false);
			HomeGachaSelector.InitialTab = HomeGachaSelector.eTab.Room;
			// Switches the home scene to room gacha; the coroutine ends at once without waiting.
			HomeManager.ChangeHome(Home.eStartup.RoomGacha);
			yield break;
		}

		private System.Collections.IEnumerator routine_reload_room_after_gacha()
		{
			yield return RoomData.Load(0);
			yield return StartCoroutine(RoomData.AllDisposedItem.RoutineInstantiate());
		}
	}
}

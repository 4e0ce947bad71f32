/*
 * Singleton that runs item moving in room edit mode. initialize builds one grid per dispose
 * category, and isEnabled shows or hides those grids and, when switched off, puts down the held
 * item. Each frame, when enabled and not paused, Update sends mouse-button-0 press, hold and
 * release to the touch handlers. A press hit-tests the category layers and item colliders to
 * either select an item or jump the held item to the tapped cell. Holding drags the held item cell
 * by cell, and any change of position sets RoomSequence.isSaveOnFinishEdit.
 */
namespace Telrorex
{
	public class RoomItemDispose : Framework.SingletonBase<RoomItemDispose>
	{
		/// <summary>
		/// Static entry points that forward to the singleton's private handlers.
		/// </summary>
		public class ActiveItem
		{
			public static void Select(RoomItem in_roomItem, bool in_isTakeOutNow)
			{
				RoomItemDispose.Instance.active_item_select(in_roomItem, in_isTakeOutNow);
			}

			public static void Dispose()
			{
				RoomItemDispose.Instance.active_item_dispose();
			}

			public static void Remove()
			{
				RoomItemDispose.Instance.active_item_remove();
			}

			public static void UpdateCursor()
			{
				RoomItemDispose.Instance.active_item_update_cursor();
			}
		}

		private bool m_isEnabled;

		public static bool isEnabled
		{
			get { return Instance.m_isEnabled; }
			set
			{
				Instance.m_isEnabled = value;
				Util.ForeachEnum<RoomDef.eDisposeCategory>((ctg) =>
				{
					// The grid display of every category is shown or hidden together.
					RoomHome.GetGridParam(ctg).SetActive(value);
				});
				if (!value)
				{
					// Turning dragging off commits the held item, which refills its grid cells and
					// ends its move mode.
					Instance.active_item_dispose();
				}
			}
		}

		/// <summary>
		/// Indexed by (int)eDisposeCategory in the order ForeachEnum visits the categories; GetGrid
		/// relies on initialize having run.
		/// </summary>
		private RoomDef.Grid[] m_gridArray;

		private RoomItem m_activeRoomItem;
		public static RoomItem activeRoomItem { get { return Instance.m_activeRoomItem; } }

		/// <summary>
		/// Set on a press only when it selected, tapped or moved the held item; it gates dragging
		/// in on_touch_moved and is cleared on release.
		/// </summary>
		private bool m_isTouchBegan;

		protected override void OnSingletonAwake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
			if (Framework.PauseManager.isPaused)
			{
				return;
			}

			if (!m_isEnabled)
			{
				return;
			}
			// On the press frame only the first branch runs, even though GetMouseButton is also
			// true then; on the release frame GetMouseButton is false, so the Up branch is
			// reached.
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				on_touch_began(UnityEngine.Input.mousePosition);
			}
			else if (UnityEngine.Input.GetMouseButton(0))
			{
				on_touch_moved(UnityEngine.Input.mousePosition);
			}
			else if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				on_touch_ended(UnityEngine.Input.mousePosition);
			}
		}

		protected override void OnSingletonDestroy()
		{
		}

		public static void Initialize()
		{
			Instance.initialize();
		}

		public static RoomDef.Grid GetGrid(RoomDef.eDisposeCategory in_category)
		{
			return Instance.m_gridArray[(int)in_category];
		}

		public static RoomDef.Grid GetGrid(RoomDef.eLayer in_layer)
		{
			RoomDef.eDisposeCategory category = RoomDef.eDisposeCategory.Interior;
			// The layer is mapped to its category through the dictionary, then the grid is looked
			// up by that category.
			RoomDef.c_layerToDisposeCategoryDict.TryGetValue(in_layer, out category);
			return GetGrid(category);
		}

		private void initialize()
		{
			System.Collections.Generic.List<RoomDef.Grid> grid_list = new System.Collections.Generic.List<RoomDef.Grid>();
			Util.ForeachEnum<RoomDef.eDisposeCategory>((ctg) =>
			{
				RoomDef.ServerGridParam serverGridParam = RoomData.GetServerGridParam(ctg);
				RoomDef.GridParam gridParam = RoomHome.GetGridParam(ctg);
				grid_list.Add(new RoomDef.Grid(serverGridParam, gridParam));
				// Grids start hidden; isEnabled shows them.
				gridParam.SetActive(false);
			});
			m_gridArray = grid_list.ToArray();
		}

		private void active_item_select(RoomItem in_roomItem, bool in_isTakeOutNow)
		{
			// Any earlier selection is dropped and the cursor hidden before the new item is taken.
			active_item_remove();

			this.m_activeRoomItem = in_roomItem;
			// When in_isTakeOutNow is true the grid cells are left untouched; otherwise the item's
			// own cells are cleared while it is held.
			this.m_activeRoomItem.SetDisposeMode(true, !in_isTakeOutNow);
			m_activeRoomItem.ItemReaction(RoomDef.eItemReaction.TapHigh);
			
			// The bonus is calculated with the held item here, and without an item when the
			// selection ends.
			RoomData.ItemBonus.Calc(m_activeRoomItem.disposedItem);
		}

		private void active_item_dispose()
		{
			if (m_activeRoomItem != null)
			{
				// Refills the cells at the item's current index, restores its depth and alpha and
				// hides the cursor.
				this.m_activeRoomItem.SetDisposeMode(false, true);
				m_activeRoomItem.ItemReaction(RoomDef.eItemReaction.Release);
				this.m_activeRoomItem = null;

				RoomData.ItemBonus.Calc();
			}
		}

		private void active_item_remove()
		{
			if (this.m_activeRoomItem != null)
			{
				// Only drops the reference and hides the cursor; the item's move mode and grid
				// cells are not touched.
				this.m_activeRoomItem = null;
				RoomHome.ItemCursor.Deactivate();

				RoomData.ItemBonus.Calc();
			}
		}

		private void active_item_update_cursor()
		{
			if (m_activeRoomItem != null)
			{
				this.m_activeRoomItem.UpdateCursor();
			}
		}

		private void on_touch_began(UnityEngine.Vector3 in_position)
		{
			if (RoomHome.MenuButton.isChanging)
			{
				return;
			}

			UnityEngine.Vector3 touchPos = UICamera.mainCamera.ScreenToWorldPoint(in_position);

			RoomItem findTargetRoomItem = null;
			m_isTouchBegan = false;
			bool isTapArea = false;
			// Categories are checked in enum order and the first one whose layer has a collider
			// under the point decides. The break below stops the loop there. With an item held,
			// only that item can match the item colliders; otherwise the first collider with a
			// RoomItemReferer wins.
			foreach (RoomDef.eDisposeCategory disposeCategory in System.Enum.GetValues(typeof(RoomDef.eDisposeCategory)))
			{
				RoomDef.eLayer layer;
				if (RoomDef.c_disposeCategoryToLayerDict.TryGetValue(disposeCategory, out layer))
				{
					if (UnityEngine.Physics2D.OverlapPoint(touchPos, (int)layer) != null)
					{
						isTapArea = true;

						UnityEngine.Collider2D[] cols = UnityEngine.Physics2D.OverlapPointAll(touchPos, (int)RoomDef.eLayer.ItemMask);
						foreach(UnityEngine.Collider2D col in cols)
						{
							RoomItemReferer roomItemRef = col.GetComponent<RoomItemReferer>();
							if(roomItemRef != null)
							{
								if(activeRoomItem != null)
								{
									if(roomItemRef.roomItem == activeRoomItem)
									{
										findTargetRoomItem = roomItemRef.roomItem;
										break;
									}
								}
								else
								{
									findTargetRoomItem = roomItemRef.roomItem;
									break;
								}
							}
						}

						break;
					}
				}
			}
			if (isTapArea)
			{
				// アクティブなアイテムがあるか？
				if (findTargetRoomItem != null)
				{
					// アクティブなアイテムがない。
					if (m_activeRoomItem == null)
					{
						// アクティブなアイテムにする。
						active_item_select(findTargetRoomItem, false);

						// メニューのUIを移動用に変更。
						bool isAwardItem = (m_activeRoomItem.disposedItem.roomItemType == Network.GameDef.eROOM_ITEM_TYPE.AWARD);
						RoomHome.MenuButton.ChangeButtonSet(RoomDef.eMenuButtonSet.MoveObj);
						RoomHome.GaugeSet.SetActive(RoomDef.eImpactGaugePos.Up, !isAwardItem);
						RoomHome.GaugeSet.SetActive(RoomDef.eImpactGaugePos.MiddleHigh, isAwardItem);
					}
					else
					{
						// アクティブなアイテムを持っている場合は、選択したときアニメだけ
						m_activeRoomItem.ItemReaction(RoomDef.eItemReaction.TapLow);
					}
					m_isTouchBegan = isTapArea;
				}
				// アクティブなアイテムだけがある。
				else if (m_activeRoomItem != null) 
				{
					RoomDef.Grid grid = m_activeRoomItem.grid;
					if(grid != null)
					{
						bool isSizeFitSoH = true;
						// Non-award items accept an empty-cell tap only on their own side of
						// floorIndexMaxY: with floorIndexMaxY 3, a tap at grid y 5 moves a wall
						// item but not a floor item.
						if(findTargetRoomItem == null && m_activeRoomItem.disposedItem.roomItemType != Network.GameDef.eROOM_ITEM_TYPE.AWARD)	// 賞状はギミックの持ち方で、Y方向の処理が変わるので
						{
							Framework.Vector2i tapPosIndex = grid.CalcGridIndex(touchPos);
							bool isFloorIndex = m_activeRoomItem.disposedItem.roomItemType == Network.GameDef.eROOM_ITEM_TYPE.FLOOR;
							bool isFloorIndexMaxY = tapPosIndex.y <= grid.floorIndexMaxY;
							isSizeFitSoH = isFloorIndex && isFloorIndexMaxY || (!isFloorIndex && !isFloorIndexMaxY);
						}

						// サイズがタップしたローカルインデックスの場所からいけるか？
						if(isSizeFitSoH)
						{
							// The target index comes from the tap point and the item's record; the
							// item only moves when that index differs from its current one.
							Framework.Vector2i findIndex = grid.CalcGridIndex(touchPos, this.m_activeRoomItem.disposedItem);
							if (findIndex != m_activeRoomItem.disposedItem.gridIndex)
							{
								// DisposableノードにSLOT,SIZE情報を持って判定しているので、アイテムの移動は上下左右で可能。
								m_activeRoomItem.SetPosition(findIndex);
								m_activeRoomItem.ItemReaction(RoomDef.eItemReaction.TapLow);

								// 何らかの変化があった場合、セーブダイアログが出せるように保持する。
								RoomSequence.isSaveOnFinishEdit = true;
							}
							// Set even when the index did not change, so a drag can still start
							// from this press.
							m_isTouchBegan = isTapArea;

						}
					}
				}

				if (m_isTouchBegan)
				{
					// Anchors for the drag: the item's position and the touch point at the moment
					// of the press.
					m_activeRoomItem.orgItemPosition = m_activeRoomItem.transform.position;
					m_activeRoomItem.orgTouchPosition = touchPos;
				}
			}
		}

		private void on_touch_moved(UnityEngine.Vector3 in_position)
		{
			if (m_isTouchBegan && m_activeRoomItem != null)
			{
				RoomDef.Grid grid = m_activeRoomItem.grid;
				UnityEngine.Vector3 touchPos = UICamera.mainCamera.ScreenToWorldPoint(in_position);
				// The target keeps the finger's offset from the item: item at (100,50), pressed at
				// (120,60), finger now at (150,60) gives (130,50).
				UnityEngine.Vector3 moveVec = m_activeRoomItem.orgItemPosition + (touchPos - m_activeRoomItem.orgTouchPosition);
				Framework.Vector2i findIndex = grid.CalcGridIndex(moveVec, this.m_activeRoomItem.disposedItem);
				if (findIndex != m_activeRoomItem.disposedItem.gridIndex)
				{
					// DisposableノードにSLOT,SIZE情報を持って判定しているので、アイテムの移動は上下左右で可能。
					m_activeRoomItem.SetPosition(findIndex);
					// The sound plays once per change of cell, not once per frame.
					Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.room_obj_move);

					// 何らかの変化があった場合、セーブダイアログが出せるように保持する。
					RoomSequence.isSaveOnFinishEdit = true;
				}
			}
		}

		private void on_touch_ended(UnityEngine.Vector3 in_position)
		{
			// Release only ends the drag; the item stays selected until a move is finished or
			// dragging is turned off.
			m_isTouchBegan = false;

			if (m_activeRoomItem != null)
			{
			}
		}
	}
}

/*
 * Represents one placed room item. Initialize keeps the item's record, builds its visual under the
 * attach root and, for wall, floor and award items, binds it to a grid and sizes its 2D collider
 * from the grid cell size and the item's cell count. Wallpaper and carpet items get no grid and no
 * collider. While the item is being moved, SetDisposeMode raises its drawing depth and shows the
 * shared cursor, and SetPosition moves it by grid index, with update_cursor checking whether that
 * spot is free. ItemReaction plays a sound and a short scale pulse on the attach root.
 */
namespace Telrorex
{
	public class RoomItem : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private UnityEngine.BoxCollider2D m_boxCollider2D;

		[UnityEngine.SerializeField]
		private UnityEngine.Transform m_attachRoot;

		/// <summary>
		/// Stays null for wallpaper and carpet. SetDisposeMode and UpdateCursor check for that, but
		/// SetPosition calls into it directly.
		/// </summary>
		public RoomDef.Grid grid
		{
			get;
			private set;
		}

		/// <summary>
		/// This and orgTouchPosition are written by RoomItemDispose when a press starts, and the
		/// drag target is computed from them.
		/// </summary>
		public UnityEngine.Vector3 orgItemPosition
		{
			get; set;
		}

		public UnityEngine.Vector3 orgTouchPosition
		{
			get; set;
		}

		public RoomDef.DisposedItem disposedItem
		{
			get;
			private set;
		}

		private UIWidget m_widget;
		/// <summary>
		/// Depth of the visual's widget, read once in Initialize; move mode draws the item at this
		/// plus 2 and the cursor at plus 1, so the cursor sits just beneath the item.
		/// </summary>
		private int m_defaultDepth;

		private bool m_isDisposeMode;
		/// <summary>
		/// False only while in move mode on a spot that grid.IsDisposable rejects; it also drives
		/// whether the finish-move button is enabled.
		/// </summary>
		public bool isDisposeOK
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

		public void Initialize(RoomDef.DisposedItem in_disposedItem)
		{
			this.disposedItem = in_disposedItem;

			// アイテム実体生成
			UnityEngine.GameObject itemObj = CommonContainer.Room.Item.Instantiate(in_disposedItem.itemId);
			// The local transform is reset so the visual sits exactly on the attach root, which is
			// later moved to the collider centre.
			itemObj.transform.parent = m_attachRoot;
			itemObj.transform.localPosition = UnityEngine.Vector3.zero;
			itemObj.transform.localScale = UnityEngine.Vector3.one;
			itemObj.transform.localRotation = UnityEngine.Quaternion.identity;

			// UIWidget保持
			m_widget = itemObj.GetComponentInChildren<UIWidget>();
			m_defaultDepth = m_widget.depth;

			// GridとBoxColliderのセッティング
			switch (disposedItem.roomItemType)
			{
				case Network.GameDef.eROOM_ITEM_TYPE.WALL:		// 壁アイテム
				case Network.GameDef.eROOM_ITEM_TYPE.FLOOR:		// 床アイテム
				case Network.GameDef.eROOM_ITEM_TYPE.AWARD:		// 賞状アイテム
				{
					RoomDef.WarehouseItem warehosuseItem = RoomData.WarehouseItem.Get(in_disposedItem.warehouseIndex);
					this.grid = RoomItemDispose.GetGrid(in_disposedItem.roomItemType == Network.GameDef.eROOM_ITEM_TYPE.AWARD ? RoomDef.eDisposeCategory.Award : RoomDef.eDisposeCategory.Interior);
					// The grid must be assigned first, because SetPosition calls
					// grid.CalcPosition.
					SetPosition(this.disposedItem.gridIndex);
					UnityEngine.Vector2 unitSize = this.grid.coliSize;
					// The collider covers the item's cells, for example a cell size of (40,30) and
					// an item of 2 by 3 cells give a size of (80,90).
					m_boxCollider2D.size = new UnityEngine.Vector2(unitSize.x * warehosuseItem.roomItemData.x, unitSize.y * warehosuseItem.roomItemData.y);
					// Half the size as offset puts the box's lower-left corner at the transform
					// origin, i.e. at the grid position; (80,90) gives (40,45), and the visual
					// root is moved there so it is centred on the box.
					m_boxCollider2D.offset = 0.5f * m_boxCollider2D.size;
					m_attachRoot.transform.localPosition = m_boxCollider2D.offset;
					break;
				}
				// 見た目のサイズには関係なく、必ず画面を覆うため、当たり判定をOFF。
				case Network.GameDef.eROOM_ITEM_TYPE.WALLPAPER:	// 壁紙
				case Network.GameDef.eROOM_ITEM_TYPE.CARPET:		// 絨毯
				{
					m_boxCollider2D.enabled = false;
					break;
				}
				default:
				{
					UnityEngine.Debug.Assert(false);
					break;
				}
			}
		}

		/// <summary>
		/// With in_isGridFill true, the item's cells are cleared on entering move mode and filled
		/// again on leaving it, so the held item does not block its own spot.
		/// </summary>
		public void SetDisposeMode(bool in_onoff, bool in_isGridFill)
		{
			this.m_isDisposeMode = in_onoff;
			if(this.grid != null)
			{
				if (in_onoff)
				{
					m_widget.depth = m_defaultDepth + 2;
					m_widget.alpha = RoomDefinition.itemCursor.selectAlpha;
					RoomHome.ItemCursor.Activate(this.m_boxCollider2D.size, m_defaultDepth + 1);
				}
				else
				{
					m_widget.depth = m_defaultDepth;
					m_widget.alpha = 1.0f;
					RoomHome.ItemCursor.Deactivate();
				}
				if (in_isGridFill)
				{
					this.grid.SetFill(this.disposedItem, !in_onoff);
				}
				// Runs after the mode flag is set, so leaving the mode resets isDisposeOK to true
				// and re-enables the finish-move button.
				update_cursor();
			}
			else
			{
				// ここへ来るケースは壁紙と絨毯なので、じゅうたんの手前に壁紙が来るケースを防ぐ必要がある。
				// UiRoomWarehouse:WarehouseItemCell#OnTouchImageで防いでいる。
				this.isDisposeOK = true;
			}
		}

		public void SetPosition(Framework.Vector2i in_gridIndex)
		{
			SetPosition(in_gridIndex.x, in_gridIndex.y);
		}

		/// <summary>
		/// Updates both the transform and the record's gridIndex, so the record always holds the
		/// slot the item is drawn at.
		/// </summary>
		public void SetPosition(int in_gridX, int in_gridY)
		{
			this.transform.position = this.grid.CalcPosition(in_gridX, in_gridY);
			this.disposedItem.gridIndex = new Framework.Vector2i(in_gridX, in_gridY);

			if (m_isDisposeMode)
			{
				update_cursor();
			}
		}

		/// <summary>
		/// Only in move mode is the spot tested and the cursor moved; outside it the item counts as
		/// placeable. In both cases the finish-move button follows the result.
		/// </summary>
		private void update_cursor()
		{
			if (m_isDisposeMode)
			{
				this.isDisposeOK = this.grid.IsDisposable(this.disposedItem);

				RoomHome.ItemCursor.position = this.transform.position;
				RoomHome.ItemCursor.disposeOK = this.isDisposeOK;
			}
			else
			{
				this.isDisposeOK = true;
			}

			RoomHome.MenuButton.SetEnable(RoomDef.eMenuButton.FinishMoveObj, this.isDisposeOK);
		}

		public void ItemReaction(RoomDef.eItemReaction in_eItemReaction)
		{
			StartCoroutine(this.routine_item_reaction(in_eItemReaction));
		}

		public void UpdateCursor()
		{
			if (this.grid != null)
			{
				update_cursor();
			}
		}

		private System.Collections.IEnumerator routine_item_reaction(RoomDef.eItemReaction in_eItemReaction)
		{
			// Scale grows from 1 by addSpeed times Util.deltaTime per frame until it reaches
			// scaleMax, then falls by subSpeed until it is 1 or less; z stays 1 so only the 2D
			// size changes.
			RoomDef.ItemReaction itemReaction = RoomDefinition.GetItemReaction(in_eItemReaction);
			Framework.SeManagerBase.Play(itemReaction.seIdStr);

			float scale = 1.0f;
			while (scale < itemReaction.scaleMax)
			{
				scale += itemReaction.addSpeed * Util.deltaTime;
				m_attachRoot.localScale = new UnityEngine.Vector3(scale, scale, 1.0f);
				yield return null;
			}
			while (scale > 1.0f)
			{
				scale -= itemReaction.subSpeed * Util.deltaTime;
				m_attachRoot.localScale = new UnityEngine.Vector3(scale, scale, 1.0f);
				yield return null;
			}
			// The shrink loop stops at the first value not above 1, which can be below 1, so the
			// scale is snapped back exactly.
			m_attachRoot.localScale = UnityEngine.Vector3.one;
		}
	}
}

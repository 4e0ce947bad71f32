/*
 * Holds the player's room-editing state: the items the server reports as placed (disposed) in the
 * room, the warehouse stock they come from, and the bonus values those placements produce. It
 * mirrors that state as GameObjects under RoomHome.itemDisposeRoot. Load and Save each send a
 * request, poll the comm component every frame until it is idle, then rebuild the warehouse and
 * placement lists from the response and recompute bonuses using the threshold tables that
 * Initialize stores. Placing items from the warehouse and removing items change the lists and
 * instances locally and set RoomSequence.isSaveOnFinishEdit, while Load and Save clear that flag.
 */
using Framework;
using Telrorex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telrorex
{
    public partial class RoomData : SingletonBase<RoomData>
    {
        /// <summary>
        /// Request channel taken from the same GameObject in OnSingletonAwake; every routine here
        /// polls its isCommunicating flag to wait for a reply.
        /// </summary>
        SimServerComm m_comm = null;

        /// <summary>
        /// One grid size entry per eDisposeCategory, indexed by the enum's integer value and filled
        /// by routine_initialize.
        /// </summary>
        RoomDef.ServerGridParam[] m_serverGridParamArray = new RoomDef.ServerGridParam[Util.EnumLength<RoomDef.eDisposeCategory>()];
        /// <summary>
        /// For each bonus type, the server's threshold list sorted by min_param from high to low,
        /// which is the order find_impact_value relies on.
        /// </summary>
        Dictionary<RoomDef.eItemParamType, List<RoomItemBonusParam>> m_itemBonusParamDict = new Dictionary<RoomDef.eItemParamType, List<RoomItemBonusParam>>();

        int m_currentSlot = 0;

        /// <summary>
        /// Placement records. Each one stores warehouseIndex into m_warehouseItemList, so that list
        /// is only re-sorted in initialize_item_data, after this list has been cleared.
        /// </summary>
        List<RoomDef.DisposedItem> m_disposedItemList = new List<RoomDef.DisposedItem>();
        List<RoomDef.WarehouseItem> m_warehouseItemList = new List<RoomDef.WarehouseItem>();

        /// <summary>
        /// Item ids of the fallback wallpaper and carpet. They are loaded and instantiated like
        /// other room items, and are shown only while no wallpaper or carpet is placed.
        /// </summary>
        const int c_defaultWallPaperObjId = 400001;
        const int c_defaultCarpetObjId = 410001;

        GameObject m_defaultWallPaperObj = null;
        GameObject m_defaultCarpetObj = null;

        /// <summary>
        /// Scene instances of placed items. This list can include instances hidden by a pending
        /// wallpaper or carpet swap until RemoveInactive or remove_room_item handles them.
        /// </summary>
        List<RoomItem> m_instantiatedRoomItemList = new List<RoomItem>();

        /// <summary>
        /// Result of the last calc_item_bonus run, keyed by parameter type; only types carried by
        /// at least one placed item have an entry.
        /// </summary>
        Dictionary<RoomDef.eItemParamType, RoomDef.ItemBonus> m_currentItemBonusDict = new Dictionary<RoomDef.eItemParamType, RoomDef.ItemBonus>();
        List<RoomDef.DisposedItem> m_specialDisposedItemList = new List<RoomDef.DisposedItem>();

        string m_helpUrl = null;
        bool m_isRewardSNSPost = false;
        bool m_isTutorial = false;

        /// <summary>
        /// Slot reported as active by the last successful Load; Save does not change it.
        /// </summary>
        public static int currentSlot { get { return Instance.m_currentSlot; } }
        public static string helpURL { get { return Instance.m_helpUrl; } }
        public static bool isRewardSNSPost { get { return Instance.m_isRewardSNSPost; } set { Instance.m_isRewardSNSPost = value; } }
        public static bool isTutorial { get { return Instance.m_isTutorial; } }

        #region Dummy Param
        /// <summary>
        /// Write-only switches for the fallback objects. They dereference those objects, so
        /// instantiate_default_obj must have run before anything sets them.
        /// </summary>
        bool defaultWallPaperObjActive { set { m_defaultWallPaperObj.SetActive(value); } }
        bool defaultCarpetObjActive { set { m_defaultCarpetObj.SetActive(value); } }
        #endregion // Dummy Param
        #region MonoBehaviour
        protected override void OnSingletonAwake()
        {
            m_comm = GetComponent<SimServerComm>();
        }

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Unload requests are issued only for fallback objects that were created, and the bundle
        /// unload is executed only when at least one request was made.
        /// </summary>
        protected override void OnSingletonDestroy()
        {
            bool is_exec_exist = false;

            if (m_defaultWallPaperObj != null)
            {
                CommonContainer.Room.Item.UnloadRequest(c_defaultWallPaperObjId);
                is_exec_exist = true;
            }
            if (m_defaultCarpetObj != null)
            {
                CommonContainer.Room.Item.UnloadRequest(c_defaultCarpetObjId);
                is_exec_exist = true;
            }

            Util.SafeDestroy(ref m_defaultWallPaperObj);
            Util.SafeDestroy(ref m_defaultCarpetObj);

            if (is_exec_exist)
            {
                AssetBundleManager.UnloadExec();
            }
        }
        #endregion // MonoBehaviour

        /// <summary>
        /// Indexes by the category's integer value and returns whatever routine_initialize stored
        /// for it.
        /// </summary>
        public static RoomDef.ServerGridParam GetServerGridParam(RoomDef.eDisposeCategory in_category)
        {
            return Instance.m_serverGridParamArray[(int)in_category];
        }

        public static Coroutine Initialize()
        {
            return Instance.StartCoroutine(Instance.routine_initialize());
        }

        /// <summary>
        /// Only queues load requests for the two fallback ids; OnSingletonDestroy issues the
        /// matching UnloadRequest calls.
        /// </summary>
        public static void LoadDefaultObjReq()
        {
            CommonContainer.Room.Item.LoadRequest(c_defaultWallPaperObjId);
            CommonContainer.Room.Item.LoadRequest(c_defaultCarpetObjId);
        }

        public static void InstantiateDefaultObj()
        {
            Instance.instantiate_default_obj();
        }

        /// <summary>
        /// Returns the started Coroutine so callers can yield on it until the request and the list
        /// rebuild finish.
        /// </summary>
        public static Coroutine Load(int in_slot)
        {
            return Instance.StartCoroutine(Instance.routine_load(in_slot));
        }

        public static Coroutine Save(int in_slot, string in_roomName)
        {
            return Instance.StartCoroutine(Instance.routine_save(in_slot, in_roomName));
        }

        /// <summary>
        /// Asks the server for edit-start data and stores grid sizes, bonus thresholds, the help
        /// URL and flags. If the request fails, the response stays null and nothing is changed.
        /// </summary>
        IEnumerator routine_initialize()
        {
            GameRoomEditStartResponse edit_start_response = null;
            m_comm.RequestComm(GameRoomEditStartRequest.Create(), delegate(bool success, ServerWebResponse response)
            {
                if (success)
                {
                    edit_start_response = response as GameRoomEditStartResponse;
                }
            });

            // Yields one frame at a time until the channel reports it is idle, then checks what
            // the callback stored.
            while (m_comm.isCommunicating)
            {
                yield return null;
            }

            if (edit_start_response == null)
            {
                yield break;
            }

            // Server maxima become sizes by adding 1, so room_max_x 9 gives 10 columns; the award
            // grid is a single row with no floor part.
            initialize_server_grid_param(RoomDef.eDisposeCategory.Interior, edit_start_response.room_max_x + 1, edit_start_response.room_max_y + 1, edit_start_response.floor_max_y);
            initialize_server_grid_param(RoomDef.eDisposeCategory.Award, edit_start_response.award_max_x + 1, 1, 0);

            m_itemBonusParamDict.Clear();
            foreach (RoomItemBonusData item_bonus_data in edit_start_response.room_item_bonus_list)
            {
                RoomDef.eItemParamType item_param_type = (RoomDef.eItemParamType)item_bonus_data.bonus_type;

                List<RoomItemBonusParam> item_bonus_param_list = new List<RoomItemBonusParam>(item_bonus_data.param_list);
                // Sorts thresholds in descending order (min_param 10, 50, 100 becomes 100, 50, 10)
                // so find_impact_value can stop at the first one that is met.
                item_bonus_param_list.Sort((RoomItemBonusParam lhs, RoomItemBonusParam rhs) => rhs.min_param.CompareTo(lhs.min_param));

                // Dictionary.Add throws if the response repeats a bonus_type; the Clear above
                // keeps a second Initialize from colliding with entries from the previous run.
                m_itemBonusParamDict.Add(item_param_type, item_bonus_param_list);
            }

            m_helpUrl = edit_start_response.help_url;
            // These flags arrive as integers, and any value above 0 counts as true.
            m_isRewardSNSPost = (edit_start_response.is_post_reward_enable > 0);
            m_isTutorial = (edit_start_response.tutorial_flg > 0);
        }

        void initialize_server_grid_param(RoomDef.eDisposeCategory in_category, int in_sizeX, int in_sizeY, int in_floorMaxY)
        {
            m_serverGridParamArray[(int)in_category] = new RoomDef.ServerGridParam(in_sizeX, in_sizeY, in_floorMaxY);
        }

        RoomDef.WarehouseItem get_warehouse_item(int in_warehouseIndex)
        {
            // Throws ArgumentOutOfRangeException for an index outside the list.
            return m_warehouseItemList[in_warehouseIndex];
        }

        /// <summary>
        /// Both fallback objects start hidden; all_disposed_item_instantiate and
        /// activate_default_obj decide later whether they are shown.
        /// </summary>
        void instantiate_default_obj()
        {
            m_defaultWallPaperObj = default_item_instantiate(c_defaultWallPaperObjId);
            m_defaultCarpetObj = default_item_instantiate(c_defaultCarpetObjId);

            m_defaultWallPaperObj.SetActive(false);
            m_defaultCarpetObj.SetActive(false);
        }

        IEnumerator routine_load(int in_slot)
        {
            // Clears the pending-save flag that edits set, because the local state is about to be
            // replaced by the server's.
            RoomSequence.isSaveOnFinishEdit = false;

            GameRoomSetLoadResponse room_set_load_response = null;
            m_comm.RequestComm(GameRoomSetLoadRequest.Create(in_slot), delegate(bool success, ServerWebResponse response)
            {
                if (success)
                {
                    room_set_load_response = response as GameRoomSetLoadResponse;
                }
            });

            while (m_comm.isCommunicating)
            {
                yield return null;
            }

            if (room_set_load_response == null)
            {
                yield break;
            }

            List<RoomItemSetData> item_set_data_list = new List<RoomItemSetData>();
            item_set_data_list.AddRange(room_set_load_response.room_set_list);
            item_set_data_list.AddRange(room_set_load_response.award_set_list);
            // Wallpaper and carpet are single entries; an item_id of 0 or less means the slot has
            // none, so nothing is added for it.
            if (room_set_load_response.wallpaper_data.item_id > 0)
            {
                item_set_data_list.Add(room_set_load_response.wallpaper_data);
            }
            if (room_set_load_response.carpet_data.item_id > 0)
            {
                item_set_data_list.Add(room_set_load_response.carpet_data);
            }

            // Only the data lists are rebuilt here; existing scene instances are left as they are.
            initialize_item_data(item_set_data_list, room_set_load_response.room_item_list);

            // Takes the active slot from the response rather than from in_slot.
            m_currentSlot = room_set_load_response.active_save_slot;
        }

        IEnumerator routine_save(int in_slot, string in_roomName)
        {
            RoomSequence.isSaveOnFinishEdit = false;

            List<int> item_id_list = new List<int>();
            List<int> loc_x_list = new List<int>();
            List<int> loc_y_list = new List<int>();
            List<int> award_id_list = new List<int>();
            List<int> award_loc_x_list = new List<int>();

            int wallpaper_id = 0;
            int carpet_id = 0;
            // Splits placements by type into parallel arrays, so entry i of item_id_list,
            // loc_x_list and loc_y_list describes the same item. Awards send only x because their
            // grid has one row. For wallpaper and carpet the last one in the list wins, and 0
            // means none.
            m_disposedItemList.ForEach(delegate(RoomDef.DisposedItem item)
            {
                switch (item.roomItemType)
                {
                    case GameDef.eROOM_ITEM_TYPE.WALL:
                    case GameDef.eROOM_ITEM_TYPE.FLOOR:
                        item_id_list.Add(item.itemId);
                        loc_x_list.Add(item.gridIndex.x);
                        loc_y_list.Add(item.gridIndex.y);
                        break;

                    case GameDef.eROOM_ITEM_TYPE.AWARD:
                        award_id_list.Add(item.itemId);
                        award_loc_x_list.Add(item.gridIndex.x);
                        break;

                    case GameDef.eROOM_ITEM_TYPE.WALLPAPER:
                        wallpaper_id = item.itemId;
                        break;

                    case GameDef.eROOM_ITEM_TYPE.CARPET:
                        carpet_id = item.itemId;
                        break;

                    default:
                        break;
                }
            });

            GameRoomSetSaveResponse room_set_save_response = null;
            m_comm.RequestComm(
                GameRoomSetSaveRequest.Create(
                    in_slot,
                    in_roomName,
                    item_id_list.ToArray(),
                    loc_x_list.ToArray(),
                    loc_y_list.ToArray(),
                    award_id_list.ToArray(),
                    award_loc_x_list.ToArray(),
                    wallpaper_id,
                    carpet_id
                ),
                delegate(bool success, ServerWebResponse response)
                {
                    if (success)
                    {
                        room_set_save_response = response as GameRoomSetSaveResponse;
                    }

                }
            );

            while (m_comm.isCommunicating)
            {
                yield return null;
            }

            // On failure nothing local changes, and isSaveOnFinishEdit has already been cleared
            // above.
            if (room_set_save_response == null)
            {
                yield break;
            }

            // On success the local lists are rebuilt from what the server stored, in the same way
            // routine_load does it.
            List<RoomItemSetData> item_set_data_list = new List<RoomItemSetData>();
            item_set_data_list.AddRange(room_set_save_response.room_set_list);
            item_set_data_list.AddRange(room_set_save_response.award_set_list);
            if (room_set_save_response.wallpaper_data.item_id > 0)
            {
                item_set_data_list.Add(room_set_save_response.wallpaper_data);
            }
            if (room_set_save_response.carpet_data.item_id > 0)
            {
                item_set_data_list.Add(room_set_save_response.carpet_data);
            }

            initialize_item_data(item_set_data_list, room_set_save_response.room_item_list);
        }

        /// <summary>
        /// Rebuilds warehouse stock and placements together, because each placement stores an index
        /// into the sorted warehouse list.
        /// </summary>
        void initialize_item_data(List<RoomItemSetData> in_itemSetDataArray, RoomItemData[] in_itemDataArray)
        {
            m_disposedItemList.Clear();
            m_warehouseItemList.Clear();
            m_currentItemBonusDict.Clear();

            Array.ForEach(in_itemDataArray, delegate(RoomItemData item_data)
            {
                m_warehouseItemList.Add(new RoomDef.WarehouseItem(item_data));
            });
            // Sorted before any placement is matched, so the warehouse indices recorded below stay
            // valid until the next rebuild.
            m_warehouseItemList.Sort((RoomDef.WarehouseItem lhs, RoomDef.WarehouseItem rhs) => lhs.roomItemBase.id.CompareTo(rhs.roomItemBase.id));

            in_itemSetDataArray.ForEach(delegate(RoomItemSetData item_set_data)
            {
                // Matches by item id to the first warehouse entry and drops set data with no
                // matching entry. For example, two placed copies of one item raise that entry's
                // disposedNum to 2.
                int warehouse_index = m_warehouseItemList.FindIndex((RoomDef.WarehouseItem warehouse_item) => warehouse_item.roomItemData.id == item_set_data.item_id);
                if (warehouse_index >= 0)
                {
                    m_warehouseItemList[warehouse_index].disposedNum++;
                    m_disposedItemList.Add(new RoomDef.DisposedItem(item_set_data, warehouse_index));
                }
            });

            // Recomputes bonuses with no selected item, so gaugeValue and gaugeAddValue end up
            // equal for every type.
            RoomData.ItemBonus.Calc();
        }

        void all_disposed_item_load_resource_req()
        {
            foreach (RoomDef.DisposedItem disposed_item in m_disposedItemList)
            {
                CommonContainer.Room.Item.LoadRequest(disposed_item.itemId);
            }
        }

        /// <summary>
        /// Creates one ItemBase UI object per placement and marks its cells as filled when the item
        /// has a grid. It queues no loads itself; RoutineInstantiate loads the assets before
        /// calling it.
        /// </summary>
        void all_disposed_item_instantiate()
        {
            foreach (RoomDef.DisposedItem disposed_item in m_disposedItemList)
            {
                GameObject item_base_obj = null;
                item_base_obj = RoomContainer.CreateUi(RoomDef.eUiPrefab.ItemBase, RoomHome.itemDisposeRoot);

                RoomItem room_item = item_base_obj.GetComponent<RoomItem>();
                room_item.Initialize(disposed_item);

                if (room_item.grid != null)
                {
                    room_item.grid.SetFill(disposed_item, true);
                }

                m_instantiatedRoomItemList.Add(room_item);
            }

            // The fallback wallpaper and carpet are shown only when no placement of that type
            // exists.
            defaultWallPaperObjActive = !m_disposedItemList.Exists((RoomDef.DisposedItem disposed_item) => disposed_item.roomItemType == GameDef.eROOM_ITEM_TYPE.WALLPAPER);
            defaultCarpetObjActive = !m_disposedItemList.Exists((RoomDef.DisposedItem disposed_item) => disposed_item.roomItemType == GameDef.eROOM_ITEM_TYPE.CARPET);
        }

        /// <summary>
        /// Parents the object to the dispose root, then resets local position to zero and scale to
        /// one so the fallback object sits at the root's origin.
        /// </summary>
        static GameObject default_item_instantiate(int in_itemId)
        {
            GameObject item_obj = CommonContainer.Room.Item.Instantiate(in_itemId);

            item_obj.transform.parent = RoomHome.itemDisposeRoot;
            item_obj.transform.localPosition = Vector3.zero;
            item_obj.transform.localScale = Vector3.one;

            return item_obj;
        }

        /// <summary>
        /// Destroys scene instances and releases their assets but keeps m_disposedItemList, so the
        /// same placements can be instantiated again.
        /// </summary>
        void all_disposed_item_remove()
        {
            foreach (RoomItem room_item in m_instantiatedRoomItemList)
            {
                CommonContainer.Room.Item.UnloadRequest(room_item.disposedItem.itemId);
                GameObject.Destroy(room_item.gameObject);
            }

            m_instantiatedRoomItemList.Clear();

            // Clears the dispose flags on the grid of every category, undoing the SetFill calls
            // made when the instances were created.
            Util.ForeachEnum((RoomDef.eDisposeCategory ctg) =>
            {
                RoomItemDispose.GetGrid(ctg).ClearDisposeFlag();
            });

            AssetBundleManager.UnloadExec();
        }

        /// <summary>
        /// Places one copy of a warehouse item as the active selection: it counts the copy out of
        /// the warehouse, loads its asset, creates and positions the instance, then switches to the
        /// move menu. Menu buttons stay disabled from the start until the button set change has
        /// finished.
        /// </summary>
        IEnumerator routine_dispose_warehouse_item(int in_warehouseIndex)
        {
            RoomSequence.isSaveOnFinishEdit = true;

            RoomHome.MenuButton.SetEnableAll(false);

            RoomDef.WarehouseItem warehouse_item = m_warehouseItemList[in_warehouseIndex];
            warehouse_item.disposedNum++;

            // The set data carries only the item id; the position is set later by the sub-methods.
            RoomDef.DisposedItem disposed_item = new RoomDef.DisposedItem(new RoomItemSetData { item_id = warehouse_item.roomItemData.id }, in_warehouseIndex);
            CommonContainer.Room.Item.LoadRequest(disposed_item.itemId);

            yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec());

            GameObject item_base_obj = RoomContainer.CreateUi(RoomDef.eUiPrefab.ItemBase, RoomHome.itemDisposeRoot);

            RoomItem room_item = item_base_obj.GetComponent<RoomItem>();
            room_item.Initialize(disposed_item);

            // Grid items are centred in the area their type may use, while wallpaper and carpet
            // replace whatever is currently shown.
            switch (room_item.disposedItem.roomItemType)
            {
                case GameDef.eROOM_ITEM_TYPE.WALL:
                case GameDef.eROOM_ITEM_TYPE.FLOOR:
                case GameDef.eROOM_ITEM_TYPE.AWARD:
                    dispose_warehouse_item_sub_grid(room_item);
                    break;

                case GameDef.eROOM_ITEM_TYPE.WALLPAPER:
                case GameDef.eROOM_ITEM_TYPE.CARPET:
                    dispose_warehouse_item_sub_bg(room_item);
                    break;

                default:
                    break;
            }

            // Added after the switch so that dispose_warehouse_item_sub_bg does not hide the new
            // instance itself.
            m_disposedItemList.Add(disposed_item);
            m_instantiatedRoomItemList.Add(room_item);

            RoomItemDispose.isEnabled = true;
            RoomItemDispose.ActiveItem.Select(room_item, true);

            bool is_award = (disposed_item.roomItemType == GameDef.eROOM_ITEM_TYPE.AWARD);
            // Award placements show the MiddleHigh gauge in place of the Up gauge.
            RoomHome.GaugeSet.SetActive(RoomDef.eImpactGaugePos.Up, !is_award);
            RoomHome.GaugeSet.SetActive(RoomDef.eImpactGaugePos.MiddleHigh, is_award);

            RoomHome.MenuButton.ChangeButtonSet(RoomDef.eMenuButtonSet.MoveObj);

            while (RoomHome.MenuButton.isChanging)
            {
                yield return null;
            }

            RoomHome.MenuButton.SetEnableAll(true);

            RoomItemDispose.ActiveItem.UpdateCursor();
        }

        /// <summary>
        /// Centres the item within the part of the grid its type may use; integer division rounds
        /// down.
        /// </summary>
        void dispose_warehouse_item_sub_grid(RoomItem in_roomItem)
        {
            RoomDef.DisposedItem disposed_item = in_roomItem.disposedItem;
            RoomDef.Grid grid = in_roomItem.grid;

            Vector2i visible_range_index_min = new Vector2i(0, 0);
            Vector2i visible_range_index_max = new Vector2i(grid.indexMax.x, grid.indexMax.y);

            switch (disposed_item.roomItemType)
            {
                case GameDef.eROOM_ITEM_TYPE.FLOOR:
                    // Floor items use rows 0 to floorIndexMaxY plus the item height, which puts
                    // their y index at floorIndexMaxY / 2; for example, floorIndexMaxY 6 gives y
                    // 3.
                    visible_range_index_max.y = grid.floorIndexMaxY + disposed_item.roomItemBase.y;
                    break;

                case GameDef.eROOM_ITEM_TYPE.WALL:
                    // Wall items start at floorIndexMaxY. For example, indexMax.y 20,
                    // floorIndexMaxY 6 and roomItemBase.y 2 give y = 6 + (14 - 2) / 2 = 12.
                    visible_range_index_min.y = grid.floorIndexMaxY;
                    visible_range_index_max.y = grid.indexMax.y - grid.floorIndexMaxY;
                    break;

                default:
                    break;
            }

            Vector2i disposed_index = new Vector2i(0, 0);
            // For x, indexMax.x 10 and roomItemBase.x 4 give (10 - 4) / 2 = 3.
            disposed_index.x = visible_range_index_min.x + (visible_range_index_max.x - disposed_item.roomItemBase.x) / 2;
            disposed_index.y = visible_range_index_min.y + (visible_range_index_max.y - disposed_item.roomItemBase.y) / 2;

            in_roomItem.SetPosition(disposed_index);
        }

        /// <summary>
        /// Hides every existing instance of the same background type instead of destroying it, so
        /// remove_room_item can restore it by reactivating it and RemoveInactive can delete it
        /// later. The fallback object of that type is hidden as well.
        /// </summary>
        void dispose_warehouse_item_sub_bg(RoomItem in_roomItem)
        {
            RoomDef.DisposedItem disposed_item = in_roomItem.disposedItem;

            m_instantiatedRoomItemList.ForEach(delegate(RoomItem item)
            {
                if (item.disposedItem.roomItemType == disposed_item.roomItemType)
                {
                    item.gameObject.SetActive(false);
                }
            });

            switch (disposed_item.roomItemType)
            {
                case GameDef.eROOM_ITEM_TYPE.WALLPAPER:
                    defaultWallPaperObjActive = false;
                    break;

                case GameDef.eROOM_ITEM_TYPE.CARPET:
                    defaultCarpetObjActive = false;
                    break;

                default:
                    break;
            }
        }
        
        /// <summary>
        /// After removing the item, reactivates every remaining instance, which brings back any
        /// wallpaper or carpet hidden by dispose_warehouse_item_sub_bg, then resets the fallback
        /// objects from what is still placed.
        /// </summary>
        void remove_room_item(RoomItem in_roomItem)
        {
            RoomSequence.isSaveOnFinishEdit = true;

            remove_room_item_sub(in_roomItem);

            m_instantiatedRoomItemList.ForEach(delegate(RoomItem item)
            {
                item.gameObject.SetActive(true);
            });

            activate_default_obj();

            AssetBundleManager.UnloadExec();
        }

        void all_disposed_item_remove_inactive()
        {
            // Inactive instances are the ones dispose_warehouse_item_sub_bg hid; removing them
            // makes the background swap final.
            List<RoomItem> remove_candidate_list = m_instantiatedRoomItemList.FindAll((RoomItem room_item) => !room_item.gameObject.activeSelf);
            // When nothing is hidden, the save flag and the bundle unload are left untouched.
            if (remove_candidate_list.Count > 0)
            {
                RoomSequence.isSaveOnFinishEdit = true;

                remove_candidate_list.ForEach(delegate(RoomItem room_item)
                {
                    remove_room_item_sub(room_item);
                });

                activate_default_obj();

                AssetBundleManager.UnloadExec();
            }
        }

        /// <summary>
        /// Returns the copy to the warehouse count, queues its asset unload and drops it from both
        /// lists before destroying the object; the callers then execute the unload with
        /// AssetBundleManager.UnloadExec.
        /// </summary>
        void remove_room_item_sub(RoomItem in_roomItem)
        {
            RoomDef.DisposedItem disposed_item = in_roomItem.disposedItem;

            RoomDef.WarehouseItem warehouse_item = get_warehouse_item(disposed_item.warehouseIndex);
            warehouse_item.disposedNum--;

            CommonContainer.Room.Item.UnloadRequest(disposed_item.itemId);

            m_disposedItemList.Remove(disposed_item);
            m_instantiatedRoomItemList.Remove(in_roomItem);
            GameObject.Destroy(in_roomItem.gameObject);
        }

        void activate_default_obj()
        {
            defaultWallPaperObjActive = !m_disposedItemList.Exists((RoomDef.DisposedItem item) => item.roomItemType == GameDef.eROOM_ITEM_TYPE.WALLPAPER);
            defaultCarpetObjActive = !m_disposedItemList.Exists((RoomDef.DisposedItem item) => item.roomItemType == GameDef.eROOM_ITEM_TYPE.CARPET);
        }

        /// <summary>
        /// gaugeValue sums each parameter over all placements except in_selectedDisposedItem, while
        /// gaugeAddValue includes it. For example, two placed items with param 30 and 20 for one
        /// type, with the second one selected, give gaugeValue 30 and gaugeAddValue 50.
        /// </summary>
        void calc_item_bonus(RoomDef.DisposedItem in_selectedDisposedItem)
        {
            m_currentItemBonusDict.Clear();
            m_specialDisposedItemList.Clear();

            foreach (RoomDef.DisposedItem disposed_item in m_disposedItemList)
            {
                foreach (RoomItemParameter param in disposed_item.roomItemBase.param_list)
                {
                    RoomDef.eItemParamType item_param_type = (RoomDef.eItemParamType)param.type;
                    RoomDef.ItemBonus item_bonus = null;
                    if (!m_currentItemBonusDict.TryGetValue(item_param_type, out item_bonus))
                    {
                        item_bonus = new RoomDef.ItemBonus();
                        m_currentItemBonusDict.Add(item_param_type, item_bonus);
                    }
                    if (disposed_item != in_selectedDisposedItem)
                    {
                        item_bonus.gaugeValue += param.param;
                    }

                    item_bonus.gaugeAddValue += param.param;
                }
            }

            // Special types first get an impact of 1 when their gauge is above 0 and 0 otherwise;
            // the next loop overwrites this if a threshold table exists for the type.
            Util.ForeachEnum(delegate(RoomDef.eItemParamType item_param_type)
            {
                if (item_param_type >= RoomDef.eItemParamType.SpecialBegin)
                {
                    RoomDef.ItemBonus item_bonus = null;
                    if (m_currentItemBonusDict.TryGetValue(item_param_type, out item_bonus))
                    {
                        item_bonus.impactValue = item_bonus.gaugeValue > 0 ? 1 : 0;
                        item_bonus.impactAddValue = item_bonus.gaugeAddValue > 0 ? 1 : 0;
                    }
                }
            });

            foreach (KeyValuePair<RoomDef.eItemParamType, RoomDef.ItemBonus> pair in m_currentItemBonusDict)
            {
                RoomDef.eItemParamType item_param_type = pair.Key;
                RoomDef.ItemBonus item_bonus = pair.Value;
                List<RoomItemBonusParam> item_bonus_param_list = null;
                // Types with no threshold list keep the impact values set earlier.
                if (m_itemBonusParamDict.TryGetValue(item_param_type, out item_bonus_param_list))
                {
                    item_bonus.impactValue = find_impact_value(item_bonus_param_list, item_bonus.gaugeValue);
                    item_bonus.impactAddValue = find_impact_value(item_bonus_param_list, item_bonus.gaugeAddValue);
                }
            }
            // Collects the distinct special types present, in ascending order, so that specialList
            // follows type order.
            List<int> sp_item_param_type_list = new List<int>();
            {
                HashSet<int> sp_item_param_type_hash = new HashSet<int>();
                m_disposedItemList.ForEach(delegate (RoomDef.DisposedItem disposed_item)
                {
                    Array.ForEach(disposed_item.roomItemBase.param_list, delegate (RoomItemParameter param)
                    {
                        if (param.type >= (int)RoomDef.eItemParamType.SpecialBegin)
                        {
                            sp_item_param_type_hash.Add(param.type);
                        }
                    });
                });

                if (sp_item_param_type_hash.Count > 0)
                {
                    sp_item_param_type_list.AddRange(sp_item_param_type_hash);
                    sp_item_param_type_list.Sort();
                }
            }

            sp_item_param_type_list.ForEach(delegate(int item_param_type)
            {
                // For each special type, the placed item with the lowest itemId that carries it
                // goes into the list, so an item carrying several special types can appear more
                // than once.
                List<RoomDef.DisposedItem> disposed_item_list = m_disposedItemList.FindAll((RoomDef.DisposedItem disposed_item) => Array.Exists(disposed_item.roomItemBase.param_list, (RoomItemParameter param) => param.type == item_param_type));
                if (disposed_item_list.Count > 0)
                {
                    if (disposed_item_list.Count >= 2)
                    {
                        disposed_item_list.Sort((RoomDef.DisposedItem lhs, RoomDef.DisposedItem rhs) => lhs.itemId.CompareTo(rhs.itemId));
                    }
                    m_specialDisposedItemList.Add(disposed_item_list[0]);
                }
            });
        }

        /// <summary>
        /// Relies on the list being sorted by min_param in descending order, so the first threshold
        /// the gauge reaches is the highest one met. For example, thresholds 100→3, 50→2, 10→1 with
        /// gauge 60 give 2. A gauge of 5 meets none and gives 0, and a negative bonus_value also
        /// gives 0 because of the Max with 0.
        /// </summary>
        static int find_impact_value(List<RoomItemBonusParam> in_itemBonusParamList, int in_gaugeValue)
        {
            int ret = 0;
            foreach (RoomItemBonusParam item_bonus_param in in_itemBonusParamList)
            {
                if (in_gaugeValue >= item_bonus_param.min_param)
                {
                    ret = Mathf.Max(ret, item_bonus_param.bonus_value);
                    break;
                }
            }
            return ret;
        }
    }
}

/*
 * Static entry points grouped by concern (placed items, warehouse stock and item bonuses), each
 * forwarding to the private implementation on the RoomData singleton instance. The calls that
 * return a Coroutine start their routines on that instance, so callers can yield on the result.
 */
using Framework;
using Telrorex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex
{
    public partial class RoomData
    {
        public class AllDisposedItem
        {
            public static void LoadResourceReq()
            {
                Instance.all_disposed_item_load_resource_req();
            }

            public static void Instantiate()
            {
                Instance.all_disposed_item_instantiate();
            }

            public static void Remove()
            {
                Instance.all_disposed_item_remove();
            }

            public static void RemoveInactive()
            {
                Instance.all_disposed_item_remove_inactive();
            }

            /// <summary>
            /// Loads are queued and awaited before the old instances are removed, so Instantiate
            /// can build every placement right after removal. GC.Collect then runs once once the
            /// swap is done.
            /// </summary>
            public static IEnumerator RoutineInstantiate()
            {
                LoadResourceReq();

                yield return Instance.StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec());

                Remove();
                Instantiate();

                GC.Collect();
            }
        }

        public class DisposedItem
        {
            public static void Remove(RoomItem in_roomItem)
            {
                Instance.remove_room_item(in_roomItem);
            }

            /// <summary>
            /// Live list owned by RoomData and rebuilt on each ItemBonus.Calc; it holds one
            /// placement for each special parameter type that is present.
            /// </summary>
            public static List<RoomDef.DisposedItem> specialList { get { return Instance.m_specialDisposedItemList; } }
        }

        public class WarehouseItem
        {
            public static int Count { get { return Instance.m_warehouseItemList.Count; } }

            public static RoomDef.WarehouseItem Get(int in_warehouseIndex)
            {
                return Instance.get_warehouse_item(in_warehouseIndex);
            }

            /// <summary>
            /// Returns the running coroutine so callers can wait until placement and the menu
            /// button change have finished.
            /// </summary>
            public static Coroutine Dispose(int in_warehouseIndex)
            {
                return Instance.StartCoroutine(Instance.routine_dispose_warehouse_item(in_warehouseIndex));
            }
        }

        public class ItemBonus
        {
            /// <summary>
            /// Passing a placement leaves it out of gaugeValue but keeps it in gaugeAddValue; null
            /// counts every placement in both.
            /// </summary>
            public static void Calc(RoomDef.DisposedItem in_disposedItem = null)
            {
                Instance.calc_item_bonus(in_disposedItem);
            }

            public static RoomDef.ItemBonus Get(RoomDef.eItemParamType in_itemParamType)
            {
                RoomDef.ItemBonus ret = null;
                // Returns null when no placed item carries that parameter type.
                if (!Instance.m_currentItemBonusDict.TryGetValue(in_itemParamType, out ret))
                {
                    ret = null;
                }

                return ret;
            }

            public static RoomDef.ItemBonus Get(RoomDef.eImpactGauge in_impactGauge)
            {
                // Maps the gauge to its parameter type through RoomDef.GetRoomItemParamType and
                // reuses the lookup above.
                return Get(RoomDef.GetRoomItemParamType(in_impactGauge));
            }
        }
    }
}

/*
 * Opens UI windows by sending a Push command to the UI manager with a prefab loaded from a path
 * built from the eWindow name. The typed openers push their window and cast the handle and its
 * instance to the expected window types. They then set the instance's fields from their arguments
 * before returning the handle, so the caller gets a window already filled in.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
    public static class UiWindowFactory
    {
        // eWindow のウィンドウを開く.
        public static UiHandle Open(eWindow in_window, UiManager.ePanel in_ePanel = UiManager.ePanel.Middle)
        {
            // The panel defaults to Middle and is the only option passed with the command.
            return UiManager.CommandReq(UiManager.eCommand.Push, getPrefab(in_window), new UiManager.CommandOption { panel = in_ePanel });
        }

        // WebViewウィンドウを開く. in_checkBox なら確認チェック付き.
        public static UiWindowHandle OpenWebView(
                string in_title,
                string in_url,
                string in_infoTextKey = null,
                bool in_checkBox = false,
                Transform in_parent = null,
                UiManager.ePanel in_ePanel = UiManager.ePanel.Middle
            )
        {
            // The handle must be a UiWindowHandle and its instance a WindowWebView; otherwise the
            // as casts give null and the next lines throw. The check-box flag only chooses between
            // the two prefabs.
            var handle = Open(in_checkBox ? eWindow.WebViewCheckBox : eWindow.WebView, in_ePanel) as UiWindowHandle;
            var window = handle.Instance as WindowWebView;

            if (in_parent != null)
            {
                // Setting parent keeps the window's world position, rotation and scale under the
                // new parent.
                window.transform.parent = in_parent;
            }
            window._titleLabel.text = in_title;
            window.url = in_url;
            // With no key the window keeps its own info text.
            if (!string.IsNullOrEmpty(in_infoTextKey))
            {
                window.infoText = in_infoTextKey;
            }
            window.windowHandle = handle;
            PorthosComm.WebViewHandle.Add(handle);

            return handle;
        }

        public static UiWindowHandle OpenCharaInfo(CharaInfoWindow.charaInfoType in_type, HomeCharactersList in_list, int in_charaId)
        {
            var handle = Open(eWindow.CharaInfo) as UiWindowHandle;
            var window = handle.Instance as CharaInfoWindow;
            window.InfoType = in_type;
            window.CharacterList = in_list;
            window.CharacterId = in_charaId;
            return handle;
        }

        public static UiWindowHandle OpenMissionList(Network.GameMissionListResponse in_response, List<Network.MissionData> in_missionList, HomeMissionTop.eMissionType in_missionType)
        {
            var handle = Open(eWindow.MissionList) as UiWindowHandle;
            var window = handle.Instance as HomeMissionList;
            window.MissionListResponse = in_response;
            window.MissionType = in_missionType;
            window.MissionDataList = in_missionList;
            return handle;
        }

        public static UiWindowHandle OpenRankingUp(HomeRankingUp.eRankingType in_rankingType, Network.RankingTable in_rankingTable)
        {
            var handle = Open(eWindow.RankingUp) as UiWindowHandle;
            var window = handle.Instance as HomeRankingUp;
            window.RankingType = in_rankingType;
            window.RankingTable = in_rankingTable;
            return handle;
        }

        static GameObject getPrefab(eWindow id)
        {
            // Example: eWindow.WebView loads
            // Assets\Resources\Prefabs\UI\Window\WindowWebView.prefab, so each enum name must
            // match a prefab file name.
            const string FORMAT
                = "Assets\\Resources\\Prefabs\\UI\\Window\\Window{0}.prefab";

            return Framework.ResourceLoader.Load<GameObject>(string.Format(FORMAT, id.ToString()));
        }
    }
}

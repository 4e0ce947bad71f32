/*
 * Fills the lineup window for one gacha. Initialize sets up the header and then adds rows to the
 * scroll grid through HomeGachaFactory. Character gachas list every character with its rate. Room
 * item gachas list only rarity-5 items; when lower rarities exist, a button opens
 * HomeGachaRoomItemList with the full grouping. A caution text row is added last in every case.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Framework.Generic;

namespace Telrorex {
    /// <summary>
    /// ガチャのラインナップ情報
    /// </summary>
    public class HomeGachaListInformation : UiWindow {
        [Header("- HomeGachaListInformation")]
        [SerializeField]
        private GameObject _RoomItemListWindowPrefab;
        [SerializeField]
        private UILabel _title;                         // タイトル
        [SerializeField]
        private HomeGachaListInformationHeader _header;
        [SerializeField]
        private UIScrollViewController _scrollViewController;

        /// <summary>
        /// Lineups grouped by room item rarity. The whole grouping, rarity 5 included, is handed to
        /// the sub-window.
        /// </summary>
        private Dictionary<int, List<Pair<Network.RoomItemBase, Network.GachaLineup>>> _roomItemDic = new Dictionary<int, List<Pair<Network.RoomItemBase, Network.GachaLineup>>>();
        /// <summary>
        /// Kept so the sub-window can show the caution later.
        /// </summary>
        private string room_item_caution = string.Empty;

        /// <summary>
        /// ヘッダー（バナー部分
        /// </summary>
        public HomeGachaListInformationHeader Header {
            get { return _header; }
        }

        protected override void UiAwake() {
            base.UiAwake();
        }

        protected override void onStartPreparing() {

        }

        public void Initialize(Network.GachaData data) {
            // Marks the window as prepared, so it does not wait on onStartPreparing, which is
            // empty.
            selfPrepared = true;

            _header.SetUp(data);

            Network.GameDef.eGACHA_TYPE gacha_type = (Network.GameDef.eGACHA_TYPE)data.gacha_type;
            switch(gacha_type) {
                case Network.GameDef.eGACHA_TYPE.NORMAL:
                case Network.GameDef.eGACHA_TYPE.PREMIUM:
                case Network.GameDef.eGACHA_TYPE.EVENT:
                default:
                    _title.text = LocalizationManager.Get("GACHA_SELECT_TITLE_LIST");
                    // The ID list and lineup_list are read as parallel arrays with the same index,
                    // so lineup_list must be at least as long as the ID list.
                    for(int i = 0; i < data.lineup_character_id_list.Length; i++) {
                        addItem(data.lineup_character_id_list[i], data.lineup_list[i]);
                    }
                    break;
                case Network.GameDef.eGACHA_TYPE.ROOM_ITEM:
                    _title.text = LocalizationManager.Get("GACHA_SELECT_ROOM_ITEM_TITLE_LIST");
                    room_item_caution = data.caution;

                    // For example, three lineups with rarities 5, 5 and 3 give {5: [a, b], 3:
                    // [c]}. That adds rows for a and b and, because key 3 exists, the button. The
                    // dictionary is never cleared, so a second Initialize call adds to earlier
                    // entries.
                    foreach(Network.GachaLineup lineup in data.lineup_list) {
                        Network.RoomItemBase item = MasterDataManagerLilith.FindRoomItemBase(lineup.prize_id);
                        if(!_roomItemDic.ContainsKey(item.rarity)) {
                            _roomItemDic.Add(item.rarity, new List<Pair<Network.RoomItemBase, Network.GachaLineup>>());
                        }
                        List<Pair<Network.RoomItemBase, Network.GachaLineup>> items = _roomItemDic[item.rarity];
                        items.Add(new Pair<Network.RoomItemBase, Network.GachaLineup>(item, lineup));
                    }
                    List<Pair<Network.RoomItemBase, Network.GachaLineup>> dLineups;
                    if(_roomItemDic.TryGetValue(5, out dLineups)) {
                        foreach(Pair<Network.RoomItemBase, Network.GachaLineup> lineup in dLineups) {
                            addItem(lineup.first, lineup.second);
                        }
                    }
                    // The button appears only when some rarity from 1 to 4 is present; with only
                    // rarity-5 items there is no button.
                    if(_roomItemDic.ContainsKey(1) || _roomItemDic.ContainsKey(2) || _roomItemDic.ContainsKey(3) || _roomItemDic.ContainsKey(4)) {
                        addShowOtherRoomItemListButton();
                    }
                    break;
            }
            // The raw caution string is shown here, while showOtherRoomItemList uses the same
            // string as a localization key.
            addText(data.caution, new Vector3(0,-25,0));
        }

        public void showOtherRoomItemList() {
            // Pushes the room item list window and passes it the dictionary and the localized
            // caution.
            UiHandle handle = UiManager.CommandReq(UiManager.eCommand.Push, _RoomItemListWindowPrefab);
            HomeGachaRoomItemList win = handle.InstanceAs<HomeGachaRoomItemList>();
            win.Data = _roomItemDic;
            win.Caution = LocalizationManager.Get(room_item_caution);
        }

        public void addItem(int character_id, Network.GachaLineup data) {
            GameObject obj = HomeGachaFactory.CreateListItem(HomeGachaFactory.eListType.Information, _scrollViewController.Grid.transform);
            obj.SetActive(true);
            HomeGachaListInformationItem item = obj.GetComponent<HomeGachaListInformationItem>();
            // Setting CharacterID reveals the character section of the row.
            item.CharacterID = character_id;
            item.Probability = data.rate;
            this._scrollViewController.Grid.AddChild(obj.transform);
        }

        public void addItem(Network.RoomItemBase roomItemBase, Network.GachaLineup data) {
            GameObject obj = HomeGachaFactory.CreateListItem(HomeGachaFactory.eListType.Information, _scrollViewController.Grid.transform);
            obj.SetActive(true);
            HomeGachaListInformationItem item = obj.GetComponent<HomeGachaListInformationItem>();
            // Setting RoomItemData reveals the room item section, including its rarity stars.
            item.RoomItemData = roomItemBase;
            item.Probability = data.rate;
            this._scrollViewController.Grid.AddChild(obj.transform);
        }

        public void addText(string text, Vector3 offset) {
            GameObject obj = HomeGachaFactory.CreateListItem(HomeGachaFactory.eListType.InformationText, _scrollViewController.Grid.transform);
            obj.SetActive(true);
            HomeGachaListInformationText item = obj.GetComponent<HomeGachaListInformationText>();

            // The offset moves the inner root, not the row itself, so the grid still positions the
            // row.
            item.Root.transform.localPosition = offset;
            item.Text = text;
            this._scrollViewController.Grid.AddChild(obj.transform);
        }
        public void addShowOtherRoomItemListButton() {
            GameObject obj = HomeGachaFactory.CreateListItem(HomeGachaFactory.eListType.InformationButton, _scrollViewController.Grid.transform);
            obj.SetActive(true);
            HomeGachaListInformationButton item = obj.GetComponent<HomeGachaListInformationButton>();
            item.Text = LocalizationManager.Get("GACHA_SELECT_SHOW_OTHER_ROOM_ITEM_LIST");
            // Clicking the row opens the full room item list.
            item.onButtonClicked += showOtherRoomItemList;
        }
    }
}

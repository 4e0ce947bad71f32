/*
 * Central store for shared resources: inspector-filled arrays and format strings become loaded
 * atlases, sprite names, resource paths, asset bundle requests and instantiated objects. Every
 * static wrapper forwards to the inherited singleton Instance. Atlas state moves from
 * atlas_file_load_req to atlas_file_initialize, which fills each AtlasFile.m_atlas that the sprite
 * lookups read. atlas_file_unload_req clears it again on destroy or fatal error. A
 * character-to-sprite map is rebuilt from PorthosComm data, title-screen objects are created once
 * and torn down together, and banner textures are fetched by a coroutine running on this instance.
 * The nested Event, Mission and Room classes build file paths from the serialized settings plus
 * the current event's root identifier.
 */
using System.Collections.Generic;

namespace Telrorex
{
    /// <summary>
    /// The static members below reach instance data through the inherited Instance, so the
    /// inspector-set fields of that one instance feed every lookup and path they produce.
    /// </summary>
    public class CommonContainer : Framework.SingletonBase<CommonContainer>
    {
        //-----------------------------------------------.
        // 他のスクリプトから参照される静的データ.
        //-----------------------------------------------'
        // リソースのアトラス.
        [ArrayEnumLabel(typeof(CommonContainer.eAtlasFile))]
        public AtlasFile[] m_atlasFileArray = null;
        // Titleの使用プレハブのパス.
        [UnityEngine.Space(8)]
        [ArrayEnumLabel(typeof(CommonContainer.eTitlePrefab))]
        public string[] m_titlePrefabFileArray = null;
        // アワードのアイコン格納ルートパス（巡演報酬・ゲットアワード）
        [UnityEngine.Space(8)]
        public string m_awardIconTextureRoot = null;

        /// <summary>
        /// Composite format string that takes the character id as {0}. InstantiateCharacter and
        /// AssetBundle.Character both use it, so the resource path and the bundle file name stay
        /// identical for one id.
        /// </summary>
        [UnityEngine.Space(8)]
        public string m_characterPrefabFormat = null;
        /// <summary>
        /// Composite format string filled with the skill id as {0} by LoadSkillDefinition.
        /// </summary>
        public string m_skillDefinitionFormat = null;
        /// <summary>
        /// The stage root below is a folder prefix; LoadStageDefinition appends "/", the file name
        /// and ".asset" to it.
        /// </summary>
        [UnityEngine.Space(8)]
        public string m_stageDefinitionRoot = null;
        /// <summary>
        /// Indexed by the ePrefab ordinal in GetPrefab, so element order must follow ProgressBar,
        /// LoginStatus, TravelEventStageCell.
        /// </summary>
        [UnityEngine.Space(8)]
        [ArrayEnumLabel(typeof(CommonContainer.ePrefab))]
        public UnityEngine.GameObject[] m_prefabArray = null;
        /// <summary>
        /// Indexed by the Home.eWindowBasePrefab ordinal in get_window_base_prefab, so its order
        /// must match that enum.
        /// </summary>
        [UnityEngine.Space(8)]
        [ArrayEnumLabel(typeof(Home.eWindowBasePrefab))]
        public UnityEngine.GameObject[] m_windowBasePrefabArray = null;

        /// <summary>
        /// Path settings read by the helpers under Event.Collection and Event.Travel.
        /// </summary>
        [UnityEngine.Space(8)]
        public event_t m_event;
        /// <summary>
        /// Poster cover settings read by Mission.Poster.
        /// </summary>
        [UnityEngine.Space(8)]
        public mission_t m_mission;
        /// <summary>
        /// Item path format read by Room.Item.
        /// </summary>
        [UnityEngine.Space(8)]
        public room_t m_room;

        // #生成時に削除するキーリスト.
        public static readonly string[] c_extinctKeyArray = new string[]
        {
            "PUZZLE_SEQUENCE_PROGRESS",
        };

        /// <summary>
        /// Appended to the banner root URL when routine_load_banner_texture refreshes the texture
        /// list.
        /// </summary>
        private static readonly string c_bannerTextureListFileName = "WebTextureList.txt";

        /// <summary>
        /// Objects created by title_show. Null means no title is shown, and title_show only builds
        /// the title while this is null.
        /// </summary>
        List<UnityEngine.GameObject> m_titleObjList = null;
        /// <summary>
        /// Buttons whose colliders title_button_set_disable switched off; null when no batch is
        /// waiting to be re-enabled.
        /// </summary>
        List<UIButton> m_titleDisabledButtonList = null;

        [System.Serializable]
        public class event_t
        {
            public travel_t m_travel = new travel_t();
            public collection_t m_collection = new collection_t();

            [System.Serializable]
            public class travel_t
            {
                public string   m_debugIdentifier = null;
                [UnityEngine.Space(8)]
                public string   m_resourceRoot = null;
            
                /// <summary>
                /// Travel formats receive the resource root as {0} and the event identifier as {1};
                /// mapFile also passes the map index as {2}.
                /// </summary>
                public string   m_btnDecoFormat = null;
                public string   m_mapFileFormat = null;
                // 記憶演出セル.
                public string   m_areaClearCellFile = null;
                // 最終BOSSセル.
                public string   m_allClearCellFile = null;
                // "次のステージ情報"アイコン.
                public string   m_stageCastIconFile = null;
            }

            [System.Serializable]
            public class collection_t
            {
                public string   m_debugIdentifier = null;
                [UnityEngine.Space(8)]
                public string   m_resourceRoot = null;

                /// <summary>
                /// Each entry is a directory format string in which {0} is m_resourceRoot and {1}
                /// the event identifier. Collection.AssetBundleLoadReq expands them.
                /// </summary>
                public string[] m_subDirectoryArray = null;
            
                /// <summary>
                /// The formats below get the same {0} root and {1} identifier; m_boxFormat and
                /// m_objFormat also take an index as {2}.
                /// </summary>
                [UnityEngine.Space(8)]
                public string   m_collectionBtnDecoFormat = null;
                public string   m_boxFormat = null;
                public string   m_boxPrizeFormat = null;
                public string   m_boxObjFrameFormat = null;
                public string   m_objFormat = null;
                public string   m_completeBannerFormat = null;
            }
        }

        [System.Serializable]
        public class mission_t
        {
            public poster_t m_poster = new poster_t();

            [System.Serializable]
            public class poster_t
            {
                /// <summary>
                /// Cover folder. Poster.coverRoot appends "/" before the name built from
                /// m_coverNameFormat.
                /// </summary>
                public string m_coverRoot;
                public string m_pictureRoot;
                /// <summary>
                /// Formatted with the poster index as {0} in Poster.coverFileName.
                /// </summary>
                public string m_coverNameFormat;
                public string m_pictureNameFormat;
            }
        }

        [System.Serializable]
        public class room_t
        {
            /// <summary>
            /// Formatted with the item id as {0}. Room.Item uses the result both as the bundle file
            /// name and as the resource path.
            /// </summary>
            public string m_itemFileFormat = null;
        }

        //-----------------------------------------------.
        // Common.
        //-----------------------------------------------'
        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Clears the atlas references first and then runs UnloadExec, the same order
        /// OnSingletonDestroy uses.
        /// </summary>
        public static void OnFatalError()
        {
            // 強制アンロード.
            Framework.SingletonBase<CommonContainer>.Instance.atlas_file_unload_req();
            Framework.AssetBundleManager.UnloadExec();
        }

        // アトラスファイルの読み込み要求.
        public static void AtlasFileLoadReq()
        {
            // Only starts loading. m_atlas is set later by atlas_file_initialize, and sprite
            // lookups read m_atlas.
            Framework.SingletonBase<CommonContainer>.Instance.atlas_file_load_req();
        }

        public static void AtlasFileInitiallize()
        {
            // Fills every AtlasFile.m_atlas from the UIAtlas component on its prefab.
            Framework.SingletonBase<CommonContainer>.Instance.atlas_file_initialize();
        }

        public static void InitializeSpriteNameDict()
        {
            // Rebuilds the map from PorthosComm.allCharacterBaseList, so that list has to be
            // populated before this runs.
            Framework.SingletonBase<CommonContainer>.Instance.initialize_sprite_name_dict();
        }

        /// <summary>
        /// Looks the character id up in m_spriteNameDict, which InitializeSpriteNameDict fills.
        /// </summary>
        public static int GetSpriteId(int in_character_id)
        {
            int sprite_id;
            if (Framework.SingletonBase<CommonContainer>.Instance.m_spriteNameDict.TryGetValue(in_character_id, out sprite_id) == false)
            {
                // Unknown ids, and every id before the map is built, fall back to sprite 1. For
                // example, id 999 with no entry returns 1.
                sprite_id = 1;
            }
            return sprite_id;
        }

        public static void SetSpriteName(UISprite in_sprite, int in_id)
        {
            // Keeps the sprite's current atlas and replaces only the name, using the default
            // "{0:d3}_" pattern.
            in_sprite.spriteName = find_sprite_data(in_sprite.atlas, in_id).second;
        }

        public static void SetPieceSprite(UISprite in_spriteAdd, UISprite in_spriteMul, int in_id)
        {
            // Add and multiply pieces live in separate atlases, so each sprite gets its own atlas
            // and name from the same id.
            Framework.SingletonBase<CommonContainer>.Instance.set_sprite_data(in_spriteAdd, CommonContainer.eAtlasFile.PieceAdd, in_id);
            Framework.SingletonBase<CommonContainer>.Instance.set_sprite_data(in_spriteMul, CommonContainer.eAtlasFile.PieceMul, in_id);
        }

        public static void SetPieceSpriteAdd(UISprite in_sprite, int in_id)
        {
            Framework.SingletonBase<CommonContainer>.Instance.set_sprite_data(in_sprite, CommonContainer.eAtlasFile.PieceAdd, in_id);
        }

        public static void SetPieceSpriteMul(UISprite in_sprite, int in_id)
        {
            Framework.SingletonBase<CommonContainer>.Instance.set_sprite_data(in_sprite, CommonContainer.eAtlasFile.PieceMul, in_id);
        }

        public static void SetRoomItemIconSprite(UISprite in_sprite, int in_id)
        {
            // Passes "{0:0}" instead of the default three-digit pattern on to Util.FindSpriteName.
            Framework.SingletonBase<CommonContainer>.Instance.set_sprite_data(in_sprite, CommonContainer.eAtlasFile.RoomItemIcon, in_id, "{0:0}");
        }

        public static Framework.Generic.Pair<UIAtlas, string> FindSmallIconSpriteData(int in_id)
        {
            // Returns the atlas together with the name so a caller can assign both to a UISprite.
            return Framework.SingletonBase<CommonContainer>.Instance.find_sprite_data(CommonContainer.eAtlasFile.SmallIcon, in_id);
        }

        public static Framework.Generic.Pair<UIAtlas, string> FindMiddleIconSpriteData(int in_id)
        {
            return Framework.SingletonBase<CommonContainer>.Instance.find_sprite_data(CommonContainer.eAtlasFile.MiddleIcon, in_id);
        }

        public static Framework.Generic.Pair<UIAtlas, string> FindMiddleIconSpriteDataGray(int in_id)
        {
            // Uses the same MiddleIcon atlas as the normal lookup, but with the "{0:d3}g_"
            // pattern.
            return Framework.SingletonBase<CommonContainer>.Instance.find_sprite_data(CommonContainer.eAtlasFile.MiddleIcon, in_id, "{0:d3}g_");
        }

        public static Framework.Generic.Pair<UIAtlas, string> FindPieceSpriteDataAdd(int in_id)
        {
            return Framework.SingletonBase<CommonContainer>.Instance.find_sprite_data(CommonContainer.eAtlasFile.PieceAdd, in_id);
        }

        public static Framework.Generic.Pair<UIAtlas, string> FindPieceSpriteDataMul(int in_id)
        {
            return Framework.SingletonBase<CommonContainer>.Instance.find_sprite_data(CommonContainer.eAtlasFile.PieceMul, in_id);
        }

        //-----------------------------------------------.
        // Instantiate系.
        //-----------------------------------------------'
        public static StageDefinition LoadStageDefinition(string in_filename)
        {
            // Builds root/name.asset. For example, root "Stages" and name "s01" give
            // "Stages/s01.asset".
            return Framework.ResourceLoader.Load<StageDefinition>(string.Format("{0}/{1}.asset", Framework.SingletonBase<CommonContainer>.Instance.m_stageDefinitionRoot, in_filename));
        }

        public static SkillDefinition LoadSkillDefinition(int in_skillId)
        {
            return load<SkillDefinition>(Framework.SingletonBase<CommonContainer>.Instance.m_skillDefinitionFormat, in_skillId);
        }

        public static UnityEngine.GameObject InstantiateCharacter(int in_charaId)
        {
            // Creates a new object from the formatted path instead of returning a stored prefab.
            return instantiate<UnityEngine.GameObject>(Framework.SingletonBase<CommonContainer>.Instance.m_characterPrefabFormat, in_charaId);
        }

        public static UnityEngine.GameObject GetPrefab(ePrefab in_prefab)
        {
            // Returns the prefab from the array without instantiating it.
            return Framework.SingletonBase<CommonContainer>.Instance.m_prefabArray[(int)in_prefab];
        }

        public static UnityEngine.GameObject CreateWindowBase(Home.eWindowBasePrefab in_eWindowBasePrefab, UnityEngine.Transform in_parentTransform = null)
        {
            UnityEngine.GameObject prefab = Framework.SingletonBase<CommonContainer>.Instance.get_window_base_prefab(in_eWindowBasePrefab);
            // Instantiated through UiManager, tagged with the current scene's name and placed
            // under in_parentTransform when one is given.
            UnityEngine.GameObject window_obj = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(prefab, Framework.SceneManager.CurrentScene.name, in_parentTransform);
            return window_obj;
        }

        /// <summary>
        /// Runs when the singleton wakes and removes the PlayerPrefs keys listed in
        /// c_extinctKeyArray.
        /// </summary>
        protected override void OnSingletonAwake()
        {
            // #本バージョンで使わないキーを一括削除.
            foreach (var key_to_delete in c_extinctKeyArray)
            {
                UnityEngine.PlayerPrefs.DeleteKey(key_to_delete);
            }
        }

        /// <summary>
        /// Mirrors OnFatalError, so atlases and bundles are released when the container is
        /// destroyed.
        /// </summary>
        protected override void OnSingletonDestroy()
        {
            atlas_file_unload_req();
            Framework.AssetBundleManager.UnloadExec();
        }

        //-----------------------------------------------.
        // private関数.
        //-----------------------------------------------'
        private static Framework.Generic.Pair<UIAtlas, string> find_sprite_data(UIAtlas in_atlas, int in_id, string in_format = "{0:d3}_")
        {
            // The atlas, format and id go to Util.FindSpriteName. The pair keeps the atlas so
            // set_sprite_data can assign atlas and name together.
            return new Framework.Generic.Pair<UIAtlas, string> {first = in_atlas, second = Util.FindSpriteName(in_atlas, in_format, in_id) };
        }

        private Framework.Generic.Pair<UIAtlas, string> find_sprite_data(CommonContainer.eAtlasFile in_eAtlasFile, int in_id, string in_format = "{0:d3}_")
        {
            // Reads m_atlas of the chosen entry, which is null before atlas_file_initialize and
            // after atlas_file_unload_req.
            return find_sprite_data(m_atlasFileArray[(int)in_eAtlasFile].m_atlas, in_id, in_format);
        }

        private void set_sprite_data(UISprite in_sprite, CommonContainer.eAtlasFile in_atlasFile, int in_id, string in_format = "{0:d3}_")
        {
            Framework.Generic.Pair<UIAtlas, string> sprite_data = find_sprite_data(in_atlasFile, in_id, in_format);

            // Replaces both atlas and name, unlike SetSpriteName, which keeps the sprite's atlas.
            in_sprite.atlas = sprite_data.first;
            in_sprite.spriteName = sprite_data.second;
        }

        private static T load<T>(string in_format, int in_idx) where T : UnityEngine.Object
        {
            // For example, the format "Skill/skill_{0:d4}" with 12 gives "Skill/skill_0012".
            string filename = string.Format(in_format, in_idx); ;
            return Framework.ResourceLoader.Load<T>(filename);
        }

        private static T instantiate<T>(string in_format, int in_idx) where T : UnityEngine.Object
        {
            // Builds the path the same way as load, but ResourceLoader.Instantiate creates an
            // object from it.
            string filename = string.Format(in_format, in_idx); ;
            return Framework.ResourceLoader.Instantiate<T>(filename);
        }

        private UnityEngine.GameObject get_window_base_prefab(Home.eWindowBasePrefab in_eWindowBasePrefab)
        {
            int prefab_id = (int)in_eWindowBasePrefab;
            // The enum's ordinal selects the slot in m_windowBasePrefabArray.
            UnityEngine.GameObject prefab = m_windowBasePrefabArray[prefab_id];

            return prefab;
        }

        //-----------------------------------------------.
        // Loadアトラス / キャラ.
        //-----------------------------------------------'
        [System.Serializable]
        public class AtlasFile : Util.PrefabFile
        {
            /// <summary>
            /// Set by atlas_file_initialize and reset to null by atlas_file_unload_req; the sprite
            /// lookups read it.
            /// </summary>
            public UIAtlas m_atlas = null;
        }

        /// <summary>
        /// The values double as indices into m_atlasFileArray, so the array needs one entry per
        /// value, in this order.
        /// </summary>
        public enum eAtlasFile
        {
            SmallIcon = 0,      // 小サイズアイコン.
            MiddleIcon = 1,     // 中サイズアイコン.
            PieceAdd = 2,       // ピース.
            PieceMul = 3,
            Gacha = 4,          // ガチャ賞品.
            RoomItemIcon = 5,   // ルームのコインとかハートとかカードにつける丸いアイコン
        }

        void atlas_file_load_req()
        {
            foreach (var atlas in m_atlasFileArray)
            {
                atlas.LoadReq(null);
            }
        }

        void atlas_file_unload_req()
        {
            foreach (var atlas in m_atlasFileArray)
            {
                // Clearing m_atlas after UnloadReq drops the reference to the atlas being
                // released.
                atlas.UnloadReq();
                atlas.m_atlas = null;
            }
        }

        void atlas_file_initialize()
        {
            // 初期化.
            foreach (AtlasFile atlas_file in m_atlasFileArray)
            {
                atlas_file.Initialize();
                // Takes the UIAtlas component from the entry's m_prefab once Initialize has run.
                UIAtlas atlas = atlas_file.m_prefab.GetComponent<UIAtlas>();
                atlas_file.m_atlas = atlas;
            }
        }

        //-----------------------------------------------.
        // キャラID-画像ID辞書作成.
        //-----------------------------------------------'
        void initialize_sprite_name_dict()
        {
            // Clearing first lets repeated calls rebuild the map without hitting existing keys.
            // Dictionary.Add still throws if the list itself repeats a character id.
            m_spriteNameDict.Clear();
            var all_character_base_list = PorthosComm.allCharacterBaseList;
            foreach(var character_base in all_character_base_list)
            {
                m_spriteNameDict.Add(character_base.id, character_base.sprite_id);
            }
        }

        /// <summary>
        /// Maps character id to sprite id. It stays empty until InitializeSpriteNameDict runs, so
        /// every lookup before then returns the fallback 1.
        /// </summary>
        private Dictionary<int, int> m_spriteNameDict = new Dictionary<int, int>();

        //-----------------------------------------------.
        // Titleプレハブ読み込み.
        //-----------------------------------------------'
        void title_show()
        {
            // Builds only when nothing is shown, so a second Show before Hide does nothing.
            if (m_titleObjList == null)
            {
                m_titleObjList = new List<UnityEngine.GameObject>();

                // Walks the enum in declaration order and indexes m_titlePrefabFileArray by each
                // value, so that array needs an entry for each of the seven members.
                foreach (eTitlePrefab prefab_type in System.Enum.GetValues(typeof(eTitlePrefab)))
                {
                    string prefab_path = m_titlePrefabFileArray[(int)prefab_type];

                    // The takeover prefab is skipped whenever the network data marks the takeover
                    // button inactive, whatever isClosed says.
                    if (   prefab_type == eTitlePrefab.GameTakeOver
                        && PorthosComm.networkData.isTakeoverButtonActive == false)
                    {
                        continue;
                    }


                    // When isClosed is set, CacheClear, GameTakeOver and UserID are left out;
                    // otherwise Info, Refund and UserInfo are. TitleBg is created in both cases.
                    if (PorthosComm.networkData.isClosed)
                    {
                        if (    prefab_type == eTitlePrefab.CacheClear
                            ||  prefab_type == eTitlePrefab.GameTakeOver
                            ||  prefab_type == eTitlePrefab.UserID)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (    prefab_type == eTitlePrefab.Info
                            ||  prefab_type == eTitlePrefab.Refund
                            ||  prefab_type == eTitlePrefab.UserInfo)
                        {
                            continue;
                        }
                    }

                    // Each prefab that passes the filters is instantiated on the MiddleHigh panel
                    // with the default tag and kept for title_hide.
                    UnityEngine.GameObject title_obj = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(prefab_path, Framework.UiManager.TAG_DEFAULT, Framework.UiManager.ePanel.MiddleHigh);

                    m_titleObjList.Add(title_obj);
                }

                // The banner opens only when the title is actually built, which pairs it with
                // CloseBanner in title_hide.
                TALVORA.Common.Singleton<SysNoahFacade>.Instance.OpenBanner();
            }
        }

        void title_hide()
        {
            if (m_titleObjList != null)
            {
                // Runs only if Show built the title, matching the OpenBanner call there.
                NoahUnity.Noah.Instance.CloseBanner();
                m_titleObjList.ForEach(delegate(UnityEngine.GameObject go) { UnityEngine.Object.Destroy(go); });
                m_titleObjList = null;
                // Both lists are reset, so the colliders of disabled buttons are not switched back
                // on; their objects are destroyed along with the title.
                m_titleDisabledButtonList = null;
            }
        }

        void title_button_set_enable()
        {
            if (m_titleDisabledButtonList != null)
            { 
                // Re-enables exactly the colliders that title_button_set_disable switched off,
                // then forgets them.
                m_titleDisabledButtonList.ForEach(delegate(UIButton btn) { btn.GetComponent<UnityEngine.Collider>().enabled = true; });
                m_titleDisabledButtonList = null;
            }
        }

        void title_button_set_disable()
        {
            // Restores any earlier batch first, so a second disable does not record
            // already-disabled buttons as ones to switch back on.
            title_button_set_enable();

            m_titleDisabledButtonList = new List<UIButton>();
            // Collects every button under each title object whose collider is currently enabled.
            // m_titleObjList is iterated, so Show must have run first. Buttons that were already
            // off are left out and stay off after a later enable.
            m_titleObjList.ForEach(delegate(UnityEngine.GameObject go)
                                   {
                                       m_titleDisabledButtonList.AddRange
                                           (System.Array.FindAll
                                                (go.GetComponentsInChildren<UIButton>(),
                                                 delegate(UIButton btn) { return btn.GetComponent<UnityEngine.Collider>().enabled; }));
                                   });
            m_titleDisabledButtonList.ForEach(delegate(UIButton btn) { btn.GetComponent<UnityEngine.Collider>().enabled = false; });
        }

        /// <summary>
        /// Values index m_titlePrefabFileArray.
        /// </summary>
        public enum eTitlePrefab
        {
            TitleBg,
            GameTakeOver,
            CacheClear,
            UserID,
            Refund,
            UserInfo,
            Info,
        }

        //-----------------------------------------------.
        // Prefab.
        //-----------------------------------------------'
        public enum ePrefab
        {
            /// <summary>
            /// Values index m_prefabArray.
            /// </summary>
            ProgressBar,
            LoginStatus,
            TravelEventStageCell,
        }

        //-----------------------------------------------.
        // AssetBundle.
        //-----------------------------------------------'
        public class AssetBundle
        {
            public class Character
            {
                /// <summary>
                /// Requests the character bundle from storage or download under the same name
                /// InstantiateCharacter uses as a path.
                /// </summary>
                public static void AddRequest(int in_charaId)
                {
                    Framework.AssetBundleManager.LoadStorageOrDownloadFile(get_filename(in_charaId));
                }

                public static void UnloadRequest(int in_charaId)
                {
                    Framework.AssetBundleManager.UnloadFile(get_filename(in_charaId));
                }

                static string get_filename(int in_charaId)
                {
                    return string.Format(Framework.SingletonBase<CommonContainer>.Instance.m_characterPrefabFormat, in_charaId);
                }
            }
        }
        // タイトル.
        public class Title
        {
            public static void Show()
            {
                Framework.SingletonBase<CommonContainer>.Instance.title_show();
            }

            public static void Hide()
            {
                Framework.SingletonBase<CommonContainer>.Instance.title_hide();
            }

            /// <summary>
            /// True restores the colliders recorded by the last disable; false switches off every
            /// title button whose collider is currently enabled.
            /// </summary>
            public static void SetButtonEnable(bool in_onoff)
            {
                if (in_onoff)
                {
                    Framework.SingletonBase<CommonContainer>.Instance.title_button_set_enable();
                }
                else
                {
                    Framework.SingletonBase<CommonContainer>.Instance.title_button_set_disable();
                }
            }
        }

        // イベント.
        public class Event
        {
            public class Collection
            {
                public static string identifier
                {
                    get
                    {
                        string ret = null;
                        // The identifier is the event base root only for COLLECTION and
                        // PRIZE_DROP. Any other type yields null, which string.Format inserts as
                        // an empty segment in the paths below.
                        switch (PorthosComm.Event.eventType)
                        {
                            case Network.GameDef.eEVENT_TYPE.COLLECTION:
                            case Network.GameDef.eEVENT_TYPE.PRIZE_DROP:
                                ret = PorthosComm.networkData.eventBase.root;
                                break;
                        }
                        return ret;
                    }
                }

                public static void AssetBundleLoadReq()
                {
                    // イベントで使うフォルダを列挙しています。
                    string[] subdirectory_array = Instance.m_event.m_collection.m_subDirectoryArray;
                    foreach(var subdirectory in subdirectory_array)
                    {
                        // For example, subdirectory "{0}/{1}/box" with root "Event" and identifier
                        // "ev05" gives "Event/ev05/box".
                        var dir = string.Format(subdirectory, Instance.m_event.m_collection.m_resourceRoot, identifier);
                        // Directories missing from the bundle directory table are skipped rather
                        // than requested.
                        if (Framework.ABD.DirectoryDictionary.ContainsKey(dir) == true)
                        {
                            Framework.AssetBundleManager.LoadStorageOrDownloadDirectory(dir);
                        }
                    }
                }


                public static string collectionBtnDecoFile
                {
                    get { return string.Format(Instance.m_event.m_collection.m_collectionBtnDecoFormat, Instance.m_event.m_collection.m_resourceRoot, identifier); }
                }

                public static string collectionBoxFile(int in_idx)
                {
                    // The box index fills {2} after the root and identifier.
                    return string.Format(Instance.m_event.m_collection.m_boxFormat, Instance.m_event.m_collection.m_resourceRoot, identifier, in_idx);
                }

                public static string collectionBoxPrizeFile
                {
                    get { return string.Format(Instance.m_event.m_collection.m_boxPrizeFormat, Instance.m_event.m_collection.m_resourceRoot, identifier); }
                }

                public static string collectionBoxObjFrameFile
                {
                    get { return string.Format(Instance.m_event.m_collection.m_boxObjFrameFormat, Instance.m_event.m_collection.m_resourceRoot, identifier); }
                }

                public static string collectionObjFile(int in_objIndex)
                {
                    // The object index fills {2} after the root and identifier.
                    return string.Format(Instance.m_event.m_collection.m_objFormat, Instance.m_event.m_collection.m_resourceRoot, identifier, in_objIndex);
                }

                public static string completeBannerFile
                {
                    get { return string.Format(Instance.m_event.m_collection.m_completeBannerFormat, Instance.m_event.m_collection.m_resourceRoot, identifier); }
                }
            }

            public class Travel
            {
                public static string identifier
                {
                    get
                    {
                        string ret = null;
                        // Only a TRAVEL event supplies the root. Otherwise identifier is null, and
                        // the formatted travel paths get an empty segment there.
                        if (PorthosComm.Event.eventType == Telrorex.Network.GameDef.eEVENT_TYPE.TRAVEL)
                        {
                            ret = PorthosComm.networkData.eventBase.root;
                        }
                        return ret;
                    }
                }

                public static string btnDecoFile
                {
                    get { return string.Format(Instance.m_event.m_travel.m_btnDecoFormat, Instance.m_event.m_travel.m_resourceRoot, identifier); }
                }

                public static string mapFile(int in_mapIdx)
                {
                    // The map index fills {2} after the root and identifier.
                    return string.Format(Instance.m_event.m_travel.m_mapFileFormat, Instance.m_event.m_travel.m_resourceRoot, identifier, in_mapIdx);
                }


                public static string AreaClearCellFile
                {
                    get { return string.Format(Instance.m_event.m_travel.m_areaClearCellFile, Instance.m_event.m_travel.m_resourceRoot, identifier); }
                }

                public static string AllClearCellFile
                {
                    get { return string.Format(Instance.m_event.m_travel.m_allClearCellFile, Instance.m_event.m_travel.m_resourceRoot, identifier); }
                }

                public static string StageCastIconFile
                {
                    get { return string.Format(Instance.m_event.m_travel.m_stageCastIconFile, Instance.m_event.m_travel.m_resourceRoot, identifier); }
                }
            }
        }

        public class Banner
        {
            //================================================================================================.
            // テクスチャ関数.
            //================================================================================================'
            
            // テクスチャ読み込み要求.

            public static UnityEngine.Coroutine LoadTexture(Telrorex.Network.BannerData[] in_bannerDataArray, bool in_isForceReload)
            {
                // The overloads differ only in input shape. Each one gathers paths and starts the
                // same coroutine on the singleton, then returns the Coroutine so callers can yield
                // until every texture has been processed.
                List<string> path_array = new List<string>();
                foreach (var banner_data in in_bannerDataArray)
                {
                    path_array.Add(banner_data.path);
                }
                return Framework.SingletonBase<CommonContainer>.Instance.StartCoroutine(Framework.SingletonBase<CommonContainer>.Instance.routine_load_banner_texture(path_array.ToArray(), in_isForceReload));
            }

            public static UnityEngine.Coroutine LoadTexture(List<Telrorex.Network.BannerData> in_bannerDataList, bool in_isForceReload)
            {
                List<string> path_array = new List<string>();
                foreach (var banner_data in in_bannerDataList)
                {
                    path_array.Add(banner_data.path);
                }
                return Framework.SingletonBase<CommonContainer>.Instance.StartCoroutine(Framework.SingletonBase<CommonContainer>.Instance.routine_load_banner_texture(path_array.ToArray(), in_isForceReload));
            }

            public static UnityEngine.Coroutine LoadTexture(Telrorex.Network.BannerData in_bannerData, bool in_isForceReload)
            {
                return Framework.SingletonBase<CommonContainer>.Instance.StartCoroutine(Framework.SingletonBase<CommonContainer>.Instance.routine_load_banner_texture(new string[] { in_bannerData.path }, in_isForceReload));
            }

            public static UnityEngine.Coroutine LoadTexture(string in_bannerTexturePath, bool in_isForceReload)
            {
                return Framework.SingletonBase<CommonContainer>.Instance.StartCoroutine(Framework.SingletonBase<CommonContainer>.Instance.routine_load_banner_texture(new string[] { in_bannerTexturePath }, in_isForceReload));
            }

            public static UnityEngine.Coroutine LoadTexture(string[] in_bannerTexturePathArray, bool in_isForceReload)
            {
                return Framework.SingletonBase<CommonContainer>.Instance.StartCoroutine(Framework.SingletonBase<CommonContainer>.Instance.routine_load_banner_texture(in_bannerTexturePathArray, in_isForceReload));
            }

            public static UnityEngine.Texture2D GetTexture(Telrorex.Network.BannerData in_bannerData)
            {
                UnityEngine.Texture2D ret = null;
                Framework.WebTextureLoader.TextureData data = null;
                // Returns null while the path is not in the loader's dictionary, for example
                // before LoadTexture has finished.
                if (Framework.WebTextureLoader.textureDictionary.TryGetValue(in_bannerData.path, out data))
                {
                    ret = data.textrue;
                }
                return ret;
            }

            public static UnityEngine.Texture2D GetTexture(string in_bannerTextureName)
            {
                UnityEngine.Texture2D ret = null;
                Framework.WebTextureLoader.TextureData data = null;
                // Same lookup, keyed by the raw path string.
                if (Framework.WebTextureLoader.textureDictionary.TryGetValue(in_bannerTextureName, out data))
                {
                    ret = data.textrue;
                }
                return ret;
            }
        }

        /// <summary>
        /// Refreshes the remote texture list when forced or when any requested path is unknown. It
        /// then loads the textures one after another, checking once per frame until the current
        /// handler is done.
        /// </summary>
        private System.Collections.IEnumerator routine_load_banner_texture(string[] in_bannerTexturePathArray, bool in_isForceReload)
        {
            // テクスチャリスト更新.
            bool is_reload_texture_list = in_isForceReload;
            if (is_reload_texture_list == false)
            {
                // テクスチャが存在しないなら更新処理を実行.
                foreach(var texture_path in in_bannerTexturePathArray)
                {
                    // A single missing path is enough to trigger a refresh; an empty array never
                    // triggers one unless forced.
                    if(Framework.WebTextureLoader.textureDictionary.ContainsKey(texture_path) == false)
                    {
                        is_reload_texture_list = true;
                        break;
                    }
                }
            }
                
            if (is_reload_texture_list)
            {
                string banner_root = PorthosComm.networkData.GetURL(NetworkData.eURL.BannerRoot);
                // The loader's directory URL is set before the list is downloaded from the banner
                // root plus c_bannerTextureListFileName.
                Framework.WebTextureLoader.textureDirectoryURL = banner_root;
                Framework.WebTextureLoader.LoadWebTextureHandler handler = Framework.WebTextureLoader.DownloadTextureList(banner_root + CommonContainer.c_bannerTextureListFileName);
                while (handler.isDone == false)
                {
                    // Waits one frame per check, so the list is complete before any texture load
                    // starts.
                    yield return null;
                }
            }
            // テクスチャ読み込み開始.
            foreach (var texture_path in in_bannerTexturePathArray)
            {
                // Loads are sequential: the next path starts only after the previous handler
                // reports done.
                Framework.WebTextureLoader.LoadWebTextureDataHandler handler = Framework.WebTextureLoader.LoadTexure(texture_path);
                while (handler.isDone == false)
                {
                    yield return null;
                }
            }
        }

        public class Mission
        {
            public class Poster
            {
                public static string coverRoot
                {
                    get
                    {
                        // The trailing slash lets coverFileName and the directory calls use the
                        // root as a prefix.
                        return Instance.m_mission.m_poster.m_coverRoot + "/";
                    }
                }

                public static void AssetBundleLoadReqAll()
                {
                    // Requests the whole cover folder at once, unlike AssetBundleLoadReq, which
                    // requests one file.
                    Framework.AssetBundleManager.LoadStorageOrDownloadDirectory(coverRoot);
                }

                public static void AssetBundleLoadReq(int in_objIndex)
                {
                    string filename = coverFileName(in_objIndex);
                    Framework.AssetBundleManager.LoadStorageOrDownloadFile(filename);
                }

                public static string coverFileName(int in_objIndex)
                {
                    // For example, root "Poster" and format "cover_{0:d2}" with index 3 give
                    // "Poster/cover_03".
                    return coverRoot + string.Format(Instance.m_mission.m_poster.m_coverNameFormat, in_objIndex);
                }

                public static void AssetBundleUnload()
                {
                    // The folder unload is followed by UnloadExec, the same pairing OnFatalError
                    // uses.
                    Framework.AssetBundleManager.UnloadDirectory(coverRoot);
                    Framework.AssetBundleManager.UnloadExec();
                }
            }
        }

        # region /* Room */
        //================================================================================================.
        // ルームで使うリソース.
        //================================================================================================'
        public class Room
        {
            public class Item
            {
                public static void LoadRequest(int in_itemId)
                {
                    Framework.AssetBundleManager.LoadStorageOrDownloadFile(get_filename(in_itemId));
                }

                public static void UnloadRequest(int in_itemId)
                {
                    Framework.AssetBundleManager.UnloadFile(get_filename(in_itemId));
                }

                public static UnityEngine.GameObject Instantiate(int in_itemId)
                {
                    // Instantiates from the same path that LoadRequest and UnloadRequest use as
                    // the bundle file name.
                    UnityEngine.GameObject instance = Framework.ResourceLoader.Instantiate<UnityEngine.GameObject>(get_filename(in_itemId));
                    return instance;
                }

                static string get_filename(int in_itemId)
                {
                    return string.Format(Instance.m_room.m_itemFileFormat, in_itemId);
                }
            }
        }

        #endregion
    }
}

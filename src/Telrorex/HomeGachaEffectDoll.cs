/*
 * Loads one character model (the doll) and one room item from asset bundles, places them under
 * _charaRoot, and releases both when destroyed. LoadDoll and LoadRoomItem are coroutines run
 * through StartCoroutine. Each returns at once for the ID it already holds. Otherwise it destroys
 * the old object, queues an unload of the old bundle, requests the new one and waits on the shared
 * AssetBundleManager. LoadDoll also stores the flag that Visible reads, so set Visible after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex {
    // ドール.
    public class HomeGachaEffectDoll : MonoBehaviour {
        // コールバック
        public System.Action onShowCharacterInfo;

        [SerializeField]    private Transform _charaRoot;                   // キャラクタのルート
        [SerializeField]    private BoxCollider _collider;                  // 当たり判定

        private bool _visible = false;                                      // 表示状態
        /// <summary>
        /// Zero means nothing is loaded. A positive value is a loaded bundle that needs a matching
        /// UnloadRequest later.
        /// </summary>
        private int _dollCharaId = 0;                                       // リクエストしたドールのモンスターID
        private int _roomItemId = 0;                                        // リクエストした置物のID

        private GameObject _doll = null;                                    // 生成済みのドールのゲームオブジェクト
        private GameObject _roomItem = null;
        private bool _no_show_info = false;                                 // キャラクターのinfo(大きくキャラが写るだけ)を見せないかどうか

        public bool Visible {
            get { return _visible; }
            set {
                _visible = value;

                // With the info view suppressed, the collider stays off whatever value is set, so
                // taps never reach the info callback.
                if(_no_show_info) {
                    _collider.enabled = false;
                }
                else {
                    _collider.enabled = value;
                }
            }
        }

        private void Start() {
            Visible = false;
        }

        private void Update() {

        }

        private void OnDestroy() {
			//==================================================
			// GameObjectの解放
			Util.SafeDestroy(ref _doll);
			Util.SafeDestroy(ref _roomItem);
			//==================================================
			// 管理している共通データの開放

			// ドールモデルの後始末
			if(_dollCharaId > 0) {
                // Unloads are requested only for loaded IDs. The UnloadExec call below then
                // carries out the unloads queued for both the doll and the room item in one pass.
                CommonContainer.AssetBundle.Character.UnloadRequest(_dollCharaId);
            }

            if(_roomItemId > 0) {
                CommonContainer.Room.Item.UnloadRequest(_roomItemId);
            }
			//=================================================
			// 実際のアンロード処理を実行する。
			Framework.AssetBundleManager.UnloadExec();
        }

		// ドール情報を読み込む。
		public IEnumerator LoadDoll(int in_dollId,bool in_no_show_info) {
            _no_show_info = in_no_show_info;

            // ドール生成済み
            if(_dollCharaId == in_dollId) {
                // For the same ID the existing model is kept and nothing is reloaded. Both IDs
                // start at 0, so a request for ID 0 also returns here.
                yield break;
            }

            // ドール破棄
            Util.SafeDestroy(ref _doll);


            // With no CommonContainer, nothing is loaded. The old model has already been destroyed
            // and the stored ID is left as it was.
            if(Framework.SingletonBase<CommonContainer>.Instance != null) {

                // ドールモデルの後始末
                if(_dollCharaId > 0) {
                    CommonContainer.AssetBundle.Character.UnloadRequest(_dollCharaId);

                    // 実際のアンロード処理を実行する。
                    Framework.AssetBundleManager.UnloadExec();
                }

                // ドールモデルをロード
                CommonContainer.AssetBundle.Character.AddRequest(in_dollId);

                yield return StartCoroutine(Framework.AssetBundleManager.LoadStorageOrDownloadExec());

                // The ID is recorded only after the load finishes, so a repeat call made during
                // the wait still sees the old ID.
                _dollCharaId = in_dollId;
                _doll = CommonContainer.InstantiateCharacter(_dollCharaId);

                // 表示位置を親子付け
                _doll.transform.SetParent(_charaRoot, false);
            }
        }

        public IEnumerator LoadRoomItem(int in_ItemId) {
            if(_roomItemId == in_ItemId) {
                yield break;
            }
            Util.SafeDestroy(ref _roomItem);

            if(Framework.SingletonBase<CommonContainer>.Instance != null) {
                if(_roomItemId > 0) {
                    CommonContainer.Room.Item.UnloadRequest(_roomItemId);
                    Framework.AssetBundleManager.UnloadExec();
                }
                CommonContainer.Room.Item.LoadRequest(in_ItemId);
                yield return StartCoroutine(Framework.AssetBundleManager.LoadStorageOrDownloadExec());
                _roomItemId = in_ItemId;
                _roomItem = CommonContainer.Room.Item.Instantiate(_roomItemId);

                // 表示位置を親子付け
                _roomItem.transform.SetParent(_charaRoot, false);
            }
        }


        /// <summary>
        /// Calls the subscribed callback, if there is one. Nothing in this class calls this method.
        /// </summary>
        private void OnClickImage() {
            if(onShowCharacterInfo != null) {
                onShowCharacterInfo();
            }
        }
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Framework
{
    /// <summary>
    /// NGUIで使用するUiAtlasをAssetBundleからディスクに保存して動的に読み込むコンポーネント。
    /// </summary>
	public class UiAtlasLoader : UiResourceBehavior
	{
		/// <summary>
		/// UiAtlasの参照パスのエレメント。
		/// </summary>
        [System.Serializable]
		public class Resource
		{
			public string path;
            [HideInInspector]
            public UIAtlas instance;
            public List<UISprite> referencingSprites = new List<UISprite>();
		}

        [SerializeField]
        private bool _preload = false;
        public bool Preload {
            get { return _preload; }
            set { _preload = value; }
        }

		/// <summary>
		/// AssetBundleから読み込むUiAtlasのリソースパス配列
		/// </summary>
        [SerializeField]
        private List<Resource> _resources = new List<Resource>();
        public Resource[] Resources {
            get { return _resources.ToArray(); }
        }

        protected override void onAwake(){
        }

        protected override void onStartPreparing()
        {
            if (_resources.Count > 0) {
                StartCoroutine(co_load(_resources.ToArray()));
            } else {
                Prepared = true;
            }
        }

        protected override void onPrepared()
        {
            foreach (var resource in _resources) {
                foreach (var sprite in resource.referencingSprites) {
                    sprite.atlas = resource.instance;
                }
            }
        }

        protected override void onStart(){
        }

        protected override void onUpdate(){
        }

        protected override void onDestroy(){
            if (Prepared) {
                foreach (var resource in Resources) {
                    if (!string.IsNullOrEmpty(resource.path)) {
                        AssetBundleData.AddUnload(resource.path);
                    }
                }
            }
        }
        /// <summary>
        /// 指定したパス/UISpriteの組みあわせを配列に追加し、新規かどうかを返す。
        /// </summary>
        /// <param name="prefabPath">Prefab path.</param>
        /// <param name="sprite">Sprite.</param>
        public bool Add(string prefabPath, UISprite sprite)
        {
            bool isNew = false;
            var resource = _resources.Find(a => { return a.path == prefabPath; });
            if (resource == null) {
                isNew = true;
                resource = new Resource();
                resource.path = prefabPath;
                _resources.Add(resource);
            }
            if (!resource.referencingSprites.Contains(sprite)) {
                resource.referencingSprites.Add(sprite);
            }

            return isNew;
        }
        /// <summary>
        /// 指定したUISpriteを管理下から削除し、該当リソースで一つもUISpriteが参照されなくなったか返す。
        /// </summary>
        /// <param name="sprite">Sprite.</param>
        public bool Remove(UISprite sprite)
        {
            bool isUnused = false;
            var resource = _resources.Find(a => { return a.referencingSprites.Contains(sprite); });
            if (resource != null) {
                resource.referencingSprites.Remove(sprite);
                if (resource.referencingSprites.Count == 0) {
                    isUnused = true;
                    _resources.Remove(resource);
                }
            }
            return isUnused;
        }

        /// <summary>
        /// 管理下のUIAtlasへのパスとUISpriteの組み合わせをすべて削除します。
        /// </summary>
        public void Clear()
        {
            _resources.Clear();
        }

        private IEnumerator co_load(Resource[] resources)
        {
            foreach (var resource in resources) {
                if (!string.IsNullOrEmpty(resource.path)) {
                    AssetBundleManager.LoadStorageOrDownloadFile(resource.path);
                }
            }
            AssetBundleManager.WaitForLoadingCombined loading = AssetBundleManager.LoadStorageOrDownloadStart(null);
            while (!loading.isDone) {
                yield return null;
            }

            foreach (var resource in resources) {
                if (!string.IsNullOrEmpty(resource.path)) {
                    var prefab = ResourceLoader.Load<GameObject>(resource.path);
                    resource.instance = prefab.GetComponent<UIAtlas>();
                }
            }
            Prepared = true;
        }
	}
}

/*
 * Loads a serialized list of resources through the ResourceBehavior preparation sequence and
 * stores each loaded asset and any instance on its entry. At Start the base class calls
 * onStartPreparing, which registers every non-empty path with AssetBundleManager and waits in a
 * coroutine for the combined load. Setting Prepared then lets the base class call onPrepared,
 * which fetches each asset through ResourceLoader, instantiates flagged prefabs and fires
 * onPreparedAction. The GetResource and GetInstance lookups find nothing until that has run, and
 * onDestroy destroys the instances and queues the paths for unloading.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AssetBundleを使ってリソースを直接取得したいときに使う
/// AssetBundleLoader を自分にアタッチすることで、AssetBundleを取得することが出来る
/// </summary>
namespace Framework
{
	public class AssetBundleLoader : ResourceBehavior
	{
		/// <summary>
		/// Filled in from the Inspector; entries with an empty path are skipped by loading,
		/// instantiation and unloading.
		/// </summary>
		[SerializeField] List<Resource> _resources = new List<Resource>();

		public delegate void Action( AssetBundleLoader loader );
		/// <summary>
		/// Called once with this loader at the end of onPrepared, after the instances have been
		/// created; assign it before preparation finishes or the call is missed.
		/// </summary>
		public Action onPreparedAction = null;

		/// <summary>
		/// Returns a new array on each call, but its elements are the same Resource objects that
		/// the list holds.
		/// </summary>
		public Resource[] Resources { get { return _resources.ToArray(); } }

		protected override void onAwake()
		{
		}

		protected override void onStartPreparing()
		{
			if ( _resources.Count > 0 )
			{
				StartCoroutine( co_load( _resources.ToArray() ) );
			}
			else
			{
				// With nothing to load, preparation is marked done at once, and the base class
				// reaches onPrepared on its next wait step.
				base.Prepared = true;
			}
		}

		protected override void onPrepared()
		{
			foreach ( Resource resource in _resources )
			{
				if ( string.IsNullOrEmpty( resource.path ) ) continue;

				// 拡張子から読む関数を変える
				string extension = Path.GetExtension( resource.path );
				//空の場合サンドボックスからこないといけないのでフルパス
				if (!string.IsNullOrEmpty(extension))
				{
					resource.original = ResourceLoader.Load<GameObject>(resource.path);
					switch (extension)
					{
					case ".prefab":
						if (resource.instantiate)
						{
							GameObject original = resource.original as GameObject;
							GameObject inst = (GameObject)Instantiate(original);
							// Instances go under the entry's parent when one is set, otherwise
							// under this loader's transform.
							inst.transform.parent = resource.parent ? resource.parent : this.transform;
							resource.instantiated = inst;
						}
						break;
					default:
						break;
					}
				}
			}

			if ( onPreparedAction != null )
			{
				onPreparedAction( this );
			}
		}

		protected override void onStart()
		{
		}

		protected override void onUpdate()
		{
		}

		protected override void onDestroy()
		{
			foreach ( Resource resource in _resources )
			{
				// 直接Instantiateしたオブジェクトを削除する
				if ( resource.instantiated )
				{
					Destroy( resource.instantiated );
					resource.instantiated = null;
				}

				resource.original = null;
			}

			// Paths are queued for unloading only when loading has finished, so a loader destroyed
			// mid-load queues nothing.
			if ( this.Prepared )
			{
				// AssetBundle用ならば読み込んだから
				foreach (var resource in this.Resources)
				{

					if (!string.IsNullOrEmpty(resource.path))
						AssetBundleData.AddUnload(resource.path);
				}
			}
		}

		// --------------------------------------------------------------
		// 固有関数
		// --------------------------------------------------------------
		public T GetResource<T>() where T : Object
		{
			// Returns the first entry in list order whose loaded asset is a T; Unity's object
			// truth test also skips destroyed assets.
			foreach ( Resource resource in _resources )
			{
				if ( resource.original
					&& resource.original is T )
				{
					return resource.original as T;
				}
			}

			return null;
		}

		public T GetResource<T>( string fileName ) where T : Object
		{
			foreach ( Resource resource in _resources )
			{
				// Matches on the file name with its extension, so the path
				// "Assets/Resources/ui/menu.prefab" is found with "menu.prefab", not with "menu".
				if (  Path.GetFileName( resource.path ) == fileName
					&& resource.original
					&& resource.original is T )
				{
					return resource.original as T;
				}
			}

			return null;
		}

		public T GetInstance<T>() where T : Object
		{
			foreach ( Resource resource in _resources )
			{
				// Only entries flagged for instantiation are considered, so a loaded prefab
				// without the flag is never returned here.
				if ( resource.instantiate
					&& resource.instantiated
					&& resource.instantiated is T )
				{
					return resource.instantiated as T;
				}
			}

			return null;
		}

		public T GetInstance<T>( string fileName ) where T : Object
		{
			foreach ( Resource resource in _resources )
			{
				if (  Path.GetFileName( resource.path ) == fileName
					&& resource.instantiate
					&& resource.instantiated
					&& resource.instantiated is T )
				{
					return resource.instantiated as T;
				}
			}

			return null;
		}
		// --------------------------------------------------------------
		// 内部関数
		// --------------------------------------------------------------
		IEnumerator co_load( Resource[] resources )
		{
			foreach ( Resource resource in resources )
			{
				if ( string.IsNullOrEmpty( resource.path ) ) continue;

				// Each path is registered first, so the single combined wait below covers all of
				// them.
				AssetBundleManager.LoadStorageOrDownloadFile( resource.path );
			}

			// Load開始
			AssetBundleManager.WaitForLoadingCombined loading = AssetBundleManager.LoadStorageOrDownloadStart( null, null, false );
			while ( !loading.isDone ) yield return null;

			// Once this is set, seq_PrepareWait in ResourceBehavior moves on to onPrepared in a
			// later frame.
			this.Prepared = true;
		}

		// --------------------------------------------------------------
		// 構造体
		// --------------------------------------------------------------
		[System.Serializable]
		public class Resource
		{
			public string path = string.Empty;
			public bool instantiate;
			public Transform parent;

			// 読み込んだリソースが格納される
			[HideInInspector] public Object original;
			// instantiate がtrueだった場合このフィールドにインスタンスされたオブジェクトが格納される
			[HideInInspector] public Object instantiated;
		}
	}
}

/*
 * Coordinates the download and load queues held by the AssetBundleDownload and AssetBundleLoad
 * singletons for DownloadData sets looked up in ABD by file, directory, category or tag. The
 * lookup methods only queue work through LoadStorageOrDownload. loadStorageOrDownloadStart then
 * starts both queues, marks each one that started as in progress, and returns a
 * WaitForLoadingCombined for callers to poll. CallbackDownload and CallbackLoad receive the
 * results, update the shared static mode and success flags, fire the completion events once both
 * sides are idle, and open error dialogs. A download error offers a retry that runs Load again
 * when a retry scene was recorded. Unloads are queued to AssetBundleData and carried out by
 * UnloadExec.
 */
namespace Framework
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Framework.Generic;

	//=====================================================================================
	/**
	 * 
	 */
	//=====================================================================================
	public class AssetBundleManager : SingletonBase<AssetBundleManager>
	{
		const    string	LOG_LABEL		= "AssetBundleManager";
		
		//=====================================================================================
		//
		//=====================================================================================
		public class WaitForLoadingCombined : Generic.Pair<WaitForAssetBundleLoading, WaitForAssetBundleLoading>
		{
			/// <summary>
			/// _checked is set once the scan of ABD.Data after completion has passed, and later
			/// calls then skip the scan; _error records a READ_ERROR found by that scan and makes
			/// isSuccess false from then on.
			/// </summary>
			private bool _checked = false;
			private bool _error = false;
			public WaitForLoadingCombined(WaitForAssetBundleLoading downloading, WaitForAssetBundleLoading loading) : base(downloading, loading) { }
			public bool isDone{
				get {
					// A null half counts as finished, so a run that started only one queue can
					// still complete.
					bool done = ((first == null || first.isDone) && (second == null || second.isDone) && isSuccess);
					if (_checked) return done;
					if (done) {
						bool flag = true;
						// Scans every entry in ABD.Data, not only the ones in this run. A LOADED
						// asset whose main-asset request is still running holds isDone at false,
						// and the first READ_ERROR entry opens a dependency error dialog and ends
						// the scan.
						foreach (var n in ABD.Data) {
							if (n.state == DownloadData.STATE.LOADED && n.isAsset) // アセットロード中
							{
								var req = n.LoadMainAssetAsync();
								if (req != null) {
									if (req.isDone == false) {
										flag = false;
									}
								}
							}
							else if( n.state == DownloadData.STATE.READ_ERROR )
							{
								_error = true;
								NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL
									, new AssetBundleDownloadException("Load Error:" + n.file, AssetBundleDownloadException.ERRORCODE.DEPENDENCY)
									, AssetBundleManager.ErrorDialogCloseDelegate
									, null
								);
								break;
							}
						}
						// Once no request is pending the result is cached. After a READ_ERROR,
						// isSuccess is false, so done stays false on every later call and the
						// dialog is requested only once for each wait object.
						if (flag) {
							_checked = true;
						} else {
							done = false;
						}
					}
					return done && this.isSuccess;
				}
			}
			public bool isSuccess {
				get {
					return _error == false && (first == null || first.isSuccess) && (second == null || second.isSuccess);
				}
			}
			/// <summary>
			/// With these operators the object tests true while loading, so a loop that yields
			/// while the wait is true keeps spinning until isDone.
			/// </summary>
			public static bool operator true(WaitForLoadingCombined b) { return !b.isDone; }
			public static bool operator false(WaitForLoadingCombined b) { return b.isDone; }
			/// <summary>
			/// A null wait, as Load returns for an unknown tag or when downloads are off, converts
			/// to false and so counts as finished.
			/// </summary>
			public static implicit operator bool(WaitForLoadingCombined b) { return b != null && !b.isDone; }
		}

		//=====================================================================================
		//
		//=====================================================================================
		enum Mode
		{
			/// <summary>
			/// Loading is set by loadStorageOrDownloadStart; only the callbacks and Abort set Wait
			/// again.
			/// </summary>
			Wait,
			Loading,		// ロード中
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static event System.Action		DownloadCompleteDelegate;
		
		//=====================================================================================
		//
		//=====================================================================================
		public static event System.Action		LoadCompleteDelegate;

		//=====================================================================================
		//
		//=====================================================================================
		public static event System.Action		ErrorDialogCloseDelegate;
		
		//=====================================================================================
		//
		//=====================================================================================
		public static event System.Action		ErrorDialogOpenDelegate;
		
		//=====================================================================================
		//
		//=====================================================================================
		static Mode	m_DownloadMode;
		/// <summary>
		/// Only a successful CallbackDownload or Abort sets the download mode back to Wait, so
		/// after a failed download IsDone stays false until Abort.
		/// </summary>
		static Mode	m_LoadMode;
	
		//=====================================================================================
		// このエラーが一度でも起きたら処理を中断するように。
		// 更にダウンロードエラーが一度でも起きたら中断し、
		// ロードエラーが起きたら一切このフラグを変えないように。
		//=====================================================================================
		static bool	m_DownloadSuccess	= true;
		/// <summary>
		/// Both flags start each run as true and turn false only for a queue that actually started,
		/// so a run with nothing to load counts as successful. CallbackLoad sets the load flag from
		/// the error code, while a failed download leaves the download flag false.
		/// </summary>
		static bool	m_LoadSuccess		= true;
		
		//=====================================================================================
		//
		//=====================================================================================
		static bool IsDone
		{
			get { return m_DownloadMode == Mode.Wait && m_LoadMode == Mode.Wait; }
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		static bool IsDownloadSuccess
		{
			get { return m_DownloadSuccess; }
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		static bool IsSuccess
		{
			// When downloads are not needed this reports success whatever the flags hold.
			get { return !ResourceLoader.NeedDownloadData || (m_LoadSuccess && m_DownloadSuccess); }
		}
		
		// リトライ処理用
		static		string							m_RetryScene;
		/// <summary>
		/// Scene and arguments kept for the retry dialog, which calls Load again with them.
		/// </summary>
		static		Dictionary<string, object>		m_RetryArgs;
		static		System.Action					m_RetryDelegate	= null;
		/// <summary>
		/// m_ErrorDelegate runs first on every download failure, before either dialog;
		/// m_RetryDelegate runs after a retried Load has queued its work again.
		/// </summary>
		static		System.Action					m_ErrorDelegate	= null;
		
		
		public static	System.Action					RetryDelegate
		{
			get { return m_RetryDelegate; }
			set { m_RetryDelegate = value; }
		}
		
		public static 	System.Action					ErrorDelegate
		{
			get { return m_ErrorDelegate; }
			set { m_ErrorDelegate = value; }
		}
				
		//=====================================================================================
		//
		//=====================================================================================
		public virtual WaitForLoadingCombined Load(string scene, Dictionary<string, object> args)
		{
			m_RetryScene = scene;
			m_RetryArgs = args;

			// Returns null when downloads are off or the scene has no tag entry, and nothing is
			// queued in that case.
			bool load = LoadStorageOrDownloadTag( scene );

			if (load)
				return loadStorageOrDownloadStart (CallbackDownload, CallbackLoad, indicator: false, retryScene: scene);
			else
				return null;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public virtual void Unload( string scene, Dictionary<string, object> args ) { UnloadTag( scene ); }
	
		//=====================================================================================
		//
		//=====================================================================================
		public virtual void OnPlayFromScene () {}
	
		//=====================================================================================
		//
		//=====================================================================================
		public static void Abort()
		{
			// Stops both queues. m_DownloadSuccess is not touched, so a failed download still
			// reads as failed until the next start resets it.
			SingletonBase<AssetBundleDownload>.Instance.Abort();
			SingletonBase<AssetBundleLoad>.Instance.Abort();
			
			m_LoadSuccess		= true;
			m_DownloadMode		= Mode.Wait;
			m_LoadMode			= Mode.Wait;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		protected override void OnSingletonAwake()
		{}
		
		//=====================================================================================
		//
		//=====================================================================================
		protected override void OnSingletonDestroy()
		{
			// Without a retry scene, a later download error shows the dialog that offers no retry.
			m_RetryScene	= null;

			m_RetryDelegate	= null;
			m_ErrorDelegate = null;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownload(DownloadData data)
		{
			// When AddDownload declines the item it is queued for loading only; otherwise the
			// OnLoadStorageOrDownload hook runs. Neither queue starts here;
			// loadStorageOrDownloadStart starts them.
			if (!SingletonBase<AssetBundleDownload>.Instance.AddDownload(data,true))
			{
				SingletonBase<AssetBundleLoad>.Instance.AddLoad(data);
				return;
			}
			
			SingletonBase<AssetBundleManager>.Instance.OnLoadStorageOrDownload(data);
		}
	
		//=====================================================================================
		//
		//=====================================================================================
		public virtual void OnLoadStorageOrDownload(DownloadData data)
		{}

		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadFile( string file )
		{
			if (!ResourceLoader.NeedDownloadData)	
				return;

			// Files not listed in ABD are ignored.
			DownloadData data = ABD.GetDataFullPath( file );
			
			if (data != null)
			{
				LoadStorageOrDownload( data );
			}
		}

		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadFile( string[] files )
		{
			if (files == null)
				return;
			
			for (int i=0; i<files.Length; i++)
				LoadStorageOrDownloadFile( files[i] );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadDirectory( string path )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			if (!ABD.DirectoryDictionary.ContainsKey(path))
				return;
			
			foreach( DownloadData data in ABD.DirectoryDictionary[path] )
				LoadStorageOrDownload( data );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadDirectory( string[] paths )
		{
			if (paths == null)
				return;
			
			for (int i=0; i<paths.Length; i++)
				LoadStorageOrDownloadDirectory( paths[i] );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadCategory( string category )
		{
			if (string.IsNullOrEmpty(category))
				return;
			if (!ResourceLoader.NeedDownloadData)
				return;
			if (!ABD.CategoryDictionary.ContainsKey(category))
				return;
			
			foreach( DownloadData data in ABD.CategoryDictionary[category] )
				LoadStorageOrDownload( data );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadCategory( string[] categories )
		{
			if (categories == null)
				return;
			
			for (int i=0; i<categories.Length; i++)
				LoadStorageOrDownloadCategory( categories[i] );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static bool LoadStorageOrDownloadTag( string tag )
		{
			if (!ResourceLoader.NeedDownloadData)
				return false; //----->>>>

			// Returns true whenever the tag is known, even when its list is empty, so Load still
			// starts the queues and returns a wait.
			if (!ABD.TagDictionary.ContainsKey (tag)) {
				return false; //----->>>>
			}
			foreach( DownloadData data in ABD.TagDictionary[tag] )
				LoadStorageOrDownload( data );

			return true; //----->>>>
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void LoadStorageOrDownloadCategoryTag( string category, string tag )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			if (!ABD.TagDictionary.ContainsKey(tag))
				return;
			
			foreach( DownloadData data in ABD.TagDictionary[tag] )
			{
				// string.Compare is culture-sensitive and case-sensitive, and only items whose
				// category compares equal are queued.
				if (string.Compare(data.category,category) != 0)
					continue;

				LoadStorageOrDownload( data );
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static WaitForLoadingCombined LoadStorageOrDownloadStart( System.Action<System.Exception> download = null, System.Action<AssetBundleDownloadException.ERRORCODE> load = null, bool indicator = false )
		{
			// The manager's own callbacks are combined ahead of the caller's, so the shared flags
			// and events are updated before the caller's handler runs; a null caller handler adds
			// nothing. No retry scene is passed, so errors from this path never offer a retry.
			return loadStorageOrDownloadStart (new System.Action<System.Exception>(CallbackDownload) + download, new System.Action<AssetBundleDownloadException.ERRORCODE>(CallbackLoad) + load, indicator);
		}

		//=====================================================================================
		//
		//=====================================================================================
		public static IEnumerator LoadStorageOrDownloadExec( System.Action<System.Exception> download = null, System.Action<AssetBundleDownloadException.ERRORCODE> load = null, bool indicator = false )
		{
			// Polls isDone once per frame.
			WaitForLoadingCombined loading = LoadStorageOrDownloadStart(download, load, indicator);
			while (!loading.isDone) yield return null;
		}

		//=====================================================================================
		//
		//=====================================================================================
		protected static WaitForLoadingCombined loadStorageOrDownloadStart( System.Action<System.Exception> download, System.Action<AssetBundleDownloadException.ERRORCODE> load, bool indicator, bool single = false, string retryScene = null )
		{
			// Every start overwrites the retry scene, so only runs started by Load offer a retry.
			m_RetryScene = retryScene;

			m_DownloadSuccess	= true;
			m_LoadSuccess		= true;
			
			// The download queue starts before the load queue, and both get the same indicator and
			// single values.
			WaitForAssetBundleLoading downloading = SingletonBase<AssetBundleDownload>.Instance.DownloadStart(download, indicator, single);
			
			// A queue that started is marked in progress and not yet successful until its callback
			// reports back.
			if (downloading)
			{
				m_DownloadSuccess	= false;
				m_DownloadMode		= Mode.Loading;
			}
			
			WaitForAssetBundleLoading loading = SingletonBase<AssetBundleLoad>.Instance.LoadStart(load, indicator, single);
			
			if (loading)
			{
				m_LoadSuccess	= false;
				m_LoadMode		= Mode.Loading;
			}
			return new WaitForLoadingCombined(downloading, loading);
		}

		//=====================================================================================
		//
		//=====================================================================================
		public static void Unload( DownloadData data ) { AssetBundleData.AddUnload( data ); }

		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadFile( string file )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			// Unknown files are skipped. Each item is only queued with AssetBundleData until
			// UnloadExec runs.
			DownloadData data = ABD.GetDataFullPath( file );
			
			if (data == null)
			{
				return;
			}
			
			Unload(data);
		}

		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadFile( string[] files )
		{
			if (files == null)
				return;
			
			for (int i=0; i<files.Length; i++)
				UnloadFile( files[i] );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadDirectory( string path )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			if (ABD.DirectoryDictionary.ContainsKey(path))
			{
				foreach( DownloadData data in ABD.DirectoryDictionary[path] )
					Unload( data );
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadDirectory( string[] paths )
		{
			if (paths == null)
				return;
			
			for (int i=0; i<paths.Length; i++)
				UnloadDirectory( paths[i] );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadCategory( string category )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			// There is no empty-string check here, unlike LoadStorageOrDownloadCategory; an
			// unknown category is skipped.
			if (ABD.CategoryDictionary.ContainsKey(category))
			{
				foreach( DownloadData data in ABD.CategoryDictionary[category] )
					Unload( data );
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadCategory( string[] categories )
		{
			if (categories == null)
				return;
			
			for (int i=0; i<categories.Length; i++)
				UnloadCategory( categories[i] );
		}

		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadTag( string tag )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			if (ABD.TagDictionary.ContainsKey(tag))
			{
				foreach( DownloadData data in ABD.TagDictionary[tag] )
					Unload( data );
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadCategoryTag( string category, string tag )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			if (ABD.TagDictionary.ContainsKey(tag))
			{
				foreach( DownloadData data in ABD.TagDictionary[tag] )
				{
					// Same culture-sensitive, case-sensitive match as
					// LoadStorageOrDownloadCategoryTag.
					if (string.Compare(data.category,category) != 0)
						continue;
					Unload( data );
				}
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void UnloadExec() { AssetBundleData.UnloadExec(true); }

		//=====================================================================================
		//
		//=====================================================================================
		public virtual void OnUnload( DownloadData data, bool immidiate = false ) {}

		//=====================================================================================
		//
		//=====================================================================================
		public static void ReleaseWebStream( string file )
		{
			if (!ResourceLoader.NeedDownloadData)
				return;
			
			ReleaseWebStream( ABD.GetDataFullPath(file) );
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public static void ReleaseWebStream( DownloadData data )
		{
			if (data != null)	// LoadStorageOrDownloadFile と同じく一覧に無いファイルは対象外
			data.ReleaseWebStream();
		}

		//=====================================================================================
		//
		//=====================================================================================
		protected static void CallbackDownload( System.Exception exception )
		{
			// A null exception means the download succeeded.
			if( exception == null ) 
			{
				m_DownloadSuccess	= true;
				m_DownloadMode		= Mode.Wait;
				
				// The download-complete event fires only if the load queue is already idle at this
				// moment.
				if (IsDone && (DownloadCompleteDelegate != null))
					DownloadCompleteDelegate();
			}
			else 
			{
				// AssetBundleWaitMain subscribes its Error here, which freezes its progress bar.
				if (m_ErrorDelegate != null)
					m_ErrorDelegate();

				// リトライシーンが設定済み
				if (!string.IsNullOrEmpty( m_RetryScene ))
				{
					// リトライフラグを立てる
					AssetBundleDownloadException ae = exception as AssetBundleDownloadException;
					// Only an AssetBundleDownloadException carries the retry flag; other exception
					// types are shown without it.
					if (ae != null)
					{ 
						ae.retry = true;
					}
					
					NetworkExceptionDialog.Request(
						NetworkExceptionDialog.CALLER_ID.ABMGR_DL,
						exception,
						()=> {
							// Closing the dialog aborts both queues, runs Load again with the
							// stored scene and arguments, and passes the new wait to SceneManager
							// (that wait may be null); the retry delegate then lets listeners
							// rebase their progress.
							SingletonBase<AssetBundleDownload>.Instance.Abort();
							SingletonBase<AssetBundleLoad>.Instance.Abort();
							SceneManager.NotifyRetryAssetBundle ( SingletonBase<AssetBundleManager>.Instance.Load(m_RetryScene, m_RetryArgs) );
							if ( m_RetryDelegate != null )
								m_RetryDelegate();
						}
					);
				}
				else
				{
					// リトライ不可なタイミング
					if (ErrorDialogOpenDelegate != null)
						ErrorDialogOpenDelegate();

					// The close handler is read from the event at this point, so handlers added
					// after the dialog opens are not called.
					NetworkExceptionDialog.Request(
						NetworkExceptionDialog.CALLER_ID.ABMGR_DL,
						exception,
						ErrorDialogCloseDelegate
					);
				}
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		protected static void CallbackLoad( AssetBundleDownloadException.ERRORCODE errorCode )
		{
			// The load side always goes back to Wait, even on failure, unlike the download side.
			m_LoadSuccess	= (errorCode == AssetBundleDownloadException.ERRORCODE.SUCCESS);
			m_LoadMode		= Mode.Wait;
			
			if (!m_LoadSuccess)
			{
				if (ErrorDialogOpenDelegate != null)
					ErrorDialogOpenDelegate();
				
				// Load errors never offer a retry; the dialog is built from the error code alone.
				NetworkExceptionDialog.Request(
					NetworkExceptionDialog.CALLER_ID.ABMGR_DL,
					new AssetBundleDownloadException("Load Error", errorCode),
					ErrorDialogCloseDelegate
				);
			}
			else 
			{
				// While the download side is still Loading, including after a failed download, no
				// load-complete event fires.
				if (IsDone && (LoadCompleteDelegate != null))
					LoadCompleteDelegate();
			}
		}

	}
}

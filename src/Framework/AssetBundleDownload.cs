/*
 * Queues asset bundle entries for download and drives up to four download routine components
 * attached to the same game object. Callers first add entries through the AddDownload family,
 * which resolves packs and dependencies, updates reference counts and callbacks, and appends to
 * the shared m_List. DownloadStart then hands each entry not yet dispatched to a routine and
 * starts the routines. Update polls the routines each frame. Once none is still active, or any
 * reports an exception, it calls EndProcess and fires the stored callback once. While a run is
 * active, background downloading of this category is suspended, and EndProcess resumes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Framework
{
    public class AssetBundleDownload : AssetBundleLoadBase<AssetBundleDownload>
    {

        private const string LOG_LABEL = "AssetBundleDownload";

        /// <summary>
        /// Number of parallel routines; entries are spread across them in round-robin order unless
        /// single mode is requested.
        /// </summary>
        private const int DOWNLOAD_ROUTINE_NUM = 4;
        /// <summary>
        /// Slots are created lazily by DownloadStart, so any may stay null, and every loop over the
        /// array skips null slots.
        /// </summary>
        private AssetBundleDownloadRoutine[] m_Routine = new AssetBundleDownloadRoutine[DOWNLOAD_ROUTINE_NUM];

        /// <summary>
        /// Set by DownloadStart and cleared by EndProcess; Update does nothing while it is false.
        /// </summary>
        private bool m_Downloading = false;

		/// <summary>
		/// First routine exception seen by Update, passed to the callback; null there means the run
		/// ended without one.
		/// </summary>
		private Exception m_Exception = null;

		/// <summary>
		/// Multicast callback invoked once when the run ends and then set to null; Abort drops it
		/// without invoking it.
		/// </summary>
		private Action<Exception> m_DownloadDelegate = null;

        private void Update()
        {
            // Completion is not checked until AssetBundleData reports IsComplete, so a run can
            // stay open for extra frames.
            if (!AssetBundleData.Instance.IsComplete)
            {
                return;
            }

			if (!m_Downloading) {
				return;
			}

            // Despite its name, this ends up true when at least one routine still reports
            // IsDownload; false means nothing is left running.
            bool IsComplete = false;

            for( int i = 0; i < m_Routine.Length; i++ )
            {
                if( m_Routine[i] == null )
                {
                    continue;
                }

				// An exception in any routine ends the run at once, even if other routines are
				// busy; clearing the flag overrides a true set by an earlier routine.
				if( m_Routine[i].Exception != null ) {
					m_Exception = m_Routine[i].Exception;
					IsComplete = false;
					break;
				}

                if( !m_Routine[i].IsDownload )
                {
                    continue;
                }

                IsComplete = true;
            }

            if( !IsComplete )
            {
				// Loading handlers are marked as errors only when an exception was captured; a
				// normal finish leaves them untouched.
				if (m_Exception != null) {
					m_currentLoadingHandlers.ForEach (e => {
						e.error = true;
					});
				}
                // EndProcess runs before the callback, so the callback sees the run already torn
                // down.
                EndProcess();

				if (m_DownloadDelegate != null) {
					m_DownloadDelegate(m_Exception);
					m_DownloadDelegate = null;
				}
            }
        }

        public WaitForAssetBundleLoading DownloadStart(Action<Exception> dlgt)
        {
			return DownloadStart(dlgt, false);
        }

		public WaitForAssetBundleLoading DownloadStart(Action<Exception> dlgt, bool indicator)
        {
			return DownloadStart(dlgt, indicator, false);
        }

        public WaitForAssetBundleLoading DownloadStart(Action<Exception> dlgt, bool indicator, bool single)
        {
			return DownloadStart (dlgt, indicator, single, false);
        }

		public WaitForAssetBundleLoading DownloadStart(Action<Exception> dlgt, bool indicator, bool single, bool enableRetry)
        {
			// When CheckPreviousHandler returns a handler, no new run starts: a finished handler
			// calls the callback at once with null, otherwise the callback is attached to the
			// pending run.
			WaitForAssetBundleLoading handler = CheckPreviousHandler ();
			if (handler != null) {
				if (dlgt != null && handler.isDone) {
					dlgt (null);
				} else if (dlgt != null) {
					// Removing before adding keeps a delegate that is passed repeatedly from being
					// subscribed more than once.
					m_DownloadDelegate -= dlgt;
					m_DownloadDelegate += dlgt;
				}
				return handler;
			}

            // Paired with the Resume in EndProcess, so every run that starts here must end through
            // EndProcess.
            AssetBundleBackgroundDL.Suspend( AssetBundleBackgroundDL.eCategory.AssetBundleDownload );

            m_Downloading = true;
			m_Exception = null;

            // m_Indicator keeps ShowIndicator(true) from being called twice and tells EndProcess
            // to hide it.
            if( indicator && !m_Indicator )
            {
                m_Indicator = true;
                SystemFunction.ShowIndicator( true );
            }

            // Only entries added since the last dispatch are handed out, because m_ProcessingIndex
            // keeps its position across calls.
            while( m_ProcessingIndex < m_List.Count )
            {
                DownloadData data = m_List[m_ProcessingIndex++];

                if (single)
                {
                    if (m_Routine[0] == null)
                    {
                        m_Routine[0] = gameObject.AddComponent<AssetBundleDownloadRoutine>();
                    }

                    m_Routine[0].AddDownload(data);
                }
                else
                {
                    // Wrapping before use keeps the index in range across calls: with the index at
                    // 0 and six new entries, they go to routines 0, 1, 2, 3, 0, 1, and the index
                    // is left at 6, which wraps to 2 for the next entry.
                    m_RoutineIndex %= m_Routine.Length;

                    if (m_Routine[m_RoutineIndex] == null)
                    {
                        m_Routine[m_RoutineIndex] = gameObject.AddComponent<AssetBundleDownloadRoutine>();
                    }

                    m_Routine[m_RoutineIndex].AddDownload(data);
                    m_RoutineIndex++;
                }
            }

            for( int i = 0; i < m_Routine.Length; i++ )
            {
                if( m_Routine[i] == null )
                {
                    continue;
                }

                // Every allocated routine is started, including ones that got no new entries in
                // this call.
                m_Routine[i].DownloadStart( enableRetry );
            }

			if (dlgt != null) {
				m_DownloadDelegate -= dlgt;
				m_DownloadDelegate += dlgt;
			}

			return CreateLoadHandler ();
        }

        /// <summary>
        /// Ends the run without invoking the callback and forgets both the callback and any
        /// captured exception.
        /// </summary>
        public void Abort()
        {
            EndProcess();

			m_DownloadDelegate = null;
			m_Exception = null;
        }

        protected override void EndProcess()
        {
			base.EndProcess ();

            AssetBundleBackgroundDL.Resume( AssetBundleBackgroundDL.eCategory.AssetBundleDownload );

            m_Downloading = false;

            if ( m_Indicator )
            {
                SystemFunction.ShowIndicator( false );
                m_Indicator = false;
            }

            for( int i = 0; i < m_Routine.Length; i++ )
            {
                if( m_Routine[i] == null )
                {
                    continue;
                }

                m_Routine[i].Clear();
            }
        }

        /// <summary>
        /// True whenever anything has been queued, even if it has already been dispatched or
        /// finished.
        /// </summary>
        public bool IsDownloadData
        {
            get { return ( m_List.Count > 0 ); }
        }

        public bool IsDownload
        {
            get { return ( m_Downloading); }
        }

		public int TotalCount
		{
			get { return ( m_List.Count );		}
		}

		/// <summary>
		/// Pending count is subtracted from the total: with 10 queued and routines reporting Rest 3
		/// and 2, the result is 5.
		/// </summary>
		public int GetCurrentCount()
		{
			if (!IsDownloadData) {
				return 0;
			}

			int count = 0;
			for( int i = 0; i < m_Routine.Length; i++ )
			{
				if( m_Routine[i] == null )
				{
					continue;
				}

				count += m_Routine[i].Rest;
			}

			return m_List.Count - count;
		}

		/// <summary>
		/// Raw sum of each routine's Progress, not divided by the routine count or the total.
		/// </summary>
		public float GetProgress()
		{
			if( !IsDownloadData ) {
				return 0.0f;
			}

			float progress = 0.0f;

			for( int i = 0; i < m_Routine.Length; i++ )
			{
				if( m_Routine[i] == null )
				{
					continue;
				}

				progress += m_Routine[i].Progress;
			}

			return progress;
		}

		public bool AddDownload(DownloadData data)
		{
			return AddDownload(data, false);
		}

		public bool AddDownload(DownloadData data, bool immediate)
		{
			return AddDownload (data, immediate, null);
		}

		public bool AddDownload(DownloadData data, bool immediate, Action<DownloadData> dlgt)
		{
			return AddDownload (data, immediate, dlgt, false);
		}

		/// <summary>
		/// Returns true only when the entry needs download or is already downloading; a false
		/// result means nothing was queued.
		/// </summary>
		private bool AddDownload(DownloadData data, bool immediate, Action<DownloadData> dlgt, bool dependency)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return false;
			}

			if (data == null) {
				return false;
			}

			// A packed entry is replaced by its pack; the public overload resets the dependency
			// flag to false for it.
			if (data.pack != null) {
				return AddDownload (data.pack, immediate, dlgt);
			}

			if (data.Dependencies != null) {
				foreach (string d in data.Dependencies) {
					if (!string.IsNullOrEmpty (d)) {
						if (ABD.DataDictionary.ContainsKey (d)) {
							DownloadData _data = ABD.DataDictionary [d];
							if (_data != null) {
								// The flag only ever turns on: once the parent needs download or
								// is downloading, every later dependency and every recursive call
								// sees true.
								dependency = data.NeedDownload || data.Downloading || dependency;

								// An existing dependency of a parent being fetched is not
								// downloaded again; with immediate it is queued on AssetBundleLoad
								// instead.
								if (dependency && _data.Exists)
								{
									if (immediate) {
										SingletonBase<AssetBundleLoad>.Instance.AddLoad (_data);
									}
								}
								else
								{
									// Otherwise the dependency, or its pack, is walked
									// recursively, so a chain of dependencies is queued before the
									// parent.
									AddDownload (_data.pack != null ? _data.pack : _data, immediate, dlgt, dependency);
								}
							}
						}
					}
				}
			}

			if (data.NeedDownload) {
				data.immediate = immediate;

				if (immediate) {
					data.refcount++;
				}
				data.dlgt += dlgt;

				// Repeated requests refresh flags, references and callbacks, but the entry is
				// appended only once.
				if (!m_List.Contains (data)) {
					m_List.Add (data);
				}

				return true;
			} else if (data.Downloading) {
				data.immediate = immediate;
				if (immediate) {
					data.refcount++;
				}
				data.dlgt += dlgt;
				return true;
			} else {
				// An entry needing no download still gains a reference when requested immediately
				// as a dependency, yet false is returned.
				if(immediate && dependency) {
					data.refcount++;
				}
			}

			return false;
		}

        public void AddDownload(DownloadData[] data)
        {
			AddDownload (data, false);
        }

		public void AddDownload(DownloadData[] data, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if (data == null) {
				return;
			}

			for( int i = 0; i < data.Length; i++ )
			{
				AddDownload( data[i], immediate );
			}
		}

		public void AddDownload(List<DownloadData> data)
		{
			AddDownload (data, false);
		}

		public void AddDownload(List<DownloadData> data, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if (data == null)
			{
				return;
			}

			for( int i = 0; i < data.Count; i++ )
			{
				AddDownload( data[i], immediate );
			}
		}

		public bool AddDownload(string file)
		{
			return AddDownload (file, false);
		}

		public bool AddDownload(string file, bool immediate)
		{
			return AddDownload (file, immediate, null);
		}

		public bool AddDownload(string file, bool immediate, Action<DownloadData> dlgt)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return false;
			}

			// A path that GetDataFullPath cannot resolve yields false.
			DownloadData data = ABD.GetDataFullPath( file );
			if (data != null) {
				return AddDownload( data, immediate, dlgt );
			}

			return false;
		}

		public void AddDownload(string[] files)
		{
			AddDownload (files, false);
		}

		public void AddDownload(string[] files, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if (files == null) {
				return;
			}

			for (int i = 0; i < files.Length; i++) {
				AddDownload (files [i], immediate);
			}
		}

        public void AddDownloadDirectory(string path)
        {
			AddDownloadDirectory (path, false);
        }

		public void AddDownloadDirectory(string path, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			// Unknown directory keys are ignored, as are unknown categories and tags below.
			if( ABD.DirectoryDictionary.ContainsKey( path ) )
			{
				AddDownload( ABD.DirectoryDictionary[path], immediate );
			}
		}

        public void AddDownloadDirectory(string[] paths)
        {
			AddDownloadDirectory (paths, false);
        }

		public void AddDownloadDirectory(string[] paths, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if (paths == null) {
				return;
			}

			for (int i = 0; i < paths.Length; i++) {
				AddDownloadDirectory (paths [i], immediate);
			}
		}

        public void AddDownloadCategory(string category)
        {
			AddDownloadCategory (category, false);
        }
            
		public void AddDownloadCategory(string category, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if( ABD.CategoryDictionary.ContainsKey( category ) )
			{
				AddDownload( ABD.CategoryDictionary[category], immediate );
			}
		}

        public void AddDownloadCategory(string[] categories)
        {
			AddDownloadCategory (categories, false);
        }

		public void AddDownloadCategory(string[] categories, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if (categories == null) {
				return;
			}

			for (int i = 0; i < categories.Length; i++) {
				AddDownloadCategory (categories [i], immediate);
			}
		}

        public void AddDownloadTag(string tag)
        {
			AddDownloadTag (tag, false);
        }

		public void AddDownloadTag(string tag, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			if( ABD.TagDictionary.ContainsKey( tag ) )
			{
				AddDownload( ABD.TagDictionary [tag], immediate );
			}
		}

		public void AddDownloadCategoryTag(string category, string tag)
		{
			AddDownloadCategoryTag (category, tag, false);
		}

		public void AddDownloadCategoryTag(string category, string tag, bool immediate)
		{
			if (!ResourceLoader.NeedDownloadData) {
				return;
			}

			// Here the tag is indexed without a ContainsKey check, so an unknown tag throws
			// KeyNotFoundException; only entries whose category compares equal are queued.
			AddDownload( ABD.TagDictionary[tag].FindAll( t => {
				return (string.Compare( t.category, category) == 0);
			}), immediate );
		}

    }
}

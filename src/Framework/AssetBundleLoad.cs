/*
 * Queues asset bundle entries for loading and runs them on up to four load routine components
 * attached to the same game object. AddLoad filters and reference-counts entries, walking
 * dependencies first, and appends those not yet loaded to the shared m_List. LoadStart then hands
 * entries not yet dispatched to routines and starts them. Update watches the routines each frame,
 * and when none is still loading or any reports an error, it marks the handlers, calls EndProcess
 * and fires the stored callback once with the error code.
 */
using UnityEngine;
using System;

namespace Framework
{
	public class AssetBundleLoad : AssetBundleLoadBase<AssetBundleLoad>
	{

		private const string LOG_LABEL = "AssetBundleLoad";

		/// <summary>
		/// Entries are spread round-robin across this many routines unless single mode is
		/// requested; slots are created lazily and may stay null.
		/// </summary>
		private const int LOAD_ROUTINE_NUM = 4;
		private AssetBundleLoadRoutine[] m_Routine = new AssetBundleLoadRoutine[LOAD_ROUTINE_NUM];


		private bool m_Loading = false;

		/// <summary>
		/// Reset to SUCCESS at each start and by Abort; any other value means a routine reported an
		/// error.
		/// </summary>
		private AssetBundleDownloadException.ERRORCODE m_Error = AssetBundleDownloadException.ERRORCODE.SUCCESS;

		private Action<AssetBundleDownloadException.ERRORCODE> m_LoadDelegate = null;

		private void Update()
		{
			// Unlike the download side, no AssetBundleData readiness check gates this.
			if (!m_Loading) {
				return;
			}

			// Ends up true only if some routine still reports IsLoad; an error in any routine
			// forces it back to false and stops the scan.
			bool IsSuccess = false;

			for (int i = 0; i < m_Routine.Length; i++) {
				if (m_Routine [i] == null) {
					continue;
				}

				if (m_Routine [i].IsError) {
					m_Error = m_Routine[i].errorCode;
					IsSuccess = false;
					break;
				}

				if (!m_Routine [i].IsLoad) {
					continue;
				}

				IsSuccess = true;
			}

			if (!IsSuccess) {
				// Each handler is flagged by whether the final code differs from SUCCESS.
				m_currentLoadingHandlers.ForEach (e => {
					e.error = (m_Error != AssetBundleDownloadException.ERRORCODE.SUCCESS);
				});
				EndProcess ();

				if (m_LoadDelegate != null) {
					m_LoadDelegate (m_Error);
					m_LoadDelegate = null;
				}
			}
		}

		public void Abort()
		{
			EndProcess();

			m_LoadDelegate = null;
			m_Error = AssetBundleDownloadException.ERRORCODE.SUCCESS;
		}

		protected override void EndProcess ()
		{
			base.EndProcess ();

			m_Loading = false;

			if( m_Indicator )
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

		public WaitForAssetBundleLoading LoadStart()
		{
			return LoadStart (null);
		}

		public WaitForAssetBundleLoading LoadStart(bool indicator)
		{
			return LoadStart (null, indicator);
		}

		public WaitForAssetBundleLoading LoadStart(Action<AssetBundleDownloadException.ERRORCODE> dlgt)
		{
			return LoadStart (dlgt, false);
		}

		public WaitForAssetBundleLoading LoadStart(Action<AssetBundleDownloadException.ERRORCODE> dlgt, bool indicator)
		{
			return LoadStart (dlgt, indicator, false);
		}

		public WaitForAssetBundleLoading LoadStart(Action<AssetBundleDownloadException.ERRORCODE> dlgt, bool indicator, bool single)
		{
			WaitForAssetBundleLoading handler = CheckPreviousHandler ();
			if (handler != null) {
				// A finished previous handler reports SUCCESS to the callback immediately; a
				// pending one just gains the callback, subscribed once.
				if (dlgt != null && handler.isDone) {
					dlgt (AssetBundleDownloadException.ERRORCODE.SUCCESS);
				} else if (dlgt != null) {
					m_LoadDelegate -= dlgt;
					m_LoadDelegate += dlgt;
				}
				return handler;
			}

			m_Loading = true;
			m_Error = AssetBundleDownloadException.ERRORCODE.SUCCESS;

			if( indicator && !m_Indicator )
			{
				m_Indicator = true;
				SystemFunction.ShowIndicator( true );
			}

			// Same dispatch as downloading: with the routine index at 1 and three new entries,
			// they go to routines 1, 2 and 3.
			while( m_ProcessingIndex < m_List.Count )
			{
				DownloadData data = m_List[m_ProcessingIndex++];


				if (single)
				{
					if (m_Routine[0] == null)
					{
						m_Routine[0] = gameObject.AddComponent<AssetBundleLoadRoutine>();
					}

					m_Routine[0].AddLoad(data);
				}
				else
				{
					m_RoutineIndex %= m_Routine.Length;

					if (m_Routine[m_RoutineIndex] == null)
					{
						m_Routine[m_RoutineIndex] = gameObject.AddComponent<AssetBundleLoadRoutine>();
					}

					m_Routine[m_RoutineIndex].AddLoad(data);
					m_RoutineIndex++;
				}

			}
				
			for (int i = 0; i < m_Routine.Length; i++) {
				if (m_Routine[i] == null) {
					continue;
				}

				m_Routine[i].LoadStart();
			}

			if (dlgt != null) {
				m_LoadDelegate -= dlgt;
				m_LoadDelegate += dlgt;
			}

			return CreateLoadHandler ();
		}

		public bool IsLoadData
		{
			get { return ( m_List.Count > 0 );	}
		}

		public bool IsLoad
		{
			get { return ( m_Loading );			}
		}

		public bool IsError
		{
			get { return (m_Error != AssetBundleDownloadException.ERRORCODE.SUCCESS);	}
		}

		public int TotalCount
		{
			get { return ( m_List.Count );		}
		}

		/// <summary>
		/// Queued total minus each routine's Rest; with 8 queued and Rest 1 and 2, the result is 5.
		/// </summary>
		public int GetCurrentCount()
		{
			if (!IsLoadData) {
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

		public float GetProgress()
		{
			if( !IsLoadData ) {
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

		public bool AddLoad(DownloadData data)
		{
			return AddLoad( data, null );
		}

		/// <summary>
		/// Returns false without queueing for null data, entries flagged immediate, and the
		/// extensions "acf" and "acb".
		/// </summary>
		public virtual bool AddLoad(DownloadData data, Action<DownloadData> dlgt)
		{
			if (data == null) {
				return false;
			}

			if (data.immediate) {
				return false;
			}

			if( string.Compare( data.ext, "acf" ) == 0 || string.Compare( data.ext, "acb" ) == 0 ) {
				return false;
			}

			if( data.pack != null ) {
				return AddLoad( data.pack, dlgt );
			}

			string[] Dependencies = data.Dependencies;
			// Each dependency is added recursively first, so it takes its own reference and lands
			// in m_List ahead of the entry; keys missing from the dictionary are skipped.
			if ( Dependencies != null && Dependencies.Length > 0 ) {
				foreach (string d in Dependencies) {
					if (!ABD.DataDictionary.ContainsKey (d)) {
						continue;
					}

					DownloadData _data = ABD.DataDictionary [d];
					if (_data != null) {
						AddLoad (_data, dlgt);
					}
				}
			}

			// Every accepted entry gains one reference, but only entries that are neither loaded
			// nor mainAsset get the callback and a place in m_List, appended once.
			if( data.isAssetLoaded ) {
				data.refcount++;
			} else if( data.mainAsset ) {
				data.refcount++;
			} else {
				data.refcount++;
				data.dlgt += dlgt;
				if( !m_List.Contains( data ) ) {
					m_List.Add( data );
				}
			}

			return true;
		}
	}
}

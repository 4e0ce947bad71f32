/*
 * Base for singleton loaders that process a DownloadData list up to m_ProcessingIndex and hand out
 * WaitForAssetBundleLoading handles. EndProcess marks those handles done and drops the processed
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework
{
	public abstract class AssetBundleLoadBase<Type> : SingletonBase<Type>
		where Type : MonoBehaviour
	{
		protected List<DownloadData> m_List = new List<DownloadData>();
		protected int m_ProcessingIndex = 0;
		protected int m_RoutineIndex = 0;
		protected bool m_Indicator = false;

		protected List<WaitForAssetBundleLoading> m_currentLoadingHandlers = new List<WaitForAssetBundleLoading>();

		/// <summary>
		/// Returns null while unprocessed entries remain, telling the caller to proceed. Otherwise
		/// it returns the newest pending handle, or a handle that is already done.
		/// </summary>
		protected WaitForAssetBundleLoading CheckPreviousHandler()
		{
			if (m_List.Count == 0 ||
				m_ProcessingIndex >= m_List.Count) {
				// there is no loading or all processed? return active wait handler.
				if (m_ProcessingIndex >= m_List.Count && m_currentLoadingHandlers.Count > 0) {
					return m_currentLoadingHandlers [m_currentLoadingHandlers.Count - 1];
				}

				return new WaitForAssetBundleLoading{done = true};
			}

			// still downloading. do processing...
			return null;
		}

		protected WaitForAssetBundleLoading CreateLoadHandler()
		{
			var handler = new WaitForAssetBundleLoading ();
			m_currentLoadingHandlers.Add (handler);

			return handler;
		}

		protected virtual void EndProcess ()
		{
			m_currentLoadingHandlers.ForEach (e => {
				e.done = true;
			});
			m_currentLoadingHandlers.Clear ();

			if( m_ProcessingIndex > 0 ) {
				// Only processed entries are removed; later ones stay queued.
				m_List.RemoveRange( 0, m_ProcessingIndex );
			}
			m_ProcessingIndex = 0;
			m_RoutineIndex = 0;
		}
	}

}

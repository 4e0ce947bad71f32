/*
 * Loads a queue of DownloadData items one at a time, either as asset bundles read from a storage
 * path or through a WWW request, and records the error code when one fails. Update calls the
 * Procedure, whose current step goes from Init (start the Load coroutine for the head item) to
 * Wait while that coroutine runs, then to Success or Error, and finally to Finish, which clears
 * the step. The coroutine and the steps share m_WWW, m_List and m_Error, and a null step tells the
 * coroutine that the run was stopped. Callers queue items with AddLoad, call LoadStart, then poll
 * IsLoad, Progress and IsError.
 */
namespace Framework
{
	using UnityEngine;
	using System.Collections.Generic;

	//=====================================================================================
	//
	//=====================================================================================
	public class AssetBundleLoadRoutine : MonoBehaviour
	{
		const string LOG_LABEL = "AssetBundleLoadRoutine";
		
		UnityEngine.WWW							m_WWW;
		/// <summary>
		/// Error code of the current run; LoadStart and Clear reset it to SUCCESS, and IsError
		/// compares against that value.
		/// </summary>
		AssetBundleDownloadException.ERRORCODE	m_Error = AssetBundleDownloadException.ERRORCODE.SUCCESS;
		/// <summary>
		/// Queue in load order. The head is the item being loaded, and only Success removes it, so
		/// after an error the failed item and every item after it stay queued and Rest still counts
		/// them.
		/// </summary>
		List<DownloadData>						m_List  = new List<DownloadData>();
		Procedure								m_Proc  = new Procedure();
	
		//=====================================================================================
		// MonoBehaviour
		//=====================================================================================
		private void Update() { m_Proc.Execute(); }
		/// <summary>
		/// Clear releases any request and empties the queue when the component goes away.
		/// </summary>
		private void OnDestroy() { Clear(); }
		
		//=====================================================================================
		//
		//=====================================================================================
		void Init()
		{
			// An empty queue goes straight to Finish, which clears the step so IsLoad turns false.
			if (m_List.Count == 0)
			{
				m_Proc.FuncExec = this.Finish;
			}
			else
			{
				// Only the head item is started; Success comes back to Init for the next one.
				StartCoroutine(Load(m_List[0]));
				// Wait does nothing, so the run only moves on when the Load coroutine schedules
				// Success or Error.
				m_Proc.Func = this.Wait;
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		void Wait()
		{}

		//=====================================================================================
		//
		//=====================================================================================
		void Success()
		{
			// The finished item is always at index 0, because Init only ever starts m_List[0].
			m_List.RemoveAt(0);
			
			if (m_List.Count <= 0)
			{
				m_Proc.FuncExec = this.Finish;
			}
			else
			{
				m_Proc.FuncExec = this.Init;
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		void Error()
		{
			// Keeps a specific code (READ or LOAD) that Load stored before scheduling Error; only
			// an Error with no code becomes UNKNOWN.
			if (m_Error == AssetBundleDownloadException.ERRORCODE.SUCCESS)
				m_Error = AssetBundleDownloadException.ERRORCODE.UNKNOWN;
			
			// The whole run stops here, and the remaining items are not tried until LoadStart is
			// called again.
			m_Proc.FuncExec = this.Finish;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		void Finish()
		{
			Dispose();
			// A null step is what IsLoad reports as idle, and what the Load coroutine checks after
			// each wait before it uses its result.
			m_Proc.Func = null;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		void Dispose()
		{
			// release
			if (m_WWW != null)
			{
				m_WWW.Dispose();
				m_WWW = null;
			}
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public int Rest { get { return m_List.Count; } }
		/// <summary>
		/// Only WWW loads set m_WWW, so asset bundles read with LoadFromFileAsync report 0 for
		/// their whole load.
		/// </summary>
		public float Progress { get
		{
			if (m_WWW == null)
				return 0.0f;
			
			return m_WWW.progress;
		}}
		public bool IsLoadData { get { return m_List.Count > 0; } }
		public bool IsLoad { get { return m_Proc.Func != null; } }
		public bool IsError { get { return m_Error != AssetBundleDownloadException.ERRORCODE.SUCCESS; } }
		public AssetBundleDownloadException.ERRORCODE errorCode { get { return m_Error; } }
		
		//=====================================================================================
		//
		//=====================================================================================
		public void Clear()
		{
			Dispose();
			m_Error = AssetBundleDownloadException.ERRORCODE.SUCCESS;
			m_List.Clear();
			// With the step cleared, a Load coroutine that is still running drops its result at
			// its next check and schedules neither Success nor Error.
			m_Proc.Func = null;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		public void LoadStart()
		{
			if (m_List.Count <= 0)
				return;
			
			// Runs a pending completion step directly, so a run that has already ended reaches a
			// null step here instead of blocking the restart.
			while ((m_Proc.Func == this.Finish) || (m_Proc.Func == this.Success) || (m_Proc.Func == this.Error))
				m_Proc.Func();
			
			// A run still in progress is left alone; items added meanwhile are picked up when
			// Success reaches them.
			if (m_Proc.Func != null)
				return;
			
			m_Proc.Func = Init;
			m_Error = AssetBundleDownloadException.ERRORCODE.SUCCESS;
		}

		//=====================================================================================
		//
		//=====================================================================================
		public void AddLoad( DownloadData data )
		{
			if (data == null)
				return;
			
			m_List.Add(data);
		}

		//=====================================================================================
		//
		//=====================================================================================
		private System.Collections.IEnumerator Load( DownloadData data )
		{
			// Releases the previous item's request before a new one replaces m_WWW.
			Dispose();
			
			if (data.isAsset)
			{
				string FilePath = data.storagePath;

				AssetBundleCreateRequest resultAssetbundle = AssetBundle.LoadFromFileAsync( FilePath );
				yield return new WaitWhile(()=> !resultAssetbundle.isDone);
				
				// A null step means Clear or Finish ran during the wait, so the bundle is unloaded
				// again and no step is scheduled.
				if (m_Proc.Func == null)
				{
					if (resultAssetbundle.assetBundle != null)
						resultAssetbundle.assetBundle.Unload(false);
					yield break;
				}
				
				if (data.SetAssetFromFile(resultAssetbundle))
				{
					m_Proc.FuncExec = this.Success;
				}
				else
				{
					m_Error = AssetBundleDownloadException.ERRORCODE.READ;
					m_Proc.FuncExec = this.Error;
				}
				
				yield break;
			}

			string filePath = data.storageWWWPath;
			m_WWW = new WWW(filePath);

			data.state = DownloadData.STATE.LOADING;	

			yield return m_WWW;

			// The result is used only when the request still exists, reported no error, and the
			// run was not stopped while it waited.
			if ((m_WWW != null) && (m_WWW.error == null) && (m_Proc.Func != null))
			{
				if (data.isRawData)
				{
					data.bytes = m_WWW.bytes;
					data.state = DownloadData.STATE.LOADED;
					m_Proc.FuncExec = this.Success;
				}
				else
				{
					if (data.isEncrypted)
					{
						// Encrypted data is decoded in a nested coroutine, so the run can be
						// stopped before it ends; in that case the item goes back to EXISTS and no
						// step is scheduled.
						yield return StartCoroutine( data.SetEncryptedAssetFromWWW(m_WWW) );
						
						if (m_Proc.Func == null)
						{
							data.state = DownloadData.STATE.EXISTS;
						}
						else
						{
							if (data.isAssetLoaded)
							{
								Dispose();
								
								m_Proc.FuncExec = this.Success;
							}
							else
							{
								Dispose();
								m_Error = AssetBundleDownloadException.ERRORCODE.READ;
								m_Proc.FuncExec = this.Error;
							}
						}
					}
					else
					{
						if (!data.SetAssetFromWWW(m_WWW))
						{
							Dispose();
							m_Error = AssetBundleDownloadException.ERRORCODE.READ;
							m_Proc.FuncExec = this.Error;
						}
						else
						{
							Dispose();
							m_Proc.FuncExec = this.Success;
						}
					}
				}
				
				// The item's callback runs once, whatever the branches above decided, and is then
				// cleared so a later load does not call it again.
				if (data.dlgt != null)
				{
					data.dlgt(data);
					data.dlgt = null;
				}
			}
			else if (m_WWW != null)
			{
				// Reached when the request still exists but failed or the run was stopped; the
				// item is marked LOAD_ERROR and the run ends through Error with the LOAD code.
				data.state = DownloadData.STATE.LOAD_ERROR;
				m_Error	   = AssetBundleDownloadException.ERRORCODE.LOAD;
				Dispose();
				m_Proc.FuncExec = this.Error;
			}
			else
			{
				// m_WWW is null here only when Clear or Finish disposed it during the wait, so the
				// item returns to EXISTS and nothing is scheduled.
				data.state = DownloadData.STATE.EXISTS;
			}
		}
	}
}

/*
 * Runs the download sequence as a chain of steps on m_Proc, where each step hands off to the next
 * by assigning m_Proc.Func while Update keeps calling Execute. InitDownloadText restarts the
 * AssetBundleData sequence, its success callback leads to CheckContentsStatus, then
 * InitDownloadContents queues a tag and any extra requests and starts AssetBundleDownload, ending
 * in DownloadComplete. The empty WaitDownloadText, WaitDownloadContents and DownloadError steps
 * hold the chain while a callback or dialog is pending. Errors either open a
 * NetworkExceptionDialog, whose close callback re-enters a step, or retry on a timer on the "logo"
 * scene. Callers poll isBegunFirstLoad and isDone, and other components listen to the static
 * OnDownloadBegin and OnDownloadComplete events.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Framework
{
	/// <summary>
	/// ダウンロードメインコンポーネント.
	/// </summary>
	public class DownloadMain : MonoBehaviour
	{
		/// <summary> エラー発生時に再試行するまでの秒数 </summary>
		private const float RETRY_TIMER = 5f;

		// ローカル変数 =================================================================================

		/// <summary> ダウンロード完了したか </summary>
		bool m_Done = false;

		/// <summary> ダウンロード待機一回目開始したか </summary>
		bool m_BegunFirstLoad = false;

		/// <summary> 再生処理 </summary>
		Procedure m_Proc = new Procedure();

		// プロパティ(public) ===========================================================================

		/// <summary> ダウンロード完了したか </summary>
		/// <value>The is done.</value> 
		public bool isDone { get { return m_Done; } }

		/// <summary> ダウンロード待機一回目開始したか </summary>
		/// <value>The is begun first load.</value> 
		public bool isBegunFirstLoad { get { return m_BegunFirstLoad; } }

		/// <summary> 追加のダウンロード </summary>
		public System.Action additionalDownloadRequest
		{
			// Only this class can read the callback; outside code can only assign it.
			// InitDownloadContents invokes it each time that step runs, so every retry calls it
			// again.
			private get; set;
		}

		/// <summary> ダウンロード開始時のコールバック </summary>
		public static event System.Action OnDownloadBegin;

		/// <summary> ダウンロード完了時のコールバック </summary>
		public static event System.Action OnDownloadComplete;

		// メソッド(Unity組込み) ========================================================================

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
			m_Proc.Execute();
		}

		/// <summary>
		/// Awake.
		/// </summary>
		protected void Awake()
		{
			// Seeds the chain with InitDownloadText before Update first runs m_Proc.
			m_Proc.FuncExec = this.InitDownloadText;
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		protected void OnDestroy()
		{
			m_Proc = null;
		}

		// ファンクション ===============================================================================

		/// <summary>
		/// 関数を指定秒後に切り替える
		/// </summary>
		/// <remarks>指定秒後に指定関数を呼ぶだけ</remarks>
		/// <param name="func">次に呼ぶ関数</param>
		/// <param name="wait">切り替えまでの時間</param>
		/// <returns>コルーチン</returns>
		IEnumerator ChangeFuncTimer(System.Action func, float wait)
		{
			// The logo-scene retry sets Func to null before starting this coroutine, so no step
			// runs until the wait ends and func is installed.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(wait));
			m_Proc.Func = func;
		}

		/// <summary>
		/// アセットバンドルの解析完了時呼出し関数
		/// </summary>
		void CallbackCompleteAssetBundle()
		{
			m_Proc.Func = this.CheckContentsStatus;
		}

		/// <summary>
		/// アセットバンドルの解析エラー時呼出し関数
		/// </summary>
		/// <param name="exception">例外</param>
		void CallbackErrorAssetBundle(System.Exception exception)
		{
			m_Proc.Func = this.DownloadError;

			// The caller id depends on mode: DOWNLOAD gives DLMAIN_IOS and any other mode gives
			// DLMAIN_ANDROID. While the dialog is open the chain idles in DownloadError, and
			// closing it restarts from InitDownloadText.
			NetworkExceptionDialog.Request(
				mode == AssetBundleData.eMODE.DOWNLOAD ? NetworkExceptionDialog.CALLER_ID.DLMAIN_IOS : NetworkExceptionDialog.CALLER_ID.DLMAIN_ANDROID,
				exception,
				() => {
					m_Proc.Func = this.InitDownloadText;
				});
		}

		/// <summary>
		/// ダウンロード後のリスト更新
		/// </summary>
		void InitDownloadText()
		{
			// 再開されないように一端クリアしておく
			AssetBundleData.Instance.Clear();

			// Clear comes first so that an earlier sequence is not resumed. Success moves the
			// chain to CheckContentsStatus and failure moves it to DownloadError.
			AssetBundleData.Instance.StartSequence(this.CallbackCompleteAssetBundle, this.CallbackErrorAssetBundle, this.mode);

			// WaitDownloadText is an idle step; only a callback from StartSequence moves the chain
			// on.
			m_Proc.Func = this.WaitDownloadText;
		}

		/// <summary>
		/// Must be set before the first step runs; DownloadUtil assigns it right after
		/// AddComponent. It selects both the dialog caller id and the download tag.
		/// </summary>
		public AssetBundleData.eMODE mode
		{
			get; set;
		}

		void WaitDownloadText()
		{
		}

		/// <summary>
		/// コンテンツの状態確認
		/// </summary>
		void CheckContentsStatus()
		{
			// 全データの状態を確認
			foreach (var data in ABD.Data)
			{
				if (data == null) continue;

				data.CheckState();
			}

			m_Proc.Func = this.InitDownloadContents;
		}

		void InitDownloadContents()
		{
			// DOWNLOAD queues the "first_data" tag; every other mode queues "fixed".
			string tag = mode == AssetBundleData.eMODE.DOWNLOAD ? "first_data" : "fixed";
			SingletonBase<AssetBundleDownload>.Instance.AddDownloadTag(tag);

			//追加のダウンロード
			if (null != additionalDownloadRequest)
			{
				additionalDownloadRequest();
			}

			// Set after the tag and the extra requests are queued, so a waiter that reads the
			// totals at this point sees them. It is also set when there is nothing to download.
			m_BegunFirstLoad = true;
			
			// When nothing is queued, the chain jumps straight to DownloadComplete and neither
			// static event is raised.
			if (SingletonBase<AssetBundleDownload>.Instance.IsDownloadData)
			{
				SingletonBase<AssetBundleDownload>.Instance.DownloadStart(
						(exception) => {
							// ダウンロード完了
							if (null == exception)
							{
								if (null != OnDownloadComplete)
								{
									OnDownloadComplete();
								}

								m_Proc.Func = this.DownloadComplete;

							// ダウンロードエラー
							} else {
								m_Proc.Func = DownloadError;

								// ダウンロード画面の場合はリトライ
								if (SceneManager.IsCurrentScene("logo"))
								{
									// Overrides the DownloadError step assigned just above, so
									// that nothing runs during the RETRY_TIMER wait.
									// InitDownloadContents then runs again and re-adds the tag and
									// the extra requests.
									m_Proc.Func = null;

									// N 秒後に InitDownloadContents をもう一度呼び出す
									StartCoroutine(
									ChangeFuncTimer(
										new System.Action(this.InitDownloadContents), 
										RETRY_TIMER
									) );

								} else {
									// Outside the logo scene, an AssetBundleDownloadException is
									// marked retryable unless its errorCode is FILEIO. Other
									// exception types are passed to the dialog unchanged. Closing
									// the dialog re-enters InitDownloadContents.
									AssetBundleDownloadException e = exception as AssetBundleDownloadException;
									if (null != e) {
										// ファイルIO以外なら再試行可能
										if(e.errorCode != AssetBundleDownloadException.ERRORCODE.FILEIO) {
											e.retry = true;
										}
									}

											NetworkExceptionDialog.Request(
												NetworkExceptionDialog.CALLER_ID.DLMAIN_CONTENTS, 
												exception,
												() => {
													m_Proc.Func = this.InitDownloadContents;
												});
								}
							} // if (null == exception)
						}
					,false
					,false
					,false
					);

				// Raised right after DownloadStart has been called; DownloadProgress listens to it
				// so it can re-read the totals.
				if (null != OnDownloadBegin)
				{
					OnDownloadBegin();
				}

				m_Proc.Func = this.WaitDownloadContents;
			}
			else
			{
				m_Proc.Func = this.DownloadComplete;
			}
		}

		void WaitDownloadContents()
		{
		}

		void DownloadComplete()
		{
			// Setting m_Done and clearing Func ends the chain; DownloadUtil polls isDone and then
			// removes the component.
			m_Done = true;
			m_Proc.Func = null;
		}

		void DownloadError()
		{
		}
	}
}

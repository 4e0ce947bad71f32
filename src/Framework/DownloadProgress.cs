/*
 * Shows asset bundle download and load progress as a fraction on a UIProgressBar or UISlider, and
 * optionally as a finished-of-all count. Each UiUpdate adds the items completed before the last
 * retry (m_PrevNum) to the current counts of AssetBundleDownload and AssetBundleLoad, adds their
 * fractional progress, and divides by the total. UiAwake registers handlers with
 * AssetBundleManager and DownloadMain, and UiOnDestroy removes the same handlers. Complete pins
 * the display at 100%, Error freezes updates until Retry, and Retry rebases the count so finished
 * items keep counting.
 */
using UnityEngine;

namespace Framework
{
	/// <summary>
	/// ダウンロード進行度コンポーネント.
	/// </summary>
	public class DownloadProgress : UiWindow
	{
		[Header("- DownloadProgress")]
		public UILabel			m_LabelProgress;		// 進行度テキスト
		public UISlider			m_Slider;				// 進行度スライダー
		/// <summary>
		/// When assigned, this takes precedence over m_Slider, and sliderValue then writes no
		/// percentage text.
		/// </summary>
		public UIProgressBar	m_ProgressBar;			// 進行度の代わりにUIProgressBar

		/// <summary>
		/// In count mode the denominator is ABD.Data.Count. UiStart does not call SetupDataCount in
		/// this mode, so a caller must call it; DownloadUtil does so once the download has begun.
		/// </summary>
		public bool				m_AllCountMode = false;	// すべてのダウンロード数
		public UILabel			m_LabelCount;			// 残りのカウント

		/// <summary>ダウンロード画面を表示中か</summary>
		bool					m_Action = false;

		/// <summary>ダウンロード 一回目</summary>
		bool					m_FirstLoad = false;

		/// <summary>エラーが発生したか</summary>
		bool					m_Error = false;

		/// <summary>ダウンロード数</summary>
		int						m_DataNum = 0;

		/// <summary>現在の数</summary>
		int						m_CurrentNum = 0;
		/// <summary>
		/// Number of items already finished before the last Retry; it is added to the live counts
		/// in UiUpdate.
		/// </summary>
		int						m_PrevNum = 0;

		/// <summary>全てのダウンロード数</summary>
		int						m_AllDataNum = 0;

		/// <summary>現在表示中か</summary>
		bool					m_Displaying = false;

		/// <summary>ダウンロード終了したか</summary>
		bool					m_Complete = false;

		// プロパティ ===============================================================================

		/// <summary>
		/// 現在動作中か
		/// <remarks>外部から操作されたときの制御用</remarks>
		/// </summary>
		public bool Action
		{
			get
			{
				return m_Action;
			}

			set
			{
				m_Action = value;
			}
		}

		/// <summary>
		/// はじめて読みこんだか
		/// <remarks>外部から操作されたときの制御用</remarks>
		/// </summary>
		public bool FirstLoad
		{
			get
			{
				return m_FirstLoad;
			}

			set
			{
				m_FirstLoad = value;
			}
		}

		/// <summary>
		/// Sliderの値を取得/設定
		/// </summary>
		public float sliderValue
		{
			get
			{
				// UIProgressBarを使っている場合はそちら
				// テキストの値は無しだが、バーのアニメは自動でやってくれる
				if(m_ProgressBar) {
					return m_ProgressBar.value;
				}

				// Without a progress bar, m_Slider has to be assigned for both the getter and the
				// setter.
				return m_Slider.value;
			}

			set
			{
				// UIProgressBarを使っている場合はそちら
				// テキストの値は無しだが、バーのアニメは自動でやってくれる
				if (m_ProgressBar) {
					m_ProgressBar.value = value;
				} else {
					m_Slider.value = value;

					// 進行度テキスト更新
					if (m_LabelProgress)
					{
						// The percentage is rounded down, for example 0.256 becomes
						// FloorToInt(25.6), which is 25, shown as "25%".
						m_LabelProgress.text = Mathf.FloorToInt(value * 100.0f) + "%";
					}
				}
			}
		}

		/// <summary>
		/// AllCountModeか
		/// </summary>
		public bool AllCountMode
		{
			get
			{
				return m_AllCountMode;
			}

			set
			{
				m_AllCountMode = value;
			}
		}

		/// <summary>
		/// 表示中か
		/// </summary>
		public bool Displaying
		{
			get
			{
				return m_Displaying;
			}
		}

		// メソッド =================================================================================
		/// <summary>
		/// UI開始
		/// </summary>
		protected override void UiStart()
		{
			base.UiStart();

			if (!m_AllCountMode)
			{
				SetupDataCount();
			}

			if(m_LabelCount)
			{
				// Shows 0/0 until SetupDataCount has filled m_AllDataNum in count mode; in the
				// other mode m_AllDataNum stays 0.
				m_LabelCount.text = string.Format("{0}/{1}", 0, m_AllDataNum);
			}
		}

		public void SetupDataCount()
		{
			UpdateDownloadDataNum();

			if (m_AllCountMode)
			{
				m_AllDataNum = ABD.Data.Count;
			}

			sliderValue = 0f;
		}

		/// <summary>
		/// UIアップデート
		/// </summary>
		protected override void UiUpdate()
		{
			// Becomes true on the first UiUpdate, even while an error is active.
			m_Displaying = true;

			if(m_Error)
			{
				// While m_Error is set, the bar and labels keep their last values until Retry
				// clears the flag.
				return;
			}

			int ds = SingletonBase<AssetBundleDownload>.Instance.GetCurrentCount();
			int ls = SingletonBase<AssetBundleLoad>   .Instance.GetCurrentCount();
			int ss = ds + ls;
			m_CurrentNum = m_PrevNum + ss;

			float dp = SingletonBase<AssetBundleDownload>.Instance.GetProgress();
			float lp = SingletonBase<AssetBundleLoad>   .Instance.GetProgress();
			// For example, m_PrevNum 2 with current counts 3 and 1 gives m_CurrentNum 6. Adding
			// progress 0.5 and 0 gives sp 6.5, which becomes 0.65 when m_DataNum is 10.
			float sp = m_CurrentNum + dp + lp;

			// 完了
			if (m_Complete)
			{
				// This is reasserted every frame after Complete, so the bar never drops back below
				// full.
				sliderValue = 1f;

				if(m_LabelProgress) {
					m_LabelProgress.text = "100%";
				}
			} else if ( m_AllCountMode ) {
				if(m_AllDataNum > 0) {
					// For example, with m_AllDataNum 100, m_DataNum 10 and sp 6.5, the remaining
					// count is 3.5 and rc is 96.5. The slider shows 0.965 and the label shows
					// "96/100". The clamp at 0 stops rc from exceeding the total.
					float rest_dc = Mathf.Max(0f, m_DataNum - sp);
					float rc = m_AllDataNum - rest_dc;

					sliderValue = rc/m_AllDataNum;

					if(m_LabelCount) {
						m_LabelCount.text = string.Format("{0}/{1}", ((int)rc).ToString(), m_AllDataNum.ToString());
					}
				}
			} else {
				// When there is no data the division is skipped and the bar keeps its previous
				// value.
				if (m_DataNum > 0)
				{
					sliderValue = sp / m_DataNum;
				}
			}
		}

		/// <summary>
		/// UIの初期化
		/// </summary>
		protected override void UiAwake()
		{
			AssetBundleManager.DownloadCompleteDelegate += this.Complete;
			AssetBundleManager.LoadCompleteDelegate     += this.Complete;

			AssetBundleManager.RetryDelegate = (AssetBundleManager.RetryDelegate + this.Retry);
			AssetBundleManager.ErrorDelegate = (AssetBundleManager.ErrorDelegate + this.Error);

			// The totals can change when tags or extra requests are queued, so Reload re-reads
			// them at the start and at the end of a download.
			DownloadMain.OnDownloadBegin    += Reload;	// 再読込
			DownloadMain.OnDownloadComplete += Reload;	// 再読込

			// 初期化
			sliderValue = 0f;
		}

		/// <summary>
		/// UIの破棄
		/// </summary>
		protected override void UiOnDestroy()
		{
			// Each handler added in UiAwake is removed here, so the static delegates do not keep
			// calling a destroyed window.
			AssetBundleManager.DownloadCompleteDelegate -= this.Complete;
			AssetBundleManager.LoadCompleteDelegate     -= this.Complete;

			AssetBundleManager.RetryDelegate = (AssetBundleManager.RetryDelegate - this.Retry);
			AssetBundleManager.ErrorDelegate = (AssetBundleManager.ErrorDelegate - this.Error);

			DownloadMain.OnDownloadBegin    -= this.Reload;
			DownloadMain.OnDownloadComplete -= this.Reload;
		}

		/// <summary>
		/// ダウンロード必要データ数更新
		/// </summary>
		public void UpdateDownloadDataNum()
		{
			var ds = SingletonBase<AssetBundleDownload>.Instance.TotalCount;
			var ls = SingletonBase<AssetBundleLoad>	 .Instance.TotalCount;
			m_DataNum = ds + ls;
		}

		/// <summary>
		/// すべてのダウンロードが完了した
		/// </summary>
		/// <remarks>コールバック登録</remarks>
		public void
		Complete()
		{
			m_Complete = true;
			sliderValue = 1f;

			if (m_LabelProgress != null)
			{
				m_LabelProgress.text = "100%";
			}
		}

		/// <summary>
		/// リロード
		/// </summary>
		/// <remarks>コールバック登録</remarks>
		public void 
		Reload()
		{
			var ds = SingletonBase<AssetBundleDownload>.Instance.TotalCount;
			var ls = SingletonBase<AssetBundleLoad>   .Instance.TotalCount;
			m_DataNum = ds + ls;
		}

		/// <summary>
		/// リトライ
		/// </summary>
		/// <remarks>コールバック登録</remarks>
		void
		Retry()
		{
			m_Error = false;

			var ds = SingletonBase<AssetBundleDownload>.Instance.TotalCount;
			var ls = SingletonBase<AssetBundleLoad>   .Instance.TotalCount;
			int s = ds + ls;

			// For example, with m_DataNum 10 and remaining totals 4, m_PrevNum becomes 6, so the
			// bar continues from six finished items. m_DataNum itself is not changed here.
			m_PrevNum =  m_DataNum - s;
		}

		/// <summary>
		/// エラー
		/// </summary>
		/// <remarks>コールバック登録</remarks>
		void
		Error()
		{
			m_Error = true;
		}
	}
}

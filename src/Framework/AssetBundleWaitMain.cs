/*
 * Drives a progress bar and percentage label on a waiting panel while the download and load queues
 * run. Awake builds the panel and subscribes Retry and Error to AssetBundleManager's delegates.
 * Each LateUpdate adds the queues' current counts and fractional progress to the count saved
 * before the last retry, then divides by the item total. Error freezes the bar until Retry, which
 * saves the number of items already done so progress continues from there, and Complete pins the
 * bar at 100%. In AllCountMode the bar is scaled against every entry in ABD instead of only the
 * queued items.
 */
namespace Framework
{
	using UnityEngine;
	
	//=====================================================================================
	/**
	 * Download/Load Screen
	 */
	//=====================================================================================
	public class AssetBundleWaitMain : SingletonBase<AssetBundleWaitMain>
	{
		//=====================================================================================
		//
		//=====================================================================================
		public bool	Action
		{
			get { return m_Action; }
			set { m_Action = value; }
		}
		public bool	FirstLoad
		{
			get { return m_FirstLoad; }
			set { m_FirstLoad = value; }
		}

		public bool	AllCountMode
		{
			get { return m_AllCountMode; }
			set { m_AllCountMode = value; }
		}

		public bool Displaying
		{
			get { return m_Displaying; }
		}

		private UISlider m_Slider;
		private UILabel m_LabelProgress;

		//スクリーンの動作をさせるかどうか false でフェードイン・アウトアニメが行われない。
		private bool				m_Action;

		//初回読み込みかどうか
		private bool				m_FirstLoad;
		
		//エラー記憶
		private bool				m_Error;

		private int	m_DataNum;			// 最初データ数
		private int	m_CurrentNum;		// 今進行中のデータ数
		private int	m_PrevNum;			// Retry前の進行済みカウント保存用
		private bool m_AllCountMode;	// 全データ数を基準に進捗を表示するか
		private int m_AllDataNum;		// 総数

		private bool m_Displaying;

		private bool m_Complete;

		//=====================================================================================
		//
		//=====================================================================================
		void Start()
		{
			// In AllCountMode the count is set only by a later SetupDataCount call; until then
			// m_AllDataNum is 0 and LateUpdate leaves the bar alone.
			if (! m_AllCountMode)
			{
				SetupDataCount ();
			}
		}

		public void SetupDataCount()
		{
			UpdateDownloadDataNum ();

			if (m_AllCountMode)
			{
				m_AllDataNum = ABD.Data.Count;
			}

			m_Slider.value = 0f;
		}

		//=====================================================================================
		//
		//=====================================================================================
		void LateUpdate()
		{
			// Set on the first LateUpdate and never cleared in this class.
			m_Displaying = true;

			if (m_Error)
			{
				// After a download error the bar stays where it was until Retry clears the flag.
				return;
			}
			
			int downloadNum = SingletonBase<AssetBundleDownload>.Instance.GetCurrentCount();
			int loadNum		= SingletonBase<AssetBundleLoad>.Instance.GetCurrentCount();
			int processNum	= downloadNum + loadNum;
			
			// retry を踏まえた進捗状態
			m_CurrentNum	= m_PrevNum + processNum;
			
			float downloadProgress	= SingletonBase<AssetBundleDownload>.Instance.GetProgress();
			float loadProgress		= SingletonBase<AssetBundleLoad>.Instance.GetProgress();
			
			// Example: with m_PrevNum 0, counts adding up to 3, download progress 0.5 and load
			// progress 0, this gives 3.5, so 10 items show 0.35 and a label of 35%.
			float progressNum		= ( (float)m_CurrentNum + downloadProgress + loadProgress );

			if (m_Complete)
			{
				m_Slider.value=1.0f;
				if(m_LabelProgress)m_LabelProgress.text="100%";
			}
			else
			if (m_AllCountMode)
			{
				if (m_AllDataNum > 0)
				{

					// Items not yet processed are taken away from the whole ABD count. For
					// example, 100 entries with 10 queued and 3.5 progressed leave 6.5, which
					// gives 0.935 and a floored label of 93%.
					float restNum = Mathf.Max ( 0.0f, (float)m_DataNum - progressNum);

					m_Slider.value = ((float)m_AllDataNum - restNum) / (float)m_AllDataNum;

					//表示
					if(m_LabelProgress)m_LabelProgress.text= Mathf.FloorToInt(((float)m_AllDataNum - restNum) * 100f / ((float)m_AllDataNum)).ToString() + "%";

				}
			}
			else
			{
				// 進捗を表示
				if (m_DataNum > 0)
				{
					// Guarded by m_DataNum > 0, so an empty run does not divide by zero.
					m_Slider.value=  progressNum / ((float)m_DataNum);

					//表示
					if(m_LabelProgress)m_LabelProgress.text= Mathf.FloorToInt(progressNum * 100f / ((float)m_DataNum)).ToString() + "%";
				}
			}
		}

		//=====================================================================================
		// download data数更新
		//=====================================================================================
		public void UpdateDownloadDataNum()
		{
			int downloadCount	= SingletonBase<AssetBundleDownload>.Instance.TotalCount;
			int loadCount		= SingletonBase<AssetBundleLoad>.Instance.TotalCount;
			
			// Total of both queues; it stays fixed until this method or Reload runs again.
			m_DataNum						= downloadCount + loadCount;
		}

		public void Complete()
		{
			// m_Complete keeps LateUpdate showing 100% on later frames.
			m_Complete = true;
			m_Slider.value=1.0f;
			m_LabelProgress.text= "100%";
		}
		

		//=====================================================================================
		//
		//=====================================================================================
		public void Reload()
		{
			// Same recount as UpdateDownloadDataNum.
			int downloadCount	= SingletonBase<AssetBundleDownload>.Instance.TotalCount;
			int loadCount		= SingletonBase<AssetBundleLoad>.Instance.TotalCount;

			m_DataNum						= downloadCount + loadCount;
		}
		
		//=====================================================================================
		//
		//=====================================================================================
		protected override void OnSingletonAwake()
		{
			// Delegate.Combine appends to any handlers already set, so other subscribers keep
			// theirs.
			AssetBundleManager.RetryDelegate = (System.Action)System.Delegate.Combine( AssetBundleManager.RetryDelegate, new System.Action(Retry) );
			AssetBundleManager.ErrorDelegate = (System.Action)System.Delegate.Combine( AssetBundleManager.ErrorDelegate, new System.Action(Error) );

			GameObject panel = SingletonBase<UiManager>.Instance.Instantiate( "Assets/Resources/Prefabs/System/waiting_panel.prefab", "waiting", UiManager.ePanel.Front );
			if (panel != null) {
				m_Slider = panel.transform.FindChild ("progress").GetComponent<UISlider> ();
				m_LabelProgress = panel.transform.FindChild ("txt_value").GetComponent<UILabel> ();

				m_Slider.value=0;

			}

		}

		//=====================================================================================
		//
		//=====================================================================================
		protected override void OnSingletonDestroy()
		{
			// Delegate.Remove matches by target and method, so a new delegate for the same
			// instance method removes the one added in OnSingletonAwake.
			AssetBundleManager.RetryDelegate = (System.Action)System.Delegate.Remove( AssetBundleManager.RetryDelegate, new System.Action(Retry) );
			AssetBundleManager.ErrorDelegate = (System.Action)System.Delegate.Remove( AssetBundleManager.ErrorDelegate, new System.Action(Error) );

			if (SingletonBase<UiManager>.Instance != null) {
				UiManager.Release ( "waiting" );
			}

		}
		
		//=====================================================================================
		//
		//=====================================================================================
		void Retry()
		{
			m_Error		= false;
			
			int downloadCount	= SingletonBase<AssetBundleDownload>.Instance.TotalCount;
			int loadCount		= SingletonBase<AssetBundleLoad>.Instance.TotalCount;
			
			// Example: if 10 items were counted and 6 are queued again after the retry, 4 are
			// saved as done and LateUpdate adds new progress on top of them, while m_DataNum keeps
			// the first total of 10.
			int processNum	= downloadCount + loadCount;
			
			// 今回のリトライ直前の処理数を保存(累積ログ)
			m_PrevNum	= m_DataNum - processNum;
		}

		//=====================================================================================
		//
		//=====================================================================================
		void Error()
		{
			m_Error		= true;
		}
	}
}

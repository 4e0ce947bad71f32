/*
 * Shows the completion window for a collection or prize-drop event. For those event types,
 * preparation loads the completion banner, instantiates it, and lays out reward cells from the
 * current box result's prize list. It then marks itself prepared. For any other event type this
 * code never starts the load or sets selfPrepared. When preparation ends, onPrepared adds a
 * cracker effect under the root animator.
 */
using UnityEngine;
using Framework;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeEventCollectionComplete : UiWindow
	{
		[Header( "- HomeEventCollectionComplete" )]

		public Transform m_bannerTransform;		//! バナーのペアレントTransform

		[Space( 8.0f )]
		public GameObject m_rewardPrefab;		//! リワードアイテムのプレファブ

		public Transform m_rewardLeftTransform;		//! リワードアイテム左のペアレントTransform
		public Transform m_rewardCenterTransform;	//! リワードアイテム中央のペアレントTransform
		public Transform m_rewardRightTransform;	//! リワードアイテム右のペアレントTransform

		//! リワード情報リスト
		private List<reward_t> m_rewardList = new List<reward_t>();

		//! 準備処理
		protected override void onStartPreparing()
		{

			//types
			var is_collection = (PorthosComm.Event.eventType == GameDef.eEVENT_TYPE.COLLECTION || PorthosComm.Event.eventType == GameDef.eEVENT_TYPE.PRIZE_DROP);

			if( is_collection )
			{
				StartCoroutine( routine_load_resource() );
			}
		}

		//! preparemode終了
		protected override void onPrepared()
		{
			HomeContainer.CreateCracker( rootAnimatorController.transform, gameObject );
		}

		//! リソースロード
		private IEnumerator routine_load_resource()
		{
			var banner_file = CommonContainer.Event.Collection.completeBannerFile;

			// This only queues the banner; the Exec call below performs the load.
			AssetBundleManager.LoadStorageOrDownloadFile( banner_file );

			//現状のリソースロードロジックは1ふらまで流す系で絶対にawait必要ではあるが、
			//リザルト画面（大型アセットロード）＋階層構造の極めて劣悪→process停止
			yield return StartCoroutine( AssetBundleManager.LoadStorageOrDownloadExec( null, null, true ) );

			//create

			//バナー
			UiManager.Instance.Instantiate( banner_file, UiManager.TAG_DEFAULT, m_bannerTransform );

			//報酬表示
			CollectionEventStatus collection_event_status = null;
			if( HomeStatics.EventData.Collection.BoxResult.current != null )
			{
				collection_event_status = HomeStatics.EventData.Collection.BoxResult.current.m_status;
			}

			// When there is no current box result, only the banner is shown.
			if( collection_event_status != null )
			{
				m_rewardList = new List<reward_t>();
				foreach( var reward in collection_event_status.prize_list )
				{
					var r = new reward_t
					{
						m_prizeType = (GameDef.ePRIZE_TYPE)reward.prize_type,
						m_itemType = reward.prize_id,
						m_number = reward.prize_num,
					};
					m_rewardList.Add( r );
				}

				Transform[] reward_root_array = null;

				// One reward goes in the centre and two go left and right. With zero rewards, or
				// three or more, the array stays null and no reward cells are made; for example,
				// three prizes show none.
				if( m_rewardList.Count == 1 )
				{
					reward_root_array = new Transform[]{ m_rewardCenterTransform };
				}
				else if( m_rewardList.Count == 2 )
				{
					reward_root_array = new Transform[]{ m_rewardLeftTransform, m_rewardRightTransform };
				}

				if( reward_root_array != null )
				{
					for( int i=0; i<reward_root_array.Length; i++ )
					{
						//アイテムのプレファブからオブジェクトを生成し
						var go = UiManager.Instance.Instantiate( m_rewardPrefab, UiManager.TAG_DEFAULT, reward_root_array[i] );
						//各種情報をセットする
						var cell = go.GetComponent<HomeEventCollectionCompleteReward>();
						// Reward i goes into slot i, so with two rewards the first one lands on
						// the left.
						var reward = m_rewardList[i];
						cell.SetIcon( reward.m_prizeType, reward.m_itemType );
						cell.SetNumber( reward.m_number );
					}
				}
			}

			//準備が終わったよ
			selfPrepared = true;
		}

		//! 報酬情報
		public class reward_t
		{
			public GameDef.ePRIZE_TYPE m_prizeType;	//! 報酬の種別
			public int m_itemType;					//! 報酬アイテムの種類
			public int m_number;					//! 決定枚数
		}
	}
}

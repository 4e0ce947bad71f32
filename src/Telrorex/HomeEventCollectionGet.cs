/*
 * Shows the boxes won in a collection or prize-drop event and plays their opening. Preparation
 * loads the event assets and merges the drop and bonus lists of every box result into one
 * drop-data object. It makes one item cell per box, normal boxes first and special boxes after, so
 * m_itemList indices below dropBoxNum are normal. Then routine_open_box shows and opens the normal
 * boxes, then the special ones, with pauses between steps, and finally enables the return button.
 * A mouse press while the return button is disabled stops that sequence and opens every box at
 * once.
 */
using UnityEngine;
using Framework;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeEventCollectionGet : UiWindow
	{
		//！箱を開く間隔
		const float c_openBoxInterval = 0.4f;

		[Header( "- HomeEventCollectionGet" )]

		public GameObject m_itemPrefab;	//! 報酬アイテムのプレファブ

		[Space( 8.0f )]

		public Transform[] m_itemNodeArray;		//! 報酬アイテムのアタッチノード

		[Space( 8.0f )]

		//! タイトルのテキスト
		public UILabel m_labelTitle;

		[Space( 8.0f )]

		//! 会話テキスト
		public UILabel m_labelTalk;

		[Space( 8.0f )]

		//! 説明テキスト
		public UILabel m_labelExplanation;

		//! 必要なドロップデータ
		CollectionEventDropData m_collectionEventDropData;

		private List<HomeEventCollectionGet_Item> m_itemList = new List<HomeEventCollectionGet_Item>();

		// 箱の配列
		int[] dropBoxArray
		{
			get
			{
				return m_collectionEventDropData.drop_list;
			}
		}

		//　特別な箱の配列
		int[] specialBoxArray
		{
			get
			{
				return m_collectionEventDropData.bonus_list;
			}
		}

		// 箱の数
		int dropBoxNum
		{
			get
			{
				// This gives 0 when there were no box results, so no loop reads null data.
				return m_collectionEventDropData != null ? this.dropBoxArray.Length : 0;
			}
		}

		// 特別な箱の数
		int specialBoxNum
		{
			get
			{
				return m_collectionEventDropData != null ? this.specialBoxArray.Length : 0;
			}
		}

		//! 準備処理
		protected override void onStartPreparing()
		{
			var is_ok = false;

			var type =  PorthosComm.Event.eventType;

			//文言再起動をここでやると、文言変更のたびにinspectorを再起動する必要が出てきてやりにくいのですが、
			//ここでやってほしいとのことなので鵜呑みにしてます。
			if( type == GameDef.eEVENT_TYPE.PRIZE_DROP )
			{
				// Only the prize-drop event replaces the title and explanation texts.
				m_labelTitle.text = LocalizationManager.Get( "EVENT_PRIZE_DROP_GET_TITLE" );
				m_labelExplanation.text = LocalizationManager.Get( "EVENT_PRIZE_DROP_GET_COMMON_MESSAGE" );
			}

			if( type == GameDef.eEVENT_TYPE.COLLECTION || type == GameDef.eEVENT_TYPE.PRIZE_DROP )
			{
				is_ok = true;
			}

			if( is_ok )
			{
				StartCoroutine( routine_load_resource() );
			}
		}

		//! preparemode終了
		protected override void onPrepared()
		{
			StartCoroutine( routine_open_box() );
		}

		//! 処理更新
		protected override void UiUpdate()
		{
			base.UiUpdate();

			//タップされたら全ての箱を即時に開く
			if( Input.GetMouseButton( 0 ) && !isReturnButtonEnabled )
			{
				// This stops routine_open_box, along with any other coroutine on this component,
				// so it cannot trigger boxes that are already open.
				StopAllCoroutines();

				for(int i = 0;i < dropBoxNum;++i)
				{
					m_itemList[i].OpenImm(false);
				}

				// Special boxes come after the normal ones in m_itemList.
				for(int i = dropBoxNum;i < dropBoxNum + specialBoxNum;++i)
				{
					m_itemList[i].OpenImm(true);
				}

				isReturnButtonEnabled = true;
			}
		}

		/*
		 * リソースのロード用ルーチン
		 */
		private IEnumerator routine_load_resource()
		{
			CommonContainer.Event.Collection.AssetBundleLoadReq();
			yield return StartCoroutine( AssetBundleManager.LoadStorageOrDownloadExec( null, null, true ) );

			m_collectionEventDropData = null;
			if( HomeStatics.EventData.Collection.BoxResult.List.Count > 0 )
			{
				m_collectionEventDropData = new CollectionEventDropData();
				var drop_list = new List<int>();
				var bonus_list = new List<int>();

				foreach( var box_result in HomeStatics.EventData.Collection.BoxResult.List )
				{
					var drop_data = box_result.m_dropData;

					if( drop_data != null )
					{
						// The talk text is taken from the first box result whose text is not
						// empty.
						if( string.IsNullOrEmpty( m_collectionEventDropData.text_drop ) )
						{
							m_collectionEventDropData.text_drop = box_result.m_dropData.text_drop;
						}

						if( drop_data.drop_list != null )
						{
							drop_list.AddRange( drop_data.drop_list );
						}
						if( drop_data.bonus_list != null )
						{
							bonus_list.AddRange( drop_data.bonus_list );
						}
					}
				}

				// For example, drop lists [a,b] and [c] with bonus list [d] give dropBoxNum 3 and
				// specialBoxNum 1.
				m_collectionEventDropData.drop_list = drop_list.ToArray();
				m_collectionEventDropData.bonus_list = bonus_list.ToArray();
			}

			if( m_collectionEventDropData != null )
			{
				// 通常の箱生成
				for(int i = 0;i < this.dropBoxNum;++i)
				{
					//アイテムのプレファブからオブジェクトを生成し
					var go = UiManager.Instance.Instantiate( m_itemPrefab, UiManager.TAG_DEFAULT, m_itemNodeArray[i] );
					// コンポーネント取得	
					var item = go.GetComponent<HomeEventCollectionGet_Item>();
					// リストに追加
					m_itemList.Add(item);
					// 中身のオブジェクト生成
					UiManager.Instance.Instantiate( CommonContainer.Event.Collection.collectionObjFile( dropBoxArray[i] ), UiManager.TAG_DEFAULT, item.m_attachNode );
				}

				// 特殊な箱生成
				for(int i = 0;i < this.specialBoxNum;++i)
				{
					// アイテムのプレファブからオブジェクトを生成し
					var go = UiManager.Instance.Instantiate( m_itemPrefab, UiManager.TAG_DEFAULT, m_itemNodeArray[i + this.dropBoxNum]);
					// コンポーネント取得	
					var item = go.GetComponent<HomeEventCollectionGet_Item>();
					// リストに追加
					m_itemList.Add(item);
					// 中身のオブジェクト生成
					UiManager.Instance.Instantiate( CommonContainer.Event.Collection.collectionObjFile( specialBoxArray[i] ), UiManager.TAG_DEFAULT, item.m_attachNode );
				}

				if( m_labelTalk != null )
				{
					m_labelTalk.text = m_collectionEventDropData.text_drop;
				}
			}

			// 箱開ける前だから戻るボタンを隠す
			isReturnButtonEnabled = false;

			//準備が終わったよ
			selfPrepared = true;
		}

		/*
		 * 箱を開く演出用ルーチン
		 */
		private IEnumerator routine_open_box()
		{
			// ちょっと待つ
			yield return new WaitForSeconds(0.5f);

			// 最初に箱を出しておく
			if( dropBoxNum > 0 )
			{
				for(int i = 0;i < dropBoxNum;++i)
				{
					m_itemList[i].ShowBoxReq(false);
				}

				// 台が移動し終わるまでちょっと待つ
				yield return new WaitForSeconds(0.5f);

				for(int i = 0;i < dropBoxNum;++i)
				{
					m_itemList[i].OpenReq();

					// There is no wait after the last normal box.
					if( i < dropBoxNum - 1 )
					{
						yield return new WaitForSeconds(c_openBoxInterval);
					}
				}
			}

			if( specialBoxNum > 0 )
			{
				//普通の箱待ちはちょっと長めに
				if( dropBoxNum > 0 )
				{
					// The longer pause is used only when normal boxes were opened first.
					yield return new WaitForSeconds(1.0f);
				}

				for(int i = dropBoxNum;i < dropBoxNum + specialBoxNum;++i)
				{
					m_itemList[i].ShowBoxReq(true);
				}

				// 台が移動し終わるまでちょっと待つ
				yield return new WaitForSeconds(0.5f);

				for(int i = dropBoxNum;i < dropBoxNum + specialBoxNum;++i)
				{
					m_itemList[i].OpenReq();

					// There is no wait after the last special box.
					if( i < dropBoxNum + specialBoxNum - 1 )
					{
						yield return new WaitForSeconds(c_openBoxInterval);
					}
				}
			}

			// Enabling the return button also ends the tap-to-skip handling in UiUpdate.
			isReturnButtonEnabled = true;
		}
	}
}

/*
 * Builds the collection-event box window and animates any items newly dropped after a game clear.
 * Preparation runs only for COLLECTION or PRIZE_DROP events. It loads the event status, loads the
 * collection asset bundle, adds a prize panel, picks a box prefab by round, and places a framed
 * object in the box for each owned collection id. Data is loaded only for COLLECTION, so a
 * PRIZE_DROP event marks itself prepared without building anything. When preparation ends, drop
 * data that came from a game clear starts routine_prepared; otherwise the first-help window opens.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventCollectionList : UiWindow
	{
		/// <summary>
		/// Highest box prefab index probed by get_collection_box_file, which checks indices 1 to
		/// 20.
		/// </summary>
		const int c_collectionBoxFileMaxIndex = 20;
		[Header("- HomeEventCollectionList")]
		public Transform m_objRoot;
		[Space(8f)]
		public UILabel m_labelPeriod;
		public UILabel m_labelRank;
		/// <summary>
		/// Set only from a cached game-clear box result; onPrepared uses it to choose between the
		/// drop animation and the help window.
		/// </summary>
		Network.CollectionEventDropData m_collectionEventDropData = null;
		Network.CollectionEventStatus m_collectionEventStatus = null;
		Network.EventRankingData m_eventRankingData = null;
		HomeEventCollectionBox m_homeEventCollectionBox = null;
		GameObject m_prefabObjFrame = null;
		string period
		{
			set
			{
				m_labelPeriod.text = string.Format(LocalizationManager.Get("EVENT_COLLECTION_PERIOD_FORMAT"), value);
			}
		}
		/// <summary>
		/// Values of zero or below show "--" in place of a number.
		/// </summary>
		int rank
		{
			set
			{
				var s = LocalizationManager.Get("EVENT_COLLECTION_LIST_RANK_FORMAT");
				if (0 < value)
				{
					m_labelRank.text = string.Format(s, value);
				}
				else
				{
					m_labelRank.text = string.Format(s, "--");
				}
			}
		}
		protected override void UiAwake()
		{
			base.UiAwake();
			this.m_labelPeriod.text = string.Empty;
		}
		protected override void onStartPreparing()
		{
			// Other event types start no preparation here.
			if (PorthosComm.Event.eventType == Network.GameDef.eEVENT_TYPE.COLLECTION || PorthosComm.Event.eventType == Network.GameDef.eEVENT_TYPE.PRIZE_DROP)
			{
				StartCoroutine(routine_prepare());
			}
		}
		protected override void onPrepared()
		{
			// Null when the status came from the server request rather than a game-clear result.
			if (m_collectionEventDropData != null)
			{
				StartCoroutine(routine_prepared());
			}
			else
			{
				HomeCommon.Event.OpenFirstHelpWindow();
			}
		}
		public void OnClickHowToPlay()
		{
			string url = null;
			// A URL is read only when an event type other than the enum default is active; a null
			// or empty URL opens nothing.
			if (PorthosComm.Event.eventType != default(Network.GameDef.eEVENT_TYPE))
			{
				url = PorthosComm.networkData.eventBase.url_help;
			}
			if (!string.IsNullOrEmpty(url))
			{
				UiWindowFactory.OpenWebView(LocalizationManager.Get("EVENT_COLLECTION_LIST_BTN_HOW_TO_PLAY"), url);
			}
		}
		System.Collections.IEnumerator routine_prepare()
		{
			// Cleared first, so a failed or skipped load leaves the status null and the early exit
			// below is taken.
			m_collectionEventDropData = null;
			m_collectionEventStatus = null;
			switch (PorthosComm.Event.eventType)
			{
				case Network.GameDef.eEVENT_TYPE.COLLECTION:
					yield return StartCoroutine(routine_load_data());
					break;
			}
			// Status is null for non-COLLECTION events, after a failed request, or when there is
			// no cached box result.
			if (m_collectionEventStatus == null)
			{
				selfPrepared = true;
				yield break;
			}
			// Request the collection bundle and wait for it to load or download before loading
			// prefabs from it.
			CommonContainer.Event.Collection.AssetBundleLoadReq();
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null));
			m_prefabObjFrame = ResourceLoader.Load<GameObject>(CommonContainer.Event.Collection.collectionBoxObjFrameFile);
			period = PorthosComm.Event.periodMessage;
			// The ranking data was set together with the status in routine_load_data.
			rank = m_eventRankingData.rank;
			string collection_box_file = get_collection_box_file();
			GameObject prize_obj = UiManager.Instance.Instantiate(CommonContainer.Event.Collection.collectionBoxPrizeFile, UiManager.TAG_DEFAULT, m_objRoot);
			HomeEventCollectionListPrize prize = prize_obj.GetComponent<HomeEventCollectionListPrize>();
			prize.NumberOfBox = m_collectionEventStatus.now_round;
			prize.PresentCondition = m_collectionEventStatus.text_reword;
			// Only the first entry of prize_list is shown on the panel.
			prize.prizeData = m_collectionEventStatus.prize_list[0];
			// The complete view is shown only when there is no drop data to animate and the server
			// reports all_complete as nonzero.
			prize.isAllComplete = (m_collectionEventDropData == null && m_collectionEventStatus.all_complete != 0);
			GameObject box_obj = UiManager.Instance.Instantiate(collection_box_file, UiManager.TAG_DEFAULT, m_objRoot);
			m_homeEventCollectionBox = box_obj.GetComponent<HomeEventCollectionBox>();
			// Owned ids are placed now; drops from a game clear are placed afterwards by
			// routine_prepared.
			foreach (int collection_id in m_collectionEventStatus.have_collection_list)
			{
				create_collection_obj(collection_id);
			}
			selfPrepared = true;
		}
		System.Collections.IEnumerator routine_load_data()
		{
			// After a game clear, the cached box result is used; otherwise the status is requested
			// from the server.
			if (SingletonBase<HomeStatics>.Instance.gameClearResponse != null)
			{
				var collection_box_drop_result = HomeStatics.EventData.Collection.BoxResult.current;
				if (collection_box_drop_result != null)
				{
					m_collectionEventDropData = collection_box_drop_result.m_dropData;
					m_collectionEventStatus = collection_box_drop_result.m_status;
					m_eventRankingData = m_collectionEventStatus.my_ranking;
				}
			}
			else
			{
				SimServerComm comm = GetComponent<SimServerComm>();
				// The callback writes the fields only on success; on this path the drop data
				// always stays null.
				comm.RequestComm(Network.GameCollectionEventInfoRequest.Create(PorthosComm.Event.eventId), (success, response) =>
				{
					if (success)
					{
						var collection_response = response as Network.GameCollectionEventInfoResponse;
						PorthosComm.networkData.Set(collection_response);
						m_collectionEventStatus = collection_response.collection_event_info.status;
						m_eventRankingData = collection_response.collection_event_info.status.my_ranking;
					}
				});
				// Poll once per frame until the request finishes.
				while (comm.isCommunicating)
				{
					yield return null;
				}
				if (!comm.isSuccess)
				{
					yield break;
				}
			}
		}
		System.Collections.IEnumerator routine_prepared()
		{
			if (m_collectionEventDropData == null)
			{
				yield break;
			}
			// Nothing is animated when both the drop list and the bonus list are empty.
			if (m_collectionEventDropData.drop_list.Length <= 0 && m_collectionEventDropData.bonus_list.Length <= 0)
			{
				yield break;
			}
			List<int> collection_list = new List<int>();
			collection_list.AddRange(m_collectionEventDropData.drop_list);
			collection_list.AddRange(m_collectionEventDropData.bonus_list);
			if (0 < collection_list.Count)
			{
				// Sorted ascending so objects appear in id order, e.g. drops [5,2] and bonus [3]
				// give 2, 3, 5.
				collection_list.Sort();
				var collection_queue = new Queue<int>(collection_list);
				var coroutine_show_drop_data = StartCoroutine(routine_show_drop_data(collection_queue));
				// The child coroutine drains the queue; holding the primary mouse button or touch
				// stops it.
				while (0 < collection_queue.Count)
				{
					if (Input.GetMouseButton(0))
					{
						StopCoroutine(coroutine_show_drop_data);
						break;
					}
					yield return null;
				}
				// When skipped, the remaining ids are placed at once with a single sound.
				if (0 < collection_queue.Count)
				{
					while (0 < collection_queue.Count)
					{
						int collection_id = collection_queue.Dequeue();
						create_collection_obj(collection_id);
					}
					CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.result_exp);
				}
			}
		}
		System.Collections.IEnumerator routine_show_drop_data(Queue<int> in_collectionQueue)
		{
			// With the extra initial wait, the first object appears 0.5 s after start and each
			// later one 0.25 s after the previous.
			yield return new WaitForSeconds(0.25f);
			while (0 < in_collectionQueue.Count)
			{
				yield return new WaitForSeconds(0.25f);
				int collection_id = in_collectionQueue.Dequeue();
				create_collection_obj(collection_id);
				CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.result_exp);
			}
		}
		/// <summary>
		/// Collects the box file names for indices 1 to 20 that exist in ABD.DataDictionary, sorts
		/// them, and cycles through them by round. For example, with 3 files and now_round 5,
		/// (5-1)%3 = 1 picks the second file; round 0 or 1 picks the first.
		/// </summary>
		string get_collection_box_file()
		{
			var collection_box_files = new List<string>();
			for (int box_index = 1; box_index <= c_collectionBoxFileMaxIndex; box_index++)
			{
				string box_file = CommonContainer.Event.Collection.collectionBoxFile(box_index);
				if (ABD.DataDictionary.ContainsKey(box_file))
				{
					collection_box_files.Add(box_file);
				}
			}
			if (2 <= collection_box_files.Count)
			{
				collection_box_files.Sort();
			}
			int round_index = Mathf.Max(m_collectionEventStatus.now_round - 1, 0) % collection_box_files.Count;
			string collection_box_file = collection_box_files[round_index];
			return collection_box_file;
		}
		void create_collection_obj(int in_collectionId)
		{
			// Ids are 1-based: id 1 goes to attach node 0, and ids outside 1 to the node count are
			// ignored.
			int collection_index = in_collectionId - 1;
			if (0 <= collection_index && collection_index < m_homeEventCollectionBox.m_attachNodeArray.Length)
			{
				collection_index = Mathf.Clamp(collection_index, 0, m_homeEventCollectionBox.m_attachNodeArray.Length - 1);
				Transform attach_node = m_homeEventCollectionBox.m_attachNodeArray[collection_index];
				// The frame prefab is loaded in routine_prepare; the object for the id is
				// instantiated inside the frame's own root.
				GameObject obj_frame_obj = UiManager.Instance.Instantiate(m_prefabObjFrame, UiManager.TAG_DEFAULT, attach_node);
				HomeEventCollectionBox_ObjFrame obj_frame = obj_frame_obj.GetComponent<HomeEventCollectionBox_ObjFrame>();
				UiManager.Instance.Instantiate(CommonContainer.Event.Collection.collectionObjFile(in_collectionId), UiManager.TAG_DEFAULT, obj_frame.m_objRoot);
			}
		}
	}
}

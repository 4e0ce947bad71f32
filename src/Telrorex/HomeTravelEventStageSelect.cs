/*
 * Travel-event stage select. It fetches the event's areas and stages from the server, groups the
 * stages under their areas, loads each area's map asset and places one stage cell per map slot.
 * One area is shown per page, with previous and next buttons. A cursor object marks the selected
 * stage, and that stage is written to HomeStatics.EventData.Travel.stageData. On the next opening
 * this value is read to return to the same page. Clicking a stage moves the cursor and pushes the
 * item-select UI. When the window is destroyed, the map files and the cast-icon file are unloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Telrorex {
	public class HomeTravelEventStageSelect : UiWindow {
		[Header("- HomeTravelEventMapSelect")]
		public UILabel m_areaLabel = null;
		public Transform m_pageRoot = null;
		public GameObject m_buttonPrevObj = null;
		public GameObject m_buttonNextObj = null;
		public GameObject m_stageCursorPrefab = null;
		[Space(8)]
		public GameObject m_areaMaskObj = null;
		public UILabel m_areaActivationDateLabel = null;
		[Space(8)]
		public UILabel m_rankingLabel = null;

		private int m_currentPageIdx = 0;
		private List<area_data_t> m_areaDataList = null;
		private GameObject m_stageCursorObj = null;


		protected override void UiAwake() {
			base.UiAwake();

			// Clears both labels so that they show no text until the data has loaded.
			m_areaActivationDateLabel.text = string.Empty;
			m_rankingLabel.text = string.Empty;
		}

		protected override void onStartPreparing() {
			StartCoroutine(routine_prepare());
		}

		protected override void onPrepared() {
			HomeCommon.Event.OpenFirstHelpWindow();
		}

		protected override void UiOnDestroy() {
			// Unloads the same map files that routine_create_ui loaded, plus the cast-icon file,
			// then calls UnloadExec last, matching the request-then-exec order used when loading.
			foreach(area_data_t data in m_areaDataList) {
				string filename = CommonContainer.Event.Travel.mapFile(data.areaId);
				Framework.AssetBundleManager.UnloadFile(filename);
			}

			UiTravelEventStageCell.UnloadReq();
			Framework.AssetBundleManager.UnloadExec();
		}


		public void OnClickPrev() {
			set_page(m_currentPageIdx - 1);
		}

		public void OnClickNext() {
			set_page(m_currentPageIdx + 1);
		}

		public void OnClickHowToPlay() {
			// The help page opens only during a travel event and only when the server supplied a
			// non-empty help URL.
			if(PorthosComm.Event.eventType == Telrorex.Network.GameDef.eEVENT_TYPE.TRAVEL) {
				string url = PorthosComm.networkData.eventBase.url_help;
				if(string.IsNullOrEmpty(url) == false) {
					string title = Framework.LocalizationManager.Get("EVENT_TRAVEL_STAGE_SELECT_HOW_TO_PLAY");
					UiWindowFactory.OpenWebView(title, url, null, false);
				}
			}
		}


		private IEnumerator routine_prepare() {
			yield return StartCoroutine(routine_load_stage_data());
			// An empty list means the fetch failed or this is not a travel event. UI creation is
			// skipped, because it indexes the first area and its first cell.
			if(m_areaDataList.Count == 0) {
				m_buttonPrevObj.SetActive(false);
				m_buttonNextObj.SetActive(false);
				selfPrepared = true;
				yield break;
			}
			yield return StartCoroutine(routine_create_ui());

			set_page_on_open();

			// This is a one-shot flag, cleared as soon as it is read. The item-select UI is pushed
			// only if a stage is already selected and the home manager exists.
			if(HomeStatics.EventData.Travel.isOpenSelectItemImmediately) {
				HomeStatics.EventData.Travel.isOpenSelectItemImmediately = false;

				if(Framework.SingletonBase<HomeManager>.Instance != null && HomeStatics.EventData.Travel.stageData != null) {
					HomeManager.PushSelectItemUiReq(Home.ePushUiAction.Overlay);
				}
			}

			selfPrepared = true;
		}

		private IEnumerator routine_load_stage_data() {
			Telrorex.Network.GamePreEventStartResponse event_start_response = null;

			// Uses a comm component already on this object rather than adding one. If this is not
			// a travel event no request is made, so the wait loop ends at once and the response
			// stays null.
			Framework.SimServerComm comm = GetComponent<Framework.SimServerComm>();

			Telrorex.Network.GameDef.eEVENT_TYPE event_type = PorthosComm.Event.eventType;
			if(event_type == Telrorex.Network.GameDef.eEVENT_TYPE.TRAVEL) {
				// travel event.
				{
					int event_id = PorthosComm.Event.eventId;
					comm.RequestComm(
						Telrorex.Network.GamePreEventStartRequest.Create(event_id),
						delegate(bool success, Framework.ServerWebResponse response) {
							if(success) {
								event_start_response = response as Telrorex.Network.GamePreEventStartResponse;
							}
						}
					);
				}
			}

			while(comm.isCommunicating == true) {
				yield return null;
			}

			if(event_start_response == null) {
				m_areaDataList = new List<area_data_t>();
				yield break;
			}

			// Builds the page list from the response, sorted by area id.
			m_areaDataList = create_area_data(event_start_response.travel_area_list, event_start_response.travel_stage_list);

			int rank = 0;
			// The rank stays 0 when ranking is disabled or no personal ranking was sent, and "--"
			// is passed as the alternative text.
			if(event_start_response.ranking_enable > 0 && event_start_response.my_ranking != null) {
				rank = event_start_response.my_ranking.rank;
			}
			HomeCommon.Event.SetRankStr(m_rankingLabel, "EVENT_RANKING_MEDAL_NOW_RANK_FORMAT", rank, "--");
		}

		private IEnumerator routine_create_ui() {
			// Every map file and the cast-icon file are queued first, and a single exec call waits
			// for all of them before anything is instantiated.
			foreach(area_data_t area_data in m_areaDataList) {
				string filename = CommonContainer.Event.Travel.mapFile(area_data.areaId);
				Framework.AssetBundleManager.LoadStorageOrDownloadFile(filename);
			}

			UiTravelEventStageCell.LoadReq();

			yield return StartCoroutine(Framework.AssetBundleManager.LoadStorageOrDownloadExec());

			foreach(area_data_t area_data in m_areaDataList) {
				string filename = CommonContainer.Event.Travel.mapFile(area_data.areaId);
				// The map object is created under the page root, and each of its cells then
				// reports clicks to set_cursor_on_click.
				area_data.CreateUi(filename, m_pageRoot);

				area_data.m_cellList.ForEach(delegate(UiTravelEventStageCell cell) {
					cell.onClickAction += set_cursor_on_click;
				});
			}

			// The cursor starts under the first cell of the first area; set_page moves it right
			// after.
			UiTravelEventStageCell current_cell = m_areaDataList[0].m_cellList[0];
			m_stageCursorObj = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(m_stageCursorPrefab, Framework.UiManager.TAG_DEFAULT, current_cell.transform.parent);
		}

		/// <summary>
		/// Stores the cell's stage as the current selection, then reparents the cursor. It resets
		/// the cursor's local transform so that it sits exactly at the origin of the cell's parent
		/// slot.
		/// </summary>
		private void set_cursor(UiTravelEventStageCell in_cell) {
			HomeStatics.EventData.Travel.stageData = in_cell.stageData;

			if(m_stageCursorObj != null) {
				m_stageCursorObj.SetActive(true);
				m_stageCursorObj.transform.parent        = in_cell.transform.parent;
				m_stageCursorObj.transform.localPosition = Vector3.zero;
				m_stageCursorObj.transform.localScale    = Vector3.one;
				m_stageCursorObj.transform.localRotation = Quaternion.identity;
			}
		}

		private void set_cursor_on_click(UiTravelEventStageCell in_cell) {
			set_cursor(in_cell);
			if(Framework.SingletonBase<HomeManager>.Instance != null) {
				HomeManager.PushSelectItemUiReq(Home.ePushUiAction.Overlay);
			}
		}


		/// <summary>
		/// Each area receives the stages whose area_id matches its own, sorted by stage_id, and the
		/// areas are then sorted by area_id. For example, areas [2, 1] with stages (1,3), (2,1) and
		/// (1,1) give area 1 with stages 1 and 3, then area 2 with stage 1. Stages whose area_id
		/// matches no area are dropped. A page index is a position in this list, not an area id.
		/// </summary>
		private static List<area_data_t> create_area_data(
				Telrorex.Network.TravelEventAreaData[]	in_areaDataArray,
				Telrorex.Network.TravelEventStageData[]	in_stageDataArray) {
			List<area_data_t> area_data_list = new List<area_data_t>();
			foreach(Telrorex.Network.TravelEventAreaData area_data in in_areaDataArray) {
				area_data_t local_data = new area_data_t();
				local_data.m_areaData = area_data;
				local_data.m_stageDataList = new List<Telrorex.Network.TravelEventStageData>(System.Array.FindAll(in_stageDataArray, delegate(Telrorex.Network.TravelEventStageData d) {
					return d.area_id == local_data.areaId;
				}));
				local_data.m_stageDataList.Sort(delegate(Telrorex.Network.TravelEventStageData lhs, Telrorex.Network.TravelEventStageData rhs) {
					return lhs.stage_id.CompareTo(rhs.stage_id);
				});

				area_data_list.Add(local_data);
			}
			area_data_list.Sort(delegate(area_data_t lhs, area_data_t rhs) {
				return lhs.m_areaData.area_id.CompareTo(rhs.m_areaData.area_id);
			});

			return area_data_list;
		}

		private void set_page_on_open() {
			int page_idx = -1;

			{
				// select last selected page.
				Telrorex.Network.TravelEventStageData stage_data = HomeStatics.EventData.Travel.stageData;
				if(stage_data != null) {
					for(int i = 0; i < m_areaDataList.Count; ++i) {
						if(m_areaDataList[i].FindCell(stage_data) != null) {
							page_idx = i;
							break;
						}
					}
				}
			}
			// If there is no saved stage or it lies on no page, the last page holding any active
			// stage is chosen. Otherwise page 0 is used. For example, with three areas where only
			// areas 0 and 1 have active stages, page 1 opens.
			if(page_idx < 0) {
				// select last active page.
				for(int i = m_areaDataList.Count - 1; i >= 0; --i) {
					bool is_exist = m_areaDataList[i].m_cellList.Exists(delegate(UiTravelEventStageCell cell) {
						return cell.stageData.is_active > 0;
					});
					if(is_exist) {
						page_idx = i;
						break;
					}
				}
			}
			set_page(page_idx >= 0 ? page_idx: 0);
		}

		private void set_page(int in_idx) {
			// Clamping keeps the prev and next clicks in range. For example, clicking prev on page
			// 0 asks for -1 and stays on page 0. Only the current page's map object is left
			// active.
			m_currentPageIdx = Mathf.Clamp(in_idx, 0, m_areaDataList.Count - 1);
			for(int i = 0; i < m_areaDataList.Count; ++i) {
				m_areaDataList[i].m_go.SetActive(i == m_currentPageIdx);
			}

			string title = Framework.LocalizationManager.Get("EVENT_TRAVEL_STAGE_SELECT_AREA_TITLE");
			// The title is filled with the area id, not the page index.
			m_areaLabel.text = string.Format(title, m_areaDataList[m_currentPageIdx].areaId);
			m_buttonPrevObj.SetActive(m_currentPageIdx > 0);
			m_buttonNextObj.SetActive(m_currentPageIdx < (m_areaDataList.Count - 1));

			area_data_t area_data = m_areaDataList[m_currentPageIdx];

			{
				// The cursor goes to the saved stage if it is on this page, otherwise to the
				// page's last active stage, and is hidden if there is neither. Because set_cursor
				// writes stageData, turning the page alone changes the stored selection to a stage
				// on that page.
				UiTravelEventStageCell cell = area_data.FindCell(HomeStatics.EventData.Travel.stageData);
				if(cell == null) {
					cell = area_data.FindLastActiveCell();
				}
				if(cell != null) {
					set_cursor(cell);
				} else {
					m_stageCursorObj.SetActive(false);
				}
			}

			if(area_data.isActive) {
				m_areaMaskObj.SetActive(false);
				m_areaActivationDateLabel.text = string.Empty;
			} else {
				// An inactive area is covered by the mask, and its activation month and date are
				// filled into the format string.
				m_areaMaskObj.SetActive(true);
				m_areaActivationDateLabel.text = string.Format(Framework.LocalizationManager.Get("EVENT_TRAVEL_STAGE_SELECT_AREA_ACTIVATION_FORMAT"), area_data.m_areaData.active_month, area_data.m_areaData.active_date);
			}

			area_data.OnChangePage();
		}


		/// <summary>
		/// Per-page data: the server area, its sorted stages, and the map object and cells that
		/// CreateUi creates. m_go and m_cellList stay null until CreateUi runs.
		/// </summary>
		private class area_data_t {
			public Telrorex.Network.TravelEventAreaData m_areaData = null;
			public List<Telrorex.Network.TravelEventStageData> m_stageDataList = null;

			public GameObject m_go = null;
			public List<UiTravelEventStageCell> m_cellList = null;

			public int areaId {
				get { return m_areaData.area_id; }
			}
			public bool isActive {
				get { return m_areaData.is_active > 0; }
			}

			public void CreateUi(string in_filename, Transform in_mapRoot) {
				m_cellList = new List<UiTravelEventStageCell>();

				m_go = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(in_filename, Framework.UiManager.TAG_DEFAULT, in_mapRoot);

				HomeTravelEventMap			map		= m_go.GetComponent<HomeTravelEventMap>();

				// Stage i is placed at map slot i, in stage_id order. Stages beyond the map's slot
				// count get no cell, and extra slots stay empty. Each cell's widgets are raised by
				// one depth.
				int count = Mathf.Min(map.m_stageTransformArray.Length, m_stageDataList.Count);
				for(int i = 0; i < count; ++i) {
					Transform					place_transform = map.m_stageTransformArray[i];
					Telrorex.Network.TravelEventStageData	stage_data = m_stageDataList[i];

					UiTravelEventStageCell cell = UiTravelEventStageCell.Create(place_transform, 1);
					// False selects the normal star display rather than the result display.
					cell.SetStageData(stage_data, false);

					m_cellList.Add(cell);
				}
			}

			public UiTravelEventStageCell FindCell(Telrorex.Network.TravelEventStageData in_stageData) {
				if(in_stageData != null) {
					int index = m_cellList.FindIndex(delegate(UiTravelEventStageCell cell) {
						// Matches on area and stage ids rather than on the object reference, so an
						// equal stage held in a different instance still finds its cell.
						return cell.stageData.area_id == in_stageData.area_id && cell.stageData.stage_id == in_stageData.stage_id;
					});
					if(index >= 0) {
						return m_cellList[index];
					}
				}
				return null;
			}

			public UiTravelEventStageCell FindLastActiveCell() {
				// The search runs from the end, so this returns the active cell with the highest
				// stage_id.
				int index = m_cellList.FindLastIndex(delegate(UiTravelEventStageCell cell) {
					return cell.stageData.is_active > 0;
				});
				if(index >= 0) {
					return m_cellList[index];
				}
				return null;
			}

			public void OnChangePage() {
				m_cellList.ForEach(delegate(UiTravelEventStageCell cell) {
					cell.OnChangePage();
				});
			}
		}
	}
}

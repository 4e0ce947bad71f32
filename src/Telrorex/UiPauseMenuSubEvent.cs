/*
 * Fills the event pause-menu page from the travel-event stage data in the network game-start data.
 * It sets the stage label, the main mission and the sub-missions, and creates a fresh stage icon
 * cell. When that data is null, the label is cleared and every mission is reset through its
 * parameterless Initialize instead.
 */
using UnityEngine;
using System;

namespace Telrorex
{
	public class UiPauseMenuSubEvent : UiPauseMenuSubNormal
	{
		[Space(16), Header("- UiPauseMenuSubEvent")]
		public Transform		m_iconRoot;
		public UIWidget			m_iconDepthWiget;

		[Space(8)]
		public UILabel			m_stageLabel;

		[Space(8)]
		public TravelEventCommon.Mission	m_mainMission;
		[Space(8)]
		public TravelEventCommon.Mission[]			m_subMissionArray;



		[Serializable]
		public class sub_mission_t {
			public Animator		m_starAnimator;
			public UILabel		m_expLabel;
		}

		UiTravelEventStageCell					m_stageCell;




		void Awake() {
		}

		public override void OnOpen() {
			Telrorex.Network.TravelEventStageData	tmp_data;

			tmp_data = PorthosComm.networkData.gameStartData.travelEventStageData;

			if (tmp_data != null) {
				string		tmp_str;

				tmp_str = Framework.LocalizationManager.Get("PAUSE_MENU_EVENT_AREA_STAGE_FORMAT");;
				m_stageLabel.text = string.Format(tmp_str, tmp_data.area_id, tmp_data.stage_id);

				m_mainMission.Initialize(tmp_data);

				int		tmp_length;

				// Only as many sub-missions are filled as both the slots and the server list can
				// supply; with 3 slots and 2 entries, slot index 2 is left untouched.
				tmp_length = Mathf.Min(m_subMissionArray.Length, tmp_data.sub_mission_list.Length);
				for (int tmp_i = 0; tmp_i < tmp_length; tmp_i++) {
					m_subMissionArray[tmp_i].Initialize(tmp_data.sub_mission_list[tmp_i]);
				}

				// Each open builds a new cell, so a cell kept from an earlier open is destroyed
				// first to avoid stacking icons under the icon root.
				if (m_stageCell != null) GameObject.Destroy(m_stageCell.gameObject);
				// The depth passed to Create is taken from the marker widget, not a fixed number,
				// so it follows that widget's setting in the layout.
				m_stageCell = UiTravelEventStageCell.Create(m_iconRoot, m_iconDepthWiget.depth);
				m_stageCell.DisableButtonBehavior();
				m_stageCell.SetStageData(tmp_data, false);
			}
			else {
				m_stageLabel.text = string.Empty;

				m_mainMission.Initialize();
				Array.ForEach<TravelEventCommon.Mission>(m_subMissionArray, (sub_mission) => {
					sub_mission.Initialize();
				});
			}
		}
	}
} // namespace Porthos

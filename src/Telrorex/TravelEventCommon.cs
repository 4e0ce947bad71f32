/*
 * Holds the serializable Mission panel. It fills an explanation label from stage or sub-mission
 * data and shows the clear mark when is_clear is positive.
 */
using System;
using UnityEngine;
using Telrorex.Network;

namespace Telrorex {
	public class TravelEventCommon : MonoBehaviour {

		[Serializable]
		public class Mission {
			public UILabel m_explanationLabel;
			public HomeCommon.Clearmark m_clearMark;

			/// <summary>
			/// Clears the label only; the clear mark is not touched by this overload.
			/// </summary>
			public void Initialize() {
				m_explanationLabel.text = string.Empty;
			}

			public void Initialize(TravelEventStageData in_stageData) {
				m_explanationLabel.text = in_stageData.message;
				if(in_stageData.is_clear > 0) {
					m_clearMark.PlayStay();
				}
			}

			public void Initialize(TravelEventSubMissionData in_subMissionData) {
				m_explanationLabel.text = in_subMissionData.message;
				if(in_subMissionData.is_clear > 0) {
					m_clearMark.PlayStay();
				}
			}
		}
	}
}

/*
 * Stage cell placed on travel-event maps. Create instantiates the cell prefab under a map slot and
 * adds the cast-icon object beneath the cast icon variant. It can also raise every widget's depth.
 * SetStageData fills in the stage number, the icon variant, the button's enabled state and the
 * sub-mission stars, with a separate star rule for result screens. Clicks are forwarded through
 * onClickAction only when stage data is set and both home singletons exist. The stage-select
 * window calls LoadReq and finishes the asset load before calling Create.
 */
using UnityEngine;
using System;

namespace Telrorex {
	public class UiTravelEventStageCell : MonoBehaviour {
		/// <summary>
		/// These values double as indexes into m_iconObjArray, and a stage's is_special value is
		/// cast straight to this type.
		/// </summary>
		public enum eIconType {
			Normal = 0,
			Special,
			Cast,
		};


		public UIButton m_button = null;

		[ArrayEnumLabel(typeof(eIconType))]
		[Space(8)]
		public GameObject[] m_iconObjArray;

		[Space(8)]
		public UILabel m_stageNumLabel = null;
		public GameObject[] m_subMissionStarObjArray = null;


		private Telrorex.Network.TravelEventStageData m_stageData = null;


		public Telrorex.Network.TravelEventStageData stageData {
			get { return m_stageData; }
		}
		public Action<UiTravelEventStageCell> onClickAction { get; set; }


		public static void LoadReq() {
			Framework.AssetBundleManager.LoadStorageOrDownloadFile(CommonContainer.Event.Travel.StageCastIconFile);
		}
		public static void UnloadReq() {
			Framework.AssetBundleManager.UnloadFile(CommonContainer.Event.Travel.StageCastIconFile);
		}
		public static UiTravelEventStageCell Create(Transform in_root, int in_addDepth = 0) {
			GameObject go = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(CommonContainer.GetPrefab(CommonContainer.ePrefab.TravelEventStageCell), Framework.UiManager.TAG_DEFAULT, in_root);
			// Local rotation is reset so the cell stays upright whatever the slot's rotation.
			go.transform.localRotation = Quaternion.identity;

			UiTravelEventStageCell instance = go.GetComponent<UiTravelEventStageCell>();
			Transform icon_root = instance.m_iconObjArray[(int)eIconType.Cast].transform;
			GameObject cast_icon_go = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(CommonContainer.Event.Travel.StageCastIconFile, Framework.UiManager.TAG_DEFAULT, icon_root);
			// The cast icon takes on the world rotation of its icon root.
			cast_icon_go.transform.rotation = icon_root.rotation;

			// Example: with in_addDepth 1, a widget at depth 5 becomes 6. The stage-select window
			// passes 1.
			if(in_addDepth != 0) {
				foreach(UIWidget widget in go.GetComponentsInChildren<UIWidget>()) {
					widget.depth += in_addDepth;
				}
			}

			return instance;
		}


		public void DisableButtonBehavior() {
			// Puts the button into its normal look at once, then removes its collider so that it
			// no longer receives clicks.
			m_button.SetState(UIButtonColor.State.Normal, true);
			Destroy(m_button.GetComponent<Collider>());
		}
		public void SetStageData(Telrorex.Network.TravelEventStageData in_stageData, bool in_isResult) {
			m_stageData = in_stageData;

			set_stage_number(m_stageData.stage_id);
			// is_special is used directly as the icon index. 0, 1 and 2 select Normal, Special and
			// Cast; a value outside the array enables no icon.
			set_icon_type((eIconType)m_stageData.is_special);
			set_active(m_stageData.is_active > 0);
			if(in_isResult) {
				set_sub_mission_star_on_result(m_stageData.sub_mission_list);
			} else {
				set_sub_mission_star(m_stageData.sub_mission_list);
			}
		}
		public void SetSubMissionStarOnResult(int in_idx, bool in_onoff) {
			set_sub_mission_star(in_idx, in_onoff);
		}
		public void OnChangePage() {
			set_icon_type((eIconType)m_stageData.is_special);
		}

		public void OnClick() {
			if(m_stageData != null && Framework.SingletonBase<HomeManager>.Instance != null && Framework.SingletonBase<HomeContainer>.Instance != null) {
				if(onClickAction != null) {
					onClickAction.Invoke(this);
				}
			}
		}


		private void set_active(bool in_onoff) {
			m_button.isEnabled = in_onoff;
		}
		private void set_stage_number(int in_number) {
			m_stageNumLabel.text = in_number.ToString();
		}
		private void set_sub_mission_star(int in_idx, bool in_onoff) {
			// Indexes outside the star array are ignored.
			if((0 <= in_idx) && (in_idx < m_subMissionStarObjArray.Length)) {
				m_subMissionStarObjArray[in_idx].SetActive(in_onoff);
			}
		}
		private void set_sub_mission_star(Telrorex.Network.TravelEventSubMissionData[] in_subMissionDataArray) {
			// All stars are turned off first, so stars beyond the number of sub-missions stay off.
			Array.ForEach(m_subMissionStarObjArray, delegate(GameObject go) {
				go.SetActive(false);
			});
			int count = Mathf.Min(m_subMissionStarObjArray.Length, in_subMissionDataArray.Length);
			for(int i = 0; i < count; ++i) {
				m_subMissionStarObjArray[i].SetActive(in_subMissionDataArray[i].is_clear > 0);
			}
		}
		private void set_sub_mission_star_on_result(Telrorex.Network.TravelEventSubMissionData[] in_subMissionDataArray) {
			Array.ForEach(m_subMissionStarObjArray, delegate(GameObject go) {
				go.SetActive(false);
			});
			int count = Mathf.Min(m_subMissionStarObjArray.Length, in_subMissionDataArray.Length);
			for(int i = 0; i < count; ++i) {
				Telrorex.Network.TravelEventSubMissionData subMission = in_subMissionDataArray[i];
				// On result screens a star is lit only if its sub-mission was already cleared and
				// is not flagged as cleared now. SetSubMissionStarOnResult can switch a single
				// star by index.
				m_subMissionStarObjArray[i].SetActive(subMission.is_clear > 0 && subMission.is_clear_now <= 0);
			}
		}
		/// <summary>
		/// Enables only the object matching the type. The button's tween target is set to that
		/// object's first UISprite, or failing that its first UITexture, so the press tint applies
		/// to the visible icon.
		/// </summary>
		private void set_icon_type(eIconType in_iconType) {
			int icon_idx = (int)in_iconType;
			for(int i = 0; i < m_iconObjArray.Length; ++i) {
				bool is_enable = (i == icon_idx);
				GameObject go = m_iconObjArray[i];
				go.SetActive(is_enable);
				if(is_enable) {
					UISprite sprite = go.GetComponentInChildren<UISprite>();
					if(sprite != null) {
						m_button.tweenTarget = sprite.gameObject;
					} else {
						UITexture texture = go.GetComponentInChildren<UITexture>();
						if(texture != null) {
							m_button.tweenTarget = texture.gameObject;
						}
					}
				}
			}
		}
	}
}

/*
 * Panel showing the current box round number, the reward condition text, the prize icon, and
 * either a halfway or a complete view. HomeEventCollectionList sets these properties after
 * instantiating it, and the bonus-detail button opens the event's reward URL in a web view.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventCollectionListPrize :MonoBehaviour
	{
		public UILabel m_labelNumberOfBox;
		public UILabel m_labelPresentCondition;
		public UISprite m_spritePresentIcon;
		[Space(8f)]
		public GameObject m_halfwayRootObj;
		public GameObject m_completeRootObj;
		public int NumberOfBox
		{
			set
			{
				m_labelNumberOfBox.text = string.Format("{0}" , value);
			}
		}
		public string PresentCondition
		{
			set
			{
				m_labelPresentCondition.text = value;
			}
		}
		public Network.PrizeData prizeData
		{
			set
			{
				m_spritePresentIcon.spriteName = HomeStatics.PrizeDataToSpriteName(value);
			}
		}
		/// <summary>
		/// Exactly one root is active: true shows the complete view, false the halfway view.
		/// </summary>
		public bool isAllComplete
		{
			set
			{
				m_halfwayRootObj.SetActive(!value);
				m_completeRootObj.SetActive(value);
			}
		}
		void Awake()
		{
			m_labelNumberOfBox.text = string.Empty;
			m_labelPresentCondition.text = string.Empty;
		}
		public void OnClikBonusDetail()
		{
			string url = null;
			// A URL is read only when an event type other than the enum default is active.
			if (PorthosComm.Event.eventType != default(Network.GameDef.eEVENT_TYPE))
			{
				url = PorthosComm.networkData.eventBase.url_reward;
			}
			if (!string.IsNullOrEmpty(url))
			{
				UiWindowFactory.OpenWebView(LocalizationManager.Get("EVENT_COLLECTION_LIST_BTN_BONUS_DETAIL"), url);
			}
		}
	}

}

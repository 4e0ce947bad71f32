/*
 * Represents one friend row in the invitation list. RefData holds a FriendData, and Start calls
 * UpdateCell, which fills the name, score, last-access text, UserID and character icon.
 * OnCellToggled passes the toggle's new value to onCellChecked, and ChangeToggleStatus lets the
 * owning list lock or unlock the cell.
 */
using UnityEngine;
using Telrorex.Network;
using System;
using Framework;

namespace Telrorex
{
	public class HomeInvitationCell : MonoBehaviour
	{
		public delegate void OnCheckInvitationCell(HomeInvitationCell invitationCell, bool cellChecked);
		public OnCheckInvitationCell onCellChecked;

		[SerializeField] private UILabel m_name = null;
		[SerializeField] private UILabel m_score = null;
		[SerializeField] private UILabel m_lastAccessTime = null;
		[SerializeField] private UISprite m_icon = null;
		[SerializeField] private UIToggle m_toggle = null;

		private FriendData m_refData = null;
		private int m_userID = -1;

		private static int LARGEST_ACCESS_DAYS_DISPLAY = 3;
		private static int SMALLEST_ACCESS_MINUTES_DISPLAY = 1;
		/// <summary>
		/// Write-only; the value is elapsed milliseconds. 2 days shows the days text with 2, 5 days
		/// shows the more-than text with 3, 4 hours shows the hours text, 30 minutes shows the
		/// minutes text with 30, and anything under 2 minutes shows 1 minute.
		/// </summary>
		public int LastAccessTime {
			set {
				TimeSpan ts = TimeSpan.FromMilliseconds((double)value);
				if (ts.Days > 0) {
					if (ts.Days <= LARGEST_ACCESS_DAYS_DISPLAY) {
						m_lastAccessTime.text = string.Format(Localization.Get("STAMINA_LOGIN_DAYS_BEFORE"), ts.Days);
					} else {
						m_lastAccessTime.text = string.Format(Localization.Get("STAMINA_LOGIN_MORE_THAN_DAYS_BEFORE"), LARGEST_ACCESS_DAYS_DISPLAY);
					}
				} else if (ts.Hours > 0) {
					m_lastAccessTime.text = string.Format(Localization.Get("STAMINA_LOGIN_HOURS_BEFORE"), ts.Hours);
				} else if (ts.Minutes > SMALLEST_ACCESS_MINUTES_DISPLAY) {
					m_lastAccessTime.text = string.Format(Localization.Get("STAMINA_LOGIN_MINS_BEFORE"), ts.Minutes);
				} else {
					m_lastAccessTime.text = string.Format(Localization.Get("STAMINA_LOGIN_MINS_BEFORE"), SMALLEST_ACCESS_MINUTES_DISPLAY);
				}
			}
		}

		public int UserID {
			get { return m_userID; }
			set { m_userID = value; }
		}

		public FriendData RefData {
			get { return m_refData; }
			set { m_refData = value; }
		}

		public bool toggleValue {
			get { return m_toggle.value; }
			set { m_toggle.value = value; }
		}

		public string Name {
			get { return m_name.text; }
			set { m_name.text = value; }
		}

		//#region Unity lifecycles.
		private void Awake()
		{
		}

		private void Start()
		{
			UpdateCell();
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}
		//#endregion Unity lifecycles.

		public void OnCellToggled()
		{
			// UIToggle.current is the toggle whose change event is running, so this has to be
			// called from that event.
			if (onCellChecked != null)
				onCellChecked(this, UIToggle.current.value);
		}

		//#region _ Sets.
		public void ChangeToggleStatus(bool isChangeToOn)
		{
			// Only the tint and the collider change, never the toggle's value; a disabled collider
			// stops clicks on the toggle.
			if (isChangeToOn == true)
			{
				UIToggle toggle = m_toggle.GetComponent<UIToggle>();
				UISprite sprite = toggle.GetComponent<UISprite>();
				sprite.color = Color.white;
				Collider col = toggle.GetComponent<Collider>();
				col.enabled = true;
			}
			else
			{
				UIToggle toggle = m_toggle.GetComponent<UIToggle>();
				UISprite sprite = toggle.GetComponent<UISprite>();
				sprite.color = Color.gray;
				Collider col = toggle.GetComponent<Collider>();
				col.enabled = false;
			}
		}

		public void UpdateCell(FriendData in_friendData)
		{
			RefData = in_friendData;
			UpdateCell();
		}

		public virtual void UpdateCell()
		{
			// Does nothing without data. Characters the name font cannot draw become '?'.
			if (RefData != null)
			{
				m_name.text = FontUtil.ReplaceUndrawable(m_name.trueTypeFont, RefData.name, '?');
				m_score.text = RefData.score.ToString("#,0");
				LastAccessTime = RefData.last_access;
				UserID = RefData.user_id;

				// The icon comes from the friend's character ID, which is mapped to a sprite ID
				// and then to an atlas and sprite name.
				int spriteId = CommonContainer.GetSpriteId(RefData.use_character_id);
				Framework.Generic.Pair<UIAtlas, string> iconData = CommonContainer.FindSmallIconSpriteData(spriteId);
				m_icon.atlas = iconData.first;
				m_icon.spriteName = iconData.second;
			}
		}
		//#endregion _ Sets.
	}
}

/*
 * Captures the screen and lets the player share it with a message, then may claim a reward for a
 * room post. co_post runs the optional before-capture hook, takes the screenshot and runs the
 * after-capture hook, showing an error if saving failed. Otherwise a share dialog's Yes and No
 * answers pick Twitter or LINE. The message combines a localized template, the user name, an
 * optional invite-ID line and a share URL. After a post, a reward request may run, m_get_dia
 * records whether the server granted it, and a final dialog reports the outcome.
 */
using System.Collections;

/// <summary>
/// SNS投稿マネージャー
/// </summary>
namespace Telrorex
{
	public class SNSPostManager : Framework.SingletonBase<SNSPostManager>
	{		
		/// <summary>
		/// This is reset when each post starts, so read it only after the Post or PostRoom
		/// coroutine has ended.
		/// </summary>
		public static bool isGetDia
		{
			get { return Instance.m_get_dia; }
		}
		private bool m_get_dia = false;
		
		public static System.Action onBeforeCapture
		{
			get { return Instance.m_onBeforeCapture; }
			set { Instance.m_onBeforeCapture = value; }
		}
		private System.Action m_onBeforeCapture = null;
		
		public static System.Action onAfterCapture
		{
			get { return Instance.m_onAfterCapture; }
			set { Instance.m_onAfterCapture = value; }
		}
		private System.Action m_onAfterCapture = null;

		protected override void OnSingletonAwake()
		{
		}
		void Start()
		{
		}

		void Update()
		{
		}
		protected override void OnSingletonDestroy()
		{
		}
		
		public IEnumerator Post(string in_dialog_title, string in_dialog_message, string in_dialog_post)
		{
			yield return StartCoroutine( co_post( in_dialog_title, in_dialog_message, in_dialog_post ) );
		}
		
		public IEnumerator PostRoom(bool in_chance_dia)
		{
			var in_dialog_title  = "DIALOG_SHARE_ROOM_TITLE";
			var in_dialog_message = "DIALOG_SHARE_ROOM_MESSAGE";
			var in_dialog_post    = "DIALOG_SHARE_ROOM_POST_MSG";
		
			yield return StartCoroutine( co_post( in_dialog_title, in_dialog_message, in_dialog_post, true, in_chance_dia ) );
		}

		IEnumerator co_post(string in_dialog_title, string in_dialog_message, string in_dialog_post, bool is_room_post = false, bool in_chance_dia = false)
		{
			// Cleared first so a reward from an earlier post never shows in this post's result
			// dialog.
			m_get_dia = false;
			
			// Either hook may be null; they run just before and just after the screenshot
			// coroutine.
			if (m_onBeforeCapture != null)
			{
				m_onBeforeCapture();
			}
			
			yield return StartCoroutine(Framework.CaptureScreenUtil.TakeScreenshot());
			
			if (m_onAfterCapture != null)
			{
				m_onAfterCapture();
			}
			
			Framework.UiDialogHandle handle;

			if (Framework.CaptureScreenUtil.saveSucceeded == false)
			{
				Framework.UiManager.ePanel panel = Framework.UiManager.ePanel.Middle;
				handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_CANT_CAPTURE", panel);
				yield return StartCoroutine(handle.WaitForResponse());
			}
			else
			{
				if( is_room_post )
				{
					handle = UiDialogFactory.OpenShareRoom( in_dialog_title, in_dialog_message, in_chance_dia );
				}
				else
				{
					handle = UiDialogFactory.OpenShare( in_dialog_title, in_dialog_message );
				}
				yield return StartCoroutine(handle.WaitForResponse());

				var id_str = Framework.SingletonBase<NoahPartyManager>.Instance.inviteID();
				
				// The invite line is formatted only when an ID exists; otherwise the empty string
				// fills its slot in the message.
				if (id_str != string.Empty)
				{
					id_str = string.Format(Framework.LocalizationManager.Get("DIALOG_SHARE_ID_STR"), id_str);
				}

				// The user name is format argument 0 and the invite text is argument 1; the share
				// URL is added on its own line.
				var msg = string.Format(Framework.LocalizationManager.Get(in_dialog_post),PorthosComm.networkData.userData.name,id_str);
				var url = Framework.LocalizationManager.Get("DIALOG_SHARE_URL");
				msg = msg + "\n" + url;
				bool posted = false;
				bool is_twitter = false;
				
				// Yes goes to Twitter and No goes to LINE; any other result posts nothing, and
				// only the capture clear below follows.
				if (handle.Result == Framework.UiDialogHandle.eResult.Yes)
				{
					if (Framework.SocialUtil.twitterInstalled == false)
					{
						Framework.UiManager.ePanel panel = Framework.UiManager.ePanel.Middle;
						handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_NOT_INSTALLED_TWITTER", panel);
						yield return StartCoroutine(handle.WaitForResponse());
					
						// The post ends here, so no reward request or result dialog follows.
						yield break;
					}
					
					yield return StartCoroutine(Framework.CaptureScreenUtil.PostTwitter(msg, string.Empty));
					posted = true;
					is_twitter = true;
				}
				else if (handle.Result == Framework.UiDialogHandle.eResult.No)
				{
					if (Framework.SocialUtil.lineInstalled == false)
					{
						Framework.UiManager.ePanel panel = Framework.UiManager.ePanel.Middle;
						handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_NOT_INSTALLED_LINE", panel);
						yield return StartCoroutine(handle.WaitForResponse());
					
						yield break;
					}
					yield return StartCoroutine(Framework.CaptureScreenUtil.PostLine(msg));
					posted = true;
				}
				
				Framework.CaptureScreenUtil.Clear();
				
				if (posted == true)
				{
					if( in_chance_dia )
					{
						// For LINE the reward is requested without a success check; for Twitter,
						// only when the share reports success. Example: a room post with the
						// reward chance on that is cancelled on Twitter skips the reward and shows
						// the failure dialog.
						if( is_twitter == false || Framework.CaptureScreenUtil.shareActionSucceeded )
						{
							yield return StartCoroutine( co_get_dia() );
						}
					}


					// Only the Twitter path tells success with reward, success and failure apart;
					// LINE always shows the same closing notice.
					if (is_twitter)
					{
						if( Framework.CaptureScreenUtil.shareActionSucceeded )
						{
							if (m_get_dia)
							{
								handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_POSTED_GET_DIA", Framework.UiManager.ePanel.Middle);
							}
							else
							{
								handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_POSTED", Framework.UiManager.ePanel.Middle);
							}
						}
						else
						{
							handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_FAILED", Framework.UiManager.ePanel.Middle);
						}
						yield return StartCoroutine(handle.WaitForResponse());
					}
					else
					{
						Framework.UiManager.ePanel panel = Framework.UiManager.ePanel.Middle;
						handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_SHARE_END_LINE", panel);
						yield return StartCoroutine(handle.WaitForResponse());
					}
				}
			}
		}

		IEnumerator co_get_dia()
		{
			var comm = gameObject.AddComponent<Framework.SimServerComm>();

			comm.RequestComm
			(
				Network.GameUserRoomPostSNSRequest.Create(),
				delegate(bool success, Framework.ServerWebResponse response)
				{
					if( success )
					{
						var result = response as Network.GameUserRoomPostSNSResponse;
						if( result != null )
						{
							// The reward counts only when is_reword_get is exactly 1; a failed
							// request leaves the flag false.
							m_get_dia = (result.is_reword_get == 1);
						}
					}
				}
			);

			while( comm.isCommunicating == true )
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(comm);
		}
	}
}

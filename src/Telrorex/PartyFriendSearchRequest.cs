/*
 * A friend search window that shows the player's own invite ID and searches by text. Tapping the
 * label opens an overlay input dialog, waits for its confirmation, copies the text back, closes
 * the dialog and searches; the search button runs the same search on the current text. No results
 * bring up a not-found dialog; otherwise a results overlay opens, and its SearchText is mirrored
 * back here each frame until it closes. m_confirmed marks a search in progress and keeps the
 * button disabled through UiUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class PartyFriendSearchRequest : HomeFriendRequest
	{
		public UILabel m_userID;
		public UILabel m_searchLabel;
		public UIButton m_searchButton;
		public bool m_confirmed = false;

		[Header("- Prefabs")]
		public GameObject m_searchResultPrefab;
		public GameObject m_searchInputPrefab;

		private PartySearchInput m_searchInput;

		private string m_searchText = string.Empty;

		/// <summary>
		/// Empty text disables the button and shows the touch-here prompt; other text is shown on
		/// the label and enables the button.
		/// </summary>
		public string SearchText
		{
			get
			{
				return m_searchText;
			}
			set
			{
				m_searchText = value;

				if (m_searchText.Length == 0)
				{
					m_searchButton.isEnabled = false;
					m_searchLabel.text = LocalizationManager.Get("PARTY_SEARCH_TOUCH_HERE");
				}
				else if (m_searchLabel != null)
				{
					m_searchLabel.text = value;
					m_searchButton.isEnabled = true;
				}
			}
		}

		override protected void onStartPreparing()
		{
			base.onStartPreparing();

			m_userID.text = string.Format(LocalizationManager.Get("PARTY_SEARCH_MY_ID"), NoahPartyManager.Instance.inviteID());

			this.SearchText = string.Empty;
		}

		/// <summary>
		/// Checks the button every frame: forced off while m_confirmed is true, otherwise on
		/// exactly when there is search text.
		/// </summary>
		override protected void UiUpdate()
		{
			base.UiUpdate();

			if (m_searchButton != null)
			{
				if (m_confirmed)
				{
					if (m_searchButton.isEnabled)
					{
						m_searchButton.isEnabled = false;
					}
				}
				else if (!m_searchButton.isEnabled && SearchText.Length > 0)
				{
					m_searchButton.isEnabled = true;
				}
				else if (m_searchButton.isEnabled && SearchText.Length == 0)
				{
					m_searchButton.isEnabled = false;
				}
			}
		}

		public void OnSearchLabelClick()
		{
			StartCoroutine(inputSearchFriend());
		}

		public void OnClick_Search()
		{
			// click button AFTER text input
			if (this.SearchText.Length == 0) { return; }

			m_confirmed = true;

			StartCoroutine(searchFriend());
		}

		/// <summary>
		/// Unlike OnClick_Search, this path starts the search without setting m_confirmed.
		/// </summary>
		private IEnumerator inputSearchFriend()
		{
			// popup(push ui) search input dialog
			HomeManager.PushUiReq(this.m_searchInputPrefab, Home.ePushUiAction.Overlay);

			// wait instantiation and ready
			GameObject searchInputObj = null;
			// The dialog is found by its instantiated object name, retried each frame until it
			// exists, then waited on until Prepared.
			while (searchInputObj == null)
			{
				searchInputObj = GameObject.Find("PartySearchInputDialog(Clone)");
				yield return null;
			}
			PartySearchInput searchInput = searchInputObj.GetComponent<PartySearchInput>();
			while (searchInput.Prepared == false)
			{
				yield return null;
			}

			searchInput.user_name = string.Empty;
			while (searchInput.confirmed == false)
			{
				yield return null;
			}
			this.SearchText = searchInput.user_name;
			// The label shows the input field's raw value, which can differ from the user_name
			// copied into SearchText.
			m_searchLabel.text = searchInput.m_inputField.value;

			// destroy input dialog popup
			HomeManager.PopUiReq();

			// wait destroy
			while (searchInputObj != null)
			{
				yield return null;
			}

			// search friend
			yield return this.StartCoroutine(this.searchFriend());
		}

		private IEnumerator searchFriend()
		{
			bool isError = false;
			List<FriendData> userDataList = new List<FriendData>();

			// communicate with server for searching friends
			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GameFriendSearchRequest.Create(this.SearchText),
				/* onCommFinished */(bool success, ServerWebResponse response) =>
				{
					// On failure or a response of another type, the callback returns early,
					// userDataList stays empty, and the not-found dialog is shown.
					if (!success) { return; }
					GameFriendSearchResponse searchResponse = response as GameFriendSearchResponse;

					if (searchResponse == null) { return; }

					if (searchResponse.user_list != null)
					{
						for (int i = 0; i < searchResponse.user_list.Length; ++i)
						{
							userDataList.Add(searchResponse.user_list[i]);
						}
					}
				});

			while(comm.isCommunicating)
			{
				yield return null;
			}

			Destroy(comm);

			if (userDataList.Count == 0 && !isError)
			{
				// find none
				UiDialogHandle handle = UiDialogFactory.OpenConfirmation(
					"PARTY_SEARCH_RESULT_TITLE", "PARTY_SEARCH_RESULT_NOTFOUND");
				yield return this.StartCoroutine(handle.WaitForResponse());
				// Clearing m_confirmed after the dialog lets UiUpdate enable the button again for
				// a new search.
				m_confirmed = false;
			}
			else
			{
				// popup(push ui) search result
				HomeManager.PushUiReq(m_searchResultPrefab, Home.ePushUiAction.Overlay);

				// wait instantiation and setup
				GameObject uiPopObj = null;
				while (uiPopObj == null)
				{
					uiPopObj = GameObject.Find("PartyFriendSearchResults(Clone)");
					yield return null;
				}
				PartyFriendSearchResult searchResult = uiPopObj.GetComponent<PartyFriendSearchResult>();
				searchResult.SearchText = this.SearchText;
 				searchResult.FriendDataList = userDataList;
				while (searchResult.Prepared == false)
				{
					yield return null;
				}

				// While the results overlay is open, the button is released, and the overlay's
				// SearchText, which may change there, is copied into this window each frame.
				while (searchResult.Closed == false)
				{
					m_confirmed = false;
					this.SearchText = searchResult.SearchText;
					m_searchLabel.text = searchResult.SearchText;
					yield return null;
				}
			}
		}
	}
}

/*
 * Window shown when one travel event area is cleared. Prizes and the clear message come from the
 * cached game-clear response. The area-clear cell is loaded and instantiated, and one prize slot
 * is shown per prize before the message is set. After preparation it adds a cracker effect and
 * plays the clear sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeTravelEventAreaClear : UiWindow
	{
		[Header("- HomeTravelEventAreaClear")]
		public Transform m_cellRoot;
		[Space(8f)]
		public HomeCommon.Prize[] m_prizeArray;
		[Space(8f)]
		public UILabel m_areaClearLabel;

		protected override void UiAwake()
		{
			base.UiAwake();
			m_areaClearLabel.text = string.Empty;
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		protected override void onPrepared()
		{
			HomeContainer.CreateCracker(this.rootAnimatorController.transform, base.gameObject);
			CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.result_dailymission_clear);
		}

		IEnumerator routine_prepare()
		{
			List<Network.PrizeData> prize_data_list = new List<Network.PrizeData>();
			string area_clear_msg = string.Empty;
			Network.GameGameClearResponse game_clear_response = SingletonBase<HomeStatics>.Instance.gameClearResponse;
			// Without a cached game-clear response, no prizes are shown and the message stays
			// empty.
			if (game_clear_response != null)
			{
				prize_data_list.AddRange(game_clear_response.travel_area_data.prize_data_list);
				area_clear_msg = game_clear_response.travel_area_data.area_clear_message;
			}
			string cell_file = CommonContainer.Event.Travel.AreaClearCellFile;
			AssetBundleManager.LoadStorageOrDownloadFile(cell_file);
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null));
			UiManager.Instance.Instantiate(cell_file, UiManager.TAG_DEFAULT, m_cellRoot);
			// All slots are hidden first, so slots without a prize stay hidden.
			foreach (HomeCommon.Prize prize in m_prizeArray)
			{
				prize.SetActive(false);
			}
			// Prizes beyond the slot count are dropped; e.g. 5 prizes and 3 slots show only the
			// first 3.
			for (int i = 0; i < prize_data_list.Count; i++)
			{
				if (i < m_prizeArray.Length)
				{
					m_prizeArray[i].SetActive(true);
					m_prizeArray[i].SetPrizeData(prize_data_list[i]);
				}
				else
				{
					break;
				}
			}
			m_areaClearLabel.text = area_clear_msg;
			selfPrepared = true;
		}
	}
}

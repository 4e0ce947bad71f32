/*
 * Shows the new character granted by a pre-release event result. It requests that character's
 * asset bundle and waits for the load. It then instantiates the model under m_castObjRoot and
 * fills the cast-name and story labels. On destroy it removes the model and, if an id was
 * recorded, requests and runs an unload of that character's bundle.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventPrereleaseScout : UiWindow
	{
		[Header("- HomeEventPrereleaseScout")]
		public Transform m_castObjRoot;
		[Space(8f)]
		public UILabel m_labelCast;
		public UILabel m_labelStory;
		Network.PreReleaseEventResult m_eventResult = null;
		GameObject m_charaObj = null;
		int m_charaId = 0;
		protected override void UiAwake()
		{
			base.UiAwake();
			m_labelCast.text = string.Empty;
			m_labelStory.text = string.Empty;
		}

		protected override void onStartPreparing()
		{
			m_eventResult = SingletonBase<HomeResultManager>.Instance.prereleaseEventResult;
			StartCoroutine(routine_prepare());
		}


		protected override void UiOnDestroy()
		{
			Util.SafeDestroy(ref m_charaObj);
			// m_charaId is set before loading begins, so the unload also runs if the window is
			// destroyed mid-load; resetting it to zero prevents a second unload.
			if (0 < m_charaId)
			{
				CommonContainer.AssetBundle.Character.UnloadRequest(m_charaId);
				AssetBundleManager.UnloadExec();
				m_charaId = 0;
			}
		}

		System.Collections.IEnumerator routine_prepare()
		{
			m_charaId = m_eventResult.event_base.new_character_id;
			CommonContainer.AssetBundle.Character.AddRequest(m_charaId);
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null, false));
			m_charaObj = CommonContainer.InstantiateCharacter(m_charaId);
			// Passing false keeps the model's local position, rotation and scale under the new
			// parent.
			m_charaObj.transform.SetParent(m_castObjRoot, false);
			m_labelCast.text = PorthosComm.GetCharacterBase(m_charaId).name;
			m_labelStory.text = PorthosComm.GetFairytaleNameByCharaID(m_charaId);
			selfPrepared = true;
		}
	}

}

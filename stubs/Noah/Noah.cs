// Stand-in for the NOAH ad/reward SDK (NoahUnity.Noah): no network; every call succeeds. As the native SDK does through
// UnitySendMessage, each result reaches the game's handler on the GameObject "Noah" on the next frame:
// SendMessage("<OnConnect|OnCommit|OnBannerView|OnReview|OnSetGUID|OnOffer|OnReward>", "<(int)ResultState>").
using System.Collections.Generic;
using UnityEngine;

namespace NoahUnity
{
	/// <summary>
	/// Instance creates one GameObject named NoahSDK on first use, kept across scene loads, to hold
	/// this component. Each answering call queues its handler object (Noah when none is given),
	/// method name and numeric ResultState. Update delivers that queue unless Suspend was called,
	/// and Close empties it. Commit and SetGUID answer ERROR until Connect. GetBannerSize reads the
	/// enum name, so HD_320_48 gives (320, 48).
	/// </summary>
	public class Noah : MonoBehaviour
	{
		public enum ResultState { OK, COMMIT, ERROR, SHOW_COMPLETE, SYS_SUCCESS }
		public enum Orientation { P, P_H, P_H_R, L, L_H, L_H_R, D }
		public enum BannerEffect { IN, DROP }
		public enum RewardEffect { S_CUR }
		public enum BannerSize { SIZE_NONE, SD_320_32, HD_320_48, SD_480_32, HD_480_48 }

		const string HandlerObjectName = "Noah";
		const string NoahIdKey = "NoahUnity.NoahID";

		static Noah s_instance;
		public static Noah Instance
		{
			get
			{
				if (s_instance == null)
				{
					var go = new GameObject("NoahSDK");
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<Noah>();
				}
				return s_instance;
			}
		}

		readonly Queue<string[]> m_results = new Queue<string[]>();
		bool m_connected;
		bool m_suspended;
		string m_guid;
		BannerEffect m_bannerEffect;
		RewardEffect m_rewardEffect;

		void Update()
		{
			while (!m_suspended && m_results.Count > 0)
			{
				var r = m_results.Dequeue();
				var target = GameObject.Find(r[0]);
				if (target != null) target.SendMessage(r[1], r[2]);
				else Debug.LogWarning("Noah: no handler object '" + r[0] + "' for " + r[1]);
			}
		}

		void Answer(string callbackObject, string method, ResultState state)
		{
			m_results.Enqueue(new[] { callbackObject ?? HandlerObjectName, method, ((int)state).ToString() });
		}

		public void Connect(string consumerKey, string secretKey, string actionId, string callbackObject)
		{
			m_connected = true;
			if (!PlayerPrefs.HasKey(NoahIdKey)) PlayerPrefs.SetString(NoahIdKey, System.Guid.NewGuid().ToString("N"));
			Answer(callbackObject, "OnConnect", ResultState.OK);
		}

		public void Commit(string actionId, string callbackObject)
		{
			Answer(callbackObject, "OnCommit", m_connected ? ResultState.OK : ResultState.ERROR);
		}

		public void SetGUID(string guid, string callbackObject)
		{
			m_guid = guid;
			Answer(callbackObject, "OnSetGUID", m_connected ? ResultState.OK : ResultState.ERROR);
		}

		public void ShowBannerView(BannerSize size, int x, int y, string callbackObject)
		{
			Debug.Log("Noah: banner " + size + " at " + x + "," + y + " (" + m_bannerEffect + ")");
			Answer(callbackObject, "OnBannerView", ResultState.OK);
		}

		public void CloseBanner() { Debug.Log("Noah: banner closed"); }

		public void Offer(string guid, Orientation orientation, string callbackObject)
		{
			Debug.Log("Noah: offer wall for " + guid);
			Answer(callbackObject, "OnOffer", ResultState.OK);
		}

		public void GetRewardView(int x, int y, string callbackObject)
		{
			Debug.Log("Noah: reward view (" + m_rewardEffect + ")");
			Answer(callbackObject, "OnReward", ResultState.OK);
		}

		public void Review(string callbackObject)
		{
			Debug.Log("Noah: review dialog");
			Answer(callbackObject, "OnReview", ResultState.OK);
		}

		public void SetDebugMode(bool on) { Debug.Log("Noah: debug mode " + on); }
		public void AdAlert() { Debug.Log("Noah: advertising ID dialog"); }
		public void Suspend() { m_suspended = true; }
		public void Resume() { m_suspended = false; }

		public void Close()
		{
			m_connected = false;
			m_results.Clear();
		}

		public string GetNoahID() { return m_connected ? PlayerPrefs.GetString(NoahIdKey) : string.Empty; }
		public bool GetOfferFlag() { return m_connected && !string.IsNullOrEmpty(m_guid); }
		public void SetBannerEffect(BannerEffect effect) { m_bannerEffect = effect; }
		public void SetRewardEffect(RewardEffect effect) { m_rewardEffect = effect; }

		public Vector2 GetBannerSize(BannerSize size)
		{
			if (size == BannerSize.SIZE_NONE) return Vector2.zero;
			var p = size.ToString().Split('_');
			return new Vector2(float.Parse(p[1]), float.Parse(p[2]));
		}
	}
}

/*
 * Downloads asset bundles in the background, one at a time: Start attaches a download routine
 * component to this object, and each Update queues the first `ABD.DataDictionary` entry that needs
 * a download and has no error. An entry is queued only when no suspend category is set, the
 * routine's `Rest` is zero and the foreground `AssetBundleDownload` is not downloading. Suspend
 * and Resume set and clear category bits in a shared mask.
 */
using UnityEngine;


namespace Framework
{
	public class AssetBundleBackgroundDL : SingletonBase<AssetBundleBackgroundDL>
	{
		[System.FlagsAttribute]
		public enum eCategory
		{
			AssetBundleDownload = 0x0001,
			SceneManager = 0x0002,
			Application = 0x0004,
			Generic00 = 0x0008,
			Generic01 = 0x0010,
			Generic02 = 0x0020,
			Generic03 = 0x0040,
			Generic04 = 0x0080,
			Generic05 = 0x0100,
			Generic06 = 0x0200,
			Generic07 = 0x0400,
		}


		private AssetBundleDownloadRoutine m_Routine = null;
		/// <summary>
		/// Starts with the Application bit set, so nothing downloads until ResumeByApplication or a
		/// matching Resume clears it. Update works only when every bit is clear.
		/// </summary>
		private eCategory m_disableMask = eCategory.Application;

	

		private void Start()
		{
			m_Routine = this.gameObject.AddComponent<AssetBundleDownloadRoutine>();

		}

		private void Update()
		{
			if (m_disableMask != 0)
			{
				return;
			}

			// Waits while the routine still reports a nonzero `Rest`, so a new entry is added only
			// after the previous one is done.
			if (m_Routine.Rest != 0)
			{
				return;
			}

			if (SingletonBase<AssetBundleDownload>.Instance.IsDownload)
			{
				return;
			}

			foreach (var abd in ABD.DataDictionary)
			{
				var dl = abd.Value;
				if(dl.IsDLError)
				{
					continue;
				}

				if (dl.NeedDownload)
				{
                    // Unused assets are requested to unload just before each queued download.
                    StaticManager.RequestUnloadUnusedAssets();
					m_Routine.AddDownload(dl);
					m_Routine.DownloadStart(false);
					// Queues at most one entry per frame; the next one is picked up on a later
					// frame once the routine is idle again.
					break;
				}

			}
			
		}


		public static void Suspend(eCategory in_category)
		{
			// Does nothing if no instance exists or the component is disabled, so calls made then
			// are lost and leave the mask unchanged.
			if (SingletonBase<AssetBundleBackgroundDL>.Exists && SingletonBase<AssetBundleBackgroundDL>.Instance.enabled)
			{
				SingletonBase<AssetBundleBackgroundDL>.Instance.suspend(in_category);
			}
		}
		public static void Resume(eCategory in_category)
		{
			if (SingletonBase<AssetBundleBackgroundDL>.Exists && SingletonBase<AssetBundleBackgroundDL>.Instance.enabled)
			{
				SingletonBase<AssetBundleBackgroundDL>.Instance.resume(in_category);
			}
		}

		public static void SuspendByApplication()
		{
			Suspend(eCategory.Application);
		}
		public static void ResumeByApplication()
		{
			Resume(eCategory.Application);
		}



		private void suspend(eCategory in_category)
		{
			eCategory old = m_disableMask;

			m_disableMask |= in_category;
			// Only the change from an empty mask to a nonempty one clears the routine. For
			// example, with mask 0, Suspend(SceneManager) gives 0x2 and clears it; a later
			// Suspend(Application) gives 0x6 and does not.
			if (old == 0 && m_disableMask != 0)
			{
				m_Routine.Clear();
			}
		}
		private void resume(eCategory in_category)
		{
			// Clears only the given bits. For example, mask 0x6 resumed for SceneManager becomes
			// 0x4, which still blocks Update.
			m_disableMask = m_disableMask & ~in_category;

		}



	}
}

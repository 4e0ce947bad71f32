/*
 * Handle the loader marks done. Its true operator and bool conversion report true while loading is
 * pending, so it can be polled.
 */
using UnityEngine;

namespace Framework
{
	public class WaitForAssetBundleLoading
	{
		public WaitForAssetBundleLoading()
		{
		}

		public bool done { get; set; }

		public bool error { get; set; }

		public bool isDone
		{
			get
			{
				return done;
			}
		}

		public bool isSuccess
		{
			get
			{
				return (!error);
			}
		}

		public static bool operator true(WaitForAssetBundleLoading b)
		{
			return !b.isDone;
		}

		public static bool operator false(WaitForAssetBundleLoading b)
		{
			return b.isDone;
		}

		public static implicit operator bool(WaitForAssetBundleLoading b)
		{
			// A null handle converts to false, like a finished one.
			return b != null && !b.isDone;
		}
	}
	
}

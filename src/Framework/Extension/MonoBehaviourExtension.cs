using UnityEngine;

namespace Framework.Extension
{
	/// <summary>
	/// コンポーネントの拡張クラス
	/// </summary>
	public static class MonoBehaviourExtensions
	{
		/// <summary>
		/// コンポーネントの削除を行います.
		/// </summary>
		public static void CallDestroyComponent(this MonoBehaviour _this)
		{
			// Removes only this component and leaves the GameObject. Removal happens at the end of
			// the frame.
			GameObject.Destroy(_this);
		}
	}
}

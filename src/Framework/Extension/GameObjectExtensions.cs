using System.Linq;
using UnityEngine;

namespace Framework.Extension
{
	/// <summary>
	/// GameObject拡張クラス
	/// </summary>
	public static class GameObjectExtensions
	{

		/// <summary>
		/// GameObjectの検索を行います.
		/// </summary>
		/// <param name="name_of_child">name of child.</param>
		public static GameObject FindInChildren(this GameObject _this, string name_of_child)
		{
			// The object itself is searched too, and inactive children are not. First throws
			// InvalidOperationException when nothing matches, unlike the Transform overload, which
			// returns null.
			return _this.GetComponentsInChildren<Transform>().Where(x => x.gameObject.name == name_of_child).Select(x => x.gameObject).First();
		}

		/// <summary>
		/// 再帰的にTagが同じでGameObjectを探し出します.
		/// </summary>
		/// <returns>The game objects in children recursively with tag.</returns>
		/// <param name="name_of_tag">Name_of_tag.</param>
		public static GameObject[] FindGameObjectsInChildrenRecursivelyWithTag(this GameObject _this, string name_of_tag)
		{
			// Includes the object itself and skips inactive children. Gives an empty array when
			// nothing matches.
			return _this.GetComponentsInChildren<Transform>().Where(x => x.gameObject.CompareTag(name_of_tag)).Select(x => x.gameObject).ToArray();
		}

		/// <summary>
		/// 必要ならコンポーネントを追加する.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="_this"></param>
		/// <returns></returns>
		public static T AddComponentIfNecessary<T>(this GameObject _this) where T:Component {
			// Returns the existing T when there is one, so repeated calls never add duplicates.
			var component = _this.GetComponent(typeof(T)) as T;
			if( null == component ) {
				component = _this.AddComponent<T>();
			}
			return component;
		}
		
		/// <summary>
		/// GameObjectのレイヤーを再帰的に変更します.
		/// </summary>
		/// <param name="layer">layerは整数</param>
		/// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
		public static void SetLayerRecursively(this GameObject _this, int layer, bool includeInactive = false)
		{
			// Changes the object itself as well. Inactive descendants change only when
			// includeInactive is true.
			foreach (var t in _this.GetComponentsInChildren<Transform>(includeInactive))
			{
				t.gameObject.layer = layer;
				
			}
		}
		
		/// <summary>
		/// GameObjectのレイヤーを再帰的に変更します.
		/// </summary>
		/// <param name="layer_name">layerはレイヤー名</param>
		/// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
		public static void SetLayerRecursively(this GameObject _this, string layer_name, bool includeInactive = false)
		{
			// NameToLayer gives -1 for an unknown name, and that value is passed on unchanged.
			_this.SetLayerRecursively(LayerMask.NameToLayer(layer_name), includeInactive);
		}
		
		/// <summary>
		/// GameObjectの削除を行います.
		/// </summary>
		public static void CallDestroy(this GameObject _this)
		{
			// Destroy takes effect at the end of the current frame, not immediately.
			GameObject.Destroy(_this);
		}

		/// <summary>
		/// 時間をずらしてGameObjectを削除します.
		/// </summary>
		public static void CallDestroy(this GameObject _this, float delay_seconds)
		{
			GameObject.Destroy(_this, delay_seconds);
		}
	}
}

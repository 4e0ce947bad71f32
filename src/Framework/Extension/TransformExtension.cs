using System;
using System.Linq;
using UnityEngine;

namespace Framework.Extension
{
	/// <summary>
	/// Unity3DのTransform用の機能拡張クラス
	/// </summary>
	public static class TransformExtension
	{
		
		#region セット系
		
		/// <summary>
		/// ワールド位置を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="v">V.</param>
		public static Transform SetPosition(this Transform trf, Vector3 v) {
			// World position, so the local values change with the parent. Returning trf allows
			// chaining, e.g. trf.SetPositionX(1).SetPositionY(2).
			trf.position = v;
			return trf;
		}
		
		/// <summary>
		/// ワールド位置を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetPosition(this Transform trf, float x, float y, float z) {
			trf.position = new Vector3(x, y, z);
			return trf;
		}
		
		/// <summary>
		/// ワールド位置のXを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform SetPositionX(this Transform trf, float x) {
			// position is a property returning a struct, so one axis cannot be assigned directly.
			// The other two axes are read back and the whole vector is written once.
			trf.position = new Vector3(x, trf.position.y, trf.position.z );
			return trf;
		}
		
		/// <summary>
		/// ワールド位置のYを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform SetPositionY(this Transform trf, float y) {
			trf.position = new Vector3(trf.position.x, y, trf.position.z );
			return trf;
		}
		
		/// <summary>
		/// ワールド位置のZを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetPositionZ(this Transform trf, float z) {
			trf.position = new Vector3(trf.position.x, trf.position.y, z );
			return trf;
		}

		/// <summary>
		/// ローカル位置を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="v">vector3.</param>
		public static Transform SetLocalPosition(this Transform trf, Vector3 v) {
			trf.localPosition = v;
			return trf;
		}
		
		/// <summary>
		/// ローカル位置を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetLocalPosition(this Transform trf, float x, float y, float z) {
			trf.localPosition = new Vector3(x, y, z);
			return trf;
		}
		
		/// <summary>
		/// ローカル位置のXを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform SetLocalPositionX(this Transform trf, float x) {
			// Same as SetPositionX but relative to the parent. The other axes keep their current
			// local values.
			trf.localPosition = new Vector3(x, trf.localPosition.y, trf.localPosition.z );
			return trf;
		}
		
		/// <summary>
		/// ローカル位置のYを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform SetLocalPositionY(this Transform trf, float y) {
			trf.localPosition = new Vector3(trf.localPosition.x, y, trf.localPosition.z );
			return trf;
		}
		
		/// <summary>
		/// ローカル位置のZを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetLocalPositionZ(this Transform trf, float z) {
			trf.localPosition = new Vector3(trf.localPosition.x, trf.localPosition.y, z );
			return trf;
		}
		
		/// <summary>
		/// ワールド位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="v">V.</param>
		public static Transform AddPosition(this Transform trf, Vector3 v) {
			// Reads the property, adds, and writes it back. The offset is in world space, whatever
			// the parent's rotation or scale.
			trf.position += v;
			return trf;
		}
		
		/// <summary>
		/// ワールド位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform AddPosition(this Transform trf, float x, float y, float z) {
			// Same result as AddPosition with new Vector3(x, y, z).
			trf.position = new Vector3(trf.position.x + x, trf.position.y + y, trf.position.z + z);
			return trf;
		}
		
		/// <summary>
		/// ワールド位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform AddPositionX(this Transform trf, float x) {
			trf.position = new Vector3(trf.position.x + x, trf.position.y, trf.position.z );
			return trf;
		}
		
		/// <summary>
		/// ワールド位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform AddPositionY(this Transform trf, float y) {
			trf.position = new Vector3(trf.position.x, trf.position.y + y, trf.position.z );
			return trf;
		}
		
		/// <summary>
		/// ワールド位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform AddPositionZ(this Transform trf, float z) {
			trf.position = new Vector3(trf.position.x, trf.position.y, trf.position.z + z );
			return trf;
		}
		
		/// <summary>
		/// ローカル位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="v">V.</param>
		public static Transform AddLocalPosition(this Transform trf, Vector3 v) {
			// Offset is in the parent's space, so a scaled or rotated parent changes the world
			// distance moved.
			trf.localPosition += v;
			return trf;
		}
		
		/// <summary>
		/// ローカル位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform AddLocalPosition(this Transform trf, float x, float y, float z) {
			trf.localPosition = new Vector3(trf.localPosition.x + x, trf.localPosition.y + y, trf.localPosition.z + z);
			return trf;
		}
		
		/// <summary>
		/// ローカル位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform AddLocalPositionX(this Transform trf, float x) {
			trf.localPosition = new Vector3(trf.localPosition.x + x, trf.localPosition.y, trf.localPosition.z );
			return trf;
		}
		
		/// <summary>
		/// ローカル位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform AddLocalPositionY(this Transform trf, float y) {
			trf.localPosition = new Vector3(trf.localPosition.x, trf.localPosition.y + y, trf.localPosition.z );
			return trf;
		}
		
		/// <summary>
		/// ローカル位置を加算
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform AddLocalPositionZ(this Transform trf, float z) {
			trf.localPosition = new Vector3(trf.localPosition.x, trf.localPosition.y, trf.localPosition.z + z );
			return trf;
		}

		/// <summary>
		/// ワールド回転を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="q">Quaternion.</param>
		public static Transform SetRotation(this Transform trf, Quaternion q) {
			// World rotation. The local rotation is derived from it through the parent.
			trf.rotation = q;
			return trf;
		}

		/// <summary>
		/// ワールド回転をオイラーで指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetEuler(this Transform trf, float x, float y, float z) {
			// Quaternion.Euler applies the Z, then the X, then the Y rotation, in degrees.
			trf.rotation = Quaternion.Euler(x, y, z);
			return trf;
		}
		
		/// <summary>
		/// ワールド回転をオイラー角で指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform SetEulerX(this Transform trf, float x) {
			// eulerAngles returns one equivalent triple in 0 to 360, so the kept Y and Z may not
			// be the numbers last written, e.g. (-30,0,0) reads back as (330,0,0).
			var euler = trf.rotation.eulerAngles;
			trf.rotation = Quaternion.Euler(x, euler.y, euler.z);
			return trf;
		}
		
		/// <summary>
		/// ワールド回転をオイラー角で指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform SetEulerY(this Transform trf, float y) {
			// The kept X and Z come from eulerAngles, so they are normalized to 0 to 360 as well.
			var euler = trf.rotation.eulerAngles;
			trf.rotation = Quaternion.Euler(euler.x, y, euler.z);
			return trf;
		}
		
		/// <summary>
		/// ワールド回転をオイラー角で指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetEulerZ(this Transform trf, float z) {
			var euler = trf.rotation.eulerAngles;
			trf.rotation = Quaternion.Euler(euler.x, euler.y, z);
			return trf;
		}
		
		/// <summary>
		/// ローカル回転を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="q">Quaternion.</param>
		public static Transform SetLocalRotation(this Transform trf, Quaternion q) {
			// Local rotation is relative to the parent, so the world rotation follows any parent
			// rotation.
			trf.localRotation = q;
			return trf;
		}
		
		/// <summary>
		/// ローカル回転をオイラーで指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetLocalEuler(this Transform trf, float x, float y, float z) {
			trf.localRotation = Quaternion.Euler(x, y, z);
			return trf;
		}
		
		/// <summary>
		/// ローカル回転をオイラー角で指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform SetLocalEulerX(this Transform trf, float x) {
			// Local counterpart of SetEulerX. The kept Y and Z are re-read from localRotation and
			// normalized to 0 to 360.
			var euler = trf.localRotation.eulerAngles;
			trf.localRotation = Quaternion.Euler(x, euler.y, euler.z);
			return trf;
		}
		
		/// <summary>
		/// ローカル回転をオイラー角で指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform SetLocalEulerY(this Transform trf, float y) {
			var euler = trf.localRotation.eulerAngles;
			trf.localRotation = Quaternion.Euler(euler.x, y, euler.z);
			return trf;
		}
		
		/// <summary>
		/// ローカル回転をオイラー角で指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetLocalEulerZ(this Transform trf, float z) {
			var euler = trf.localRotation.eulerAngles;
			trf.localRotation = Quaternion.Euler(euler.x, euler.y, z);
			return trf;
		}
		
		/// <summary>
		/// 拡大縮小を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="v">V.</param>
		public static Transform SetLocalScale(this Transform trf, Vector3 v) {
			// Scale relative to the parent. There is no world-scale setter here.
			trf.localScale = v;
			return trf;
		}
		
		/// <summary>
		/// 拡大縮小を指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetLocalScale(this Transform trf, float x, float y, float z) {
			trf.localScale = new Vector3(x, y, z);
			return trf;
		}
		
		/// <summary>
		/// 拡大縮小のXを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="x">The x coordinate.</param>
		public static Transform SetLocalScaleX(this Transform trf, float x) {
			// The other two axes keep their current local scale.
			trf.localScale = new Vector3(x, trf.localScale.y, trf.localScale.z );
			return trf;
		}
		
		/// <summary>
		/// 拡大縮小のYを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="y">The y coordinate.</param>
		public static Transform SetLocalScaleY(this Transform trf, float y) {
			trf.localScale = new Vector3(trf.localScale.x, y, trf.localScale.z );
			return trf;
		}
		
		/// <summary>
		/// 拡大縮小のZを指定します.
		/// </summary>
		/// <param name="trf">Trf.</param>
		/// <param name="z">The z coordinate.</param>
		public static Transform SetLocalScaleZ(this Transform trf, float z) {
			trf.localScale = new Vector3(trf.localScale.x, trf.localScale.y, z );
			return trf;
		}
		
		#endregion
		
		#region 取得系
		
		/// <summary>
		/// 引数で指定した子ノードを検索し、GameObjectを返します.
		/// </summary>
		/// <param name="name_of_child">Name_of_child.</param>
		/// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
		public static GameObject FindInChildren(this Transform trf, string name_of_child, bool includeInactive = false) {
			// trf itself is included in the search. Inactive children are searched only when
			// includeInactive is true.
			var enumrate_child_objects = trf.GetComponentsInChildren<Transform>(includeInactive).Where(x => x.gameObject.name == name_of_child).Select(x => x.gameObject);
			// Returns null when nothing matches, where the GameObject overload throws instead.
			if(enumrate_child_objects.Count() == 0) return null;
			
			return enumrate_child_objects.First();
		}
		
		/// <summary>
		/// 引数で指定した子ノードを検索し、Transformを返します.
		/// </summary>
		/// <param name="name_of_child">Name_of_child.</param>
		public static Transform FindInChildrenT(this Transform trf, string name_of_child) {
			// Uses the default includeInactive of false, so inactive children are never found
			// here.
			var target = trf.FindInChildren(name_of_child);
			// The Unity Object bool check is also false for destroyed objects.
			if( target ) return target.transform;
			else return null;
		}
		
		/// <summary>
		/// 引数で指定した親ノードを再帰検索し、Transformを返します.
		/// </summary>
		/// <param name="name_of_parent">検索する親ノードの名前.</param>
		public static Transform FindInParentT(this Transform trf, string name_of_parent) {
			// trf itself is checked first, then each ancestor up to the root. Returns null when no
			// name matches.
			if(trf.name == name_of_parent) return trf;
			else if(trf.parent) return trf.parent.FindInParentT(name_of_parent); // まだチェック
			else return null; // 見つからなかった場合
		}

		/// <summary>
		/// <paramref name="parent"/>を親とする子オブジェクトであるかを返します。
		/// </summary>
		/// <param name="parent">親となるTransform。</param>
		/// <returns><paramref name="parent"/>を親とする子オブジェクトであればtrue、そうでなければfalse。</returns>
		public static bool IsChildOf(this Transform trf, Transform parent)
		{
			// A root transform with a null parent argument returns true here.
			if(trf.parent == parent)
				return true;

			// A root transform has no further ancestors to check.
			if(trf.parent == null)
				return false;

			// Transform's own IsChildOf method wins over this extension, so every ancestor is
			// checked and trf equal to parent also counts.
			return trf.IsChildOf(parent);
		}
		
		#endregion

		/// <summary>
		/// Transformのparentの変更を行います.
		/// </summary>
		/// <param name="_this">The this.</param>
		/// <param name="parent">親となるオブジェクトのTransform.</param>
		/// <param name="worldPositionStays">トランスフフォームの現在のワールドポジションを維持するか.</param>
		public static void CallSetParent(this Transform _this, Transform parent, bool worldPositionStays = true)
		{
			// With worldPositionStays true the local values are recomputed so that the world pose
			// is unchanged. With false the local values are kept.
			_this.SetParent(parent, worldPositionStays);
		}
		

	}
}

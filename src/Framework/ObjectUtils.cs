/*
 * Creates GameObjects and prefab instances and places them under a given parent while keeping
 * their local position and scale, optionally renaming them; it also compares two dictionaries by
 * content. The path overload loads a prefab through ResourceLoader, takes its component T, and
 * passes it to the component overload. That overload clones the component and hands the clone's
 * GameObject to SetChild.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Framework
{
	public static class ObjectUtils
	{

		/// <summary>
		/// GameObject生成
		/// </summary>
		/// <param name="parent">親の持ち順.null可</param>
		/// <returns>GameObject</returns>
		public static GameObject Instantiate (Transform parent, string name = null)
		{
			var temp = new GameObject();
			SetChild(temp, parent, name);
			return temp;
		}
		
		/// <summary>
		/// プレファブの生成
		/// </summary>
		/// <param name="path">プレファブパス</param>
		/// <param name="parent">親の持ち順.null可</param>
		/// <returns>T</returns>
		public static T Instantiate< T > ( string path, Transform parent, string name = null )
				where T : Component
		{
			var pj = ResourceLoader.Load( path ) as GameObject;
			return ObjectUtils.Instantiate< T > ( pj.GetComponent<T>(), parent, name );
		}
		
		/// <summary>
		/// プレファブの生成
		/// </summary>
		/// <param name="prefab">Prefab</param>
		/// <param name="parent">親の持ち順.null可</param>
		/// <returns>T</returns>
		public static T Instantiate< T > ( T prefab, Transform parent, string name = null )
				where T : Component
		{
			// A null prefab yields null, and no parenting or renaming is attempted.
			T obj = ( prefab != null ) ? (T)GameObject.Instantiate( prefab ) : (T)null;
			if ( obj != null ) {
				SetChild( obj.gameObject, parent, name );
			}
			return obj;
		}
		

		public static void SetChild( GameObject go, Transform parent, string name = null )
		{
			// Setting Transform.parent keeps the world position, which changes the local values.
			// Local position and scale are therefore saved first and written back after
			// reparenting; rotation is not restored.
			var trans = go.transform;
			// ポジション、スケールはリセットしない
			Vector3 position = trans.localPosition;
			Vector3 scale    = trans.localScale;

			trans.parent    = parent;
			trans.localPosition = position;
			trans.localScale    = scale;
			// A null or empty name keeps the object's existing name.
			if ( !string.IsNullOrEmpty( name ) ) {
				// 指定されていたら名前変更
				go.name = name;
			}
		}

		
		/// <summary>
		/// Returns true for the same reference, including both null, and false if only one is null
		/// or the counts differ. Otherwise every key of b must exist in a with an Equals-matching
		/// value. With equal counts, this also means both dictionaries have the same key set.
		/// </summary>
		public static bool IsEqualDictionary<TKey,TValue>( Dictionary<TKey,TValue> a, Dictionary<TKey,TValue> b )
		{
			if( a != b ) {// 参照先が同じならtrue
				
				// 要素数の片方がnullはfalse
				if( a == null || b == null ) {
			        return false;
			    }
				
			    // 要素数比較
			    if( a.Count != b.Count ) {
			        return false;
			    }
	
				// 要素数が同じなら要素ごとに調べていく
				foreach( var pair in b ) {
					TValue aValue;
					if( !a.TryGetValue( pair.Key, out aValue ) ) {
						// a に key が存在しない
						return false;
					}
					
					// 値の比較はIEquatableが実装されているようにしなければならないがエラー処理を省略している
					if( !aValue.Equals( pair.Value ) ) {
						// 値が異なる
			            return false;
					}
				}
			}
		    return true;
		}
	}
}

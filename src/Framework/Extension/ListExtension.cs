using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Extension
{
	/// <summary>
	/// リスト拡張
	/// </summary>
	public static class ListExtensions
	{

		/// <summary>
		/// List内の順序をシャッフルします.
		/// </summary>
		/// <param name="_this">対象のリスト.</param>
		/// <typeparam name="T">リストのタイプ.</typeparam>
		public static void Shuffle<T>(this List<T> _this) {
			for(var i = 0; i < _this.Count; i++) {
				// Random.Range with ints excludes the maximum, so j is in [i, Count-1], e.g. Count
				// 5 and i 2 give 2 to 4.
				var j = i + UnityEngine.Random.Range(0, _this.Count - (i));
				var a = _this[j];
				_this[j] = _this[i];
				_this[i] = a;
			} //for
		} //void    
	} //List
}

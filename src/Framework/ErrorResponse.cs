/*
 * A placeholder response typed "Error" whose ParseResponse yields once and reads nothing from the
 * dictionary, so only its base fields carry a result.
 */
using System.Collections.Generic;
using System.Collections;

namespace Framework
{
	/// <summary>
	/// デバッグ用のエラー表示専用 ServerWebResponse
	/// </summary>
	public class ErrorResponse : ServerWebResponse
	{
		public ErrorResponse()
		{
			__type = "Error";
		}

		public override IEnumerator ParseResponse( Dictionary<string,object> dictionary )
		{
			yield return null;
		}
	}
}

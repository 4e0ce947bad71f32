/*
 * Base for parsed replies. Reads an optional "res" integer and "msg" string from a Data node, and
 * keeps 0 and null when either is missing or invalid.
 */
using UnityEngine;
using TALVORA.Common.Json;

namespace TALVORA.Http {
	public abstract class Response {
		public int res;
		public string msg;
		public Response (Data __data)
		{
			if (__data == null)
				return;

			Data resInfo = __data.Pickout ("res");
			if (Data.IsNullOrInvalid (resInfo) == false) {
				this.res = resInfo.Int;
			}
				
			Data msgInfo = __data.Pickout ("msg");
			if (Data.IsNullOrInvalid (msgInfo) == false) {
				this.msg = msgInfo.String;
			}
		}
	}
}

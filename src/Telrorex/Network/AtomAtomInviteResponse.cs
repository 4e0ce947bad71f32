/*
 * Holds the reply to the invite request. It fills the reply by stepping the
 * ParseClass_AtomAtomInviteResponse coroutine, and if that coroutine throws, it records the
 * exception through SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex.Network
{
	public class AtomAtomInviteResponse : ServerWebResponse
	{
		//--------------------------------

		public AtomAtomInviteResponse()
		{
			invite_url = string.Empty;
			__type = "AtomAtomInvite";
		}
		//--------------------------------

		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator co = ServerResponseParseHelperExtension.ParseClass_AtomAtomInviteResponse(dictionary, this);
			while (true)
			{
				try
				{
					// MoveNext is inside the try block while the yield is outside it, because C#
					// does not allow yield return inside a try block that has a catch clause.
					if (! co.MoveNext())
					{
						break;
					}
				}
				catch (Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return co;
			}
		}

		//--------------------------------
		public string invite_url;	//招待URL
	}
}

/*
 * Specializes the generic `TALVORA.Common.Verbose` base with this type as its argument.
 */
using UnityEngine;

namespace TALVORA.Http {
	public class Verbose : TALVORA.Common.Verbose<Verbose>
	{
		public Verbose() { }
	}
}

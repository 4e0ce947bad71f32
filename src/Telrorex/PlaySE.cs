/*
 * Plays a sound effect by id through SeManagerBase, doing nothing while this component is
 * disabled.
 */
using UnityEngine;
using Framework;

namespace Telrorex {
	public class PlaySE : MonoBehaviour {

		public void SeReq(string in_id_name)
		{
			if (!enabled)
				return;

			SeManagerBase.Play(in_id_name);
		}
	}
}

/*
 * Animation event relay that starts absorption on a Skill008_Peach on the parent transform, if
 * there is one.
 */
using UnityEngine;

using Framework;

namespace Telrorex
{
	public class Skill008_AnimEvent : MonoBehaviour {

		public void BeginAbsorption() {
			Skill008_Peach peach = this.transform.parent.GetComponent<Skill008_Peach>();
			if (peach != null) {
				peach.BeginAbsorption ();
			}
		}
	}
}

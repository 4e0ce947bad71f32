/*
 * Sets Application.targetFrameRate while enabled, using a static stack of instances. The most
 * recently enabled instance's rate applies, and the rate recorded before the first enable is
 * restored once none remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Framework {

	public class SetFrameRate : MonoBehaviour {
	
		public int _targetFrameRate = 60;
		
		static int defaultFrameRate = 0;
		
		static List<SetFrameRate> instances = new List<SetFrameRate>();
		
		void OnEnable() {
			if(defaultFrameRate == 0){
				defaultFrameRate = Application.targetFrameRate;
			}
			Application.targetFrameRate = _targetFrameRate;
			instances.Add(this);
		}
		
		void OnDisable(){
			if(instances.Contains(this)){
				// Only removing the newest instance changes the rate; disabling an older one
				// leaves the newest rate in effect.
				bool isLast = instances.Last() == this;
				instances.Remove(this);
				if(isLast){
					if(instances.Count > 0){
						Application.targetFrameRate = instances.Last()._targetFrameRate;
					}else{
						Application.targetFrameRate = defaultFrameRate;
					}
				}
			}
		}
	}
}

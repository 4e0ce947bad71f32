/*
 * Recomputes the keyframe tangents of an AnimationCurve from the tangent modes that KeyframeUtil
 * reads. A linear side becomes the slope to the neighbouring key, and smooth keys are handed to
 * Unity's SmoothTangents.
 */
using UnityEngine;

namespace Framework.CurveExtended
{
	public static class CurveExtension
	{
		
		/// <summary>
		/// updates all the tangents within an animationcurve
		/// </summary>
		/// <param name="curve"></param>
		public static void UpdateAllLinearTangents(this AnimationCurve curve)
		{
			for (int i = 0; i < curve.keys.Length; i++) 
			{
				UpdateTangentsFromMode(curve, i);
			}
		}
		
		public static void UpdateTangentsFromMode(AnimationCurve curve, int index)
		{
			if (index < 0 || index >= curve.length)
				return;
			
			Keyframe key = curve [index];
			
			// The key is a local copy. The in-side slope runs to the previous key: (0,0) to (1,2)
			// gives (2-0)/(1-0)=2. The first key has no left neighbour, so it is skipped.
			if (KeyframeUtil.GetKeyTangentMode (key, 0) == TangentMode.Linear && index >= 1) {
				key.inTangent = CalculateLinearTangent (curve, index, index - 1);
				curve.MoveKey (index, key);
			}
			
			// This reuses the same copy, so the second MoveKey keeps the in-tangent that was just
			// written.
			if (KeyframeUtil.GetKeyTangentMode (key, 1) == TangentMode.Linear && index + 1 < curve.length) {
				key.outTangent = CalculateLinearTangent (curve, index, index + 1);
				curve.MoveKey (index, key);
			}
			
			if (KeyframeUtil.GetKeyTangentMode (key, 0) != TangentMode.Smooth &&
			    KeyframeUtil.GetKeyTangentMode (key, 1) != TangentMode.Smooth) {
				return;
			}
			
			curve.SmoothTangents (index, 0);
		}
		
		private static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex)
		{
			return (curve[index].value - curve[toIndex].value)/(curve[index].time - curve[toIndex].time);
		}
		
	}
}

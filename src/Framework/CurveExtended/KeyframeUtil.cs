using UnityEngine;

using System.Reflection;

namespace Framework.CurveExtended
{
	/// <summary>
	/// Keyframe関連のユーティリティ
	/// </summary>
	public class KeyframeUtil
	{

		/// <summary>
		/// Creates a new keyframe with both tangents linear or smooth
		/// </summary>
		/// <returns>The new.</returns>
		/// <param name="time">Time.</param>
		/// <param name="value">Value.</param>
		/// <param name="leftAndRight"> linear or smooth</param>
		public static Keyframe GetNew(float time, float value, TangentMode leftAndRight) {
			// Uses the same tangent mode on both sides.
			return GetNew (time, value, leftAndRight, leftAndRight);
		}

		/// <summary>
		/// Creates a new keyframe with left and right tangents seperately selectable
		/// </summary>
		/// <returns>The new.</returns>
		/// <param name="time">Time.</param>
		/// <param name="value">Value.</param>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		public static Keyframe GetNew(float time, float value, TangentMode left, TangentMode right) {

			// Boxed once so every reflection write below lands on this same copy. Passing the
			// struct itself would change a temporary box each time.
			object newKey = new Keyframe( time, value );

			// The broken flag lets the left and right tangents hold different modes.
			KeyframeUtil.SetKeyBroken( newKey, true );

			KeyframeUtil.SetKeyTangentMode(newKey, 0, left);
			KeyframeUtil.SetKeyTangentMode(newKey, 1, right);


			// Unboxed only after all field writes are done.
			var key = (Keyframe)newKey;

			// Stepped is expressed as an infinite tangent, which holds the value until the next
			// key.
			if (left == TangentMode.Stepped)
				key.inTangent = float.PositiveInfinity;


			if (right == TangentMode.Stepped)
				key.outTangent = float.PositiveInfinity;

			return key;
		}


		/// <summary>
		/// UnityEngine.KeyframeのtangetModeにセットするユーティリティメソッド
		/// </summary>
		/// <param name="keyframe">Keyframe.</param>
		/// <param name="leftRight">Left right.</param>
		/// <param name="mode">Mode.</param>
		public static void SetKeyTangentMode(object keyframe, int leftRight, TangentMode mode)
		{
			var keyframeType = typeof( Keyframe );
			// Bit layout of m_TangentMode: bit 0 broken, bits 1-2 left mode, bits 3-4 right mode.
			// leftRight 0 means left, any other value means right.
			var internalField = keyframeType.GetField("m_TangentMode", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			var tangentMode = (int)internalField.GetValue(keyframe);

			if (leftRight == 0)
			{
				// Example for Linear (2) on the left: clear mask 6, then OR 2<<1 = 4.
				tangentMode &= ~6;
				tangentMode |= (int)mode << 1;
			}
			else
			{
				// Example for Linear (2) on the right: clear mask 24, then OR 2<<3 = 16.
				tangentMode &= ~24;
				tangentMode |= (int)mode << 3;
			}

			internalField.SetValue(keyframe, tangentMode);



			if (GetKeyTangentMode(tangentMode, leftRight) == mode)
			{
				return;
			}
		}


		/// <summary>
		/// TangentModeの取得メソッド
		/// </summary>
		/// <returns>The key tangent mode.</returns>
		/// <param name="tangentMode">Tangent mode.</param>
		/// <param name="leftRight">Left right.</param>
		public static TangentMode GetKeyTangentMode(int tangentMode, int leftRight)
		{
			if (leftRight == 0)
			{
				return (TangentMode)((tangentMode & 6) >> 1);
			}

			else
			{
				return (TangentMode)((tangentMode & 24) >> 3);
			}
		}

		/// <summary>
		/// convenience helper method
		/// </summary>
		/// <returns>The key tangent mode.</returns>
		/// <param name="keyframe">Keyframe.</param>
		/// <param name="leftRight">Left right.</param>
		public static TangentMode GetKeyTangentMode( Keyframe keyframe, int leftRight )
		{
			var keyframeType = typeof( Keyframe );
			var internalField = keyframeType.GetField("m_TangentMode", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			// Works on a boxed copy, which is enough because the value is only read.
			int tangentMode = (int)internalField.GetValue(keyframe);

			if (leftRight == 0)
			{
				return (TangentMode)((tangentMode & 6) >> 1);
			}

				else
			{
				return (TangentMode)((tangentMode & 24) >> 3);
			}
		}


		/// <summary>
		/// TangentModeが決められたときのBrokenステータスをセットするメソッド
		/// </summary>
		/// <param name="keyframe">Keyframe.</param>
		/// <param name="broken">If set to <c>true</c> broken.</param>
		public static void SetKeyBroken(object keyframe, bool broken)
		{
			var keyframeType = typeof( Keyframe );
			var internalField = keyframeType.GetField("m_TangentMode", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			var tangetMode = (int)internalField .GetValue(keyframe);

			if (broken)
			{
				// Only bit 0 changes; the mode bits are left as they are.
				tangetMode |= 1;
			}
			else
			{
				tangetMode &= ~1;
			}

			internalField.SetValue(keyframe, tangetMode);
		}
	}
}

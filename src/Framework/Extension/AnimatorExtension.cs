namespace Framework.Extension
{
	using UnityEngine;
	
	/// <summary>
	/// Animatorの拡張メソッド定義
	/// </summary>
	public static class AnimatorExtension
	{		
		/// <summary>
		/// Setメソッドに任意の時間と再生時間に合わせたクロスフェードアニメーションを行う拡張メソッド
		/// </summary>
		/// <param name="anim">アニメーター変数</param>
		/// <param name="transitionDuration">クロスフェードする秒数</param>
		/// <param name="time">再生位置（0~1）</param>
		/// <param name="layer">アニメーションレイヤー番号</param>
		public static void SetTime(this Animator anim, float transitionDuration, float time, int layer = 0) {
			var info = anim.GetCurrentAnimatorStateInfo(layer);
			// Replays the current state of the layer from normalized time `time` (0 to 1),
			// blending over transitionDuration seconds. The state itself does not change.
			anim.CrossFade(info.fullPathHash, transitionDuration, layer, time);
		}
	}
}

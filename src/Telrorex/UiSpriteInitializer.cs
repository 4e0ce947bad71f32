/*
 * On Execute, gives the UISprite on the same object the set atlas and, only when a name is set,
 * that sprite name; otherwise the sprite keeps its current name.
 */
using UnityEngine;

namespace Telrorex
{
	// アトラスの無いUISpriteに, 指定のアトラスとスプライトを設定する.
	[RequireComponent(typeof(UISprite))]
	public class UiSpriteInitializer : MonoBehaviour
	{
		public UIAtlas m_atlas;
		public string m_spriteName;

		public void Execute()
		{
			UISprite sprite = GetComponent<UISprite>();
			sprite.atlas = m_atlas;
			if (!string.IsNullOrEmpty(m_spriteName))
			{
				sprite.spriteName = m_spriteName;
			}
		}
	}
}

/*
 * Draws a character icon whose sprite shows whether the character is unlocked. Setting iconID or
 * isUnlocked stores the value and at once reloads the sprite, pairing it with the other property's
 * current value. The unlocked state uses the colour icon data and the locked state uses the gray
 * data. If a button is attached, its normal sprite name follows the chosen sprite.
 */
using UnityEngine;
using Framework;
using Framework.Generic;

namespace Telrorex
{
	//! ホーム〜キャラクター一覧画面で取得状態に応じたアイコン画像を描画する
	public class HomeCharaIcon : MonoBehaviour
	{
		//! ボタン(存在しないときは出しとくだけのアイコンである)
		public UIButton m_button;

		//! アイコン画像(UISprite)
		public UISprite m_sprite;

		//! リスト内インデックス
		private int m_index = 0;

		//! IDプロパティ
		public int iconID
		{
			get{ return m_iconId; }
			set
			{
				m_iconId = value;
				// This redraws with the current unlock flag, which stays false until isUnlocked is
				// set, so setting the ID first draws the gray icon.
				set_icon_sprite(m_iconId,m_isUnlocked);
			}
		}

		//! キャラクターID
		private int m_iconId;

		//! リスト内インデックス情報のセット
		public int index
		{
			set
			{
				m_index = value;
			}
		}

		//! 取得状態
		public bool isUnlocked
		{
			get { return m_isUnlocked; }
			set
			{
				m_isUnlocked = value;
				set_icon_sprite(m_iconId,m_isUnlocked);
			}
		}
		//! 取得状態
		private bool m_isUnlocked;

		//! 初期化
		private void Awake()
		{
		}

		//! 開始のタイミング
		private void Start()
		{
		}

		//! 処理更新
		private void Update()
		{
		}

		//! 破棄のタイミング
		private void OnDestroy()
		{
		}

		//! 全キャラクターのカーソルの表示更新をリクエストする
		public void RequestChangeCursor()
		{
		}

//! キャラクターアイコン画像のセット
//! @param [in] chara_id      … キャラクターID
//! @param [in] is_unlocked   … 取得状態
		private void set_icon_sprite( int chara_id, bool is_unlocked )
		{
			Pair<UIAtlas,string> atlasAndSpriteName = is_unlocked ? CommonContainer.FindMiddleIconSpriteData( chara_id ) : CommonContainer.FindMiddleIconSpriteDataGray( chara_id );
			m_sprite.atlas = atlasAndSpriteName.first;
			m_sprite.spriteName = atlasAndSpriteName.second;
			// Without a button, the icon is display-only and only the sprite is updated.
			if( m_button != null )
			{
				m_button.normalSprite = atlasAndSpriteName.second;
			}
		}
	}
}

/*
 * Switches a lamp sprite between a lit image and a base image.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	//! ホーム〜キャラクター一覧画面で日付ランプを描画する
	public class HomeCharaLamp : MonoBehaviour
	{
//! UISprite
		[SerializeField]
		private UISprite _sprite = null;

//! ランプ画像UISprite設定
		private void Awake()
		{
			// This takes the UISprite from the same GameObject and replaces any Inspector value.
			_sprite = GetComponent<UISprite>();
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

//! ランプ点灯・非点灯のセット
		public void TurnOn( bool onoff )
		{
			_sprite.spriteName = onoff ? "home_banner_ranp01" : "home_frend_list_scroll_base";
		}
	}
}

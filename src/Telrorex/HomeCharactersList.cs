/*
 * Builds the home character list and handles taps on its cells. UiAwake makes an "on" cell for
 * each enabled character the user owns and an "off" cell for every other enabled character. On the
 * first visit, before the tutorial flag is recorded, buttons are disabled. UiStart then runs
 * tutorial(), which shows balloons, points an arrow at the tutorial character's cell and enables
 * only that button. The first tap, through SetPushedCharacterID, restores the controls. IDs of
 * tapped new characters and new stories are gathered in two lists, and reset_unseen_flags sends
 * both lists to the server, whose reply updates the network data.
 */
using Framework;
using Telrorex.Network;
using System.Collections;
using UnityEngine;

namespace Telrorex
{
	public class HomeCharactersList : UiWindow
	{
		[Header( "- Cast Icon" )]
		public GameObject m_castOn;		//! CastOn
		public GameObject m_castOff;	//! CastOff

		[Header( "- Area" )]
		public UIScrollView m_scrollView;	//! スクロールバー
		public Transform m_gridTransform;	//! グリッドTransform
		public UIGrid m_grid;				//! グリット
		
		[Header( "- PushedCharacter" )]
		public CharacterData m_data;		//! 押されたキャラクター
		public bool m_isTitleRole;			//! タイトルロールかどうか
		
		private bool m_is_firstExecute;					//! 画面が開いたら１回だけ実行する系処理の制限
		private GameObject m_arrowObj;					//! 矢印アイコンオブジェクト
		private GameObject m_tutorialObj;
		private System.Collections.Generic.List<int> m_pushedNewCharacters = new System.Collections.Generic.List<int>();
		private System.Collections.Generic.List<int> m_pushedNewStories = new System.Collections.Generic.List<int>();

		protected override void UiAwake()
		{
			base.UiAwake();

			var user_data = PorthosComm.userData;
			var own_characters = PorthosComm.ownCharacterDataList;
			// Each enabled ID is looked up in this copy of the base list.
			var all_characters = new System.Collections.Generic.List<CharacterBase>(PorthosComm.allCharacterBaseList);

			//　使用可能なキャラクターだけを集める
			foreach(var base_id in PorthosComm.networkData.enableCharacterIdList)
			{
				CharacterBase base_chara = all_characters.Find( d => d.id == base_id );		//キャラクター
				CharacterData data = own_characters.Find( d => d.character_id == base_chara.id );		//照応する持ちキャラデータ（なければnull）

				// A matching owned-character record decides between the "on" prefab and the "off"
				// prefab.
				bool cast_prepare = (data != null);		//準備担当

				GameObject prefab = cast_prepare ? m_castOn : m_castOff;
				var cast = UiManager.Instance.Instantiate( prefab, UiManager.TAG_DEFAULT, m_gridTransform );

				if( cast_prepare )
				{
					//キャストオン
					var cast_on = cast.GetComponent<HomeCastOn>();
					cast_on.m_data = data;
					// Exactly the character whose ID equals the user's use_character_id is marked
					// as the title role.
					cast_on.m_isTitleRole = ( data.character_id == user_data.use_character_id );
					cast_on.m_parent = this;			//生成元の参照
					//コレクションチュートリアルの対象
					if( data.character_id == user_data.tutorial_chara_id )
					{
						// This cell is kept so tutorial() can place the arrow on it and enable its
						// button.
						m_tutorialObj = cast;
					}
				}
				else
				{
					//キャストオフ
					var cast_off = cast.GetComponent<HomeCastOff>();
					cast_off.m_characterID = base_chara.id;
				}
			}

			//位置調整が必要
			m_grid.Reposition();
			m_scrollView.ResetPosition();
			m_scrollView.InvalidateBounds();

			// This is true only while the character-list tutorial flag has not been recorded; it
			// is sent at the end of tutorial().
			m_is_firstExecute = (!PorthosComm.networkData.CheckTutorialFlag( GameDef.eTUTORIAL_FLAG_TYPE.HOME_CHARACTER_LIST ));
			//最初だけ操作を受け付けず、矢印を表示する
			if( m_is_firstExecute ){
				//矢印アイコンの作成
				m_arrowObj = HomeManager.Instance.InitializeArrow();
				//@note activeである想定で

				//戻るボタンやUiMenu系を無効にする
				Util.SetEnableButtons( gameObject, false, false );		//@memo UI_Objects/UI再設定/Canvas_及び子階層のみ設定
			}

			//フェードアウト
			StartCoroutine( fade_wait() );
		}

		protected override void UiStart()
		{
			//操作を受けつけない
			if( m_is_firstExecute ){
				//メッセージ送りの開始
				StartCoroutine( tutorial() );
			}
		}

		protected override void UiOnDestroy()
		{
			//ビジー状態を解除する
			HomeManager.Instance.ClearChildBusy();		//@memo 最前面から消すと親を辿ってセットする
		}

		/*
		 * キャラクターが押されたらそのIDを登録して次の遷移につなぐ
		 * @param [in] in_data … キャラクターの情報(新情報もチェックできるようにしておきたいので節約しない)
		 */
		public void SetPushedCharacterID( CharacterData in_data, bool in_is_titleRole )
		{
			m_data = in_data;
			m_isTitleRole = in_is_titleRole;

			// A new_flg of 1 marks an unseen character. Its ID is queued for the server and the
			// flag is cleared locally, so a second tap does not queue it again.
			if (m_data.new_flg == 1) {
				m_pushedNewCharacters.Add (m_data.character_id);
				StartCoroutine (reset_unseen_flags ());
				m_data.new_flg = 0;
			}
			// m_arrowObj is set only on the tutorial path, so this tap is what lifts the tutorial
			// lock on buttons and scrolling.
			if( m_arrowObj != null ){
				HomeStatus.SetButtonEnable( true, false ) ; // 戻るボタンとハンバーガーメニューボタンを有効にする
				Util.SetEnableButtons( gameObject, true, false );		//@memo UI_Objects/UI再設定/Canvas_及び子階層のみ設定
				hide_arrow() ;
				m_scrollView.enabled = true ;
			}
			UiWindowFactory.OpenCharaInfo ( CharaInfoWindow.charaInfoType.normal, this,  m_data.character_id) ;
		}
		public void ResetPushedCharacterID()
		{
			m_data = null ;
		}
		/*
		 * キャラクターをタイトルロールにセットする
		 * @param[in] キャラクターID
		 */
		public void SetTitleRole( int in_characterID )
		{
			m_isTitleRole = true;

			var child_list = m_gridTransform.GetComponentsInChildren<HomeCastOn>();
			foreach( var child in child_list )
			{
				// Only the cell with the matching ID shows the title-role mark; every other cell
				// is cleared.
				if( child.m_data.character_id == in_characterID )
				{
					child.m_isTitleRole = true;
					child.m_titleRole.SetActive( true );	//@memo 重いならキャラ個別のフラグとかで処理する
				}
				else
				{
					child.m_isTitleRole = false;
					child.m_titleRole.SetActive( false );
				}
			}
		}

		/*
		 * 対応するゲージの更新
		 */
		public void RefreshLevelGauge( int in_characterID )
		{
			var child_list = new System.Collections.Generic.List<HomeCastOn>();
			child_list.AddRange( m_gridTransform.GetComponentsInChildren<HomeCastOn>() );
			// The cells are searched in grid order for the given character ID.
			var index = child_list.FindIndex( d => d.m_data.character_id == in_characterID );
			child_list[index].Refresh();
		}

		/*
		 * ストーリー選択ボタン押下処理
		 * @param [in] in_data … 際データ
		 * @param [in] in_fairytale_id … ストーリーID
		 */
		public void OnPushStory(CharacterData in_data, int in_fairytale_id)
		{
			// All buttons are disabled so that nothing else can be tapped while the flags are sent
			// and the story player opens.
			Util.SetEnableButtons( gameObject, false, true );		//@memo UI_Objects/UI再設定/Canvas_及び子階層のみ設定
			HomeStatus.SetButtonEnable(false);

			//新ストーリーが付いていたら
			if( in_data.new_story_flg == 1 ){
				m_pushedNewStories.Add( in_data.character_id );
				in_data.new_story_flg = 0;
				// new_flg is cleared as well so that SetPushedCharacterID will not queue the same
				// character a second time.
				in_data.new_flg = 0 ;		//対応キャラフラグも解除されたことにし、重複送信を防止
			}

			StartCoroutine( on_push_story(in_fairytale_id) );

		}


		/*
		 * チュートリアルメッセージ送り
		 * @note WAIT系を間に挟んでいるのはUI的な見た目の調整目的
		 */
		private IEnumerator tutorial()
		{
			//矢印を表示させるべき視界位置を流れで捉えられるよう、スクロールを禁止
			HomeStatus.SetButtonEnable(false, true);		// 戻るボタンを無効化して遷移できないようにしておく
			// Scrolling is locked so the tutorial cell stays where the arrow will point.
			m_scrollView.enabled = false;		//@memo でないと〜モードとかに入る
			//メッセージ送り
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine( UiDialogFactory.OpenTutorialHooBalloon(DialogTutorialHooBalloon.ePosition.Middle, true, false, "TUTORIAL_HOME_CHARALIST_1_1", "TUTORIAL_HOME_CHARALIST_1_2", "TUTORIAL_HOME_CHARALIST_1_3").WaitForResponse() );

			//@memo 意識的にdialog直後で立てる(使用するのはボタンそのものではない)
			HomeStatus.SetButtonEnable(false);

			//表示更新（矢印表示）
			show_arrow( m_tutorialObj.transform.position, 35.0f );
			// The offset is added in local units after show_arrow has set the world position.
			m_arrowObj.transform.localPosition += new Vector3( 40.0f, -40.0f, 0.0f );		//オフセット
			var button = m_tutorialObj.GetComponentInChildren<UIButton>();
			// Only the tutorial cell's button is enabled, so it is the one control that can be
			// pressed.
			button.isEnabled = true;		//ボタンをチュートリアル対象のみにする	//@memo EnableなButtonはdisabledなparentの影響を受けないので上も戻す
									//戻るボタンなどは乱暴だが遷移禁止状態である
									//@memo もっとデリケートに管理する場合はStackWindowでなくUI_Baseからのふるまいにする(はずかしいので現状これで)
			PorthosComm.SendTutorialFlag( GameDef.eTUTORIAL_FLAG_TYPE.HOME_CHARACTER_LIST, false );
		}

		/*
		 * 矢印を表示する
		 */
		private void show_arrow( Vector3 in_position, float in_degree=35.0f )
		{
			m_arrowObj.SetActive( true );
			//押されたアイコンの横軸を基準にする
			m_arrowObj.transform.position = in_position;
			m_arrowObj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, in_degree);
		}

		/*
		 * 矢印を隠す
		 */
		private void hide_arrow()
		{
			m_arrowObj.SetActive( false );
		}


		/*
		 * 未読フラグをリセットして、通知数も更新する
		 */
		private IEnumerator reset_unseen_flags()
		{
			//リセット送信をケチる
			if( m_pushedNewCharacters.Count == 0 && m_pushedNewStories.Count == 0 ){ yield break; }

			// A comm component is added for each send and destroyed after it finishes.
			var comm = gameObject.AddComponent<SimServerComm>();

			var seen_character_id_list = new int[m_pushedNewCharacters.Count];
			m_pushedNewCharacters.CopyTo( seen_character_id_list );
			var seen_story_character_id_list = new int[m_pushedNewStories.Count];
			m_pushedNewStories.CopyTo( seen_story_character_id_list );

			// If the request fails or the reply is another type, res is null and the network data
			// is left as it was.
			comm.RequestComm( GameSeenCharacterRequest.Create( seen_character_id_list, seen_story_character_id_list ), (bool success, ServerWebResponse response)=>{
				var res = success ? response as GameSeenCharacterResponse : null;
				if( res != null )
				{
					PorthosComm.networkData.Set( res );
				}
			} );
			while( comm.isCommunicating ){
				yield return null;		//末尾でwhileだとclosing scene中の中断が拾えない
			}

			Destroy( comm );
		}

		/*
		 * @brief ストーリー選択ボタン押下処理
		 * @param [in] in_fairytale_id … ストーリーID
		 */
		private IEnumerator on_push_story(int in_fairytale_id)
		{
			// The story player opens only after the unseen-flag send has finished.
			yield return StartCoroutine( reset_unseen_flags() );
			FairytalePlayerSequence.ChangeFairytalePlayer( in_fairytale_id );
		}

//! フェードアウト待ち
		private IEnumerator fade_wait()
		{
			// This waits until the window reports Opened, then fades to clear.
			while( !Opened )
			{
				yield return null;
			}
			Fade.Start( Color.clear );
		}
	}
}

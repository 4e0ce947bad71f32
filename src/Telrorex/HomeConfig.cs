/*
 * Settings tab that loads BGM and SE volume, skill-button side and notification state into
 * sliders, then writes changes back as the sliders move. UiStart fills every slider first and only
 * then sets not_suppress_slider. Change callbacks raised by that initial filling therefore play no
 * sound and leave notification registration alone. Volume and skill-position writes are also gated
 * on selfPrepared, which onStartPreparing sets. On close, PlayerPrefs are flushed and the option
 * values are sent through PorthosComm.
 */
using UnityEngine;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	/// <summary> 設定画面のタブ </summary>
	public class HomeConfig : UiWindow
	{
		#region INSPECTOR
		/// <summary> BGMスライダー </summary>
		[SerializeField] 	UISlider		_bgm			= null;
		/// <summary> SEスライダー </summary>
		[SerializeField] 	UISlider		_se				= null;
		/// <summary> スキルボタンの位置スライダー </summary>
		[SerializeField]	UISlider		_skillPos		= null;
		/// <summary> 通知スライダー </summary>
		[SerializeField] 	UISlider		_notify			= null;

		[Header("- SliderLabel")]
		/// <summary> BGMスライダーラベル </summary>
		[SerializeField] 	UILabel		_bgmLabel		= null;
		/// <summary> SEスライダーのラベル </summary>
		[SerializeField] 	UILabel		_seLabel		= null;
		/// <summary> スキルボタンの右スライダー</summary>
		[SerializeField]	UILabel		_skillPosRightLabel	= null;
		/// <summary> 通知スライダー </summary>
		[SerializeField]	UILabel		_notifyOnLabel	= null;
		#endregion // INSPECTOR

		/// <summary>
		/// Stays false until UiStart has assigned the initial slider values. While false, slider
		/// callbacks skip their feedback sound, and the notification callback returns before doing
		/// anything.
		/// </summary>
		bool not_suppress_slider = false;

		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			selfPrepared = true;
		}

		protected override void UiStart()
		{
			base.UiStart();

			// スライダーの値の初期化
			_bgm.value = SoundManagerBase.GetKindVolume( Framework.sound.eKind.BGM );
			_se .value = SoundManagerBase.GetKindVolume( Framework.sound.eKind.SE  );

			var skillPos = (int)RuleManager.skillButtonPosition;
			// The slider is binary here: Left maps to 0 and any other position maps to 1, matching
			// how OnChangeSkillPosSlider reads it back.
			_skillPos.value = skillPos == (int)RuleManager.eSkillButtonPosition.Left ? 0.0f : 1.0f;

			// A missing key counts as 1, so notifications default to on.
			var onoff = PlayerPrefs.GetInt( PorthosComm.KEY_NOTIFICATION, 1 ) == 1;
			_notify.value = onoff ? 1.0f : 0.0f;
			_notifyOnLabel.gameObject.SetActive( onoff );

			not_suppress_slider = true;

			UiHomeInfoManager.Overwrite( "INFO_OPTION" );
		}

		/// <summary>
		/// 画面が閉じた時
		/// </summary>
		protected override void UiOnClose()
		{
			PlayerPrefs.Save();

			// Saved first so the local settings are written before the option upload coroutine
			// starts.
			StartCoroutine( Framework.SingletonBase<PorthosComm>.Instance.SetOptionValue() );
		}

		/// <summary>
		/// BGMスライダーが変化した時に呼ばれるイベント
		/// </summary>
		public void OnChangeBGMSlider()
		{
			setSliderValue( Framework.sound.eKind.BGM, _bgmLabel, ()=>{
				if( not_suppress_slider ) {
					CriBgmManager<Telrorex.sound.eBGM_ID>.Play( eBGM_ID.volume_slider );
				}
			}	
			);
		}
		
		/// <summary>
		/// SEスライダーが変化した時に呼ばれるイベント
		/// </summary>
		public void OnChangeSESlider()
		{
			setSliderValue( Framework.sound.eKind.SE, _seLabel, ()=>{
				if( not_suppress_slider ) {
					Util.PlayConfigSE( UiConfig.eSE.Select );
				}
			}	
			);
		}

		/// <summary>
		/// スキルボタンの位置スライダーが変化した時に呼ばれるイベント
		/// </summary>
		public void OnChangeSkillPosSlider()
		{
			// Exactly 0 means Left; any other value, including a partial drag, is treated as
			// Right.
			if( UIProgressBar.current.value == 0.0f )
			{
				//左設定

				_skillPosRightLabel.gameObject.SetActive( false );

				if( selfPrepared ) {
					RuleManager.skillButtonPosition = RuleManager.eSkillButtonPosition.Left;
				}
			}
			else
			{
				//右設定

				_skillPosRightLabel.gameObject.SetActive( true );

				if( selfPrepared ) {
					RuleManager.skillButtonPosition = RuleManager.eSkillButtonPosition.Right;
				}
			}

			if( not_suppress_slider ) {
				Util.PlayConfigSE( UiConfig.eSE.Select );
			}

		}

		/// <summary>
		/// 通知スライダーが変化した時に呼ばれるイベント
		/// </summary>
		public void OnChangeNotifySlider()
		{
			// Returning here keeps the initial assignment in UiStart from unregistering or
			// re-registering notifications.
			if( !not_suppress_slider ) {
				return;
			}

			if( UIProgressBar.current.value == 0.0f ) // オフにされた
			{
				// Turning notifications off unregisters them and stores 0 under the same key that
				// UiStart reads.
				PnoteHandlerExtension.Unregister();
				PlayerPrefs.SetInt( PorthosComm.KEY_NOTIFICATION, 0 );

				// オフの場合は On をビジブルしない
				_notifyOnLabel.gameObject.SetActive( false );
			}
			else // オンにされた
			{
				PnoteHandler.InitGUID( SaveContext.loginAccount );
				PlayerPrefs.SetInt( PorthosComm.KEY_NOTIFICATION, 1 );

				_notifyOnLabel.gameObject.SetActive( true );
			}

			if( not_suppress_slider ) {
				Util.PlayConfigSE( UiConfig.eSE.Select );
			}
		}

		/// <summary>
		/// スライダーの値を変更しラベル表示する処理
		/// </summary>
		/// <param name='in_sound_eKind'>
		/// SoundManagerの種類.
		/// </param>
		/// <param name='in_sound_label'>
		/// ラベルのUILabel.
		/// </param>
		/// <param name='in_action_execute'>
		/// ボリューム音を再生するために使用.
		/// </param>
		void setSliderValue( Framework.sound.eKind in_sound_eKind, UILabel in_sound_label, System.Action in_action_execute )
		{
			// スライダーの値
			var value    = UIProgressBar.current.value;
			// スライダーのステップ数
			var numSteps = UIProgressBar.current.numberOfSteps - 1;

			// Volume is applied and persisted only after onStartPreparing has set selfPrepared;
			// the label below updates either way.
			if( selfPrepared ) {
				// ボリュームを反映
				SoundManagerBase.SetKindVolume( in_sound_eKind, value );
				SoundManagerBase.SaveKindVolume( in_sound_eKind, value );
			}

			// 0.0 ～ 1.0 をステップ数に合わせてラベルに表示
			string old_text    = in_sound_label.text;
			// The label shows the step index, not a percentage. With numberOfSteps 11, numSteps is
			// 10 and a value of 0.5 shows 5; the cast truncates, so 0.99 shows 9.
			string current_str = ((int)(value*numSteps)).ToString();
			in_sound_label.text = current_str;

			// 値に変更があれば、入力された関数を実行する
			if( in_action_execute != null && string.Compare( old_text, current_str ) != 0 ) {
				// The callback runs only when the label text changes, so a drag plays the preview
				// sound once per visible step rather than on every small movement.
				in_action_execute();
			}
		}
	}
}

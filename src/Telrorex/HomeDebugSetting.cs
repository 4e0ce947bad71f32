/*
 * Debug settings window that fills a popup with every skill-button position and writes the chosen
 * one to RuleManager. It also defines helper classes that bind a UIToggle to a DipSwitchPorthos
 * entry and an enum to a UIPopupList. Each binding ignores change events until its own
 * initialization has finished, so assigning the starting values does not write them back.
 */
using UnityEngine;

namespace Telrorex
{
	/// <summary>
	/// 設定メニュー用ウィンドウ
	/// </summary>
	public class HomeDebugSetting : UiWindow
	{
		[Header( "- HomeDebugSetting" )]
		public UIToggle m_debugStageDefToggle;
		public UIPopupList m_debugStageDefPopup;
		public enum_popuplist_t<RuleManager.eSkillButtonPosition> m_skillButtonPositionPopup;

		/// <summary>
		/// Set at the end of UiStart; until then, OnChange_SkillButtonPosition ignores events
		/// raised while the popup is being filled.
		/// </summary>
		bool m_isInitialized;


		#region カスタムクラス

		/// <summary>
		/// トグル
		/// </summary>
		[System.Serializable]
		public class toggle_t
		{
			public UIToggle m_toggle;
		}

		/// <summary>
		/// ディップスイッチ用トグル
		/// </summary>
		[System.Serializable]
		public class dip_toggle_t : toggle_t
		{
			/// <summary>
			/// ディップスイッチ操作用名称
			/// </summary>
			public DipSwitchPorthos.eDIP_PUZZLE m_dipPuzzle;

			/// <summary>
			/// 表示用ラベル
			/// </summary>
			public UILabel m_label;

			// 初期化済フラグ
			bool m_initialized;

			/// <summary>
			/// ディップスイッチ値
			/// </summary>
			public bool dip_value
			{
				get
				{
					return DipSwitchPorthos.Instance[m_dipPuzzle];
				}
				set
				{
					// Writes are dropped until Initialize completes, so a toggle event raised
					// while Initialize sets m_toggle.value cannot overwrite the switch.
					if( m_initialized ){
						DipSwitchPorthos.Instance[m_dipPuzzle] = value;
					}
				}
			}


			/// <summary>
			/// 初期化処理
			/// </summary>
			public void Initialize()
			{
				m_toggle.value 
					= dip_value;
				m_label.text
					= DipSwitchPorthos.Instance._puzzleDip.GetName( (int)m_dipPuzzle );

				m_initialized = true;
			}
		}

		/// <summary>
		/// Enum値をポップアップリストに設定するためのカスタムクラス。総じてUIPopupListを利用した設定系操作に利用される
		/// </summary>
		[System.Serializable]
		public class enum_popuplist_t<T> where T : System.IComparable
		{
			public UIPopupList m_popupList;


			/// <summary>
			/// ポップアップリストに初期値を反映させる
			/// </summary>
			public void Initialize( T in_defaultValue )
			{
				// リストをクリアしてから作成
				m_popupList.Clear();

				var enumType = typeof( T );
				// T must be an enum type for GetValues to work. Each member is added with its name
				// as the text and its value as the item data.
				foreach( T eItem in System.Enum.GetValues( enumType ) )
				{
					string name = System.Enum.GetName( enumType, eItem );
					m_popupList.AddItem( name, eItem );
				}

				// デフォルト値を反映しておく
				m_popupList.value = m_popupList.items[ 0 ];
				// The first item is selected as a fallback, so the enum needs at least one member.
				// The matching default is looked up only when the PuzzleStatics singleton exists.
				if( Framework.SingletonBase<PuzzleStatics>.Instance != null )
				{
					var dataIndex = m_popupList.itemData.FindIndex( d => in_defaultValue.CompareTo( d ) == 0 );
					if( dataIndex >= 0 )
					{
						m_popupList.value = m_popupList.items[ dataIndex ];
					}
				}
			}

		}

		#endregion // カスタムクラス

		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void UiStart()
		{
			m_debugStageDefToggle.value = false;
			m_skillButtonPositionPopup.Initialize( RuleManager.skillButtonPosition );


			m_isInitialized = true;
		}

		public void OnChange_SkillButtonPosition()
		{
			if( m_isInitialized && UIPopupList.current!= null )
			{
				// The item data holds the boxed enum value added in Initialize, so it casts
				// straight back.
				var skillButtonPosition = (RuleManager.eSkillButtonPosition)UIPopupList.current.data;
				RuleManager.skillButtonPosition = skillButtonPosition;
			}
		}

		public void OnChange_DebugStageDefToggle()
		{
		}

		public void OnChange_DebugStageDefPopup()
		{
		}
	}
}

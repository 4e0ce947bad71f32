/*
 * One cell of the home menu list: it records which menu button it stands for, shows that button's
 * localized caption, and reports clicks through onMenuCellClicked. SetCellInfo stores the type
 * before filling the label, so MenuButtonType already matches when a click arrives.
 */
using Framework;
using UnityEngine;

namespace Telrorex {
	/// <summary> オプション系セルでかかれるスクリプト </summary>
	public class HomeMenuTopCell : MonoBehaviour {
		#region CALLBACK
		public delegate void OnClickMenuCell( HomeMenuTopCell menuCell );
		/// <summary>
		/// When left null, OnCellClicked does nothing.
		/// </summary>
		public OnClickMenuCell onMenuCellClicked;
		#endregion //CALLBACK

		#region INSPECTOR
		/// <summary> 名前を表示するためのラベル </summary>
		[SerializeField] UILabel _name = null;
		#endregion //INSPECTOR

		#region PROPERTY
		/// <summary>
		/// Reads and writes the label text directly; there is no separate stored name.
		/// </summary>
		public string Name {
			set { _name.text = value; }
			get { return _name.text; }
		}
		public HomeMenuTopList.eMenuButton MenuButtonType {
			get { return _menuButtonType; }
			set { _menuButtonType = value; }
		}
		#endregion //PROPERTY


		/// <summary>
		/// Default before SetCellInfo is called; the label is not updated from it.
		/// </summary>
		HomeMenuTopList.eMenuButton _menuButtonType = HomeMenuTopList.eMenuButton.Credit;


		#region MONOBEHAVIOUR
		// Use this for initialization
		void Awake () {
		}
		
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		void OnDestroy() {
		}
		#endregion //MONOBEHAVIOUR

		#region PUBLIC
		/// <summary>
		/// 表示セルの情報をセットする
		/// </summary>
		/// <param name="in_menuButtonType"></param>
		public void SetCellInfo( HomeMenuTopList.eMenuButton in_menuButtonType ) {
			MenuButtonType = in_menuButtonType;

			// The caption is looked up on every call, so calling again with a different type
			// relabels the cell.
			set_cell_ui_with_menu_type( in_menuButtonType );
		}

		/// <summary> セルがクリックされた時 </summary>
		public void OnCellClicked() {
			if ( this.onMenuCellClicked != null ) {
				// Passes the cell itself, so one handler can serve every cell and read
				// MenuButtonType from it.
				this.onMenuCellClicked( this );
			}
		}
		#endregion //PUBLIC

		private void set_cell_ui_with_menu_type( HomeMenuTopList.eMenuButton in_menuButtonType ) {
			// Stays null for a type without a case below, and that null is then assigned to the
			// label.
			string sMenuListString = null;
			// Each case maps a button type to its localization key. A new menu button needs a case
			// here, or the label text is set to null.
			switch ( in_menuButtonType ) {
			case HomeMenuTopList.eMenuButton.Credit:
				sMenuListString = LocalizationManager.Get( "MENU_CREDIT" );
				break;
			case HomeMenuTopList.eMenuButton.Event:
				sMenuListString = LocalizationManager.Get( "MENU_EVENT" );
				break;
			case HomeMenuTopList.eMenuButton.FriendInvite:
				sMenuListString = LocalizationManager.Get( "MENU_FRIEND_INVITE" );
				break;
			case HomeMenuTopList.eMenuButton.Help:
				sMenuListString = LocalizationManager.Get( "MENU_HELP" );
				break;
			case HomeMenuTopList.eMenuButton.HowToPlay:
				sMenuListString = LocalizationManager.Get( "MENU_HOW_TO_PLAY" );
				break;
			case HomeMenuTopList.eMenuButton.Info:
				sMenuListString = LocalizationManager.Get( "MENU_INFO" );
				break;
			case HomeMenuTopList.eMenuButton.MultiPlay:
				sMenuListString = LocalizationManager.Get( "MENU_MULTI_PLAY" );
				break;
			case HomeMenuTopList.eMenuButton.NameChange:
				sMenuListString = LocalizationManager.Get( "MENU_NAME_CHANGE" );
				break;
			case HomeMenuTopList.eMenuButton.PurchaseInfo:
				sMenuListString = LocalizationManager.Get( "MENU_PURCHASE_INFO" );
				break;
			case HomeMenuTopList.eMenuButton.Question:
				sMenuListString = LocalizationManager.Get( "MENU_QUESTION" );
				break;
			case HomeMenuTopList.eMenuButton.Config:
				sMenuListString = LocalizationManager.Get( "MENU_CONFIG" );
				break;
			case HomeMenuTopList.eMenuButton.TakeOver:
				sMenuListString = LocalizationManager.Get( "MENU_TAKE_OVER" );
				break;
			case HomeMenuTopList.eMenuButton.Policy:
				sMenuListString = LocalizationManager.Get( "MENU_POLICY" );
				break;
			}

			this.Name = sMenuListString;
		}
	}
}

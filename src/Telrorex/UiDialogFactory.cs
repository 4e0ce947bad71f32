/*
 * Builds dialogs from prefabs looked up by name: "Dialog" plus the eDialog member name. Most
 * public helpers fill a Builder, a BuildParam subclass whose Create passes itself to the Open
 * overload for its static type. Those overloads call open<T>, which creates the dialog, localizes
 * title and message, optionally replaces undrawable characters and hooks onClose; the overload
 * then sets its own type-specific fields. OpenGacha, OpenOrder and OpenNameChangeComplete instead
 * create the dialog directly and set fields on the concrete dialog class. Text fields are
 * localization keys unless they start with "[D]".
 */
using System;
using UnityEngine;

namespace Telrorex
{
    public static class UiDialogFactory
    {
        /// <summary>
        /// 開く.
        /// </summary>
        /// <param name="in_open_param"></param>
        public static Framework.UiDialogHandle Open(BuildParam in_open_param)
        {
            // ダイアログ開く.

            var handle = Framework.UiManager.CreateDialog
            (
                getPrefab(in_open_param.dialogType),
                in_open_param.panel,
                false,
                in_open_param.tag,
                null
            );

            // This overload always passes false for the popup flag and a null runtime option to
            // CreateDialog, whatever the BuildParam holds. It also uses the instance as the base
            // dialog type rather than looking up a component.
            Framework.UiDialog dialog = handle.Instance;

            // メッセージ流し込む.
            dialog.title = localize_string(in_open_param.title);
            // Localization runs first, so purification sees the final text. The title is never
            // purified, only the message.
            var message	= localize_string(in_open_param.message);
			if (in_open_param.purifyMessage)
			{
				// 表示できない文字が入っていた場合は '?' に置き換えます。
				message = Framework.FontUtil.ReplaceUndrawable(dialog.message_ttf, message, '?');
			}
			dialog.message = message;

            // ディレゲート.
            dialog.onClose = in_open_param.closeDelegate;

            return handle;
        }

        /// <summary>
        /// One-button overload: the shared setup in open&lt;T&gt; runs first, then the button label
        /// key is localized onto the dialog.
        /// </summary>
        public static Framework.UiDialogHandle Open(BuildParamButton in_open_param)
        {
            // ダイアログ開く.
            DialogButton	dialog;
            // is_already_localized defaults to false here, so open<T> localizes both title and
            // message.
            Framework.UiDialogHandle	handle	= open<DialogButton>(out dialog, in_open_param);

            // 片方ボタンの文言差す.
            dialog.button = localize_string(in_open_param.button);

            return handle;
        }

        /// <summary>
        /// Yes/No overload. Both button keys go through localize_string, so a "[D]" prefix shows
        /// raw text and an empty key gives an empty label.
        /// </summary>
        public static Framework.UiDialogHandle Open(BuildParam2Buttons in_open_param)
        {
	        // ダイアログ開く.
	        Dialog2Buttons	dialog;
	        Framework.UiDialogHandle	handle	= open<Dialog2Buttons>(out dialog, in_open_param );

	        // 左右ボタンの文言差す.
	        dialog.buttonNo  = localize_string(in_open_param.buttonNo);
	        dialog.buttonYes = localize_string(in_open_param.buttonYes);

	        return handle;
        }

        public static Framework.UiDialogHandle Open(BuildParamPrize in_open_param)
        {
	        // ダイアログ開く.
	        DialogPrize		dialog;
	        // Prize dialogs show an icon chosen by prize type and id, plus a count; none of these
	        // values are localized.
	        Framework.UiDialogHandle	handle	= open<DialogPrize>( out dialog, in_open_param);

            // プライズ.
	        dialog.SetPrizeIcon( in_open_param.prize_type, in_open_param.prize_id );
	        dialog.prize_num = in_open_param.prize_num;

	        return handle;
        }

        /// <summary>
        /// Tutorial balloon overload: title and message are used as given, because
        /// OpenTutorialHooBalloon already resolved the message from the first key.
        /// </summary>
        public static Framework.UiDialogHandle Open(BuildParamTutorialHooBalloon in_buildParam)
        {
            DialogTutorialHooBalloon dialog;
            // Passing true skips localize_string. T is inferred as DialogTutorialHooBalloon from
            // the out argument.
            var handle = open(out dialog, in_buildParam, true);
            dialog.InitPosition(in_buildParam.position);
            // The whole key array goes to the balloon, while the message shown at open comes only
            // from the first key.
            dialog.InitLocalizationKey(in_buildParam.localizationKeyArray);
            dialog.isKeepOpening = in_buildParam.isKeepOpening;
            dialog.isShowArrow = in_buildParam.isShowArrow;
            return handle;
        }

        public static Framework.UiDialogHandle Open(BuildParam2Buttons2Msg in_open_param)
        {
	        // ダイアログ開く.
	        Dialog2Buttons2Msg	dialog;
	        // Same as the two-button overload plus a second message, which is localized but,
	        // unlike the first, never purified.
	        Framework.UiDialogHandle	handle	= open<Dialog2Buttons2Msg>(out dialog, in_open_param );

	        // 左右ボタンの文言差す.
	        dialog.buttonNo  = localize_string(in_open_param.buttonNo);
	        dialog.buttonYes = localize_string(in_open_param.buttonYes);
			dialog.message2	 = localize_string(in_open_param.message2);

	        return handle;	
        }

        /// <summary>
        /// 開く:Confirmation.
        /// </summary>
        /// <param name="in_title"></param>
        /// <param name="in_message"></param>
        /// <param name="in_ePanel"></param>
        /// <param name="in_bAsPopupWindow"></param>
		/// <param name="in_purifyMessage">処理系で表示できない文字の使用を避ける場合 true</param>
        public static Framework.UiDialogHandle OpenConfirmation(
                string in_title,
                string in_message,
                Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
                bool in_bAsPopupWindow = false,
				bool in_purifyMessage = false
            )
        {
            // A plain Builder resolves to the base Open overload and opens the DialogConfirmation
            // prefab.
            return new Builder()
            {
                panel = in_ePanel,
                dialogType = eDialog.Confirmation,
                title = in_title,
                message = in_message,
                asPopupWindow = in_bAsPopupWindow,
				purifyMessage = in_purifyMessage
            }.Create();
        }

		/// <summary>
		/// はい・いいえボタンのアラートを開きます.
		/// </summary>
		/// <returns>The open yes no.</returns>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_buttonNo">In_button no.</param>
		/// <param name="in_buttonYes">In_button yes.</param>
		/// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">asPopupWindow = if set to <c>true</c> in_b as popup window.</param>
		public static Framework.UiDialogHandle OpenYesNo(
			string in_title,
			string in_message,
			string in_buttonNo = "DIALOG_NO",
			string in_buttonYes = "DIALOG_YES",
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false )
		{
			// Builder2Buttons selects the two-button overload, where the default keys DIALOG_NO
			// and DIALOG_YES are localized.
			return new Builder2Buttons()
			{
				panel = in_ePanel,
				dialogType = eDialog.YesNo,
				title = in_title,
				message = in_message,
				buttonNo = in_buttonNo,
				buttonYes = in_buttonYes,
				asPopupWindow = in_bAsPopupWindow
			}.Create();
		}

		/// <summary>
		/// ガチャ用のはい・いいえダイアログを開きます.
		/// </summary>
		/// <returns>The gacha.</returns>
		/// <param name="e_type">E type.</param>
		/// <param name="money">Money.</param>
		/// <param name="cp">Cp.</param>
		/// <param name="item_id">Item identifier.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">If set to <c>true</c> in_b as popup window.</param>
        public static Framework.UiDialogHandle OpenGacha(
			Network.GameDef.eGACHA_TYPE e_type,
			int money,
			int cp,
			int item_id,
            string in_message,
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
            bool in_bAsPopupWindow = false
            )
        {
            // Created directly, with no tag or runtime option. The message is shown exactly as
            // passed, without localization, and the title always uses a fixed key.
            var handle = Framework.UiManager.CreateDialog(getPrefab(eDialog.Gacha), in_ePanel, false);
            {
                var localized_message = in_message;
                Framework.UiDialog dialog = handle.Instance;
                dialog.message = localized_message;
                // The Gacha prefab's dialog must be a HomeGachaDialog; otherwise the cast yields
                // null and the next assignment throws.
                HomeGachaDialog gacha_dialog = dialog as HomeGachaDialog;

                gacha_dialog.title = Localization.Get("GACHA_SELECT_CONFIRMATION_T");
                // Cost precedence: a non-zero item id shows money plus that item, else a positive
                // cp shows cp alone, else money alone. For example, item_id 0, cp 300 and money 50
                // set only Cp = 300.
                if (item_id != 0)
                {
                    gacha_dialog.Money = money;
                    gacha_dialog.ItemId = item_id;
                }

                else if (cp > 0)
                {
                    gacha_dialog.Cp = cp;
                }
                else
                {
                    gacha_dialog.Money = money;
                }

            }
            return handle;
        }

		/// <summary>
		/// ノルマクリアのはい・いいえのアラートを開きます.
		/// </summary>
		/// <returns>The order.</returns>
		/// <param name="in_missionData">In_mission data.</param>
		/// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">If set to <c>true</c> in_b as popup window.</param>
        public static Framework.UiDialogHandle OpenOrder(
			Network.MissionData in_missionData,
			int in_missionType,
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false
        )
        {
            // The message comes straight from the mission data, unlocalized. The Order prefab's
            // dialog must be a HomeOrderDialog.
            var handle = Framework.UiManager.CreateDialog(getPrefab(eDialog.Order), in_ePanel, false);
            {
                Framework.UiDialog dialog = handle.Instance;
                dialog.message = in_missionData.message;
                HomeOrderDialog order_dialog = dialog as HomeOrderDialog;
                order_dialog.MissionType = in_missionType;
                order_dialog.RefData = in_missionData;
            }
            return handle;
        }


        /// <summary>
        /// ボタン片方だけのダイアログ.エラーダイアログも.
		/// </summary>
		/// <returns>The open.</returns>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_button">In_button.</param>
        /// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">If set to <c>true</c> in_b as popup window.</param>
        public static Framework.UiDialogHandle OpenOneButton(
                string in_title,
                string in_message,
				string in_button,
                Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
                bool in_bAsPopupWindow = false
            )
        {
            // eDialog._1button maps to the prefab name Dialog_1button through getPrefab.
            return new BuilderButton()
            {
                panel = in_ePanel,
                dialogType = eDialog._1button,
                title = in_title,
                message = in_message,
                button = in_button,
                asPopupWindow = in_bAsPopupWindow
            }.Create();
        }



		/// <summary>
		/// エラーダイアログ.
		/// </summary>
		/// <returns>The open.</returns>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_button">In_button.</param>
		/// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">If set to <c>true</c> in_b as popup window.</param>
		public static Framework.UiDialogHandle OpenError(
			string in_title,
			string in_message,
			string in_button,
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false
			)
		{
			// Same fields as OpenOneButton, but opens the DialogError prefab.
			return new BuilderButton()
			{
				panel = in_ePanel,
				dialogType = eDialog.Error,
				title = in_title,
				message = in_message,
				button = in_button,
				asPopupWindow = in_bAsPopupWindow
			}.Create();
		}


		/// <summary>
		/// アイテム付与.
		/// </summary>
		/// <returns>The item get.</returns>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_prize_type">In_prize type.</param>
		/// <param name="in_prize_id">In_prize identifier.</param>
		/// <param name="in_num">In_num.</param>
        /// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">If set to <c>true</c> in_b as popup window.</param>
        public static Framework.UiDialogHandle OpenItemGet(
                string in_title,
                string in_message,
				Network.GameDef.ePRIZE_TYPE in_prize_type,
				int in_prize_id,
				int in_num,
                Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
                bool in_bAsPopupWindow = false
            )
        {
            // BuilderPrize selects the prize overload, which sets the icon and count after the
            // common setup.
            return new BuilderPrize()
			{
                panel = in_ePanel,
                dialogType = eDialog._Itemget,
                title = in_title,
                message = in_message,
				prize_type = in_prize_type,
				prize_id = in_prize_id,
				prize_num = in_num,
                asPopupWindow = in_bAsPopupWindow
            }.Create();
        }


		/// <summary>
		/// アイテム消費.
		/// </summary>
		/// <returns>The item use.</returns>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_prize_type">In_prize type.</param>
		/// <param name="in_prize_id">In_prize identifier.</param>
		/// <param name="in_num">In_num.</param>
		/// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">If set to <c>true</c> in_b as popup window.</param>
		public static Framework.UiDialogHandle OpenItemUse(
			string in_title,
			string in_message,
			Network.GameDef.ePRIZE_TYPE in_prize_type,
			int in_prize_id,
			int in_num,
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false
		)
		{		

			// Identical to OpenItemGet except for the prefab, Dialog_itemuse.
			return new BuilderPrize()
			{
				panel = in_ePanel,
				dialogType = eDialog._itemuse,
				title = in_title,
				message = in_message,
				prize_type = in_prize_type,
				prize_id = in_prize_id,
				prize_num = in_num,
				asPopupWindow = in_bAsPopupWindow
			}.Create();
		}

        public static Framework.UiDialogHandle OpenTutorialHooBalloon(
            DialogTutorialHooBalloon.ePosition in_position,
            bool in_isFade,
            bool in_isKeepOpening,
            params string[] in_localizationKeyArray)
        {
            // This overload always shows the arrow.
            return OpenTutorialHooBalloon(in_position, in_isFade, in_isKeepOpening, true, in_localizationKeyArray);
        }

        public static Framework.UiDialogHandle OpenTutorialHooBalloon(
            DialogTutorialHooBalloon.ePosition in_position,
            bool in_isFade,
            bool in_isKeepOpening,
            bool in_isShowArrow,
            params string[] in_localizationKeyArray)
        {
            var option = new Framework.UiRuntimeOption();
            // Passing in_isFade as false hides the untouchable wall's background; true leaves it
            // shown.
            option.UntouchableWall.HideBackground = !in_isFade;
            // The caller must pass at least one key, because the message is read from element 0.
            // The balloon always opens on the MiddleHigh panel.
            return new BuilderTutorialHooBalloon()
            {
                position = in_position,
                localizationKeyArray = in_localizationKeyArray,
                panel = Framework.UiManager.ePanel.MiddleHigh,
                dialogType = eDialog.TutorialHooBalloon,
                message = Framework.LocalizationManager.Get(in_localizationKeyArray[0]),
                isKeepOpening = in_isKeepOpening,
                isShowArrow = in_isShowArrow,
                uiRuntimeOption = option
            }.Create();
        }
		
		/// <summary>
		/// ネームチェンジ完了
		/// </summary>
		/// <param name="in_playerNewName"></param>
		/// <param name="in_partyNameChange">パーティ名表記を切り替えるか</param>
		/// <param name="in_ePanel"></param>
		/// <param name="in_bAsPopupWindow"></param>
		/// <returns></returns>
		public static Framework.UiDialogHandle OpenNameChangeComplete(
			string in_playerNewName,
			bool in_partyNameChange,
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false)
		{
			// Created directly. The NameChangeComplete prefab's dialog must be a
			// UIPlayerNameChange, and the new name is passed without localization.
			Framework.UiDialogHandle handle = Framework.UiManager.CreateDialog( getPrefab( eDialog.NameChangeComplete), in_ePanel, false);	
			{
				Framework.UiDialog dialog = handle.Instance;
				UIPlayerNameChange nameChangeDialog = dialog as UIPlayerNameChange;
				nameChangeDialog.NewPlayerName = in_playerNewName;
				nameChangeDialog.isPartyNameChage = in_partyNameChange;
			}
			return handle;
		}

		/// <summary>
		/// ネットワークエラーの場合に Dialog_1Button を表示する.
		/// Tag = Resident と PopupWindow の設定を有効化する.
		/// </summary>
		/// <param name="in_message"></param>
		/// <param name="in_button"></param>
		/// <returns></returns>
		public static Framework.UiDialogHandle OpenNetworkErrorConfirmation(
			string in_message, 
			string in_button)
		{
			var builder = new BuilderButton();
			// Uses the Front panel and TAG_RESIDENT instead of the Middle default and no tag.
			// asPopupWindow is explicitly false.
			builder.panel			= Framework.UiManager.ePanel.Front;
			builder.dialogType		= eDialog.Error;
			// This title is a localization key, resolved later in open<T>.
			builder.title			= "ERROR_NETWORK_DIALOG_TITLE";
			builder.message			= in_message;
			builder.button			= in_button;
			builder.asPopupWindow	= false;
			builder.tag				= Framework.UiManager.TAG_RESIDENT;
			return builder.Create();
		}

		/// <summary>
		/// ネットワークエラーの場合に Dialog_Yesno を表示する.
		/// Tag = Resident と PopupWindow の設定を有効化する.
		/// </summary>
		/// <param name="in_message"></param>
		/// <param name="in_buttonNo"></param>
		/// <param name="in_buttonYes"></param>
		/// <returns></returns>
		public static Framework.UiDialogHandle OpenNetworkErrorYesNo(
			string in_message ,
			string in_buttonNo = "DIALOG_NO", 
			string in_buttonYes = "DIALOG_YES")
		{
			var builder = new Builder2Buttons();
			// Same panel, tag and title as OpenNetworkErrorConfirmation, but with two buttons.
			builder.panel			= Framework.UiManager.ePanel.Front;
			builder.dialogType		= eDialog.YesNo;
			builder.title			= "ERROR_NETWORK_DIALOG_TITLE";
			builder.message			= in_message;
			builder.buttonNo		= in_buttonNo;
			builder.buttonYes		= in_buttonYes;
			builder.asPopupWindow	= false;
			builder.tag				= Framework.UiManager.TAG_RESIDENT;
			return builder.Create();
		}

		/// <summary>
		/// Twitter投稿画面を表示
		/// </summary>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		public static Framework.UiDialogHandle OpenShare(
			string in_title,
			string in_message) 
		{
			
			// No panel is set, so the BuildParam default of Middle applies. The plain Builder
			// routes this to the base overload.
			return new Builder()
			{
				dialogType = eDialog.Share,
				title = in_title,
				message = in_message,
			}.Create();
		}

		/// <summary>
		/// Twitter投稿画面を表示
		/// </summary>
		/// <param name="in_param">chance_dia: チャレンジ用ダイアログに派生するか</param>
		public static Framework.UiDialogHandle Open(BuildParamShareRoom in_param ) 
		{
			DialogShare		dialog;
			// chance_dia is copied onto the dialog after the common setup.
			Framework.UiDialogHandle handle	= open<DialogShare>( out dialog, in_param);
			dialog.chanceDia	= in_param.chance_dia;

			return handle;
		}

		/// <summary>
		/// Twitter投稿画面を表示
		/// </summary>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_chance_dia">チャレンジ用ダイアログに派生するか</param>
		public static Framework.UiDialogHandle OpenShareRoom(
			string in_title,
			string in_message,
			bool in_chance_dia) 
		{
			// BuilderShareRoom selects the ShareRoom overload, unlike OpenShare, which uses the
			// base overload.
			return new BuilderShareRoom()
			{
				dialogType = eDialog.ShareRoom,
				title = in_title,
				message = in_message,
				chance_dia = in_chance_dia
			}.Create();
		}

		/// <summary>
		/// Cp購入用確認ダイアログの表示
		/// </summary>
		/// <returns>The open yes no.</returns>
		/// <param name="in_title">In_title.</param>
		/// <param name="in_message">In_message.</param>
		/// <param name="in_buttonNo">In_button no.</param>
		/// <param name="in_buttonYes">In_button yes.</param>
		/// <param name="in_ePanel">In_e panel.</param>
		/// <param name="in_bAsPopupWindow">asPopupWindow = if set to <c>true</c> in_b as popup window.</param>
		public static Framework.UiDialogHandle OpenYesNoBuyCp(
			string in_title,
			string in_message,
			string in_buttonNo = "DIALOG_NO",
			string in_buttonYes = "DIALOG_YES",
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false)
		{			
			// Same as OpenYesNo, but opens the YesNoBuyCp prefab.
			return new Builder2Buttons()			
			{
				panel = in_ePanel,			
				dialogType = eDialog.YesNoBuyCp,			
				title = in_title,
				message = in_message,			
				buttonNo = in_buttonNo,			
				buttonYes = in_buttonYes,			
				asPopupWindow = in_bAsPopupWindow			
			}.Create();		
		}

		/// <summary>
		/// 左右2ボタンダイアログ.2メッセージ表示
		/// </summary>
		/// <param name="in_title"></param>
		/// <param name="in_message"></param>
		/// <param name="in_message2"></param>
		/// <param name="in_buttonNo"></param>
		/// <param name="in_buttonYes"></param>
		/// <param name="in_ePanel"></param>
		/// <param name="in_bAsPopupWindow"></param>
		/// <returns></returns>
		public static Framework.UiDialogHandle OpenYesNo2Msg(
			string in_title,
			string in_message,
			string in_message2,
			string in_buttonNo = "DIALOG_NO",
			string in_buttonYes = "DIALOG_YES",
			Framework.UiManager.ePanel in_ePanel = Framework.UiManager.ePanel.Middle,
			bool in_bAsPopupWindow = false)
		{			
			// Builder2Buttons2Msg selects the overload that also fills message2.
			return new Builder2Buttons2Msg()			
			{
				panel = in_ePanel,			
				dialogType = eDialog.YesNo2Msg,			
				title = in_title,
				message = in_message,
				message2 = in_message2,
				buttonNo = in_buttonNo,			
				buttonYes = in_buttonYes,			
				asPopupWindow = in_bAsPopupWindow			
			}.Create();
		}
	

        //-------------------------------------------------------------------------
        #region private method

        static GameObject getPrefab(eDialog id)
        {
            // For example, eDialog.YesNo gives "DialogYesNo", so renaming an enum member also
            // changes which prefab is needed.
            return getPrefab(string.Format("Dialog{0}", id.ToString()));
        }

        static GameObject getPrefab(string in_prefabName)
        {
            const string FORMAT
                = "Assets\\Resources\\Prefabs\\UI\\Dialog\\{0}.prefab";

            // For example, "DialogYesNo" becomes
            // Assets\Resources\Prefabs\UI\Dialog\DialogYesNo.prefab, which is loaded through
            // Framework.ResourceLoader.
            var path = string.Format(FORMAT, in_prefabName);

            var prefab = Framework.ResourceLoader.Load<GameObject>(path);
            return prefab;
        }

        /// <summary>
        /// Shared setup for the builder overloads. Unlike the base overload, it passes
        /// asPopupWindow, tag and uiRuntimeOption on to CreateDialog.
        /// </summary>
        static Framework.UiDialogHandle open<T>(
            out T out_dialog,
            BuildParam in_open_param,
            bool is_already_localized = false
            ) where T : Framework.UiDialog
        {
	        // ダイアログ開く.
	        var handle = Framework.UiManager.CreateDialog
            (
		        getPrefab(in_open_param.dialogType),
		        in_open_param.panel,
		        in_open_param.asPopupWindow,
				in_open_param.tag,
				in_open_param.uiRuntimeOption
            );
	        // T must be a component on the created instance; otherwise out_dialog is null and the
	        // assignments below throw.
	        out_dialog = handle.Instance.GetComponent<T>();

	        // メッセージ流し込む.
	        var message	= in_open_param.message;
	        // When already localized, title and message are used verbatim.
	        if( is_already_localized )
	        {
		        out_dialog.title	= in_open_param.title;
	        }
	        else
	        {
		        out_dialog.title	= localize_string( in_open_param.title );
		        message				= localize_string( message );
		        
	        }
	        
			// Purification applies in both branches, after any localization.
			if (in_open_param.purifyMessage)
			{
				// 表示できない文字が入っていた場合は '?' に置き換えます。
				message = Framework.FontUtil.ReplaceUndrawable(out_dialog.message_ttf, message, '?');
			}
			out_dialog.message	= message;

			// デリゲート.
            out_dialog.onClose	= in_open_param.closeDelegate;

            return handle;
        }

        /// <summary>
        /// ローカライズ以外の処理も詰めた方の文字列を処理.
		/// これは NGUI でローカライズ変換できる文字列かどうかで文字列取得を判別する為.
        /// </summary>
        /// <param name="in_string"></param>
        /// <returns></returns>
        static string localize_string(string in_string)
        {
	        // Null and empty both return an empty string without a localization lookup.
	        if( string.IsNullOrEmpty(in_string) )
	        {
		        return string.Empty;
	        }

	        // Only a prefix at index 0 counts. For example, "[D]Retry" returns "Retry", while
	        // "A[D]" goes to localization.
	        if( in_string.IndexOf("[D]") == 0 )
	        {
		        // [D]で始まる文字列、以降をローカライズやメニュー変換せずに表示する。※デバッグ用途.
		        return in_string.Substring(3);
	        }
	        else
	        {
		        return Framework.LocalizationManager.Get( in_string );
	        }
        }

        #endregion
        //-------------------------------------------------------------------------
        #region BuildParam

        public class BuildParam
        {
            /// <summary>
            /// Assigned to the dialog's onClose; null means no callback.
            /// </summary>
            public System.Action closeDelegate = null;
            /// <summary>
            /// Only helpers that reach open&lt;T&gt; pass this flag on.
            /// </summary>
            public bool asPopupWindow = false;
			/// <summary>
			/// When true, characters the message font cannot draw become '?'.
			/// </summary>
			public bool purifyMessage = false;
            /// <summary>
            /// Chooses the prefab; it is Confirmation unless set.
            /// </summary>
            public eDialog dialogType = eDialog.Confirmation;
            public string title = string.Empty;
            public string message = string.Empty;
            /// <summary>
            /// Middle unless set; the network error helpers use Front.
            /// </summary>
            public Framework.UiManager.ePanel panel = Framework.UiManager.ePanel.Middle;
			/// <summary>
			/// Null by default; the network error helpers set TAG_RESIDENT.
			/// </summary>
			public string tag = null;
            /// <summary>
            /// Passed to CreateDialog only by open&lt;T&gt;. The tutorial balloon uses it for the
            /// wall background.
            /// </summary>
            public Framework.UiRuntimeOption uiRuntimeOption = null;
        }

        /// <summary>
        /// Create passes this, so overload resolution on the static type picks Open(BuildParam).
        /// Each Builder class below derives from its own BuildParam class so that its Create picks
        /// the matching overload.
        /// </summary>
        public class Builder : BuildParam
        {
            public Framework.UiDialogHandle Create()
            {
                return UiDialogFactory.Open(this);
            }
        }
        //-------------------------------------



        public class BuildParamButton : BuildParam
        {
            /// <summary>
            /// Localization key for the single button label.
            /// </summary>
            public string button = string.Empty;
        }
        public class BuilderButton : BuildParamButton
        {
            public Framework.UiDialogHandle Create()
            {
                return UiDialogFactory.Open(this);
            }
        }
        //----
        public class BuildParam2Buttons : BuildParam
        {
            /// <summary>
            /// Keys for the No and Yes button labels, both localized when the dialog opens.
            /// </summary>
            public string buttonNo = string.Empty;
            public string buttonYes = string.Empty;
        }
        public class Builder2Buttons : BuildParam2Buttons
        {
            public Framework.UiDialogHandle Create()
            {
                return UiDialogFactory.Open(this);
            }
        }
        //----

        public class BuildParamPrize : BuildParam
        {
            /// <summary>
            /// DP unless set; together with prize_id and prize_num it drives the icon and count.
            /// </summary>
            public Network.GameDef.ePRIZE_TYPE prize_type = Network.GameDef.ePRIZE_TYPE.DP;
            public int prize_id = 0;
            public int prize_num = 0;
        }
        public class BuilderPrize : BuildParamPrize
        {
            public Framework.UiDialogHandle Create()
            {
                return UiDialogFactory.Open(this);
            }
        }
        //---- tutorial
        public class BuildParamTutorialHooBalloon : BuildParam
        {
            /// <summary>
            /// Full key list handed to the balloon; in OpenTutorialHooBalloon, element 0 also
            /// supplies the opening message.
            /// </summary>
            public string[] localizationKeyArray;
            public DialogTutorialHooBalloon.ePosition position = DialogTutorialHooBalloon.ePosition.Middle;
        	public bool isKeepOpening;
            public bool isShowArrow;
        }

        public class BuilderTutorialHooBalloon : BuildParamTutorialHooBalloon
        {
            public Framework.UiDialogHandle Create()
            {
                return UiDialogFactory.Open(this);
            }
        }

		#region ShareRoom

		/// <summary>
		/// Twitter画面表示用構造体
		/// </summary>
		public class BuildParamShareRoom : BuildParam
		{
			// チャレンジ用ダイアログに派生するか.
			public bool chance_dia;
		}

		/// <summary>
		/// Twitter用ラッパークラス
		/// </summary>
		public class BuilderShareRoom : BuildParamShareRoom
		{
			public Framework.UiDialogHandle Create()
			{
				return UiDialogFactory.Open(this);
			}
		}

		#endregion

		/// <summary>
		/// 確認ダイアログ用.2メッセージ
		/// </summary>
		public class BuildParam2Buttons2Msg : BuildParam2Buttons
		{
			/// <summary>
			/// Key for the second message; it is localized but not purified.
			/// </summary>
			public string message2				= string.Empty;
		}

		/// <summary>
		/// 確認ダイアログダイアログ用ラッパークラス.2メッセージ
		/// </summary>
        public class Builder2Buttons2Msg : BuildParam2Buttons2Msg
        {
            public Framework.UiDialogHandle Create()
            {
                return UiDialogFactory.Open(this);
            }
        }
        #endregion
        //-------------------------------------------------------------------------
    }
}

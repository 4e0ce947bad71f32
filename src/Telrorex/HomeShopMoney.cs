/*
 * A shop window that lists CP, coin or stamina products and drives their purchase. Preparation
 * fetches the product list from the server, optionally shows a banner, then instantiates one
 * HomeShopMoneyItem per product, each holding a back-reference to this window. A tapped item calls
 * OnPushExchange, which checks the CP balance for CP-priced goods and then runs on_push_notify. CP
 * products go through a one-time age check and the store flow, whose result arrives through
 * delegates subscribed in UiAwake. Coin and stamina goods are bought with a direct server request
 * through the shared m_comm.
 */
using Framework;
using Telrorex.Network;
using TALVORA.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Telrorex
{
    public class HomeShopMoney : UiWindow
    {
        /// <summary>
        /// Selects which list is requested, which prize type is shown and which buttons are
        /// visible. Each HomeShopMoneyItem also reads it when building its labels.
        /// </summary>
        public enum eShopType
        {
            CP,
            COIN,
            STAMINA
        }

        [Header("- Type")]

        public eShopType m_shop_type = eShopType.CP;

        [Header("- ShopList")]

        [SerializeField] GameObject m_moneyPrefab;
        /// <summary>
        /// Instantiated product items are parented here, and m_grid lays them out.
        /// </summary>
        [SerializeField] Transform  m_moneyRoot;
        [SerializeField] UIGrid     m_grid;
        [SerializeField] UIScrollView m_scrollView;
        [Header("- Banner")]
        [SerializeField] UiBanner   m_uiBanner;

        [Header("- ReturnButton")]

        [SerializeField] GameObject m_returnBtn01;
        /// <summary>
        /// There are two return button variants: 02 is shown for CP and coins, 01 for stamina (see
        /// initialize).
        /// </summary>
        [SerializeField] GameObject m_returnBtn02;

        [Header("- LegalButton")]

        [SerializeField] GameObject m_legalBtn;
        [SerializeField] GameObject m_legalPrefab;

        [Header("- AgeConfirmation")]

        [SerializeField] GameObject m_ageConfirmationDialog;
        /// <summary>
        /// check_age opens these two prefabs in sequence: the confirmation first, then the dialog
        /// whose AgeInput year and month are registered.
        /// </summary>
        [SerializeField] GameObject m_ageInputDialog;
        [Header("- Close")]
        [SerializeField] GameObject m_closeTextObject;


        /// <summary>
        /// Created in UiAwake and shared by every request this window sends. As a component on this
        /// GameObject, it is destroyed together with the window.
        /// </summary>
        SimServerComm m_comm;

        /// <summary>
        /// The localized name of the current product kind, set in initialize. It is formatted into
        /// every purchase dialog title and message.
        /// </summary>
        string m_productName;

        /// <summary>
        /// Filled by the list callbacks in req_shop_list. OnPurchase also searches the CP list to
        /// find the price of the bought product.
        /// </summary>
        List<CpShopProductData> m_CpShopProductList = new List<CpShopProductData>();
        List<ShopProductData>   m_ShopProductList   = new List<ShopProductData>();

        /// <summary>
        /// True only while on_push_notify shows the indicator during a store purchase, so
        /// UiOnDestroy can hide it if the window is destroyed mid-wait.
        /// </summary>
        bool m_is_show_indicator = false;
        /// <summary>
        /// Set from the CP list response; 1 in disable_cp_buy makes it true.
        /// </summary>
        bool m_is_closed = false;

        protected override void UiAwake()
        {
            base.UiAwake();
            // The purchase result callbacks are added here and removed again in UiOnDestroy. Both
            // casts require the purchase singleton to be an InAppPurchaseControlPorthos.
            m_comm = gameObject.AddComponent<SimServerComm>();

            (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).PurchaseSuccessDelegate += PurchaseSuccessCallback;
            (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).PurchaseErrorDelegate += PurchaseFailedCallback;
        }

        protected override void onStartPreparing()
        {
            // Maps the shop type to its info bar key. UiOnDestroy pops that entry.
            string info_path = string.Empty;
            switch (m_shop_type)
            {
            case eShopType.CP:
                info_path = "INFO_SHOP_DIA";
                break;
            case eShopType.COIN:
                info_path = "INFO_SHOP_COIN";
                break;
            case eShopType.STAMINA:
                info_path = "INFO_SHOP_HEART";
                break;
            }

            UiHomeInfoManager.Set(info_path);
            // Preparation finishes asynchronously: selfPrepared is set only once co_Prepare has
            // waited for the list request.
            StartCoroutine(co_Prepare());
        }

        protected override void UiOnDestroy()
        {
            UiHomeInfoManager.Pop();
            ShopManager.SetShopClose();

            // The indicator is hidden only if a store purchase was still being awaited, which
            // keeps the show and hide calls paired.
            if (m_is_show_indicator)
            {
                m_is_show_indicator = false;
                SystemFunction.ShowIndicator(false);
            }

            (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).PurchaseSuccessDelegate -= PurchaseSuccessCallback;
            (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).PurchaseErrorDelegate -= PurchaseFailedCallback;
        }

        public void OnPushExchange(HomeShopMoneyItem.integrated_data in_integratedData)
        {
            // 所持お金がコストを下回っていないかチェック.

            bool   is_exec = true;

            // Only goods priced in CP (coins and stamina, whose price comes from price_cp) are
            // checked against the balance. For example, a price of 100 with 80 cp starts the
            // lack-of-money process instead of on_push_notify.
            if (in_integratedData.prize_type != GameDef.ePRIZE_TYPE.CP)
            {
                int     money = PorthosComm.userData.cp;

                if (in_integratedData.price > money)    // ｺｽﾄが所持お金を上回った.
                {
                    is_exec = false;
                    // Passes the CP shop type and the middle panel to the shop manager's
                    // lack-of-money process.
                    StartCoroutine(SingletonBase<ShopManager>.Instance.OpenLackMoneyProcess(eShopType.CP, UiManager.ePanel.Middle));
                }
            }

            if (is_exec)
            {
                StartCoroutine(on_push_notify(in_integratedData));
            }
        }

        public void OnPushLegalButton()
        {
            UiManager.ePanel panel;
            // Opens the legal prefab on the same panel this window was auto-assigned to, with
            // default runtime options.
            SingletonBase<Framework.UiManager>.Instance.TryGetAutoPanel(gameObject, out panel);
            UiRuntimeOption option = new UiRuntimeOption();
            UiManager.CommandOption command = new UiManager.CommandOption { uiRuntimeOption = option, panel = panel};
            UiManager.CommandReq(UiManager.eCommand.Open, m_legalPrefab, command);
        }
        
        private IEnumerator co_Prepare()
        {
            yield return StartCoroutine(req_shop_list());       // 表示するリストを要求.

            // This is set even when the list request fails, so the window still opens, just
            // without items.
            selfPrepared = true;
        }

        private IEnumerator req_shop_list()
        {
            // Filled by whichever response arrives. Textures for all entries are loaded, but only
            // the first entry is displayed.
            BannerData[] banner_array = null;

            // The request callback sets exactly one of ok or ng, and the wait loop below polls
            // them each frame.
            bool ok = false;
            bool ng = false;
            // The banner stays hidden unless a response with at least one banner is loaded.
            m_uiBanner.Hide();

            switch (m_shop_type)
            {
            case eShopType.CP:
                // ストアが初期化が完了しないとリストが取れないので念のため待つ.
                while (Singleton<InAppPurchaseControl>.Instance.state < InAppPurchaseControl.STATE.START_PROCESS_END)
                {
                    yield return null;
                }

                // The list is cleared before the request so that a repeated preparation does not
                // duplicate products. Both callbacks passed after the result handler route error
                // responses to the store control's productList_ErrHandler.
                m_CpShopProductList.Clear();
                // CP商品一覧API取得.
                m_comm.RequestComm(IapCpProductListRequest.Create(1, 1), (bool success, ServerWebResponse response) => 
                {
                    // The store control receives the raw result first, whether or not it
                    // succeeded, before this window reads the products.
                    IapCpProductListResponse cp_response = null; 

                    (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).SetProductList(success, response);

                    if (success)
                    {
                        cp_response = response as IapCpProductListResponse;
                    }

                    if (cp_response != null)
                    {
                        m_CpShopProductList.AddRange(cp_response.product_list);
                        banner_array = cp_response.banner_list;
                        m_is_closed = cp_response.disable_cp_buy == 1;
                        ok = true;
                    }
                    else
                    {
                        ng = true;
                    }
                }, (ServerWebResponse res) =>
                { return (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).productList_ErrHandler(res); },
                 (ServerWebResponse res) =>
                { return (Singleton<InAppPurchaseControl>.Instance as InAppPurchaseControlPorthos).productList_ErrHandler(res); }
                );
                break;
            case eShopType.COIN:
            case eShopType.STAMINA:
                // Coin and stamina goods come from the same game shop list and differ only by
                // category: 1 for coins, 2 for stamina.
                int shop_category = 0;
                switch (m_shop_type)
                {
                case eShopType.COIN:
                    shop_category = 1;
                    break;
                case eShopType.STAMINA:
                    shop_category = 2;
                    break;
                }
                m_ShopProductList.Clear();
                m_comm.RequestComm(GameShopListRequest.Create(shop_category), (bool success, ServerWebResponse response) =>
                    {
                        GameShopListResponse stamina_response = null;

                        if (success)
                        {                            
                            stamina_response = response as GameShopListResponse;
                        }

                        if (stamina_response != null)
                        {
                            m_ShopProductList.AddRange(stamina_response.shop_product_list);
                            banner_array = stamina_response.banner_list;
                            ok = true;
                        }
                        else
                        {
                            ng = true;
                        }
                    }
                );
                break;
            }            

            while (!ok && !ng)
            {
                yield return new WaitForEndOfFrame();
            }

            // On ng nothing is built, so the item list stays empty.
            if (ok)
            {
                if (banner_array != null && banner_array.Length >= 1)
                {
                    // Waits for the banner loader so the first banner's texture is ready before it
                    // is shown.
                    yield return CommonContainer.Banner.LoadTexture(banner_array, false);
                    m_uiBanner.bannerData = banner_array[0];
                    m_uiBanner.Show();
                }

                initialize();
            }
        }

        /// <summary>
        /// Builds one list item per product and sets the button layout for the current shop type.
        /// It must run after req_shop_list has filled the lists, because it reads them directly.
        /// </summary>
        private void initialize()
        {
            switch (m_shop_type)
            {
            case eShopType.CP:
                m_productName = LocalizationManager.Get("SHOP_DIA");
                m_legalBtn.SetActive(true);
                m_returnBtn01.SetActive(false);
                m_returnBtn02.SetActive(true);
                foreach (CpShopProductData product_data in m_CpShopProductList)
                {
                    GameObject go = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_moneyPrefab, UiManager.TAG_DEFAULT, m_moneyRoot);

                    HomeShopMoneyItem money_item = go.GetComponent<HomeShopMoneyItem>();

                    money_item.m_parent = this;

                    money_item.SetIntegratedData(product_data);
                }
                m_closeTextObject.SetActive(m_is_closed);
                break;
            case eShopType.COIN:
            case eShopType.STAMINA:
                // DP is only a default; the inner switch overwrites it for both shop types that
                // reach this case.
                GameDef.ePRIZE_TYPE prize_type = GameDef.ePRIZE_TYPE.DP;
                
                switch (m_shop_type)
                {
                case eShopType.COIN:
                    m_productName = LocalizationManager.Get("SHOP_COIN");
                    prize_type = GameDef.ePRIZE_TYPE.DP;
                    m_legalBtn.SetActive(true);
                    m_returnBtn01.SetActive(false);
                    m_returnBtn02.SetActive(true);
                    break;
                case eShopType.STAMINA:
                    m_productName = LocalizationManager.Get("SHOP_STAMINA");
                    prize_type = GameDef.ePRIZE_TYPE.STAMINA;
                    m_legalBtn.SetActive(false);
                    m_returnBtn01.SetActive(true);
                    m_returnBtn02.SetActive(false);
                    break;
                }
                // The game shop list may hold several prize types. Only entries whose prize_type
                // equals this shop's type (DP for coins, STAMINA for stamina) become items.
                int product_type = (int)prize_type;
                foreach (ShopProductData product_data in m_ShopProductList)
                {
                    if (product_data.prize_type == product_type)
                    {
                        GameObject go = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_moneyPrefab, UiManager.TAG_DEFAULT, m_moneyRoot);

                        HomeShopMoneyItem money_item = go.GetComponent<HomeShopMoneyItem>();

                        money_item.m_parent = this;

                        money_item.SetIntegratedData(product_data);
                    }
                }
                // The closed notice applies only to CP purchases, so it is hidden for coins and
                // stamina.
                m_closeTextObject.SetActive(false);
                break;
            }
            // Children were added after the grid's last layout, so the grid is repositioned and
            // the scroll bars are recomputed for the new content.
            m_grid.Reposition();
            m_scrollView.UpdateScrollbars();
        }

        #region 購入処理.

        /// <summary>
        /// Called by the store control after a successful purchase. It reads tinfo.Value, so it
        /// relies on a transaction being passed; cp and destination are not used.
        /// </summary>
        private void PurchaseSuccessCallback(InAppPurchase.TransactionInfo? tinfo, int cp, int destination)
        {
            // ダイアログを表示する.
            OnPurchase(tinfo.Value.productID);
        }

        // 購入成功
        private void OnPurchase(string id)
        {
            // ウインドウ演出出す
            UiManager.ePanel    panel;
            SingletonBase<Framework.UiManager>.Instance.TryGetAutoPanel(gameObject, out panel);

            // Looks up the bought product by store id in the CP list and reports its price to
            // PartytrackManager as a JPY payment of quantity 1.
            CpShopProductData data = m_CpShopProductList.Find(e => e.product_id == id);
            PartytrackManager.sendPayment(id, 1, "JPY", data.price);

            string title = string.Format(LocalizationManager.Get("SHOP_DIALOG_TITLE"), m_productName);
            string msg = string.Format(LocalizationManager.Get("SHOP_DIALOG_PURCHASED"), m_productName);
            
            // This confirmation is the only success message for CP purchases; on_push_notify shows
            // none after its store wait.
            UiDialogFactory.OpenConfirmation(title, msg, panel);
        }

        // 購入失敗(キャンセルも含む)
        private bool PurchaseFailedCallback(InAppPurchase.TransactionInfo? tinfo, int error_code, Exception exception)
        {
            return false;
        }

        #endregion

        #region 演出関連.
        /// <summary>
        /// Runs the purchase for one tapped item: an age check for CP products, a confirmation
        /// dialog, then either the store flow or a server buy. Leaving early at any step buys
        /// nothing.
        /// </summary>
        private IEnumerator on_push_notify(HomeShopMoneyItem.integrated_data in_integratedData)
        {
            UiManager.ePanel panel;
            SingletonBase<Framework.UiManager>.Instance.TryGetAutoPanel(gameObject, out panel);

            if (in_integratedData.prize_type == GameDef.ePRIZE_TYPE.CP)
            {
                // The age flag lives on the HomeStatics singleton, so once it is true, later CP
                // purchases skip the check.
                if (SingletonBase<HomeStatics>.Instance.m_alreadyCheckAge == false)
                {
                    // 1回目は年齢認証.
                    yield return StartCoroutine(check_age(panel));

                    // check_age writes the flag itself. If it is still false here, the user
                    // declined or registration failed.
                    if (SingletonBase<HomeStatics>.Instance.m_alreadyCheckAge == false)
                    {
                        // 年齢認証が失敗したので処理終了.
                        yield break;
                    }
                }
            }

            // 年齢認証終わってたら購入確認へ移行.
            string title = string.Format(LocalizationManager.Get("SHOP_DIALOG_TITLE"), m_productName);
            string confirm_msg = string.Format(LocalizationManager.Get("SHOP_DIALOG_CONFIRM"), m_productName);
            string finish_msg = string.Format(LocalizationManager.Get("SHOP_DIALOG_PURCHASED"), m_productName);
            // Shows the prize type, id and amount for confirmation. Any answer other than Yes ends
            // the coroutine without a purchase.
            UiDialogHandle handle = UiDialogFactory.OpenItemUse(title, confirm_msg, in_integratedData.prize_type, in_integratedData.prize_id, in_integratedData.item_amount, panel, false);
            yield return StartCoroutine(handle.WaitForResponse());
            if(handle.Result == UiDialogHandle.eResult.Yes)
            {
                switch (m_shop_type)
                {
                case eShopType.CP:
                    // Select product.
                    if (Singleton<InAppPurchaseControl>.Instance.SelectProduct(in_integratedData.product_id))
                    {
                        // The indicator stays up while the store reports a purchase in progress.
                        // The result dialog comes from PurchaseSuccessCallback, not from here. If
                        // SelectProduct returns false, nothing is shown.
                        m_is_show_indicator = true;
                        SystemFunction.ShowIndicator(true);
                        while (Singleton<InAppPurchaseControl>.Instance.IsWaitingForPurchase())
                        {
                            yield return new WaitForEndOfFrame();
                        }
                        m_is_show_indicator = false;
                        SystemFunction.ShowIndicator(false);
                    }
                    break;
                case eShopType.COIN:
                case eShopType.STAMINA:
                    bool ok = false;
                    bool ng = false;
                    int product_id = 0;
                    // product_id holds the int id that HomeShopMoneyItem converted to text, so
                    // this parse recovers it. If the parse fails, TryParse leaves 0.
                    int.TryParse(in_integratedData.product_id, out product_id);
                    GameShopBuyResponse shop_response = null;
                    m_comm.RequestComm(GameShopBuyRequest.Create(product_id), (bool success, ServerWebResponse response) =>
                    {
                        if (success)
                        {
                            shop_response = response as GameShopBuyResponse;
                        }

                        if (shop_response != null)
                        {
                            ok = true;
                            PorthosComm.networkData.Set(shop_response);
                        }
                        else
                        {
                            ng = true;
                        }
                    }
                    );
                    while (!ok && !ng)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    // On failure no message is shown here.
                    if (ok)
                    {
                        handle = UiDialogFactory.OpenConfirmation(title, finish_msg, panel);
                        yield return StartCoroutine(handle.WaitForResponse());
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Asks the server whether the user's age is registered. If not, it cycles through the
        /// confirmation and age input dialogs until the user enters an age or declines, then
        /// registers the entered year and month. The result is written to
        /// HomeStatics.m_alreadyCheckAge on every path, and on_push_notify reads it afterwards.
        /// </summary>
        private IEnumerator check_age(UiManager.ePanel in_panel)
        {
            // Stays false if the first request fails, so a network error counts as not yet
            // checked.
            bool check_ok = false;
            bool ok = false;
            bool ng = false;
            // Server text for the confirmation dialog; it stays empty if the request fails.
            string age_confirm_text = string.Empty;

            // 年齢認証が終わっているか確認.
            IapUserAgeCheckRegistResponse check_response = null;
            m_comm.RequestComm(IapUserAgeCheckRegistRequest.Create(), (bool success, ServerWebResponse response) =>
            {
                if (success)
                {
                    check_response = response as IapUserAgeCheckRegistResponse;
                }

                if (check_response != null)
                {
                    ok = true;

                    check_ok = (check_response.registered == 1);
                
                    // 年齢認証に必要なメッセージを取得しておく.
                    age_confirm_text = check_response.message;
                }
                else
                {
                    ng = true;
                }
            }
            );

            while (!ok && !ng)
            {
                yield return new WaitForEndOfFrame();
            }

            // グローバル変数も設定しておく.
            SingletonBase<HomeStatics>.Instance.m_alreadyCheckAge = check_ok;

            // 年齢認証が終わってない.
            if (check_ok == false)
            {
                UiDialogHandle handle = null;

                bool confirm_ok = false;
                // Declining the input dialog returns to the confirmation dialog. Declining the
                // confirmation ends the whole check with the flag still false.
                while (!confirm_ok)
                {
                    // 年齢認証ダイアログ.
                    handle = UiManager.CreateDialog(m_ageConfirmationDialog, in_panel);
                    // Assigned before waiting, so the dialog shows the server's text from the
                    // first request.
                    handle.Instance.message = age_confirm_text;

                    yield return StartCoroutine(handle.WaitForResponse());

                    if (handle.Result != UiDialogHandle.eResult.Yes)
                    {
                        // [いいえ]を選択.
                        yield break;
                    }

                    handle = UiManager.CreateDialog(m_ageInputDialog, in_panel);

                    yield return StartCoroutine(handle.WaitForResponse());

                    // [はい]を選択.
                    if (handle.Result == UiDialogHandle.eResult.Yes)
                    {
                        confirm_ok = true;
                    }
                }

                // At this point handle refers to the input dialog, because the loop ends only
                // after that dialog returns Yes.
                AgeInput input = handle.Instance.GetComponent<AgeInput>();

                // handleを[はい]で閉じた場合に数値を取れるようにしてある.
                int year = input.year;
                int month = input.month;

                // 年齢認証を登録.
                ok = false;
                // Both flags are reset because ok is still true from the first request. Without
                // the reset, the wait loop below would exit before the registration answer
                // arrives.
                ng = false;
                IapUserAgeChangeExecResponse register_response = null;
                m_comm.RequestComm(IapUserAgeChangeExecRequest.Create(year, month), (bool success, ServerWebResponse response) =>
                {
                    if (success)
                    {
                        register_response = response as IapUserAgeChangeExecResponse;
                    }

                    if (register_response != null)
                    {
                        ok = true;

                        // If the request fails, check_ok keeps its false value from the first
                        // check.
                        check_ok = (register_response.registered == 1);
                    }
                    else
                    {
                        ng = true;
                    }
                }
                );

                while (!ok && !ng)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Written before the completion dialog, which appears whatever the registration
                // result was. Only this flag decides whether on_push_notify continues.
                SingletonBase<HomeStatics>.Instance.m_alreadyCheckAge = check_ok;

                // 年齢認証登録TXT.
                handle = UiDialogFactory.OpenConfirmation("SHOP_AGE_COMPLETE_TITLE", "SHOP_AGE_COMPLETE_MESSAGE", in_panel);
                yield return StartCoroutine(handle.WaitForResponse());
            }
        }
        #endregion
    }
}

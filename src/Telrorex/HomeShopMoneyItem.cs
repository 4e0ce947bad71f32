/*
 * One product row in the HomeShopMoney list. The parent instantiates it, sets m_parent and calls
 * one SetIntegratedData overload, which copies a CP store product or a game shop product into a
 * shared integrated_data shape. Start then fills the labels, icon, bonus and sale markers from
 * that data and the parent's shop type. OnPushExchange hands the data back to the parent to begin
 * a purchase.
 */
using Framework;
using Telrorex.Network;
using UnityEngine;


namespace Telrorex
{
	public class HomeShopMoneyItem : MonoBehaviour
	{
		public HomeShopMoney           m_parent      = null;

        public UILabel              m_labelProduct;

        public UILabel              m_labelCost;

        public UILabel              m_labelBonus;

        public UISprite             m_productIcon;

        public GameObject           m_diaIconObj;

        public GameObject           m_moneyIconObj;

        public GameObject           m_bonusObj;
        public GameObject           m_saleObj;

        public integrated_data      m_integratedData;
        /// <summary>
        /// A common form for both product kinds, so the parent's purchase code handles them alike.
        /// product_id is text because CP store ids are strings while game shop ids are ints.
        /// </summary>
        public class integrated_data
        {
            public string                   product_id;
            public int                      platform_id;
            public int                      store;
            public int                      prize_id;
            public int                      price;
            public int                      item_amount;
            public int                      bonus_percent;
            public int                      bonus_amount;
            public GameDef.ePRIZE_TYPE      prize_type;
            public bool                     is_sale;
            public string                   sales_msg;
        }

		/// <summary>
		/// Unity runs Awake when an active prefab is instantiated, so creating the data here lets
		/// SetIntegratedData be called straight after Instantiate.
		/// </summary>
		void Awake()
		{
			m_integratedData = new integrated_data();
		}


		/// <summary>
		/// Start runs before the object's first frame, so it sees the data and the m_parent set by
		/// HomeShopMoney.initialize. m_parent must not be null here.
		/// </summary>
		void Start()
		{
            m_labelProduct.text = m_integratedData.item_amount.ToString();
            m_labelCost.text = m_integratedData.price.ToString();

            m_productIcon.spriteName = HomeStatics.PrizeNameToSpriteName(m_integratedData.prize_type, m_integratedData.prize_id);

            bool    is_bonus = false;
            // Stamina goods show their bonus as a percentage; all others show a base amount plus
            // the bonus.
            if (m_parent.m_shop_type == HomeShopMoney.eShopType.STAMINA)
            {
                if (m_integratedData.bonus_percent > 0)
                {
                    m_labelBonus.text = string.Format(Localization.Get("SHOP_ITEM_BONUS_PERCENT"), m_integratedData.bonus_percent);
                    is_bonus = true;
                }
            }
            else
            {
                if (m_integratedData.bonus_amount > 0)
                {
                    // The first argument is the amount without the bonus: item_amount 120 with
                    // bonus_amount 20 gives 100 and 20.
                    m_labelBonus.text = string.Format(Localization.Get("SHOP_ITEM_BONUS_AMOUNT"), m_integratedData.item_amount - m_integratedData.bonus_amount, m_integratedData.bonus_amount);
                    is_bonus = true;
                }
            }
            m_bonusObj.SetActive(is_bonus);

            // CP products show the money icon, while coin and stamina goods, which are priced in
            // CP, show the dia icon.
            if (m_parent.m_shop_type == HomeShopMoney.eShopType.CP)
            {
                m_diaIconObj.SetActive(false);
                m_moneyIconObj.SetActive(true);
            }
            else
            {
                m_diaIconObj.SetActive(true);
                m_moneyIconObj.SetActive(false);
            }

            if (m_integratedData.is_sale)
            {
                m_saleObj.SetActive(true);
                // A sale recolours the amount label red. The non-sale branch leaves the colour as
                // the prefab set it.
                m_labelProduct.color = Color.red;
            }
            else
            {
                m_saleObj.SetActive(false);
            }
        }
                
        void Update()
		{
		}

        void OnDestroy()
        {
        }

        /// <summary>
        /// prize_id is not set for CP products and stays 0. item_amount is the total CP including
        /// the free part, which Start splits for the bonus text.
        /// </summary>
        public void SetIntegratedData(CpShopProductData in_cpData)
        {
            m_integratedData.product_id     = in_cpData.product_id;
            m_integratedData.platform_id    = in_cpData.platform_id;
            m_integratedData.store          = in_cpData.store;
            m_integratedData.price          = in_cpData.price;
            m_integratedData.item_amount    = in_cpData.add_cp_total;
            m_integratedData.prize_type     = GameDef.ePRIZE_TYPE.CP;
            m_integratedData.bonus_percent = in_cpData.bonus_percent;
            m_integratedData.bonus_amount   = in_cpData.add_cp_free;
            m_integratedData.is_sale        = in_cpData.sale_flg == 1;
            m_integratedData.sales_msg      = in_cpData.sales_msg;
        }

        public void SetIntegratedData(ShopProductData in_prizeData)
        {
            // The int id is stored as text and parsed back in HomeShopMoney.on_push_notify. price
            // is the CP cost that OnPushExchange compares with the balance.
            m_integratedData.product_id = in_prizeData.product_id.ToString();
            m_integratedData.prize_id   = in_prizeData.prize_id;
            m_integratedData.price      = in_prizeData.price_cp;
            m_integratedData.item_amount = in_prizeData.prize_num;
            // The raw prize type number is cast to the enum. HomeShopMoney.initialize only passes
            // entries whose type matches the shop.
            m_integratedData.prize_type = (GameDef.ePRIZE_TYPE)in_prizeData.prize_type;
            m_integratedData.bonus_percent = in_prizeData.bonus_percent;
            m_integratedData.bonus_amount = in_prizeData.prize_bonus_num;
            m_integratedData.is_sale = in_prizeData.sale_flg == 1;
            m_integratedData.sales_msg = in_prizeData.sales_msg;
        }

        public void OnPushExchange()
        {
            // Hands back this item's data; the parent checks the balance and runs the purchase.
            m_parent.OnPushExchange(m_integratedData);
        }
	}
}

using System;

namespace Telrorex.Network
{
[Serializable]
public class CpShopProductData
{
    public string product_id;	// product_id
    public int platform_id;		// platform_id
    public int store;			// store
    /// <summary>
    /// Whole yen amount, so fractional prices cannot be stored.
    /// </summary>
    public int price;			// price JPY
    public int add_cp_total;	// add_cp_total
    /// <summary>
    /// Bought and free amounts are kept apart, like UserData's cp_buy and cp_free.
    /// </summary>
    public int add_cp_buy;		// add_cp_buy
    public int add_cp_free;		// add_cp_free
    public int group_id;		// group_id
    public int sale_flg;		// sale_flg
    public int bonus_percent;	// bonus_percent　ボーナス％
    public string sales_msg;	// sales_msg
}

}

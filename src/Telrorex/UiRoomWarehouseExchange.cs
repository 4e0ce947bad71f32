/*
 * Confirmation dialog for exchanging a warehouse room item for points. The caller sets Item and
 * Delegate before the window prepares. onStartPreparing fills the name and works out how many
 * units are free to sell. The up and down buttons change the amount, and check_exchange_amount
 * clamps it and refreshes the buttons and labels. Yes hands the item id and amount to the
 * delegate, and No closes the window.
 */
using UnityEngine;
using System;
using Framework;

using Network = Telrorex.Network;
using GameDef = Telrorex.Network.GameDef;

namespace Telrorex
{
public class UiRoomWarehouseExchange : UiWindow
{
	//--------------------------------------------------
	[Header("- UiRoomWarehouseExchange")]
	[SerializeField] private UILabel m_itemNameLabel;
	[SerializeField] private UILabel m_exchangeNumLabel;
	[SerializeField] private UILabel m_pointLabel;
	[SerializeField] private UIButton m_exchangeNumDown;
	[SerializeField] private UIButton m_exchangeNumUp;
	
	private RoomDef.WarehouseItem	m_item				= null;
	private int						m_exchangeAmount	= 1;
	private int						m_canSellAmount		= 1;
	public RoomDef.WarehouseItem Item { set { m_item = value; } }
	public RoomWarehouseCell.ExchangeDelegate Delegate { get; set; }

	protected override void UiAwake()
	{
		base.UiAwake();
	}
	protected override void onStartPreparing()
	{
		m_itemNameLabel.text	= m_item.roomItemBase.name;
		// Only units not in use can be sold, so the free count is the owned count minus the in-use
		// count.
		m_canSellAmount			= m_item.roomItemData.num - m_item.roomItemData.use_num;
		check_exchange_amount();
		selfPrepared = true;
	}
	public void OnClickAmountUp()
	{
		m_exchangeAmount++;
		check_exchange_amount();
	}
	public void OnClickAmountDown()
	{
		m_exchangeAmount--;
		check_exchange_amount();
	}
	public void OnClickYes()
	{
		if(Delegate != null)
		{
			// The window does not close itself here; whatever runs after the delegate decides what
			// happens next.
			Delegate(m_item.roomItemBase.id, m_exchangeAmount);
		}
	}
	public void OnClickNo()
	{
		Framework.UiManager.CommandReq(UiManager.eCommand.Close);
	}
	/// <summary>
	/// Clamping after each increment or decrement keeps the amount between 1 and the sellable
	/// count. The buttons are then disabled at each end. The points label shows price times amount
	/// with group separators, for example price 1200 and amount 3 show "3,600".
	/// </summary>
	private void check_exchange_amount()
	{
		m_exchangeAmount = Mathf.Clamp(m_exchangeAmount, 1, m_canSellAmount);
		m_exchangeNumDown.isEnabled	= m_exchangeAmount > 1;
		m_exchangeNumUp.isEnabled	= m_exchangeAmount < m_canSellAmount;
		
		m_exchangeNumLabel.text	= m_exchangeAmount.ToString();
		m_pointLabel.text		= (m_item.roomItemBase.price * m_exchangeAmount).ToString("#,0");
	}
}

} // Porthos

/*
 * Serialized room presentation data: menu button, item reaction and gauge colour arrays indexed by
 * enum values, plus single gauge animation and item cursor blocks. The static getters always read
 * from RoomStatics.roomDefinition, not from the object they are declared on, so the asset must be
 * assigned there before any getter runs. Initialize should run before anything reads a menu
 * button's menuButtonId.
 */
using UnityEngine;

namespace Telrorex
{
//================================================================
// ルーム演出 データ定義
//================================================================
public class RoomDefinition : ScriptableObject
{
	// メニューボタンデータ
	[ArrayEnumLabel(typeof(RoomDef.eMenuButton))]
	[SerializeField] private RoomDef.MenuButtonParam[] m_menuButtounParamArray;

	// アイテム衝撃インパクト
	[SpaceAttribute(8f)]
	[ArrayEnumLabel(typeof(RoomDef.eItemReaction))]
	[SerializeField] private RoomDef.ItemReaction[] m_itemReactionArray;

	// 衝撃インパクトゲージの色
	[SpaceAttribute(8f)]
	[ArrayEnumLabel(typeof(RoomDef.eImpactGauge))]
	[SerializeField] private RoomDef.ImpactGaugeColor[] m_impactGaugeColorArray;

	// 衝撃インパクトゲージのアニメパラメータ
	[SpaceAttribute(8f)]
	[SerializeField] private RoomDef.ImpactGaugeAnim m_impactGaugeAnim;

	// アイテムカーソル 関するパラメータ
	[SpaceAttribute(8f)]
	[SerializeField] private RoomDef.ItemCursor m_itemCursor;

	/// <summary>
	/// Writes each eMenuButton value into the element at that value's index, so each entry knows
	/// its own button id. The array must be at least as long as the enum or indexing throws. The
	/// element is written through the array index, so the stored entry changes even if
	/// MenuButtonParam is a struct.
	/// </summary>
	public void Initialize()
	{
		Util.ForeachEnum<RoomDef.eMenuButton>((btn) =>
		{
			m_menuButtounParamArray[(int)btn].menuButtonId = btn;
		});
	}
	
	// メニューボタンデータ取得
	public static RoomDef.MenuButtonParam GetMenuButtonParam(RoomDef.eMenuButton in_menuButton)
	{
		// The enum is cast straight to an index with no bounds check, so array order must follow
		// the enum order.
		return RoomStatics.roomDefinition.m_menuButtounParamArray[(int)in_menuButton];
	}
	// アイテム衝撃インパクト取得
	public static RoomDef.ItemReaction GetItemReaction(RoomDef.eItemReaction in_itemReaction)
	{
		return RoomStatics.roomDefinition.m_itemReactionArray[(int)in_itemReaction];
	}
	// 衝撃インパクトゲージ取得
	public static RoomDef.ImpactGaugeColor GetImpactGaugeColor(RoomDef.eImpactGauge in_impactGauge)
	{
		return RoomStatics.roomDefinition.m_impactGaugeColorArray[(int)in_impactGauge];
	}
	// 衝撃インパクトゲージのアニメパラメータ データ取得
	public static RoomDef.ImpactGaugeAnim impactGaugeAnim
	{
		get
		{
			return RoomStatics.roomDefinition.m_impactGaugeAnim;
		}
	}
	// アイテムカーソル 関するパラメータ データ取得
	public static RoomDef.ItemCursor itemCursor
	{
		get
		{
			return RoomStatics.roomDefinition.m_itemCursor;
		}
	}
}

} // Porthos

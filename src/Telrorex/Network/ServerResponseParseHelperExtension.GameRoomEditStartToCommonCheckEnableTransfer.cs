/*
 * Fills typed response objects from a reply that has already been decoded into a dictionary,
 * reading one field per coroutine step. Each static ParseClass_X(dictionary, target) creates one
 * StringBuilder and passes it by ref to every field parser it calls, then yields null after each
 * field so the caller can advance it one MoveNext at a time. Apart from the transfer check, every
 * method starts with ParseClass_ServerWebResponse for the shared reply fields and then reads its
 * own keys in a fixed order. The overloads that extend ServerResponseParseHelper never read it;
 * each yields the static overload's enumerator as its single element.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;
using Framework;

namespace Telrorex.Network
{
	public static partial class ServerResponseParseHelperExtension
	{
/// <summary>
/// Reads, in order: the room, award, floor and wall size limits; the active save slot; the item and
/// item-bonus arrays; the rality_price_list ints; two int flags; and help_url. If an exception
/// stops the stepping, every field after that point keeps the value the target already had.
/// </summary>
public static IEnumerator ParseClass_GameRoomEditStartResponse(Dictionary<string, object> dictionary, GameRoomEditStartResponse target)
{
	// A single builder serves the whole parse and is passed by ref into each field parser for this
	// target.
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	// Each yield null ends one step, so each MoveNext runs one parse call, and the first step
	// covers only the shared reply fields.
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "room_max_x", ref target.room_max_x, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "room_max_y", ref target.room_max_y, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "award_max_x", ref target.award_max_x, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "floor_max_y", ref target.floor_max_y, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "wall_max_y", ref target.wall_max_y, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "active_save_slot", ref target.active_save_slot, ref builder);
	yield return null;
	// room_item_list goes through ParseStructArray_RoomItemData, the same parser the load and save
	// replies below use for their room_item_list.
	ParseStructArray_RoomItemData(dictionary, "room_item_list", ref target.room_item_list, ref builder);
	yield return null;
	ParseStructArray_RoomItemBonusData(dictionary, "room_item_bonus_list", ref target.room_item_bonus_list, ref builder);
	yield return null;
	// rality_price_list is a plain int array read by ParseIntArray; the key is used exactly as
	// spelled.
	ServerResponseParseHelper.ParseIntArray(dictionary, "rality_price_list", ref target.rality_price_list, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "is_post_reward_enable", ref target.is_post_reward_enable, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseString(dictionary, "help_url", ref target.help_url, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "tutorial_flg", ref target.tutorial_flg, ref builder);
	yield return null;
}

/// <summary>
/// The helper argument is never read. This enumerator yields one element, the enumerator from the
/// static overload, so the fields are parsed only if whatever consumes it steps into that yielded
/// enumerator.
/// </summary>
public static IEnumerator ParseClass_GameRoomSaveListResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameRoomSaveListResponse target)
{
	yield return ParseClass_GameRoomSaveListResponse(dictionary, target);
}

/// <summary>
/// Reads max_slot_num first and then the slot array, which goes through
/// ParseStructArray_RoomSaveSlotData.
/// </summary>
public static IEnumerator ParseClass_GameRoomSaveListResponse(Dictionary<string, object> dictionary, GameRoomSaveListResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "max_slot_num", ref target.max_slot_num, ref builder);
	yield return null;
	ParseStructArray_RoomSaveSlotData(dictionary, "save_slot_list", ref target.save_slot_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameRoomSetLoadResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameRoomSetLoadResponse target)
{
	yield return ParseClass_GameRoomSetLoadResponse(dictionary, target);
}

/// <summary>
/// Reads the same keys, with the same parsers and in the same order, as
/// ParseClass_GameRoomSetSaveResponse below; a change made to one leaves the other unchanged.
/// </summary>
public static IEnumerator ParseClass_GameRoomSetLoadResponse(Dictionary<string, object> dictionary, GameRoomSetLoadResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "active_save_slot", ref target.active_save_slot, ref builder);
	yield return null;
	// room_set_list and award_set_list both go through ParseStructArray_RoomItemSetData, and
	// wallpaper_data and carpet_data go through the single-object ParseStruct_RoomItemSetData, so
	// all four share one element type.
	ParseStructArray_RoomItemSetData(dictionary, "room_set_list", ref target.room_set_list, ref builder);
	yield return null;
	ParseStructArray_RoomItemSetData(dictionary, "award_set_list", ref target.award_set_list, ref builder);
	yield return null;
	ParseStruct_RoomItemSetData(dictionary, "wallpaper_data", ref target.wallpaper_data, ref builder);
	yield return null;
	ParseStruct_RoomItemSetData(dictionary, "carpet_data", ref target.carpet_data, ref builder);
	yield return null;
	ParseStructArray_RoomItemData(dictionary, "room_item_list", ref target.room_item_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameRoomSetSaveResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameRoomSetSaveResponse target)
{
	yield return ParseClass_GameRoomSetSaveResponse(dictionary, target);
}

/// <summary>
/// Matches the load reply key for key: the active slot, two set arrays, wallpaper, carpet and
/// room_item_list, with one step each.
/// </summary>
public static IEnumerator ParseClass_GameRoomSetSaveResponse(Dictionary<string, object> dictionary, GameRoomSetSaveResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "active_save_slot", ref target.active_save_slot, ref builder);
	yield return null;
	ParseStructArray_RoomItemSetData(dictionary, "room_set_list", ref target.room_set_list, ref builder);
	yield return null;
	ParseStructArray_RoomItemSetData(dictionary, "award_set_list", ref target.award_set_list, ref builder);
	yield return null;
	ParseStruct_RoomItemSetData(dictionary, "wallpaper_data", ref target.wallpaper_data, ref builder);
	yield return null;
	ParseStruct_RoomItemSetData(dictionary, "carpet_data", ref target.carpet_data, ref builder);
	yield return null;
	ParseStructArray_RoomItemData(dictionary, "room_item_list", ref target.room_item_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameSellRoomItemResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameSellRoomItemResponse target)
{
	yield return ParseClass_GameSellRoomItemResponse(dictionary, target);
}

/// <summary>
/// Only the shared reply fields are parsed, so the sell reply takes a single step.
/// </summary>
public static IEnumerator ParseClass_GameSellRoomItemResponse(Dictionary<string, object> dictionary, GameSellRoomItemResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameUserRoomPostSNSResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameUserRoomPostSNSResponse target)
{
	yield return ParseClass_GameUserRoomPostSNSResponse(dictionary, target);
}

/// <summary>
/// After the shared fields, reads is_reword_get and then present_num as ints, in two further steps;
/// both keys are used as spelled.
/// </summary>
public static IEnumerator ParseClass_GameUserRoomPostSNSResponse(Dictionary<string, object> dictionary, GameUserRoomPostSNSResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "is_reword_get", ref target.is_reword_get, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "present_num", ref target.present_num, ref builder);
	yield return null;
}

		///CommonActOnSpecifiedCommercialTransactionsResponse
	public static IEnumerator ParseClass_CommonActOnSpecifiedCommercialTransactionsResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, CommonActOnSpecifiedCommercialTransactionsResponse target)
	{
		yield return ParseClass_CommonActOnSpecifiedCommercialTransactionsResponse(dictionary, target);
	}

	/// <summary>
	/// Reads one string field in the step after the shared fields.
	/// </summary>
	public static IEnumerator ParseClass_CommonActOnSpecifiedCommercialTransactionsResponse(Dictionary<string, object> dictionary, CommonActOnSpecifiedCommercialTransactionsResponse target)
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
		yield return null;
		ServerResponseParseHelper.ParseString(dictionary, "act_on_specified_commercial_transactions", ref target.act_on_specified_commercial_transactions, ref builder);
		yield return null;
	}


	public static IEnumerator ParseClass_DbgDbgCpShopExecResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DbgDbgCpShopExecResponse target)
	{
		yield return ParseClass_DbgDbgCpShopExecResponse(dictionary, target);
	}

	/// <summary>
	/// Reads cp, cp_buy and cp_free as three separate ints in that order; nothing here relates the
	/// three values to one another.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgCpShopExecResponse(Dictionary<string, object> dictionary, DbgDbgCpShopExecResponse target)
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
		yield return null;
		ServerResponseParseHelper.ParseInt(dictionary, "cp", ref target.cp, ref builder);
		yield return null;
		ServerResponseParseHelper.ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref builder);
		yield return null;
		ServerResponseParseHelper.ParseInt(dictionary, "cp_free", ref target.cp_free, ref builder);
		yield return null;
	}

public static IEnumerator ParseClass_GamePointShopItemBuyResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GamePointShopItemBuyResponse target)
{
	yield return ParseClass_GamePointShopItemBuyResponse(dictionary, target);
}

/// <summary>
/// Reads, in order: banner_data and buy_item_data as single objects, the two ints between them, and
/// then shop_item_list as an array. This gives six steps in all, counting the shared fields.
/// </summary>
public static IEnumerator ParseClass_GamePointShopItemBuyResponse(Dictionary<string, object> dictionary, GamePointShopItemBuyResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ParseStruct_BannerData(dictionary, "banner_data", ref target.banner_data, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "current_point", ref target.current_point, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "present_num", ref target.present_num, ref builder);
	yield return null;
	ParseStruct_PointShopItemData(dictionary, "buy_item_data", ref target.buy_item_data, ref builder);
	yield return null;
	ParseStructArray_PointShopItemData(dictionary, "shop_item_list", ref target.shop_item_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GamePointShopItemListResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GamePointShopItemListResponse target)
{
	yield return ParseClass_GamePointShopItemListResponse(dictionary, target);
}

/// <summary>
/// Uses the same banner and item-list parsers as the buy reply, but current_point is read first and
/// point_shop_help_url is added as a string.
/// </summary>
public static IEnumerator ParseClass_GamePointShopItemListResponse(Dictionary<string, object> dictionary, GamePointShopItemListResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseInt(dictionary, "current_point", ref target.current_point, ref builder);
	yield return null;
	ServerResponseParseHelper.ParseString(dictionary, "point_shop_help_url", ref target.point_shop_help_url, ref builder);
	yield return null;
	ParseStruct_BannerData(dictionary, "banner_data", ref target.banner_data, ref builder);
	yield return null;
	ParseStructArray_PointShopItemData(dictionary, "shop_item_list", ref target.shop_item_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameShopBuyResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameShopBuyResponse target)
{
	yield return ParseClass_GameShopBuyResponse(dictionary, target);
}

/// <summary>
/// user_data and stamina are each a single object, read by their struct parsers in that order.
/// </summary>
public static IEnumerator ParseClass_GameShopBuyResponse(Dictionary<string, object> dictionary, GameShopBuyResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref builder);
	yield return null;
	ParseStruct_StaminaData(dictionary, "stamina", ref target.stamina, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameShopListResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameShopListResponse target)
{
	yield return ParseClass_GameShopListResponse(dictionary, target);
}

/// <summary>
/// Reads two arrays: first the products through ParseStructArray_ShopProductData, then the banners
/// through ParseStructArray_BannerData.
/// </summary>
public static IEnumerator ParseClass_GameShopListResponse(Dictionary<string, object> dictionary, GameShopListResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	ParseStructArray_ShopProductData(dictionary, "shop_product_list", ref target.shop_product_list, ref builder);
	yield return null;
	ParseStructArray_BannerData(dictionary, "banner_list", ref target.banner_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameSelectTutorialCharacterResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameSelectTutorialCharacterResponse target)
{
	yield return ParseClass_GameSelectTutorialCharacterResponse(dictionary, target);
}

public static IEnumerator ParseClass_GameSelectTutorialCharacterResponse(Dictionary<string, object> dictionary, GameSelectTutorialCharacterResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	// user_data goes through ParseStruct_UserData, the same parser the shop-buy and rename replies
	// use for their user_data.
	ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameUserAwardDataResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameUserAwardDataResponse target)
{
	yield return ParseClass_GameUserAwardDataResponse(dictionary, target);
}

public static IEnumerator ParseClass_GameUserAwardDataResponse(Dictionary<string, object> dictionary, GameUserAwardDataResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	// award_id_list is a plain int array read by ParseIntArray, while award_list holds structured
	// entries read by ParseStructArray_Award.
	ServerResponseParseHelper.ParseIntArray(dictionary, "award_id_list", ref target.award_id_list, ref builder);
	yield return null;
	ParseStructArray_Award(dictionary, "award_list", ref target.award_list, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameUserPersonalDataResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameUserPersonalDataResponse target)
{
	yield return ParseClass_GameUserPersonalDataResponse(dictionary, target);
}

public static IEnumerator ParseClass_GameUserPersonalDataResponse(Dictionary<string, object> dictionary, GameUserPersonalDataResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	// The one field of this reply is read as a single object through ParseStruct_PersonalData.
	ParseStruct_PersonalData(dictionary, "personal_data", ref target.personal_data, ref builder);
	yield return null;
}

public static IEnumerator ParseClass_GameUserRenameResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameUserRenameResponse target)
{
	yield return ParseClass_GameUserRenameResponse(dictionary, target);
}

public static IEnumerator ParseClass_GameUserRenameResponse(Dictionary<string, object> dictionary, GameUserRenameResponse target)
{
	System.Text.StringBuilder builder = new System.Text.StringBuilder();
	ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref builder);
	yield return null;
	// The rename reply returns the updated user_data, parsed in the same way as in the shop-buy
	// and tutorial replies.
	ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref builder);
	yield return null;
}

	public static IEnumerator ParseClass_CommonCheckEnableTransferResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, CommonCheckEnableTransferResponse target)
	{
		yield return ParseClass_CommonCheckEnableTransferResponse(dictionary, target);
	}



	public static IEnumerator ParseClass_CommonCheckEnableTransferResponse(Dictionary<string, object> dictionary, CommonCheckEnableTransferResponse target)
	{
		// Unlike the other methods here, this one does not call ParseClass_ServerWebResponse;
		// instead it reads res_code and client_wait directly, and both are read in the first step
		// before any yield.
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		ServerResponseParseHelper.ParseInt(dictionary, "res_code", ref target.res_code, ref builder);
		ServerResponseParseHelper.ParseInt(dictionary, "client_wait", ref target.client_wait, ref builder);
		// A res_code of -4 is rewritten to 0 before the first step ends, so no reader of target
		// sees -4; any other code is kept, so -4 becomes 0 while -1 stays -1.
		if (target.res_code == -4)
		{
			target.res_code = 0;
		}
		yield return null;
		// is_enable is read in the second and last step.
		ServerResponseParseHelper.ParseInt(dictionary, "is_enable", ref target.is_enable, ref builder);
		yield return null;
	}

	}
}

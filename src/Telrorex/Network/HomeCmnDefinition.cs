using Telrorex.Network;
using Framework;

namespace Telrorex.Network
{
//------------------------------------------------------------------------
/// <summary>
/// マスタデータルート
/// </summary>
[System.Serializable]
public class MDBase
{
	/// <summary>
	/// Master data root. Each entry pairs a name with its whole payload held as one string.
	/// </summary>
	public string name;
	public string data;
}

//システムメッセージ
[System.Serializable]
public class CmnMessage
{
    public int id;
	public string message;
}

//------------------------------------------------------------------------
/// <summary>
/// キャラクター基本情報
/// </summary>
[System.Serializable]
public class CharacterBase
{
	/// <summary>
	/// Field names must match the master data keys. The trailing notes give each field's meaning.
	/// </summary>
	public int 	id;						// ID
	public string	name;					// 名前
    public string	name_en;				// 名前(英語)
    public int	color;					// 色
	public int 	fairytale_id;			// 妖精博士ID
	public int 	sprite_id;				// スプライトID
	public int	shape;					// ピースの形
	public int 	skill_id;				// スキル模様ID
	public string 	skill_name;			// スキル名
	public string 	skill_description;		// スキル説明
	public string[] skill_effect_description;	// スキル効果説明
	public int 	skill_level_max;		// スキルレベル上限
	public int	default_score;			// 初期スコア
	public int	default_max_level;		// 初期最大レベル
	public int	exp_type;				// 経験値タイプ
}

//ピースアイテム基本情報
[System.Serializable]
public class PuzzleItemBase
{
	public int 		puzzle_item_id;	// ID
	public string	name;				// 名前
	public string	description;		// 説明
	public int		price;			//価格
}

//------------------------------------------------------------------------
/// <summary>
/// 経験値テーブル
/// </summary>
[System.Serializable]
public class SkillExpBase
{
	/// <summary>
	/// In a consistent table, acc_exp at lv+1 equals acc_exp plus next_need_exp at lv. For example,
	/// lv 1 with 0 and 100 gives lv 2 acc_exp 100.
	/// </summary>
	public int	lv;				//レベル
	public int	acc_exp;		//累積経験値
	public int	next_need_exp;	//次のレベルに必要な経験値

}

//妖精博士情報
[System.Serializable]
public class FairytaleBase
{
	public int 		id;						// ID
	public string	name;					// 名前
	public string	normal_bgm_name;		// 通常プレイBGM
	public string	fever_bgm_name;			// FEVER時BGM
}

//------------------------------------------------------------------------
/// <summary>
/// 経験値テーブル
/// </summary>
[System.Serializable]
public class UserRankBase
{
	/// <summary>
	/// Same layout and relation as SkillExpBase, applied to the user level.
	/// </summary>
	public int lv;				// ユーザーレベル
	public int acc_exp;			// 累積経験値
	public int next_need_exp;	// 次のレベルに必要な経験値
}

//キャラクタの経験値テーブル
[System.Serializable]
public class CharacterExpBase
{
	public int 		character_id;	// characterID
	/// <summary>
	/// Two per-level tables for one character: running totals and per-level steps. They should have
	/// the same length.
	/// </summary>
	public int[] 	acc_exp_tbl;		// レベル毎の累積経験値
	public int[] 	exp_tbl;			// レベル毎の必要経験値
}

//------------------------------------------------------------------------
// award基本情報
[System.Serializable]
public class AwardBase
{
	public int			id;				// ID
	public string		name;			// 名前
	public string 	file_name;		// 画像名
}

//家具マスタ基本情報
[System.Serializable]
public class RoomItemBase
{
	public int            id;           //! 家具ID
	public int            rarity;       //! rarity_id
	public int            type;         //! type_id
	public int            kind;         //! kind_id
	public int            x;            //! 家具SIZEX
	public int            y;            //! 家具SIZEY
	public string         name;         //! 家具名
	public string         desc;         //! 紹介文
	public int            price;        //! 値段
	/// <summary>
	/// An int flag rather than a bool, like the other flags in these data classes.
	/// </summary>
	public int            not_sale_flg; //! 非売品フラグ
	public RoomItemParameter[] param_list;
}

}

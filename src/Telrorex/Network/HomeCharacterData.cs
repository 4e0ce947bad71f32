using System;

namespace Telrorex.Network
{
/// <summary>
/// Public field names are the keys used in serialization, so renaming a field stops it matching the
/// incoming data.
/// </summary>
[Serializable]
public class CharaLevelCap
{
    public int  put_on;
    public int  need_coin;
    public int  now_max;
    public int  next_max;
}

//------------------------------------------------------------------------
[Serializable]
public class CharacterData
{
    //------------------------------------------------------------------------
    /// <summary>
    /// character identity
    /// </summary>
    public int character_id;

    //------------------------------------------------------------------------
    /// <summary>
    /// character level
    /// </summary>
    public int lv;

    //------------------------------------------------------------------------
    /// <summary>
    /// character max level
    /// </summary>
    public int max_level;

    //------------------------------------------------------------------------
    /// <summary>
    /// character exp point
    /// </summary>
    public int exp;

    //------------------------------------------------------------------------
    /// <summary>
    /// character need exp point
    /// </summary>
    public int need_exp;

    //------------------------------------------------------------------------
    /// <summary>
    /// character skill level
    /// </summary>
    public int skill_lv;

    //------------------------------------------------------------------------
    /// <summary>
    /// character skill exp point
    /// </summary>
    public int skill_exp;

    //------------------------------------------------------------------------
    /// <summary>
    /// character skill status
    /// </summary>
    public SkillStatus skill;
  
    //------------------------------------------------------------------------
    /// <summary>
    /// character score
    /// </summary>
    public int score;

    //------------------------------------------------------------------------
    /// <summary>
    /// 到達している最高ステージ
    /// </summary>
    public int review_stage;

    //------------------------------------------------------------------------
    /// <summary>
    /// 新規復帰取得フラグ
    /// </summary>
    public int new_flg;

    //------------------------------------------------------------------------
    /// <summary>
    /// キャラフィルムに表示する課題イベントのキャラフィルム取得フラグ
    /// </summary>
    public int new_story_flg;

    //------------------------------------------------------------------------
    /// <summary>
    /// サーバから取得した最新の取得可能レベルと取得可能経験値の上限
    /// </summary>
    public CharaLevelCap level_cap;
};

//------------------------------------------------------------------------
[Serializable]
public class SkillStatus
{
    /// <summary>
    /// Nested as CharacterData.skill. CharacterData also has its own skill_lv and skill_exp, so a
    /// reader must choose which source to use.
    /// </summary>
    public int  lv;
    public int  max_lv;

    /// <summary>
    /// Pairs like CharacterData's exp and need_exp: current points and points for the next level.
    /// </summary>
    public int  exp;
    public int  need_exp;
}

}

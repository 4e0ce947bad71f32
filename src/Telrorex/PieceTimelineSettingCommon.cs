/*
 * ScriptableObject holding settings shared by PieceTimeline: a rule definition listing erase
 * patterns and a grid size. c_path gives the asset's location inside the project.
 */
using UnityEngine;

namespace Telrorex
{

/// <summary>
/// PieceTimelineの共通設定
/// </summary>
public class PieceTimelineSettingCommon : ScriptableObject
{
    public static readonly string c_path = "Assets/Application/ScriptableObjects/PieceTimelineSettingCommon.asset";

    /// <summary>
    /// 消去パターンのリスト
    /// </summary>
    public RuleDefinition m_ruleDefinition;

    /// <summary>
    /// グリッドサイズ
    /// </summary>
    public float m_gridSize;

    private static PieceTimelineSettingCommon m_instance = null;
}

}

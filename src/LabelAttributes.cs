/*
 * Attributes that only store a constructor value for the inspector to read. One holds a text label
 * for fields or enums. Others hold an enum type whose names label array elements or DIP switch
 * bits.
 */
using System;

// インスペクタ表示用のラベル
[AttributeUsage(AttributeTargets.Field)]
public class SkillFieldAttribute : Attribute
{
	public readonly string label;
	public SkillFieldAttribute(string in_label) { label = in_label; }
}

// enumとその各値のラベル
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
public class EnumLabelAttribute : Attribute
{
	public readonly string label;
	public EnumLabelAttribute(string in_label) { label = in_label; }
}

// 配列の各要素をenumの名前で表示する
[AttributeUsage(AttributeTargets.Field)]
public class ArrayEnumLabelAttribute : Attribute
{
	public readonly Type enumType;
	public ArrayEnumLabelAttribute(Type in_enumType) { enumType = in_enumType; }
}

// DIPスイッチの各ビットをenumの名前で表示する
[AttributeUsage(AttributeTargets.Field)]
public class DipLabelAttribute : Attribute
{
	public readonly Type enumType;
	public DipLabelAttribute(Type in_enumType) { enumType = in_enumType; }
}

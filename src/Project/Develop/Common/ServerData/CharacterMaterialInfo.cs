// キャラクター素材情報 (ServerResponseParseHelperExtension の using 別名の参照先)
public class CharacterMaterialInfo
{
	public class MaterialInfoClass
	{
	}

	public class ConsumeItemInfo
	{
	}
}

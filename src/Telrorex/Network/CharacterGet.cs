/*
 * Groups gacha results, enabled character ids and CharacterData entries under an int
 * is_character_get flag.
 */
namespace Telrorex.Network
{
	public class CharacterGet
	{
		public int is_character_get;
		public GachaResultData[] result;
		public int[] enable_character_id_list;
		public CharacterData[] characters;
	}
}

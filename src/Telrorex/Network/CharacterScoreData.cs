/*
 * Per-character score with its maximum and a sprite id; fields only.
 */
namespace Telrorex.Network
{
	public class CharacterScoreData
	{
		public int character_id;
		public int score;
		public int max_score;
		public int sprite_id;
	}
}

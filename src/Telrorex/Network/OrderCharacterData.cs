/*
 * Order character id and info with int face, body, hair and cloth values.
 */
namespace Telrorex.Network
{
	public class OrderCharacterData
	{
		public int order_character_id;
		public string order_character_info;
		public int face;
		public int body;
		public int hair;
		public int cloth;
	}
}

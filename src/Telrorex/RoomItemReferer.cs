/*
 * Links a collider's object to its RoomItem so RoomItemDispose can map touch hits to items.
 */
namespace Telrorex
{
	public class RoomItemReferer : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private RoomItem m_roomItem;

		public RoomItem roomItem { get { return m_roomItem; } }

		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}
	}
}

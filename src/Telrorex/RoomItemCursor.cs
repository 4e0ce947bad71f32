/*
 * Cursor overlay for an item being moved. It has one area for a free spot and one with an extra
 * label for a blocked spot, and disposeOK shows exactly one of them. SetSize and SetDepth apply to
 * both areas, so switching between them keeps the same footprint and layering.
 */
namespace Telrorex
{
	public class RoomItemCursor : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private UnityEngine.Transform m_areaRoot;

		[System.Serializable]
		private class area_t
		{
			public UnityEngine.GameObject m_rootObj;
			public UISprite m_sprite;

			public void SetActive(bool in_onoff)
			{
				this.m_rootObj.SetActive(in_onoff);
			}

			public void SetSize(UnityEngine.Vector2 in_size)
			{
				// The casts drop fractions, e.g. a width of 80.7 becomes 80.
				this.m_sprite.width = (int)in_size.x;
				this.m_sprite.height = (int)in_size.y;
			}

			public virtual void SetDepth(int in_depth)
			{
				this.m_sprite.depth = in_depth;
			}
		}

		[System.Serializable]
		private class area2_t : area_t
		{
			public UILabel m_label;

			public override void SetDepth(int in_depth)
			{
				base.SetDepth(in_depth);
				// The label is drawn two depth steps above its sprite so the text stays on top.
				this.m_label.depth = in_depth + 2;
			}
		}

		[UnityEngine.Space(8.0f)]
		[UnityEngine.SerializeField]
		private area_t m_disposeArea;

		[UnityEngine.SerializeField]
		private area2_t m_cannnotDisposeArea;

		public bool disposeOK
		{
			set
			{
				this.m_disposeArea.SetActive(value);
				this.m_cannnotDisposeArea.SetActive(!value);
			}
		}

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

		public void SetSize(UnityEngine.Vector2 in_size)
		{
			// Moves the areas to the centre of a box whose corner is at this transform's origin; a
			// size of (80,90) puts them at (40,45).
			m_areaRoot.transform.localPosition = in_size * 0.5f;
			m_disposeArea.SetSize(in_size);
			m_cannnotDisposeArea.SetSize(in_size);
		}

		public void SetDepth(int in_depth)
		{
			m_disposeArea.SetDepth(in_depth);
			m_cannnotDisposeArea.SetDepth(in_depth);
		}
	}
}

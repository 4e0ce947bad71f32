/*
 * One save-slot cell on the load/save screen. Initialize binds the slot data and fills in the
 * number, the name or a localized no-data text, the formatted update time and whether the cell is
 * clickable. OnClick passes the cell to the callback, and OnSaveFinished shows a new name and
 * clears the time.
 */
namespace Telrorex
{
	public class RoomLoadSaveSaveCell : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private UILabel m_numberLabel;

		[UnityEngine.SerializeField]
		private UILabel m_fileNameLabel;

		[UnityEngine.SerializeField]
		private UILabel m_dateTimeLabel;

		[UnityEngine.Space(8.0f)]
		[UnityEngine.SerializeField]
		private UIButton m_button;

		private Network.RoomSaveSlotData m_saveSlotData;
		private System.Action<RoomLoadSaveSaveCell> m_onClickFunc;

		/// <summary>
		/// Both properties read through the bound slot data, so they need Initialize first; setting
		/// filename changes the slot object, not the label.
		/// </summary>
		public int slotNumber { get { return m_saveSlotData.save_slot; } }

		public string filename
		{
			get
			{
				return m_saveSlotData.name;
			}
			set
			{
				m_saveSlotData.name = value;
			}
		}



		private void Awake()
		{
			// Labels are blanked so a cell not yet initialized shows no placeholder text.
			m_numberLabel.text = string.Empty;
			m_fileNameLabel.text = string.Empty;
			m_dateTimeLabel.text = string.Empty;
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

		public void Initialize(Network.RoomSaveSlotData in_saveSlotData, bool in_isNoData, bool in_isClickable, System.Action<RoomLoadSaveSaveCell> in_onClickFunc)
		{
			m_saveSlotData = in_saveSlotData;

			// For example, slot 3 shows as "No.3".
			m_numberLabel.text = string.Format("No.{0}", m_saveSlotData.save_slot);
			m_fileNameLabel.text = in_isNoData ? Framework.LocalizationManager.Get("ROOM_LOAD_SAVE_CELL_NO_DATA") : m_saveSlotData.name;
			// A null or empty update time leaves the label blank; otherwise it is inserted into
			// the localized format.
			m_dateTimeLabel.text = string.IsNullOrEmpty(m_saveSlotData.update_time) ? string.Empty : string.Format(Framework.LocalizationManager.Get("ROOM_LOAD_SAVE_CELL_DATETIME_FORMAT"), m_saveSlotData.update_time);

			m_onClickFunc = in_onClickFunc;
			m_button.isEnabled = in_isClickable;
		}

		public void OnSaveFinished(string in_filename)
		{
			m_fileNameLabel.text = in_filename;
			m_dateTimeLabel.text = string.Empty;
		}

		public void OnClick()
		{
			// Clicks before Initialize, or without a callback, are ignored.
			if(m_saveSlotData != null && m_onClickFunc != null)
			{
				m_onClickFunc(this);
			}
		}
	}
}

/*
 * Builds a scrollable event list at Awake. One item is created per entry of a fixed table of
 * twenty title and body pairs, placed under m_eventRoot, and then laid out once.
 */
using UnityEngine;

namespace Telrorex
{
	public class HomeEvent : MonoBehaviour {

		public GameObject m_eventPrefab;
		public Transform m_eventRoot;
		public UIScrollView m_scrollView;
		public UIGrid m_grid;

		/// <summary>
		/// Title and body text for one list entry.
		/// </summary>
		struct tmp_event{
			public string title;
			public string content;

			public tmp_event( string in_title, string in_content )
			{
				title = in_title;
				content = in_content;
			}
		}
		tmp_event[] m_tmp_event ={
			new tmp_event( "イベント1", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント2", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント3", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント4", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント5", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント6", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント7", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント8", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベント9", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントA", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントB", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントC", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントD", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントE", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントF", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントG", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントH", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントI", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントJ", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
			,new tmp_event( "イベントK", "テストテストテストテストテストテストテストテストテストテストテストテストテストテスト" )
		};
		

		// Use this for initialization
		void Awake () {
			// Done in Awake so the list is filled before Start runs.
			initialize_event();
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		void OnDestroy()
		{
		}

		void initialize_event()
		{
			foreach( var item in m_tmp_event ){
				// Items are created through UiManager with the default tag and parented to
				// m_eventRoot. The prefab must carry HomeEventItem, since its labels are set
				// directly.
				var listObj = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate( m_eventPrefab, Framework.UiManager.TAG_DEFAULT, m_eventRoot );
				var item_script = listObj.GetComponent<HomeEventItem>();
				item_script.m_title.text = item.title;
				item_script.m_content.text = item.content;
			}
			// Grid layout and scroll position are reset only after every item exists, so the
			// layout accounts for all twenty entries and the view starts from its initial
			// position.
			m_grid.Reposition();
			m_scrollView.ResetPosition();
		}
	}
}
